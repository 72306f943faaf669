/*
 * Places the sample ModelInfo.ini beside the SetupCommonLib assembly, where ConfigFile reads it,
 * and checks the section/key indexer. Known pairs in the model and common sections give their
 * values. An unknown model section, a key absent from a section, and a missing file all give empty
 * text rather than an error.
 */
using System.IO;
using Xunit;

namespace SetupCommonLib.Tests
{
    /// <summary>ModelInfo.ini beside SetupCommonLib.dll, through the kernel32 INI stand-in.</summary>
    public class ConfigFileTests
    {
        private static readonly string ModelInfo = Path.Combine(Path.GetDirectoryName(typeof(ConfigFile).Assembly.Location), "ModelInfo.ini");

        [Fact]
        public void ReadsKeysOfTheModelAndCommonSections()
        {
            // Overwrite is on because the file can be left over from an earlier test or run.
            File.Copy(Path.Combine(HostRun.Sample, "ModelInfo.ini"), ModelInfo, true);
            var config = new ConfigFile();

            Assert.Equal("0123", config["MODEL-X100", ConfigFile.OpenConstants.KEY_PRODUCTID]);
            Assert.Equal("Drivers/PCL", config[ConfigFile.OpenConstants.SECTION_COMMON, ConfigFile.OpenConstants.KEY_PCL_PATH]);
            Assert.Equal("", config["NO-SUCH-MODEL", ConfigFile.OpenConstants.KEY_PRODUCTID]);
            Assert.Equal("", config["MODEL-X100", ConfigFile.OpenConstants.KEY_PRINTTYPE]);
        }

        [Fact]
        public void MissingFileGivesEmptyText()
        {
            // File.Delete does not throw when the file is already absent, so this test works in
            // either order.
            File.Delete(ModelInfo);

            Assert.Equal("", new ConfigFile()[ConfigFile.OpenConstants.SECTION_COMMON, ConfigFile.OpenConstants.KEY_PCL_PATH]);
        }
    }
}
