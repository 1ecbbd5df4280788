/*
 * Restarts the host under a logged-in bridge to check how later calls behave. The first drop is
 * expected to go unnoticed and the second to throw. Resetting the address lets a new login start
 * over.
 */
using System.Runtime.InteropServices;
using Xunit;

namespace LegacyAppServerBridge.Tests
{
    public class ReconnectTests : ServerTest
    {
        [Fact]
        public void LostConnection()
        {
            Login();
            CreateTable();

            // Data survives because the restarted host serves the same service object.
            Restart();
            Assert.Equal(2, bridge.EjecutarSQL(new object[] { "SELECT nombre FROM empleados" }, out data, out error));
            Assert.Equal(new object[] { "Ana", "Luis" }, data);

            Restart();
            COMException ex = Assert.Throws<COMException>(() => bridge.Generic(new object[] { "x" }, out data));
            Assert.Contains("El tiempo de inactividad ha sido superado", ex.Message);

            bridge.Set_Appserver("localhost", port);
            Login();
            Restart();
            // After a drop, login is expected to give 0 with data 0 and a non-empty error.
            Assert.Equal(0, Login());
            Assert.Equal(0, data);
            Assert.NotEmpty(error);

            bridge.Set_Appserver("localhost", port);
            Login("mala");
            Restart();
            // After a failed login, the next call is expected to throw that login's message.
            ex = Assert.Throws<COMException>(() => bridge.EjecutarSQL(new object[] { "SELECT 1" }, out data, out error));
            Assert.Equal("Usuario o clave incorrectos", ex.Message);
        }
    }
}
