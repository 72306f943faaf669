/*
 * Runs PrtDrvInst.exe through HostRun with command-line switches and checks the spooler state it
 * leaves. run.State is a list of tab-separated records whose first field gives the kind ("port",
 * "printer", "default", "data"). HostRun.BrMfInfoValue reads values stored under a key built from
 * the model name, plus "_" and the IP address or node name when the port is a network one. A
 * HostRun can be given starting records, and several runs on one HostRun act on the same state.
 */
using System.Linq;
using SetupCommonLib;
using SetupCommonLib.Tests;
using Xunit;

namespace PrtDrvInst.Tests
{
    /// <summary>PrtDrvInst from its start, against the Windows host stand-in (print spooler).</summary>
    public class PrtDrvInstTests
    {
        /// <summary>
        /// The trailing space matters: driver names are this prefix followed directly by "PCL",
        /// "XPS", "PS" or "Fax", e.g. "Example MODEL-X100 PCL".
        /// </summary>
        private const string Model = "Example MODEL-X100 ";

        /// <summary>
        /// Keeps the order of State, so comparing whole arrays also checks the order in which the
        /// printers were added.
        /// </summary>
        private static string[] Printers(HostRun run)
        {
            return run.State.Where(line => line.StartsWith("printer\t")).ToArray();
        }

        [Fact]
        public void NetworkPortGetsTheFourPrintersTheDefaultAndTheFaxSettings()
        {
            var run = new HostRun();

            Assert.Equal(0, run.Run("PrtDrvInst.exe", "/ModelName=MODEL-X100 /IpAddress=127.0.0.1 /EntryName=Office /DefaultPrinter=1 /SharedPrinter=1 /ShareName=OfficeShare /Lang=ENU"));

            // Port record: name "IP_" plus the address, then the address, then port 9100.
            Assert.Contains("port\tIP_127.0.0.1\t127.0.0.1\t9100", run.State);
            // Printer record fields: name, driver, port, share name, then a number. The fax
            // printer gets no share name even with /SharedPrinter=1, and its last field differs
            // from the other three.
            Assert.Equal(new[]
            {
                "printer\tOffice\t" + Model + "PCL\tIP_127.0.0.1\tOfficeShare\t72",
                "printer\tOffice XPS\t" + Model + "XPS\tIP_127.0.0.1\tOfficeShare XPS\t72",
                "printer\tOffice PS emulate\t" + Model + "PS\tIP_127.0.0.1\tOfficeShare PS emulate\t72",
                "printer\tOffice Fax\t" + Model + "Fax\tIP_127.0.0.1\t\t64",
            }, Printers(run));
            Assert.Contains("default\tOffice", run.State);
            // The fax printer's IniSection is the same model_address key that BrMfInfoValue uses
            // below.
            Assert.Contains("data\tOffice Fax\tIniSection\tMODEL-X100_127.0.0.1", run.State);
            Assert.Contains("data\tOffice Fax\tA3\t0", run.State);
            Assert.Contains("data\tOffice Fax\tMaximumNumberOfBroadcasting\t50", run.State);
            Assert.Equal("Office", HostRun.BrMfInfoValue("MODEL-X100_127.0.0.1", BrMfInfo.OpenConstants.REG_NAME_PRINTERNAME));
            Assert.Equal("Office PS emulate", HostRun.BrMfInfoValue("MODEL-X100_127.0.0.1", BrMfInfo.OpenConstants.REG_NAME_PSPRINTERNAME));
            Assert.Equal("Office Fax", HostRun.BrMfInfoValue("MODEL-X100_127.0.0.1", BrMfInfo.OpenConstants.REG_NAME_FAXTXNAME));
        }

        [Fact]
        public void SecondRunWithAnotherEntryNameRenamesThePrinters()
        {
            var run = new HostRun();
            // This first run only installs the "Office" printers, so its exit code is not checked.
            run.Run("PrtDrvInst.exe", "/ModelName=MODEL-X100 /NodeName=BRN001122 /EntryName=Office /Lang=ENU");

            Assert.Equal(0, run.Run("PrtDrvInst.exe", "/ModelName=MODEL-X100 /NodeName=BRN001122 /EntryName=Desk /Lang=ENU"));

            // Still exactly four printer records: the second run renames the printers instead of
            // adding a new set.
            Assert.Equal(new[] { "Desk", "Desk XPS", "Desk PS emulate", "Desk Fax" }, Printers(run).Select(line => line.Split('\t')[1]));
            Assert.Contains("data\tDesk Fax\tA3\t0", run.State);
            Assert.Equal("Desk Fax", HostRun.BrMfInfoValue("MODEL-X100_BRN001122", BrMfInfo.OpenConstants.REG_NAME_FAXTXNAME));
        }

        [Fact]
        public void UsbPortMakesTheDevicesPclPrinterDefaultAndAddsTheOthers()
        {
            // Starts with a USB001 port and a PCL printer already on it under its own name.
            var run = new HostRun("port\tUSB001", "printer\tMX100 USB\t" + Model + "PCL\tUSB001\t\t64");

            Assert.Equal(0, run.Run("PrtDrvInst.exe", "/ModelName=MODEL-X100 /UsbPort=USB001 /DefaultPrinter=1 /Lang=ENU"));

            Assert.Contains("default\tMX100 USB", run.State);
            // The existing printer keeps its name. With no /EntryName, the added printers are
            // named after their drivers, and the USB key is the bare model name.
            Assert.Equal(new[] { "MX100 USB", Model + "XPS", Model + "PS", Model + "Fax" }, Printers(run).Select(line => line.Split('\t')[1]));
            Assert.Equal(Model + "Fax", HostRun.BrMfInfoValue("MODEL-X100", BrMfInfo.OpenConstants.REG_NAME_FAXTXNAME));
        }

        [Fact]
        public void NoPortFailsAndInstallsNothing()
        {
            var run = new HostRun();

            // Exit code 255 with no port switch, and State stays empty: nothing is added before
            // the failure.
            Assert.Equal(255, run.Run("PrtDrvInst.exe", "/ModelName=MODEL-X100 /Lang=ENU"));

            Assert.Empty(run.State);
        }

        [Fact]
        public void MissingPsPackageFailsButTheOtherPrintersAreInstalled()
        {
            var run = new HostRun();

            // /Lang=XXX makes the PS printer fail (exit 255), while the other three printers are
            // still installed in order.
            Assert.Equal(255, run.Run("PrtDrvInst.exe", "/ModelName=MODEL-X100 /IpAddress=127.0.0.1 /Lang=XXX"));

            Assert.Equal(new[] { Model + "PCL", Model + "XPS", Model + "Fax" }, Printers(run).Select(line => line.Split('\t')[1]));
        }
    }
}
