using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using RENTAVEX.Controller.MyAction;
using RENTAVEX.Entity;
using TELRORIX.Common;
using TELRORIX.Entity;
using Xunit;

namespace RENTAVEX.Tests
{
    /// <summary>
    /// The default scanner of My Actions: the scanners come from DLDPHUTS.dll (the stand-in stubs/DLDPHUTS, which
    /// lists the devices of the file named by WIA_DEVICE_LIST), the supported ones are those of the model files shipped
    /// in SupportPrinters beside the program, and the choice is kept in the user settings.
    /// </summary>
    public class ScannerChoiceTests : IDisposable
    {
        private readonly global::Suite.Tests.DataFolders _folders = new global::Suite.Tests.DataFolders();
        private readonly string _devices;

        public ScannerChoiceTests()
        {
            global::Suite.Tests.WpfShells.Install();
            if (!UriParser.IsKnownScheme("pack"))
            {
                // WPF registers the scheme of its resource URIs (pack://application:,,,/...) when it loads.
                UriParser.Register(new GenericUriParser(GenericUriParserOptions.GenericAuthority), "pack", -1);
            }
            _devices = Path.Combine(_folders.Root, "devices.txt");
            Environment.SetEnvironmentVariable("WIA_DEVICE_LIST", _devices);
            Assert.True(new InitSetting().GetAppConfig());
            CurrentPrinter model = Assert.Single(AppSettings.CreateInstance().LstCurrentPrinter);
            Assert.Equal("MODEL-X100", model.SysOName);
            Assert.Equal(new[] { "MODEL-X100" }, model.SysOScanName);
        }

        public void Dispose()
        {
            _folders.Dispose();
        }

        /// <summary>
        /// MyActions lists the supported scanners that answer (its scanner-found codes), then takes the saved default or else the first by
        /// name and saves it; PrinterOrScannerSel saves the one the user picks. The scan screen finds it connected.
        /// </summary>
        [Fact]
        public void SupportedScannersAreListed_TheFirstByNameIsTheDefault_TheChoiceIsSaved()
        {
            File.WriteAllText(_devices, "# id, name, description, driver version\n" +
                "{6BDD1FC6}\\0002\tZimmer scanner\tExample MODEL-X100 Scanner\t1.0.7.0\n" +
                "{6BDD1FC6}\\0003\tOther scanner\tOther Brand X1\t2.0\n" +
                "{6BDD1FC6}\\0001\tBüro scanner\tExample MODEL-X100 Scanner\t1.0.7.0\n");

            DeviceInfo device = new DeviceManager().Devices.Last();
            Assert.Equal(new[] { "{6BDD1FC6}\\0001", "Büro scanner", "Example MODEL-X100 Scanner", "Büro scanner" },
                new[] { device.ID, device.Name, device.Description, device.FriendlyName });
            Assert.False(device.IsNetwork);

            var myAction = new MyActionCtrl();
            var codes = new List<int>();
            myAction.AddNewFavoritecomplete += (code, state) => codes.Add(code);
            myAction.GetScanner();
            myAction.threadGetScanner.Join();
            Assert.Equal(new[] { "Zimmer scanner", "Büro scanner" }, myAction.m_Data.m_ScanList.Select(s => s.Name));
            // MyActions shows the scanner panel on these codes.
            Assert.Equal(new[] { (int)MYACTION_MODE.CREATE_NEW_SCANCATION, (int)MYACTION_MODE.CREATE_NEW_SCANCATION, (int)MYACTION_MODE.GET_SCANNER_COMPLETE }, codes);

            Assert.True(myAction.GetScannerDefault());
            Assert.Equal("{6BDD1FC6}\\0001", myAction.m_Data.CurrentSccanner.Id);
            Assert.True(new AdjustScanner(myAction.m_Data.CurrentSccanner).IsConnectDevice());
            myAction.SetScannerDefault(myAction.m_Data.m_ScanList[0]);
            Assert.True(new InitSetting().GetAppConfig());
            Assert.Equal("{6BDD1FC6}\\0002", UserSettings.Instance.CurrentDefaultScannerPort);
        }

        /// <summary>
        /// A scanner unplugged after the list was made answers offline; with no scanner, discovery still ends
        /// (code 4) and there is no default.
        /// </summary>
        [Fact]
        public void UnpluggedScannerIsOffline_NoScannerGivesNoDefault()
        {
            File.WriteAllText(_devices, "{6BDD1FC6}\\0001\tBüro scanner\tExample MODEL-X100 Scanner\t1.0.7.0\n");
            DeviceInfo device = Assert.Single(new DeviceManager().Devices);
            File.WriteAllText(_devices, string.Empty);

            var myAction = new MyActionCtrl();
            Assert.Equal(SCANERRORCODE.MSG_WIA_ERROR_OFFLINE, myAction.ConnectDevice(device));
            Assert.False(new AdjustScanner(new Entity.Scanner { Id = device.ID }).IsConnectDevice());
            var codes = new List<int>();
            myAction.AddNewFavoritecomplete += (code, state) => codes.Add(code);
            myAction.GetScanner();
            myAction.threadGetScanner.Join();
            Assert.Empty(myAction.m_Data.m_ScanList);
            Assert.Equal(new[] { (int)MYACTION_MODE.GET_SCANNER_COMPLETE }, codes);
            Assert.True(myAction.GetScannerDefault());
            Assert.Null(myAction.m_Data.CurrentSccanner);
        }
    }
}
