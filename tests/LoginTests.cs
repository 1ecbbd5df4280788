/*
 * Expects result 0 and the user in data for the right password, and 1 with an error for a wrong
 * one.
 */
using Xunit;

namespace LegacyAppServerBridge.Tests
{
    public class LoginTests : ServerTest
    {
        [Fact]
        public void ProgramLoginAcceptsAndRefuses()
        {
            Assert.Equal(0, Login());
            Assert.Equal(new object[] { "admin" }, data);

            Assert.Equal(1, Login("mala"));
            Assert.Equal("Usuario o clave incorrectos", error);
        }
    }
}
