/*
 * Runs ScnDrvInst.exe through HostRun against a WinHost.state seeded with a running stisvc service
 * line. Each test then checks the exit code, the state lines the program leaves, files under the
 * host folder, and the hardware ID stored in the registry under the model key. The cases are a
 * first install by IP address, and a second scanner by node name that gets instance 0001 and "#2"
 * TWAIN names. They also cover a reinstall that replaces a stale numbered TWAIN folder, and an
 * unknown model that exits with 255 but still leaves the firewall line.
 */
using System.IO;
using Xunit;

namespace SetupCommonLib.Tests
{
    /// <summary>ScnDrvInst from its start, against the Windows host stand-in.</summary>
    public class ScnDrvInstTests
    {
        /// <summary>
        /// State lines are tab-separated. After a run, the service line gains a trailing "1"
        /// column, as the expected arrays show.
        /// </summary>
        private const string Service = "service\tstisvc\tRunning";
        /// <summary>
        /// This firewall line is expected after every run, including the failing one.
        /// </summary>
        private const string Firewall = "firewall\t54925\t7\tExample Network Scanner\tStiSvc";
        /// <summary>
        /// This is a prefix under the host folder; the program appends the scanner's number, "1"
        /// for the first and "2" for the second.
        /// </summary>
        private const string TwainDir = "twain_32/Example/MX100N";

        [Fact]
        public void InstallsTheNetworkScannerByIpAddress()
        {
            var run = new HostRun(Service);

            Assert.Equal(0, run.Run("ScnDrvInst.exe", "/ModelName=MODEL-X100 /IpAddress=127.0.0.1 /PortName=IP_SCN1"));

            // The lines come in order: service; scanner device ROOT\IMAGE\0000 with the driver
            // folder under App; netscan entry number 1 with the address; firewall.
            Assert.Equal(new[]
            {
                "service\tstisvc\tRunning\t1",
                "scanner\tROOT\\IMAGE\\0000\t0123&NETSCN\t" + Path.Combine(run.App, "Drivers/Scanner"),
                "netscan\tROOT\\IMAGE\\0000\t1\t127.0.0.1",
                Firewall,
            }, run.State);
            Assert.True(File.Exists(Path.Combine(run.Host, "NetScanSys.dat")));
            Assert.True(Directory.Exists(Path.Combine(run.Host, TwainDir + "1")));
            // Because /PortName was given, the model key is "MODEL-X100_IP_SCN1" rather than the
            // model joined to the address.
            Assert.Equal(@"ROOT\IMAGE\0000", HostRun.BrMfInfoValue("MODEL-X100_IP_SCN1", BrMfInfo.OpenConstants.REG_NAME_NETSCN_HARDWAREID));
        }

        [Fact]
        public void SecondScannerByNodeNameGetsNumberedTwainNames()
        {
            // An existing scanner device 0000 is seeded, so the new one becomes device 0001 and
            // scanner number 2.
            var run = new HostRun(Service, "scanner\tROOT\\IMAGE\\0000\t0123&NETSCN\tDrivers/Scanner");

            Assert.Equal(0, run.Run("ScnDrvInst.exe", "/ModelName=MODEL-X100 /NodeName=BRN001122"));

            // The netscan line has an empty address column and the node name in the last column.
            Assert.Contains("netscan\tROOT\\IMAGE\\0001\t2\t\tBRN001122", run.State);
            var twainIni = new IniFile(Path.Combine(run.Host, TwainDir + "2", "TWMX100N.ini"));
            Assert.Equal("TW-Example MODEL-X100 LAN #2", twainIni["General", "TwdsName"]);
            Assert.Equal("Example MODEL-X100 LAN #2", twainIni["General", "StiName"]);
            Assert.Equal(@"ROOT\IMAGE\0001", HostRun.BrMfInfoValue("MODEL-X100_BRN001122", BrMfInfo.OpenConstants.REG_NAME_NETSCN_HARDWAREID));
        }

        [Fact]
        public void ReinstallReplacesTheOldNumberedTwainFolder()
        {
            var run = new HostRun(Service);
            string old = Path.Combine(run.Host, TwainDir + "1");
            Directory.CreateDirectory(old);
            File.WriteAllText(Path.Combine(old, "stale.txt"), "old install");

            Assert.Equal(0, run.Run("ScnDrvInst.exe", "/ModelName=MODEL-X100 /IpAddress=127.0.0.1"));

            // No unnumbered TWAIN folder is created. The stale file is gone and a fresh
            // TWMX100N.ini is present.
            Assert.False(Directory.Exists(Path.Combine(run.Host, TwainDir)));
            Assert.False(File.Exists(Path.Combine(old, "stale.txt")));
            Assert.True(File.Exists(Path.Combine(old, "TWMX100N.ini")));
        }

        [Fact]
        public void ModelWithoutSectionFailsAndStillOpensTheFirewall()
        {
            var run = new HostRun(Service);

            // The program fails with 255. The state holds only the service and firewall lines,
            // with no scanner or netscan entries.
            Assert.Equal(255, run.Run("ScnDrvInst.exe", "/ModelName=NO-SUCH-MODEL /IpAddress=127.0.0.1"));

            Assert.Equal(new[] { "service\tstisvc\tRunning\t1", Firewall }, run.State);
        }
    }
}
