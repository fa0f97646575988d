/*
 * Checks that network setup creates its firewall rule and URL reservation, and does so only once.
 */
using System;
using System.IO;
using JVCPixelAdjust.Util;
using Xunit;

namespace JVCPixelAdjust.Tests
{
    public class ConfigHelperTests
    {
        [Fact]
        public void SetupNetworkAddsRuleAndReservationOnce()
        {
            string stubs = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs"));
            string state = Path.GetTempFileName();
            // Putting the stub directory first on PATH makes netsh resolve to it, and NETSH_STATE
            // names the temp file it writes into.
            Environment.SetEnvironmentVariable("PATH", stubs + Path.PathSeparator + Environment.GetEnvironmentVariable("PATH"));
            Environment.SetEnvironmentVariable("NETSH_STATE", state);

            ConfigHelper.SetupNetwork();
            Assert.Contains("protocol=TCP dir=in localport=5000", ConfigHelper.RunCmd("netsh", "advfirewall firewall show rule name=JVCPixelAdjust", false));
            Assert.Contains("http://*:5100/", ConfigHelper.RunCmd("netsh", "http show urlacl url=http://*:5100/", false));

            ConfigHelper.SetupNetwork();
            // Two lines, one per entry from the first call, show that the repeat call added
            // nothing.
            Assert.Equal(2, File.ReadAllLines(state).Length);
            File.Delete(state);
        }
    }
}
