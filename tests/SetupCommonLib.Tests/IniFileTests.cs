/*
 * Seeds a temp INI file, then sets an existing key and a key in a section that does not exist yet
 * through IniFile's indexer. It reads all three values back and checks the file still holds only
 * one TwdsName line.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace SetupCommonLib.Tests
{
    public class IniFileTests
    {
        [Fact]
        public void WrittenKeyIsReplacedAndReadBack()
        {
            string path = Path.GetTempFileName();
            File.WriteAllText(path, "[General]\r\nTwdsName=TW-Example\r\nStiName=Example\r\n");
            var iniFile = new IniFile(path);

            // The new value contains " #2", which checks that spaces and '#' survive the write and
            // the read.
            iniFile["General", "TwdsName"] = "TW-Example #2";
            iniFile["Other", "Key"] = "Value";

            Assert.Equal("TW-Example #2", iniFile["General", "TwdsName"]);
            Assert.Equal("Example", iniFile["General", "StiName"]);
            Assert.Equal("Value", iniFile["Other", "Key"]);
            // Exactly one matching line means the old TwdsName entry was replaced, not appended
            // to.
            Assert.Single(File.ReadAllLines(path), line => line.StartsWith("TwdsName="));
        }
    }
}
