/*
 * Tests how the scan screen's default settings are built, saved and restored, each test starting
 * from a fresh folder under Root where DefaultScanSetting.xml is read and written.
 * ScanSettingsTests fills the screen through Ctrl.MapItemFavoriteToDefault and reads the result
 * from Ctrl.m_ScanData.SettingsData. Favourite builds settings whose page size, file type and
 * resolution differ from the PC defaults, so a stored favourite and the defaults can be told
 * apart. Reading the XML file again after a change shows whether that change reached disk.
 */
using System.IO;
using System.Linq;
using RENTAVEX.Common;
using RENTAVEX.Entity;
using TELRORIX;
using TELRORIX.Common;
using Xunit;

namespace RENTAVEX.Tests
{
    /// <summary>Default scan settings: the PC's defaults, a favourite kept as defaults, a favourite restored.</summary>
    public class ScanSettingsTests : Suite
    {
        /// <summary>
        /// The A5, TIFF and 600 values stand apart from the PC defaults of Letter or A4, PDF and
        /// 300 dpi that the other tests assert.
        /// </summary>
        private ScanFavortiteItem Favourite(string name)
        {
            ScanFavortiteItem item = new ScanFavortiteItem
            {
                ScanSettingName = name, ColorSetting = "2", Resolution = "600", DocumentSize = Constant.PAGESIZE_A5, KindOfScanner = "1",
                FileType = Constant.TIFF, PDFPassword = "pw", Brightness = "10", Contrast = "-5", IsSaveEachFile = Constant.ON,
                OCRLanguage = Constant.OCR_LANGUAGE_GER, BlankPageRemovable = Constant.ON, ImageEnhancement = Constant.OFF
            };
            // The output folder lies under Root, so it is removed with the test folder, and a
            // saved copy of it can be compared by path.
            item.ServiceSaveFile.Add(new ItemService { Name = Constant.SERVICE_LOCAL, PathName = Path.Combine(Root, "out"), ServiceId = Constant.VALUE_ZERO });
            return item;
        }

        [Theory]
        [InlineData("en-US", "Letter")]
        [InlineData("de-DE", "A4")]
        public void NoStoredDefaults_ThePcDefaultsAreWrittenAndShown(string location, string pageSize)
        {
            Assert.True(DefaultScanSetting.Instance.ReadXMLFile(Root, "DefaultScanSetting.xml"));
            // The location picks the PC's page size: en-US gives Letter and de-DE gives A4.
            BRATEVEXUtility.m_currentLanguageAndLocation = location;

            Ctrl.MapItemFavoriteToDefault();

            ScanFavortiteItem shown = Ctrl.m_ScanData.SettingsData;
            Assert.Equal(pageSize, shown.DocumentSize);
            Assert.Equal(Constant.PDF, shown.FileType);
            Assert.Equal(Constant.Dpi_300, shown.Resolution);
            Assert.Equal(Constant.SERVICE_LOCAL, shown.ServiceSaveFile.Single().Name);
            Assert.Equal(Constant.DEFAULT_FOLDER, Path.GetFileName(shown.ServiceSaveFile[0].PathName));
            // The screen works on its own object, so edits made there do not change the singleton.
            Assert.NotSame(DefaultScanSetting.Instance, shown);
            // Reading the file again still gives the page size, so the defaults were written to
            // disk and not only kept in memory.
            Assert.True(DefaultScanSetting.Instance.ReadXMLFile(Root, "DefaultScanSetting.xml"));
            Assert.Equal(pageSize, DefaultScanSetting.Instance.DocumentSize);
        }

        [Fact]
        public void SavedScreenSettings_AreTheDefaultsOfTheNextScreen()
        {
            Assert.True(DefaultScanSetting.Instance.ReadXMLFile(Root, "DefaultScanSetting.xml"));
            ScanFavortiteItem screen = Favourite("Default");

            Assert.True(Ctrl.SaveSettingDefault(screen));
            // Changing the screen after saving must not reach what was saved; the check further
            // down still expects the Root/out path.
            screen.ServiceSaveFile[0].PathName = "changed later";

            Assert.True(DefaultScanSetting.Instance.ReadXMLFile(Root, "DefaultScanSetting.xml"));
            Ctrl.MapItemFavoriteToDefault();
            ScanFavortiteItem next = Ctrl.m_ScanData.SettingsData;
            ScanFavortiteItem expected = Favourite("Default");
            // GetFields returns only public fields, so any setting declared as a property falls
            // outside this loop.
            foreach (var field in typeof(ScanFavortiteItem).GetFields().Where(f => f.FieldType == typeof(string)))
            {
                Assert.Equal(field.GetValue(expected), field.GetValue(next));
            }
            Assert.Equal(expected.ScanSettingName, next.ScanSettingName);
            Assert.Equal(expected.ServiceSaveFile[0].PathName, next.ServiceSaveFile.Single().PathName);
            Assert.Equal(Constant.VALUE_ZERO, next.ServiceSaveFile[0].ServiceId);
        }

        [Fact]
        public void ResetOnAFavouriteScan_RestoresTheStoredFavourite_ElseTheDefaults()
        {
            Assert.True(DefaultScanSetting.Instance.ReadXMLFile(Root, "DefaultScanSetting.xml"));
            ListScanFavorite.Instance.InitListScanFavorite(Path.Combine(Root, "Favorites"));
            Assert.True(ListScanFavorite.Instance.CreateXMLFile(Favourite("Office")));
            ScanFavortiteItem edited = Favourite("Office");
            edited.Resolution = "200";
            Ctrl.m_ScanData.Mode = DEFAULT_SCAN_MODE.FAVORITE_SCAN;
            Ctrl.m_ScanData.SettingsData = edited;

            // In favourite mode the reset reloads the stored "Office" favourite, so the edited 200
            // dpi goes back to 600.
            Ctrl.SetupSettingFavoriteDefault();

            Assert.Equal("600", Ctrl.m_ScanData.SettingsData.Resolution);
            Assert.Equal(Constant.PAGESIZE_A5, Ctrl.m_ScanData.SettingsData.DocumentSize);

            Ctrl.m_ScanData.Mode = DEFAULT_SCAN_MODE.DEFAULT_SCAN;
            Ctrl.SetupSettingFavoriteDefault();

            Assert.Equal(Constant.Dpi_300, Ctrl.m_ScanData.SettingsData.Resolution);
        }
    }
}
