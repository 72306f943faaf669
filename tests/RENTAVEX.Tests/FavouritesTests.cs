/*
 * Tests ListScanFavorite against a fresh folder per test: a favourite saved by one instance is
 * read back, counted and deleted by another, a truncated file makes Reload report false while
 * readable favourites still load, and IsMaxSettings turns true once the folder holds as many
 * favourite files as the configured limit. The constructor loads the application settings first
 * because that limit comes from AppSettings.
 */
using System;
using System.IO;
using System.Linq;
using RENTAVEX.Common;
using RENTAVEX.Entity;
using Xunit;

namespace RENTAVEX.Tests
{
    /// <summary>
    /// Scan favourites kept on this computer, as Splash, SaveCustomScan and MyActionCtrl use
    /// ListScanFavorite: one encoded XML file a favourite in the app-data folder.
    /// </summary>
    public class FavouritesTests : IDisposable
    {
        /// <summary>
        /// Ends with a separator because the tests build file paths by plain concatenation; the
        /// GUID keeps each test's folder apart, as xUnit makes a new instance for every test.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "favourites-" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;

        public FavouritesTests()
        {
            // As Splash: the settings beside the program give the most favourites.
            Assert.True(new TELRORIX.Common.InitSetting().GetAppConfig());
        }

        public void Dispose()
        {
            // A test may never create the folder; DirectoryNotFoundException is an IOException, so
            // that case is ignored.
            try { Directory.Delete(_folder, true); } catch (IOException) { }
        }

        [Fact]
        public void FavouriteIsSavedReadBackAndDeleted()
        {
            var saving = new ListScanFavorite();
            saving.InitListScanFavorite(_folder);
            var item = new ScanFavortiteItem { ScanSettingName = "Invoices", Resolution = "300", FileType = "PDF", ColorSetting = "Gray" };
            item.ServiceSaveFile.Add(new ItemService { Name = "Local", PathName = "/tmp/scans", ServiceId = "0" });
            Assert.True(saving.CreateXMLFile(item));

            // A second instance, so what is checked is read from disk rather than kept in memory
            // by the saving one.
            var reading = new ListScanFavorite();
            reading.InitListScanFavorite(_folder);
            Assert.True(reading.Reload());
            ScanFavortiteItem read = Assert.Single(reading.ListScanFavortite);
            Assert.Equal("Invoices", read.ScanSettingName);
            Assert.Equal("300", read.Resolution);
            Assert.Equal("PDF", read.FileType);
            Assert.Equal("/tmp/scans", Assert.Single(read.ServiceSaveFile).PathName);
            Assert.False(reading.IsMaxSettings(false));

            Assert.True(reading.Delete(read));
            Assert.True(reading.Reload());
            Assert.Empty(reading.ListScanFavortite);
            // Deleting null is refused with false instead of throwing.
            Assert.False(reading.Delete(null));
        }

        [Fact]
        public void UnreadableFavouriteIsSkippedAndReported()
        {
            var list = new ListScanFavorite();
            list.InitListScanFavorite(_folder);
            Assert.True(list.CreateXMLFile(new ScanFavortiteItem { ScanSettingName = "Good" }));
            File.WriteAllText(_folder + "ScanFavorite_broken.xml", "<ScanSetting><Resolution>");
            File.WriteAllText(_folder + "other.xml", "<ScanSetting />");

            // The broken file makes Reload return false, yet the good favourite is still loaded
            // and other.xml does not appear in the list.
            Assert.False(list.Reload());
            Assert.Equal("Good", Assert.Single(list.ListScanFavortite).ScanSettingName);
        }

        [Fact]
        public void NoMoreFavouritesThanTheSettingAllows()
        {
            var list = new ListScanFavorite();
            list.InitListScanFavorite(_folder);
            int max = int.Parse(TELRORIX.Entity.AppSettings.CreateInstance().MaxNum_SupportFavorite ?? "0");
            Assert.True(max > 0);
            for (int i = 0; i < max; i++)
            {
                // Empty files that cannot be parsed as favourites; the test expects the limit to
                // be reached anyway.
                File.WriteAllText(_folder + "ScanFavorite_" + i + ".xml", string.Empty);
            }
            list.Reload();

            Assert.True(list.IsMaxSettings(false));
        }
    }
}
