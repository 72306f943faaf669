using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using RENTAVEX.Common;
using RENTAVEX.Controller.MyAction;
using RENTAVEX.Entity;
using TELRORIX;
using TELRORIX.Common;
using Xunit;

namespace RENTAVEX.Tests
{
    /// <summary>
    /// The scan screen's job: DefaultScanCtrl reads what the scanner supports and scans through AdjustScanner from
    /// DLDPHUTS.dll (the stand-in stubs/DLDPHUTS, whose feeder is the folder named by WIA_FEEDER), beside the program as it ships.
    /// </summary>
    public class ScanJobTests : IDisposable
    {
        private const string ScannerId = "{6BDD1FC6}\\0001";
        private readonly global::Suite.Tests.DataFolders _folders = new global::Suite.Tests.DataFolders();
        private string _devices, _feeder;

        public ScanJobTests()
        {
            global::Suite.Tests.WpfShells.Install();
            Start();
        }

        /// <summary>The program's folders as Splash leaves them, out of the constructor, whose JIT would load AdjustScanner before the empty WPF types.</summary>
        private void Start()
        {
            _devices = Path.Combine(_folders.Root, "devices.txt");
            _feeder = Directory.CreateDirectory(Path.Combine(_folders.Root, "feeder")).FullName;
            File.WriteAllText(_devices, ScannerId + "\tBüro scanner\tExample MODEL-X100 Scanner\t1.0.7.0\n");
            Environment.SetEnvironmentVariable("WIA_DEVICE_LIST", _devices);
            Environment.SetEnvironmentVariable("WIA_FEEDER", _feeder);
            Assert.True(new InitSetting().GetAppConfig());
            AdjustScanner.m_Path = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\";
            AdjustScanner.ClearData();
        }

        public void Dispose()
        {
            _folders.Dispose();
        }

        /// <summary>The scan screen as MyActions opens it for the default scanner: the default settings, then what the scanner supports.</summary>
        private DefaultScanCtrl OpenScanScreen()
        {
            DataDefaultScan model = new DataDefaultScan { Scanner = new Scanner { Id = ScannerId }, Mode = DEFAULT_SCAN_MODE.DEFAULT_SCAN };
            model.SettingsData = new MyActionCtrl().MapItemFavoriteToDefault();
            DefaultScanCtrl ctrl = new DefaultScanCtrl(model);
            int code = 0;
            ctrl.GetScanSettingsCompleted += c => code = c;
            ctrl.LoadScanSettingsData();
            Assert.Equal((int)SCANNER_SUPPORTED.SCAN_COMPLETE, code);
            return ctrl;
        }

        /// <summary>A scan from the feeder with the screen's settings; the code it ends with.</summary>
        private static int Scan(DefaultScanCtrl ctrl)
        {
            BlockingCollection<int> codes = new BlockingCollection<int>();
            ctrl.ScanCompleted += codes.Add;
            ctrl.m_ScanData.SettingsData.KindOfScanner = "1";
            Assert.True(ctrl.Scanning(ctrl.m_ScanData.SettingsData));
            int code;
            Assert.True(codes.TryTake(out code, 20000));
            return code;
        }

        /// <summary>A scanner unplugged after the screen opened ends the scan with OFFLINE, which the screen shows as "can't find the scanner".</summary>
        [Fact]
        public void UnlistedScanner_EndsTheScanWithTheErrorTheScreenShows()
        {
            DefaultScanCtrl ctrl = OpenScanScreen();
            File.WriteAllText(_devices, string.Empty);

            Assert.Equal((int)SCANERRORCODE.MSG_WIA_ERROR_OFFLINE, Scan(ctrl));
            Assert.Empty(AdjustScanner.ListFileData.ListData);
        }
    }
}
