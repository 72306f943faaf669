using System;
using System.Collections.Generic;
using System.IO;
using TELRORIX.Common;
using TELRORIX.Entity;
using TELRORIX.PrinterController;
using Suite.Tests;
using Xunit;

namespace DLDPHSTS.Tests
{
    /// <summary>
    /// What the status monitor does without a window. MainWindow derives from the WPF Window, which Mono lacks, so
    /// its type cannot load here: its alert history and printer files are followed through the TELRORIX calls it makes.
    /// </summary>
    public sealed class StatusMonitorTests : IDisposable
    {
        private readonly DataFolders m_folders = new DataFolders();

        public StatusMonitorTests()
        {
            Assert.True(new InitSetting().GetAppConfig());
        }

        private static AlertINI ReadHistory()
        {
            var history = new AlertINI();
            AlertInformation.ReadAlert(ref history);
            return history;
        }

        [Fact]
        public void Alert_history_keeps_new_alerts_until_they_clear()
        {
            // First pass: no history, so every alert is new.
            AlertINI history = ReadHistory();
            Assert.Empty(history.AlertFileInfor);
            string shown = DateTime.Now.ToString();
            history.PrinterName = "Office";
            history.IsShowSettingAlert = "OFF";
            history.AlertFileInfor.Add(new AlertFileInformation { AlertDescription = "Paper jam", TimeLastCheck = shown });
            history.AlertFileInfor.Add(new AlertFileInformation { AlertDescription = "Toner low", TimeLastCheck = shown });
            Assert.True(AlertInformation.WriteAlert(history));

            // Next pass: the history names the printer and the time each alert was last shown.
            AlertINI next = ReadHistory();
            Assert.Equal("Office", next.PrinterName);
            Assert.Equal(new[] { "Paper jam", "Toner low" }, next.AlertFileInfor.ConvertAll(x => x.AlertDescription));
            Assert.Equal(shown, next.AlertFileInfor[1].TimeLastCheck);

            // The printer reports no alert: the history is dropped, so the next alert counts as new.
            BRATEVEXUtility.DeleteFileINI(AlertInformation.m_alert, true);
            Assert.Empty(ReadHistory().AlertFileInfor);
        }

        [Fact]
        public void A_repeated_alert_shows_again_once_its_interval_has_passed()
        {
            string interval = AppSettings.CreateInstance().PrinterStatusTimerCheck;
            Assert.False(PrinterUtil.CheckDurationTime(DateTime.Now.AddSeconds(-10).ToString(), interval));
            Assert.True(PrinterUtil.CheckDurationTime(DateTime.Now.AddSeconds(-(double.Parse(interval) + 1)).ToString(), interval));
        }

        [Fact]
        public void Printer_files_hold_the_port_address()
        {
            string usb = string.Empty, network = string.Empty, v6 = string.Empty, none = "old";
            Assert.True(PrinterUtil.getPortAddress(ref usb, new PrinterSetting { modeConnect = "USB", usbPortAddress = "USB001", ipv4Address = "192.0.2.7" }));
            Assert.True(PrinterUtil.getPortAddress(ref network, new PrinterSetting { modeConnect = "NetWork", ipv4Address = "192.0.2.7", ipv6Address = "fe80::7" }));
            Assert.True(PrinterUtil.getPortAddress(ref v6, new PrinterSetting { modeConnect = "NetWork", ipv6Address = "fe80::7" }));
            Assert.False(PrinterUtil.getPortAddress(ref none, new PrinterSetting { modeConnect = "NetWork" }));
            Assert.Equal(new[] { "USB001", "192.0.2.7", "fe80::7", "old" }, new[] { usb, network, v6, none });

            // Each pass starts from an empty folder, so the file of a printer that is gone does not stay.
            string folder = BRATEVEXUtility.CreatePathIPAddressFolder();
            Assert.StartsWith(Path.Combine(m_folders.Root, "User"), folder.Replace('\\', '/'));
            Assert.True(BRATEVEXUtility.CreateIPAddressFolder(folder));
            File.WriteAllText(Path.Combine(folder, "Gone printer.txt"), "192.0.2.9");
            BRATEVEXUtility.DeleteIPAddressFolder();
            Assert.False(Directory.Exists(folder));
        }

        [Fact]
        public void The_status_file_goes_into_the_temp_folder_handed_out()
        {
            // The status library writes there; the dashboard deletes that folder at each start.
            File.WriteAllText(LogCtrl.m_pathTempFolder + "PrinterStatus.xml", "<status/>");
        }

        [Fact]
        public void A_printer_on_a_WSD_port_is_kept_with_the_address_its_port_resolves_to()
        {
            // LoadPrinterName after the spooler's queues: grouped by port, then matched by driver; the address of a
            // WSD port comes from ZALLETRA's getIpAddress (stand-in: the WSD port of stubs/ZALLETRA/NetworkPrinters.txt).
            var queues = new List<PrinterSetting>
            {
                new PrinterSetting { nameOS = "Office", portName = "WSD-7c3e5a10-0d2b-4f8e-9a61-2b4c6d8e0f13", driverName = "Example MODEL-X100 PCL" },
                new PrinterSetting { nameOS = "Hall", portName = "WSD-00000000-0000-0000-0000-000000000000", driverName = "Example MODEL-X100 PCL" },
            };
            var printers = new List<PrinterSetting>();
            foreach (PrinterSetting queue in PrinterUtil.SortPrinterListWithPortName(queues, AppSettings.CreateInstance().LstCurrentPrinter))
            {
                PrinterUtil.CompareDriverName(ref printers, queue, AppSettings.CreateInstance().LstCurrentPrinter, false);
            }

            PrinterSetting kept = Assert.Single(printers);
            Assert.Equal(new[] { "Office", "NetWork", "127.0.0.1", "MODEL-X100" }, new[] { kept.nameOS, kept.modeConnect, kept.ipv4Address, kept.PrinterModelName });
        }

        [Fact]
        public void The_default_printers_status_comes_from_its_models_library()
        {
            // The model's library is vendorDLL of its SupportPrinters INI, in dlls beside the program (stand-in stubs/ModelStatus).
            var printer = new PrinterSetting { nameOS = "Office", modeConnect = "NetWork", PrinterModelName = "MODEL-X100", driverName = "Example MODEL-X100 PCL", portName = "WSD-7c3e5a10-0d2b-4f8e-9a61-2b4c6d8e0f13" };
            printer.vendorDLL = PrinterUtil.GetInforPrinterFromINI(printer.PrinterModelName).vendorDLL;

            LoadDynamicDLL.GetPrinterStatus(ref printer);

            Assert.Equal("Out of paper", printer.printerStatus);
            TonerStatus toner = Assert.Single(printer.TonerStatus);
            Assert.Equal("black", toner.TonerColorBar);
            Assert.Equal(40, toner.TonerColorValue);
            Assert.Equal("Tray 1 is empty [024-950]", Assert.Single(printer.AlertDescription).AlertString);
        }

        public void Dispose()
        {
            m_folders.Dispose();
        }
    }
}
