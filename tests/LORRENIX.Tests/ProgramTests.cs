/*
 * Runs LORRENIX.exe under mono in a fresh temporary folder and checks the printer icons and the
 * log it leaves there. Run writes the inputs (an ini beside the test assembly, a devices.txt of
 * "name|thumbnail path" lines in the working directory), points XDG_DATA_HOME and ALLUSERSPROFILE
 * into the folder, then requires exit code 0 and returns the first log file's text. Thumbnail
 * creates the files that those device lines point to, so it is called while the arguments to Run
 * are built.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace LORRENIX.Tests
{
    /// <summary>
    /// Runs LORRENIX.exe from its start under Mono, as 001 launches it, on printers listed for the WinRT stand-in.
    /// </summary>
    public class ProgramTests
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so every test gets its own uniquely named
        /// folder and no files are shared between tests.
        /// </summary>
        private readonly string m_root = Path.Combine(Path.GetTempPath(), "lorrenix-tests-" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// Sits under XDG_DATA_HOME ("user"), then "Printer Hub", the AppDataFolder value that Run
        /// writes to the ini.
        /// </summary>
        private string IconFolder => Path.Combine(m_root, "user", "Printer Hub", "FolderIconPrinter", "Win8IconTemp");

        private string Run(params string[] devices)
        {
            Directory.CreateDirectory(m_root);
            // The ini goes beside the test assembly, the folder LORRENIX.exe is launched from, and
            // sets the data folder name that IconFolder and the Log path expect.
            File.WriteAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "RENTAVEX.ini"), "[GENERAL]\r\nAppDataFolder=Printer Hub\r\n");
            // One line per printer, each in the form "name|thumbnail path".
            File.WriteAllLines(Path.Combine(m_root, "devices.txt"), devices);
            var start = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LORRENIX.exe") + "\"")
            {
                WorkingDirectory = m_root,
                UseShellExecute = false
            };
            start.EnvironmentVariables["XDG_DATA_HOME"] = Path.Combine(m_root, "user");
            start.EnvironmentVariables["ALLUSERSPROFILE"] = Path.Combine(m_root, "all");
            using (Process process = Process.Start(start))
            {
                process.WaitForExit();
                // A non-zero exit fails the test here, before any log is read.
                Assert.Equal(0, process.ExitCode);
            }
            // Throws if the Log folder holds no file; only one log is expected per run.
            return File.ReadAllText(Directory.GetFiles(Path.Combine(m_root, "user", "Printer Hub", "Log"))[0]);
        }

        private string Thumbnail(string name, string content)
        {
            string path = Path.Combine(m_root, name);
            // Thumbnail can run before Run has made the folder.
            Directory.CreateDirectory(m_root);
            File.WriteAllText(path, content);
            return path;
        }

        [Fact]
        public void EachPrinterThumbnailIsSavedAsItsIcon()
        {
            string log = Run("Office Laser|" + Thumbnail("a.bin", "first image"), "Hall Color|" + Thumbnail("b.bin", "second image"));

            Assert.Equal("first image", File.ReadAllText(Path.Combine(IconFolder, "Office Laser.png")));
            Assert.Equal("second image", File.ReadAllText(Path.Combine(IconFolder, "Hall Color.png")));
            Assert.Contains("GetIconWin8 End", log);
        }

        [Fact]
        public void UnreadableThumbnailIsLoggedAndTheNextPrinterStillSaved()
        {
            // missing.bin is never written, so reading it fails, and the second printer shows that
            // processing goes on after that failure.
            string log = Run("Broken|" + Path.Combine(m_root, "missing.bin"), "Hall Color|" + Thumbnail("b.bin", "second image"));

            Assert.Contains("FileNotFoundException", log);
            Assert.False(File.Exists(Path.Combine(IconFolder, "Broken.png")));
            Assert.Equal("second image", File.ReadAllText(Path.Combine(IconFolder, "Hall Color.png")));
        }
    }
}
