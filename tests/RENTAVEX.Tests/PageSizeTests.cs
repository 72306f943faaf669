/*
 * Checks DefaultScanCtrl's paper-size logic: which standard sizes fit a scanner's area, how pixels
 * at a resolution become inches, how a page is matched to a named size in either orientation, and
 * which crop sizes a page offers. Ctrl and its m_ScanData come from the Suite base class.
 */
using System.Linq;
using RENTAVEX.Controller.MyAction;
using RENTAVEX.Entity;
using TELRORIX;
using Xunit;

namespace RENTAVEX.Tests
{
    /// <summary>Paper sizes the scanner offers, and the size of a scanned page from its pixels and resolution.</summary>
    public class PageSizeTests : Suite
    {
        [Fact]
        public void DocumentSizes_AreThoseThatFitTheScanArea_AllWhenTheScannerGaveNone()
        {
            RangeOfScan flatbed = new RangeOfScan { maxHorizontal = 8500, maxVertical = 11693, result = true };

            string[] sizes = DefaultScanCtrl.GetDocumentSizes(flatbed).Select(m => m.PageSize).ToArray();

            Assert.Equal(new[] { Constant.PAGESIZE_A4, Constant.PAGESIZE_A5, Constant.PAGESIZE_A6, Constant.PAGESIZE_B5, Constant.PAGESIZE_B6, Constant.PAGESIZE_LETTER }, sizes);
            // A default RangeOfScan, with result false, gives the full list of nine sizes.
            Assert.Equal(9, DefaultScanCtrl.GetDocumentSizes(new RangeOfScan()).Count);
        }

        [Fact]
        public void ScannedPage_IsNamedByItsSizeInInches_EitherWayRound_ElseCustom()
        {
            Ctrl.m_ScanData.AddItem(DefaultScanCtrl.GetStandardSizes(), DEFAULT_SCAN_SETTINGS.RESIZE);

            // 3508 / 300 = 11.693 and 2480 / 300 = 8.267, rounded to two decimals; here the
            // smaller value lands in Width.
            DocumentSize a4 = Ctrl.ConvertToInch(3508, 2480, 300);
            Assert.Equal(8.27, a4.Width);
            Assert.Equal(11.69, a4.Height);
            Assert.Equal(Constant.PAGESIZE_A4, Ctrl.GetPageSizeName(SCANTAG.RESIZE, 3508, 2480, 300).PageSize);
            // 1700 / 200 = 8.5 and 2200 / 200 = 11, so Letter matches with the sides in the
            // opposite order from the A4 call above.
            Assert.Equal(Constant.PAGESIZE_LETTER, Ctrl.GetPageSizeName(SCANTAG.RESIZE, 1700, 2200, 200).PageSize);
            // 10 by 10 inches matches no entry, so the name falls back to Custom.
            DocumentSize custom = Ctrl.GetPageSizeName(SCANTAG.RESIZE, 1000, 1000, 100);
            Assert.Equal(10, custom.Width);
            Assert.Equal(10, custom.Height);
            Assert.NotEqual(Constant.PAGESIZE_A4, custom.PageSize);
            Assert.Equal("Custom", custom.DisplayName);
        }

        [Fact]
        public void CropSizes_OfAPage_AreTheSizesInsideIt_ThenThePageItself()
        {
            // 2200 / 200 = 11 and 1700 / 200 = 8.5, a Letter page, so Letter and A5 fit inside it
            // but A4's 11.69 side does not.
            Ctrl.ReLoadPageSize(Ctrl.ConvertToInch(2200, 1700, 200));

            var sizes = Ctrl.m_ScanData.ItemPagesSize;
            Assert.Contains(sizes, m => m.PageSize == Constant.PAGESIZE_LETTER);
            Assert.Contains(sizes, m => m.PageSize == Constant.PAGESIZE_A5);
            Assert.DoesNotContain(sizes, m => m.PageSize == Constant.PAGESIZE_A4);
            Assert.Equal(1, sizes.Last().Width);
            Assert.Equal(1, sizes.Last().Height);
            Assert.False(Ctrl.m_ScanData.IsChangeComboBoxPageSize);
            // 1275 / 150 = 8.5 and 1650 / 150 = 11.
            Assert.Equal(Constant.PAGESIZE_LETTER, Ctrl.GetPageSizeName(SCANTAG.CROP, 1275, 1650, 150).PageSize);
        }
    }
}
