using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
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
    /// DLDPHUTS.dll (the stand-in stubs/DLDPHUTS, whose feeder is the folder named by WIA_FEEDER), and the pages are
    /// edited and joined through DLDPHCIP.dll (the stand-in stubs/DLDPHCIP), both beside the program as it ships.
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

        /// <summary>A page of width x height pixels, dark on its left half (without resolution: Mono's TIFF encoder writes none).</summary>
        private static void Page(string path, int width, int height)
        {
            using (Bitmap page = new Bitmap(width, height))
            using (Graphics graphics = Graphics.FromImage(page))
            {
                graphics.Clear(Color.White);
                graphics.FillRectangle(Brushes.DarkBlue, 0, 0, width / 2, height);
                page.Save(path, ImageFormat.Tiff);
            }
        }

        private static Size SizeOf(string path)
        {
            using (Image image = Image.FromFile(path))
            {
                return image.Size;
            }
        }

        private static string TempScanFolder()
        {
            return AdjustScanner.m_Path + Utility.GetFolderTemp(Constant.FOLDER_TEMP_SCAN);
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

        /// <summary>
        /// DefaultScanCtrl.SaveImage's join of the pages into one PDF or TIFF file (SaveImage first checks the folder's
        /// Windows access rules, which Mono cannot read, so it answers PERMISSION here).
        /// </summary>
        private static SAVE_SCAN_STATUS Join(List<string> pages, string file, int imageType, string password)
        {
            MethodInfo join = typeof(Utility).GetMethods(BindingFlags.NonPublic | BindingFlags.Static)
                .Single(m => m.Name == "ConvertImageAndSave" && m.GetParameters()[0].ParameterType == typeof(string[]) && m.GetParameters()[1].ParameterType == typeof(string));
            return (SAVE_SCAN_STATUS)join.Invoke(null, new[] { pages.ToArray(), file, Enum.ToObject(join.GetParameters()[2].ParameterType, imageType), password });
        }

        /// <summary>
        /// What the scanner supports fills the screen's lists; the scanned pages (1.tiff, 2.tiff of the scan folder, as
        /// AdjustScanner leaves them) are joined into one PDF with a password, two pages of their own sizes (at 72 dots per
        /// inch, as they have no resolution), and into one TIFF of two pages. Under Mono a scan stops at the page's preview (WPF's
        /// BitmapImage, which Mono's WindowsBase cannot freeze), so the pages are made here.
        /// </summary>
        [Fact]
        public void ScannerSettingsAreRead_PagesAreSavedAsOnePdfAndOneTiff()
        {
            DefaultScanCtrl ctrl = OpenScanScreen();
            DataDefaultScan shown = ctrl.m_ScanData;
            Assert.Equal(new[] { 200, 300, 400, 600 }, shown.ItemResolutions.Select(r => r.ResolutionName));
            Assert.Equal(new[] { 1, 2, 4 }, shown.ItemColorSettings.Select(c => c.Value));
            Assert.Equal(new[] { 2, 1, 3 }, shown.ItemSources.Select(s => s.Value));
            Assert.Equal(new[] { -100.0, 100.0 }, new[] { shown.MinBrightness, shown.MaxBrightness });
            Assert.DoesNotContain(shown.ItemDocumentSizesOfFlatbed, d => d.PageSize == Constant.PAGESIZE_LEGAL);
            Assert.Contains(shown.ItemDocumentSizesOfFeeder, d => d.PageSize == Constant.PAGESIZE_LEGAL);

            string folder = Directory.CreateDirectory(TempScanFolder()).FullName + "/";
            Page(folder + "1.tiff", 850, 1100);
            Page(folder + "2.tiff", 827, 1169);
            List<string> pages = new List<string> { folder + "1.tiff", folder + "2.tiff" };

            Assert.Equal(SAVE_SCAN_STATUS.OK, Join(pages, folder + "Scan.pdf", 1, "secret"));
            string pdf = File.ReadAllText(folder + "Scan.pdf", System.Text.Encoding.GetEncoding("iso-8859-1"));
            Assert.Equal(new[] { "0 0 850 1100", "0 0 827 1169" }, Regex.Matches(pdf, @"/MediaBox \[\s*(.*?)\s*\]").Cast<Match>().Select(m => m.Groups[1].Value));
            Assert.Contains("/Encrypt", pdf);

            Assert.Equal(SAVE_SCAN_STATUS.OK, Join(pages, folder + "Scan.tiff", 3, string.Empty));
            using (Image tiff = Image.FromFile(folder + "Scan.tiff"))
            {
                Assert.Equal(2, tiff.GetFrameCount(FrameDimension.Page));
                tiff.SelectActiveFrame(FrameDimension.Page, 1);
                Assert.Equal(new Size(827, 1169), tiff.Size);
            }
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

        /// <summary>Deleting a page before the selected one: the selection follows that page, and an edit of it changes that page only.</summary>
        [Fact]
        public void DeletingAnEarlierPage_KeepsTheSelectedPageSelected()
        {
            var pages = new ListScanData();
            var first = new FileScanData { ImageFile = "1.tiff" };
            pages.Add(first);
            pages.Add(new FileScanData { ImageFile = "2.tiff" });
            pages.Add(new FileScanData { ImageFile = "3.tiff" });
            pages.Index = 2;

            pages.Remove(string.Empty, new List<FileScanData> { first });
            Assert.Equal(1, pages.Index);
            pages.Current = new FileScanData { ImageFile = "3b.tiff" };
            Assert.Equal(new[] { "2.tiff", "3b.tiff" }, pages.ListData.Select(page => page.ImageFile));
        }

        /// <summary>The rotate and crop tools: a turn by 90 degrees swaps width and height, a crop gives the cut's size in pixels.</summary>
        [Fact]
        public void RotationSwapsTheSides_CropGivesTheCutSize()
        {
            string folder = Directory.CreateDirectory(TempScanFolder()).FullName + "/";
            Page(folder + "1.tiff", 850, 1100);
            ScanUtils.Init(folder);

            Rotate rotate = new Rotate();
            Assert.True(rotate.Init(folder, "1.tiff"));
            ScanUtils.DisplayImage.Angle = 90;
            string path = folder + "1.tiff";
            Assert.True(rotate.Save(ref path, true));
            Assert.Equal(new Size(1100, 850), SizeOf(path));

            Crop crop = new Crop { With = 550, Height = 425, cropX = 50, cropY = 25, cropWidth = 200, cropHeight = 150 };
            crop.Init(folder, Path.GetFileName(path)); // keeps the folder; its preview is WPF
            Assert.True(crop.Save(ref path, true));
            Assert.Equal(new Size(400, 300), SizeOf(path));
        }
    }
}
