using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Threading;
using BRIVANIA.Common;
using BRIVANIA.Controller.DocHubManager;
using BRIVANIA.Controller.Upload;
using BRIVANIA.Interface;
using Xunit;

namespace BRIVANIA.Tests
{
    /// <summary>
    /// The scan-to-cloud job as its upload view runs it: UploadCtrl saves the scanned pages and hands them to
    /// the cloud stand-in.
    /// </summary>
    [Collection("Cloud")]
    public class UploadTests
    {
        /// <summary>
        /// This is the same collection fixture that ConnectorTests uses, so a test there may have
        /// left the host signed out or holding a wrong stored password.
        /// </summary>
        private readonly CloudFixture _cloud;

        public UploadTests(CloudFixture cloud)
        {
            _cloud = cloud;
            // This sign-in also stores the right password again. That matters because
            // ConnectorTests leaves "wrong-password" as the remembered one.
            Assert.True(_cloud.SignIn(CloudFixture.Password));
        }

        private string Page()
        {
            // Every call overwrites the same page.png in the shared fixture folder.
            string path = Path.Combine(_cloud.Folder, "page.png");
            using (var page = new Bitmap(40, 20))
            {
                page.Save(path, ImageFormat.Png);
            }
            return path;
        }

        private static IFileFormat Format(string type, string id)
        {
            // Single throws unless the signed-in format list holds exactly one format with this
            // id.
            return SaveAsFileCollectionData.Instance.InitData(type, CancellationToken.None).Single(f => f.FormatId == id);
        }

        private ISaveLocation CloudFolder(string path)
        {
            ISaveLocation location = FileLocationUtils.Instance.InitData("Cloud", CancellationToken.None).Single();
            // The path is set without asking the service. This is how a container the service
            // lacks, such as "missing", still reaches the upload and makes it fail.
            location.UpdatePathWithoutVerify(path, path);
            return location;
        }

        private SAVE_SCAN_STATUS Upload(IFileFormat format, ISaveLocation location, UploadCtrl[] used = null)
        {
            var ctrl = new UploadCtrl(new UploadData
            {
                ImageUpload = new List<string> { Page() },
                BaseFileName = "scan",
                FileFormat = format,
                SaveLocations = new List<ISaveLocation> { location },
                OCRLanguage = "Auto",
                RequestToken = CancellationToken.None
            });
            // The status is set only by the event and is read right after the call. A run that
            // returns without raising the event therefore gives OTHER.
            var status = SAVE_SCAN_STATUS.OTHER;
            ctrl.SaveFileComplete += result => status = result;
            ctrl.SaveImageToLocalAndCYMEREL();
            if (used != null) used[0] = ctrl;
            return status;
        }

        [Fact]
        public void UploadToCloudStoresTheScanInTheChosenFolder()
        {
            var used = new UploadCtrl[1];
            Assert.Equal(SAVE_SCAN_STATUS.SAVE_SCAN_SUCCESS, Upload(Format("Image", "Png"), CloudFolder("CYMEREL_ROOT_CONTAINER\\scans"), used));
            // The success list holds service ids, while the error list in the failure test holds
            // display names.
            Assert.Equal(new[] { CloudFixture.ServiceId }, used[0].m_lstServiceSuccess);
            // A document format sends the file with an OCR request; the service stores the converted document.
            Assert.Equal(SAVE_SCAN_STATUS.SAVE_SCAN_SUCCESS, Upload(Format("Document", "application/rtf"), CloudFolder("CYMEREL_ROOT_CONTAINER\\scans")));

            // The scans container of the shared service now holds both uploads. Each is named from
            // BaseFileName "scan" plus its format's extension, so "scan.png" and "scan.rtf".
            string content = _cloud.Get("/CYMEREL_RS/container?service=" + CloudFixture.ServiceId + "&id=scans&part=content");
            Assert.Contains("\"scan.png\"", content);
            Assert.Contains("\"scan.rtf\"", content);
            Assert.Contains("\"application/rtf\"", content);
        }

        [Fact]
        public void OcrTaskRoundTripSavesTheConvertedDocumentInTheLocalFolder()
        {
            string folder = Directory.CreateDirectory(Path.Combine(_cloud.Folder, "local")).FullName;
            var local = new SaveLocation { LocationId = "PCorNetwork", Type = "Local", DisplayName = "PC or Network", Path = folder, IsAvailable = true };

            Assert.Equal(SAVE_SCAN_STATUS.SAVE_SCAN_SUCCESS, Upload(Format("Document", "application/rtf"), local));

            // The document is saved under the format's extension.
            string saved = Directory.GetFiles(folder).Single();
            // Single requires that the OCR round trip left exactly one file in the new folder.
            Assert.Equal("scan.rtf", Path.GetFileName(saved));
            // After the round trip, the stored local OCR task id is empty.
            Assert.Equal(string.Empty, UserSettings.Instance.LocalOCR.TaskID);
        }

        [Fact]
        public void UploadErrorsAreReportedForTheLocationThatFailed()
        {
            var used = new UploadCtrl[1];
            Assert.Equal(SAVE_SCAN_STATUS.UPLOAD_ERROR, Upload(Format("Image", "Png"), CloudFolder("CYMEREL_ROOT_CONTAINER\\missing"), used));
            // For a cloud location, the failure is recorded by the service's display name.
            Assert.Equal(new[] { "Document storage" }, used[0].m_lstServiceError);

            // This folder is never created, so saving to it fails.
            var gone = new SaveLocation { Type = "Local", Path = Path.Combine(_cloud.Folder, "gone"), IsAvailable = true };
            Upload(Format("Image", "Png"), gone, used);
            // For a local location, the error list holds the folder path instead. The returned
            // status is not checked here.
            Assert.Equal(new[] { gone.Path }, used[0].m_lstServiceError);

            // A processing request for an upload URL that never got its file: the task fails and nothing is downloaded.
            string url = DocHubManagerCtrl.CreateInputDocumentUri("application/pdf");
            string taskId = null, error = null;
            // Requesting processing still reports success and yields a task id through the ref
            // argument, even though nothing was uploaded to the URL.
            Assert.Equal(SAVE_SCAN_STATUS.SAVE_SCAN_SUCCESS, DocHubManagerCtrl.ProcessDocument(url, "Auto", false, false, false, "application/rtf", null, ref taskId, ref error));
            Assert.False(DocHubManagerCtrl.WaitLoopbackProcess(taskId, CancellationToken.None));
            Assert.Equal(SAVE_SCAN_STATUS.LOCALOCR_DOWNLOAD_ERROR, DocHubManagerCtrl.DownloadFile(taskId, Path.Combine(_cloud.Folder, "out.rtf"), CancellationToken.None, ref error));
            Assert.Equal("NoSuchResource", error);
        }

        [Fact]
        public void LoginFailsWithoutAServiceAddressOrWhenNothingAnswers()
        {
            var token = CancellationToken.None;
            // An empty service address gives -1.
            Assert.Equal(-1, DocHubManagerCtrl.LoginAsync(CloudFixture.User, CloudFixture.Password, string.Empty, token));
            // Nothing is expected to listen on loopback port 1, so the failed connection gives -2.
            Assert.Equal(-2, DocHubManagerCtrl.LoginAsync(CloudFixture.User, CloudFixture.Password, "http://127.0.0.1:1", token));
        }
    }
}
