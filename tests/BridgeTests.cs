/*
 * Checks that a bridge with no server address fails its first call with a COMException.
 */
using System;
using System.Runtime.InteropServices;
using LegacyAppServerBridge;
using Xunit;

namespace LegacyAppServerBridge.Tests
{
    public class BridgeTests
    {
        [Fact]
        public void CallBeforeSetAppserverThrowsComException()
        {
            object data;
            string error;
            Assert.Throws<COMException>(() => new AppServerComBridge().EjecutarSQL(new object[] { "SELECT 1" }, out data, out error));
        }
    }
}
