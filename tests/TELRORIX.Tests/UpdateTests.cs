/*
 * Drives the update flow against the local server: ReadXmlServer.ReadAll fetches the server's file
 * list, Download.CheckSoftware keeps entries whose server version is newer than the one in the
 * settings, and UpdateSW downloads the installer an entry names. Each test gets a fresh instance,
 * so the constructor writes the settings again before every test: the server's top.xml and current
 * version 1.0.0.0. A test that needs other settings overwrites them itself. AutoUpdateFW runs in
 * the background, so its test waits on the program's log before reading Firmware.ini.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using TELRORIX.Common;
using TELRORIX.Communicate;
using TELRORIX.Entity;
using TELRORIX.UpdateFactory;
using TELRORIX.XmlHelper;
using Xunit;

namespace TELRORIX.Tests
{
    /// <summary>Update check and download against the update server stub, as the update service runs them.</summary>
    [Collection("TELRORIX")]
    public class UpdateTests
    {
        private readonly Suite m_suite;

        public UpdateTests(Suite suite)
        {
            m_suite = suite;
            m_suite.WriteSettings(m_suite.Server.Url + "top.xml", "1.0.0.0");
        }

        [Fact]
        public void CheckFindsTheNewerModuleOnTheServer()
        {
            var files = ReadXmlServer.ReadAll();
            var updates = Download.CheckSoftware(files);

            SoftwareINI update = Assert.Single(updates);
            Assert.Equal(Suite.ModuleId, update.ModuleID);
            Assert.Equal("1.0.0.0", update.CurrentVersion);
            Assert.Equal("2.0.0.0", update.LastestVersion);
            Assert.Equal(m_suite.Server.Url + "common/", update.Http);
            Assert.Equal("setup.exe", update.File);
        }

        [Fact]
        public void CheckFindsNoneWhenTheVersionsAreEqual()
        {
            m_suite.WriteSettings(m_suite.Server.Url + "top.xml", "2.0.0.0");

            Assert.Empty(Download.CheckSoftware(ReadXmlServer.ReadAll()));
        }

        [Fact]
        public void DownloadFetchesTheFileTheServerNames()
        {
            SoftwareINI update = Download.CheckSoftware(ReadXmlServer.ReadAll()).Single();

            Assert.True(new UpdateSW.UpdateSW().DownloadInstallerFile(ref update));

            string file = Path.Combine(m_suite.Root, "AllUsers", "Printer Hub", "RENVELINUpdate", "2.0.0.0", "setup.exe");
            // Verify holds the expected size as text, so it is compared with the saved file's byte
            // length turned into a string.
            Assert.Equal(update.Verify, new FileInfo(file).Length.ToString());
        }

        [Fact]
        public void DownloadFailsWhenTheServerLacksTheFile()
        {
            SoftwareINI update = Download.CheckSoftware(ReadXmlServer.ReadAll()).Single();
            // Only the name changes: the server folder stays valid but holds no such file, so the
            // download must report false.
            update.File = "missing.exe";

            Assert.False(new UpdateSW.UpdateSW().DownloadInstallerFile(ref update));
        }

        [Fact]
        public void CheckFindsNothingWhenTheServerIsDown()
        {
            // FreePort gives a port that nothing listens on, so the request for top.xml fails.
            m_suite.WriteSettings("http://127.0.0.1:" + LocalServer.FreePort() + "/top.xml", "1.0.0.0");

            // Null when no network interface is up (the reachability check is skipped then), else empty.
            Assert.Empty(ReadXmlServer.ReadAll() ?? new System.Collections.Generic.List<XmlServer.File>());
        }

        [Fact]
        public void MalformedXmlFromTheServerGivesNoFiles()
        {
            // With an empty software list and XML that does not parse, ReadFile returns null.
            Assert.Null(ReadXmlServer.ReadFile(new System.Collections.Generic.List<IF.SwList.sw>(), m_suite.Server.Url + "broken.xml"));
        }

        [Fact]
        public void AutomaticPrinterCheck_StoresItsTimeWhereTheMainPageReadsIt()
        {
            Assert.True(Firmware.SetPathFirmWare());
            // Clearing the time first means the later read can only pass if the check wrote a new
            // one.
            General.Instance.UpdateServiceLastCheck = string.Empty;

            // The count is taken before Start, so completion lines that earlier checks left in the
            // same logs are not taken for this one.
            int checks = CompletedChecks();
            new AutoUpdateFW().Start(ReadXmlServer.ReadAll());

            // The check's last step logs its end, after it has written Firmware.ini.
            Assert.True(SpinWait.SpinUntil(() => CompletedChecks() > checks, 60000));
            // Clearing again makes ReadGeneral load the time from Firmware.ini instead of finding
            // it still set in memory.
            General.Instance.UpdateServiceLastCheck = string.Empty;
            Assert.True(Firmware.ReadGeneral());
            Assert.InRange(DateTime.Now - Convert.ToDateTime(General.Instance.UpdateServiceLastCheck), TimeSpan.Zero, TimeSpan.FromMinutes(1));
        }

        [Fact]
        public void ReadingTheLastCheckAgainKeepsOneEntryAPrinter()
        {
            Assert.True(Firmware.SetPathFirmWare());
            LastCheckINI.Instance.LastCheck.Clear();
            LastCheckINI.Instance.LastCheck.Add(new LastCheckINI { PrinterID = "printer1", NeedUpdate = "0" });
            Assert.True(Firmware.WriteLastCheckIni());

            Assert.True(Firmware.ReadLastCheck());
            // A second read must replace the list rather than append to it, or printer1 would
            // appear twice.
            Assert.True(Firmware.ReadLastCheck());
            Assert.Equal("printer1", Assert.Single(LastCheckINI.Instance.LastCheck).PrinterID);
        }

        /// <summary>The log lines that end an automatic check, read beside the program, which goes on appending.</summary>
        private int CompletedChecks()
        {
            // Log files may sit in any folder below the root; with no root yet the count is zero.
            string[] logs = Directory.Exists(m_suite.Root) ? Directory.GetFiles(m_suite.Root, "TELRORIXLogfile_*", SearchOption.AllDirectories) : new string[0];
            return logs.Sum(file =>
            {
                // FileShare.ReadWrite lets the file open while the program still holds it open for
                // appending.
                using (var log = new StreamReader(new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    return log.ReadToEnd().Split('\n').Count(line => line.Contains(LogMessage.AUTO_UPDATE_COMPLETE));
                }
            });
        }

        [Theory]
        [InlineData("1.0.0.0", "2.0.0.0", true)]
        [InlineData("2.0.0.0", "2.0.0.0", false)]
        [InlineData("10.0.0.0", "9.0.0.0", false)]
        [InlineData("1.0.0.0", "not a version", false)]
        public void VersionComparisonNeedsAStrictlyNewerServerVersion(string current, string server, bool needed)
        {
            Assert.Equal(needed, Download.IsNeedUpdate(current, server));
        }
    }
}
