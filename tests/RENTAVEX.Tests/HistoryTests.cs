using System;
using System.IO;
using System.Linq;
using RENTAVEX.Controller.BrowseFile;
using RENTAVEX.Entity;
using Xunit;

namespace RENTAVEX.Tests
{
    /// <summary>
    /// The browse page's history (BrowseFilePageCtrl keeps one a tab): moving back, dropping the pages
    /// after the cursor, and the folder that "Scan to this folder" takes from the current page.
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
    }
}
