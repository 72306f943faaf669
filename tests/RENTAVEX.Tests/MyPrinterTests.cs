using System;
using System.Collections.Generic;
using TELRORIX;
using TELRORIX.Common;
using TELRORIX.Entity;
using TELRORIX.PrinterController;
using TELRORIX.UpdateFactory;
using Xunit;

namespace RENTAVEX.Tests
{
    /// <summary>
    /// My Printer and the printer page: a supported network printer answers over SNMP (ZALLETRA.dll, the stand-in
    /// stubs/ZALLETRA and its NetworkPrinters.txt), and its status and firmware come from its model's library in dlls
    /// beside the program (the stand-in stubs/ModelStatus and its ModelStatus.txt), loaded through kernel32 (WinHost).
    /// </summary>
    public class MyPrinterTests : IDisposable
    {
        private readonly global::Suite.Tests.DataFolders _folders = new global::Suite.Tests.DataFolders();

        public MyPrinterTests()
        {
            Assert.True(new InitSetting().GetAppConfig());
        }

        public void Dispose()
        {
            _folders.Dispose();
        }

        /// <summary>
        /// LoadPrinterCtrl keeps the printer that LoadPrinterName matched by driver (its WSD port resolved to its
        /// address) once it answers, with its firmware; the printer page offers the server's firmware that the last
        /// check kept only while the printer's own differs (PrinterPage.ShowMessageUpdate).
        /// </summary>
        [Fact]
        public void ThePrinterPageOffersTheServersFirmwareWhileThePrinterHasAnother()
        {
            var matched = new PrinterSetting { nameOS = "Office", portName = "WSD-7c3e5a10-0d2b-4f8e-9a61-2b4c6d8e0f13", driverName = "Example MODEL-X100 PCL", modeConnect = "NetWork", ipv4Address = "127.0.0.1", PrinterModelName = "MODEL-X100" };
            PrinterSetting printer = Assert.Single(new MyPrinterCtrl().LoadPrinterCtrl(new List<PrinterSetting> { matched }));
            Assert.Equal("1.3.6.1.4.1.32473.1.100", printer.sysOID);
            Assert.Equal("Network:1.02", printer.firmwareVerisonStr);

            UpdateFWInfomation update = AutoUpdateFW.CreateUpdateInfor(printer);
            PrinterUtil.SetLastCheck(update, LASTCHECK.FW_VERSION_NAME, "Network");
            PrinterUtil.SetLastCheck(update, LASTCHECK.FW_VERSION, "1.03");
            string version = string.Empty, name = string.Empty;
            Assert.True(new FirmWareUpdateUtil().IsNeedToUpdate(update, ref version, ref name));
            Assert.Equal("Network:1.03", name + ":" + version);

            PrinterUtil.SetLastCheck(update, LASTCHECK.FW_VERSION, "1.02");
            Assert.False(new FirmWareUpdateUtil().IsNeedToUpdate(update, ref version, ref name));
        }
    }
}
