/*
 * Tests the AS_* members. Before each test, the constructor logs in and fills table empleados with
 * rows 1 Ana and 2 Luis. Packets join rows with newlines and values with tabs.
 */
using System;
using System.Runtime.InteropServices;
using Xunit;

namespace LegacyAppServerBridge.Tests
{
    public class MidasTests : ServerTest
    {
        public MidasTests()
        {
            Login();
            CreateTable();
        }

        [Fact]
        public void GetRecords()
        {
            int recs;
            object param = DBNull.Value;
            // A null CommandText is expected to read the whole table named by the provider.
            Assert.Equal("1\tAna\n2\tLuis", bridge.AS_GetRecords("empleados", -1, out recs, 0, null, ref param, ref owner));
            Assert.Equal(2, recs);

            // DBNull.Value is expected to reach the server as one empty string, so typeof(?) gives
            // text, and to come back in param as {""}.
            Assert.Equal("text", bridge.AS_GetRecords("", -1, out recs, 0, "SELECT typeof(?)", ref param, ref owner));
            Assert.Equal(new object[] { "" }, param);

            // A single value is expected to be sent as a one-element array and to come back in
            // that form.
            param = 2;
            Assert.Equal("Luis", bridge.AS_GetRecords("", -1, out recs, 0, "SELECT nombre FROM empleados WHERE codigo = ?", ref param, ref owner));
            Assert.Equal(1, recs);
            Assert.Equal(new object[] { 2 }, param);
        }

        [Fact]
        public void ApplyUpdates()
        {
            int errors;
            // The server returns null here; the bridge is expected to hand back DBNull.Value.
            Assert.Equal(DBNull.Value, bridge.AS_ApplyUpdates("empleados", "3\tMarta", 0, out errors, ref owner));
            Assert.Equal(0, errors);

            int recs;
            object param = "3";
            Assert.Equal("Marta", bridge.AS_GetRecords("", -1, out recs, 0, "SELECT nombre FROM empleados WHERE codigo = ?", ref param, ref owner));
        }

        [Fact]
        public void Execute()
        {
            object param = "Ana Maria";
            bridge.AS_Execute("empleados", "UPDATE empleados SET nombre = ? WHERE codigo = 1", ref param, ref owner);
            // param now holds the changed-row count: one row matched codigo 1.
            Assert.Equal(1, param);
            bridge.EjecutarSQL(new object[] { "SELECT nombre FROM empleados WHERE codigo = 1" }, out data, out error);
            Assert.Equal(new object[] { "Ana Maria" }, data);

            param = null;
            // An SQLite error inside AS_Execute is expected to surface as a COMException that
            // carries SQLite's message.
            COMException ex = Assert.Throws<COMException>(() => bridge.AS_Execute("", "UPDATE nada SET x = 1", ref param, ref owner));
            Assert.Contains("no such table", ex.Message);
        }

        [Fact]
        public void ProviderNamesAndParams()
        {
            // Only empleados exists, so the packet has one line.
            Assert.Equal("empleados", bridge.AS_GetProviderNames());
            Assert.Equal("codigo\tnombre", bridge.AS_GetParams("empleados", ref owner));
        }

        [Fact]
        public void RowAndDataRequest()
        {
            Assert.Equal("2\tLuis", bridge.AS_RowRequest("empleados", "2\tLuis", 0, ref owner));
            Assert.Equal("a\tb", bridge.AS_DataRequest("empleados", new object[] { "a", "b" }));
            Assert.Equal("", bridge.AS_DataRequest("empleados", DBNull.Value));
        }
    }
}
