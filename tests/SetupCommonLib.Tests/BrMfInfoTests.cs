/*
 * Checks BrMfInfo against the shared temporary registry. A written value is read back under the
 * model key. The key is the model name joined by "_" to the port, the node name or the IP address,
 * as the rows below show.
 */
using Xunit;

namespace SetupCommonLib.Tests
{
    public class BrMfInfoTests
    {
        // The registry of this process is HostRun's temporary folder.
        private readonly string registryPath = HostRun.RegistryPath;

        [Fact]
        public void WritesTheValueUnderTheModelKey()
        {
            // Both an address and a port are given, and the key uses the port, so the value lands
            // under "MODEL-T_PORT-T".
            new BrMfInfo("MODEL-T", "", "10.0.0.9", "PORT-T").WriteStringValue(BrMfInfo.OpenConstants.REG_NAME_PRINTERNAME, "Office");

            Assert.Equal("Office", HostRun.BrMfInfoValue("MODEL-T_PORT-T", BrMfInfo.OpenConstants.REG_NAME_PRINTERNAME));
        }

        [Theory]
        [InlineData("BRN001122", "10.0.0.1", "", "M_BRN001122")]
        [InlineData("", "10.0.0.1", "", "M_10.0.0.1")]
        [InlineData("", "", "IP_10.0.0.1", "M")]
        public void ModelKeyTakesPortThenNodeThenAddress(string nodeName, string ipAddress, string portName, string expected)
        {
            // The third row has no node name and no address, and its port starts with "IP_"; the
            // key is then the bare model name "M".
            Assert.Equal(expected, new BrMfInfo("M", nodeName, ipAddress, portName).ModelIFKey);
        }
    }
}
