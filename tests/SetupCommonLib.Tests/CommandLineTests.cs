using SetupCommonLib;
using Xunit;

namespace SetupCommonLib.Tests
{
    public class CommandLineTests
    {
        [Fact]
        public void MissingSwitchGivesEmptyText()
        {
            Assert.Equal(string.Empty, CommandLine.GetCommandLineData("/NoSuchSwitch"));
        }
    }
}
