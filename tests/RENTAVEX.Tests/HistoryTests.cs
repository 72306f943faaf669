using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using RENTAVEX.Controller.BrowseFile;
using RENTAVEX.Entity;
using TELRORIX;
using Xunit;

namespace RENTAVEX.Tests
{
    /// <summary>
    /// The browse page's history (BrowseFilePageCtrl keeps one a tab): moving back, dropping the pages
    /// after the cursor, the folder that "Scan to this folder" takes from the current page, the sort of its
    /// columns; and the local page of the browser.
    /// </summary>
    public class HistoryTests : IDisposable
    {
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "history-" + Guid.NewGuid().ToString("N"));

        public HistoryTests()
        {
            global::Suite.Tests.WpfShells.Install();
        }

        public void Dispose()
        {
            try { Directory.Delete(_folder, true); } catch (IOException) { }
        }

        private static BrowseFilePage Page(BROWSEFILETYPE type, string id, string name)
        {
            return new BrowseFilePage { BrowseFileType = type, ServerID = id, ServerName = name, FolderCurrentId = id };
        }

        [Fact]
        public void LocalHistoryGoesBackAndScansToTheCurrentFolder()
        {
            string sub = Directory.CreateDirectory(Path.Combine(_folder, "Invoices")).FullName;
            var history = new HistoryBrowseFileItem();
            history.Add(Page(BROWSEFILETYPE.LOCAL, _folder, "Local"));
            history.Add(Page(BROWSEFILETYPE.LOCAL, sub, "Local"));
            history.Index = 1;
            Assert.Equal(sub, history.Current.ServerID);
            Assert.Equal(sub, history.CreateDataScanToThisFolder().Path);

            history.Index = 5;
            Assert.Equal(1, history.Index);
            history.Index = 0;
            history.CheckRemoveHistory();
            Assert.Single(history.ListHistory);
            Assert.Equal(_folder, history.ServerID);

            Directory.Delete(_folder, true);
            Assert.Null(history.CreateDataScanToThisFolder());
        }

        [Fact]
        public void CloudHistoryIsCutAtTheChosenFolder()
        {
            var history = new HistoryBrowseFileItem();
            history.Add(Page(BROWSEFILETYPE.CSBSERVICE, "root", "Service"));
            history.Add(Page(BROWSEFILETYPE.CSBSERVICE, "f1", "Year"));
            history.Add(Page(BROWSEFILETYPE.CSBSERVICE, "f2", "Month"));
            history.Index = 2;

            DataScanToFolder folder = history.CreateDataScanToThisFolder();
            Assert.Equal(@"CYMEREL_ROOT_CONTAINER\Year\Month", folder.Name);
            Assert.Equal(@"CYMEREL_ROOT_CONTAINER\f1\f2", folder.Path);

            history.CheckRemoveCYMERELHistory("f1");
            Assert.Equal(new[] { "root" }, history.ListHistory.Select(p => p.FolderCurrentId));
            history.CheckRemoveCYMERELHistory("unknown");
            Assert.Single(history.ListHistory);
        }

        /// <summary>
        /// BrowseFileCtrl makes the local page; the browse page opens, e-mails, uploads and copies a file as a
        /// local one (LOCALSERVICE) and shows Copy and Upload (CONTAINER) on the page of that type.
        /// </summary>
        [Fact]
        public void TheLocalPageIsTheOneWhoseFilesAreTreatedAsLocal()
        {
            Directory.CreateDirectory(_folder);
            FolderBrowserDialog dialog = null;
            new BrowseFileCtrl(ref dialog, _folder);
            BrowseFilePage local = DataBrowseFile.Instance.ListBrowseFilePages.Last(p => p.ServerID == _folder);
            Assert.Equal(BROWSEFILETYPE.LOCALSERVICE, local.BrowseFileType);
            Assert.Equal(BROWSEFILETYPE.CONTAINER, local.BrowseFileType);
        }

        /// <summary>
        /// A click on a column's header sorts by that column (TypeColumn), and the arrow goes on the column whose
        /// header key MAPPING_COLUMN_HEADER gives for it (the keys of the list's columns).
        /// </summary>
        [Fact]
        public void EachColumnSortsTheList_AndItsArrowGoesOnItsHeader()
        {
            var history = new HistoryBrowseFileItem();
            BROWSEFILECOLUMN[] columns = Enum.GetValues(typeof(BROWSEFILECOLUMN)).Cast<BROWSEFILECOLUMN>().ToArray();
            Assert.Equal(new[] { "IDS_COL_TYPE", "IDS_COL_NAME", "IDS_COL_MODIFIED", "IDS_COL_SIZE", "IDS_COL_LOCATION" },
                columns.Select(c => Constant.MAPPING_COLUMN_HEADER[(int)c]));
            try
            {
                Comparison<Child> comparison = null;
                foreach (BROWSEFILECOLUMN column in columns)
                {
                    history.TypeColumn = column;
                    Assert.True(history.CreateSortComparison(ref comparison), column.ToString());
                }
                history.TypeColumn = BROWSEFILECOLUMN.SIZE;
                Assert.True(history.CreateSortComparison(ref comparison));
                var children = new[] { "8192", "2048" }.Select(size =>
                {
                    Child child = (Child)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(Child));
                    child.attributes = new List<RENTAVEX.Entity.Attribute> { new RENTAVEX.Entity.Attribute("file:attr:SIZE", size) };
                    return child;
                }).ToList();
                children.Sort(comparison);
                Assert.Equal(new long?[] { 2, 8 }, children.Select(c => c.size));
            }
            finally
            {
                history.TypeColumn = BROWSEFILECOLUMN.TYPE;
            }
        }
    }
}
