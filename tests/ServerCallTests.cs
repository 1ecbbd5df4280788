/*
 * Tests the bridge's non-AS calls; each test gets a fresh service and a fresh login from the
 * constructor.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using Xunit;

namespace LegacyAppServerBridge.Tests
{
    public class ServerCallTests : ServerTest
    {
        public ServerCallTests()
        {
            Login();
        }

        [Fact]
        public void EjecutarSQL()
        {
            CreateTable();
            // The 1 binds to the ? mark. Values come back flattened row by row, and integers are
            // read back as long.
            Assert.Equal(2, bridge.EjecutarSQL(new object[] { "SELECT codigo, nombre FROM empleados WHERE codigo >= ?", 1 }, out data, out error));
            Assert.Equal(new object[] { 1L, "Ana", 2L, "Luis" }, data);
            Assert.Equal("", error);

            // Unlike AS_Execute, an SQL error here gives -1 and the message in error, with no
            // exception.
            Assert.Equal(-1, bridge.EjecutarSQL(new object[] { "SELECT * FROM nada" }, out data, out error));
            Assert.Contains("no such table", error);
        }

        [Fact]
        public void Generic()
        {
            // The result is 1 because this instance's service counter starts fresh. DBNull.Value
            // is expected to arrive as {""}.
            Assert.Equal(1, bridge.Generic(DBNull.Value, out data));
            Assert.Equal(new object[] { "" }, data);
            Assert.Equal(2, bridge.Generic(new object[] { "x" }, out data));
        }

        [Fact]
        public void OtherCalls()
        {
            Assert.True((DateTime.Now - bridge.BuscarFechaServidor()).Duration() < TimeSpan.FromMinutes(1));
            bridge.BuscarPathProgramaArreglo(new object[] { "nomina" }, "", "", "admin", out data);
            // The host runs in this process, so the path resolves against the test's own working
            // directory.
            Assert.Equal(new object[] { Path.GetFullPath("nomina.exe") }, data);
            // The result is the number of items sent.
            Assert.Equal(2, bridge.GenerarRMT(new object[] { "RMT", 12 }));
            bridge.ActualizarSalidas("nomina");
            bridge.AsignaEmpresa(new object[] { "01" });
        }

        [Fact]
        public void DisposeClosesChannel()
        {
            bridge.Dispose();
            Assert.Throws<COMException>(() => bridge.Generic(new object[] { "x" }, out data));
        }
    }
}
