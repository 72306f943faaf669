/*
 * Tests the document hub against a local HTTP service (cloud_service.py) started by a class
 * fixture. CloudStandIn moves XDG_DATA_HOME into a temporary folder, writes the account data,
 * starts python3 on a free loopback port, waits for its "listening" line, and points AppSettings
 * at it. xUnit shares one fixture across all CloudJobsTests tests and disposes it after them; each
 * test instance signs in again in its constructor. The tests cover login, OCR processing, e-mail
 * delivery (the service writes .eml files into the fixture folder), search, download, upload
 * through the folder picker, and favourites stored in the cloud profile.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using RENTAVEX.Common;
using RENTAVEX.Controller.BrowseFile;
using RENTAVEX.Controller.DocHubManager;
using RENTAVEX.Controller.MyAction;
using RENTAVEX.Entity;
using TELRORIX.Entity;
using Xunit;

namespace RENTAVEX.Tests
{
    /// <summary>
    /// The cloud stand-in (stubs/CloudDocumentService) on a free port of 127.0.0.1, with one account holding a
    /// storage service and the "e-mail me" service; the settings point the document hub at it.
    /// </summary>
    public sealed class CloudStandIn : IDisposable
    {
        /// <summary>
        /// Must match the account written to accounts.json. The login test uses this pair as the
        /// one that passes validation.
        /// </summary>
        public const string User = "scanner@example.com";
        public const string Password = "secret1";

        private readonly Process m_Server;
        /// <summary>
        /// Read before the constructor changes it, so Dispose can put it back.
        /// </summary>
        private readonly string m_OldDataHome = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "rentavex-cloud-" + Guid.NewGuid().ToString("N"));
        public readonly string BaseUrl;

        public CloudStandIn()
        {
            Directory.CreateDirectory(Folder);
            // Set before WpfShells.Install and the AppSettings calls so that their files land in
            // Folder.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Folder);
            global::Suite.Tests.WpfShells.Install(Folder);
            // One account with two services. storage1 has a "scans" container and a "receipts"
            // container whose parent is scans, which the search test relies on. emailme is flagged
            // as e-mail, and ScanEmailLink below names it.
            File.WriteAllText(Path.Combine(Folder, "accounts.json"), "{\"accounts\":[{\"user\":\"" + User + "\",\"password\":\"" + Password + "\",\"services\":["
                + "{\"id\":\"storage1\",\"name\":\"Storage\",\"description\":\"Document storage\",\"containers\":{\"scans\":\"Scans\",\"receipts\":{\"name\":\"Receipts\",\"parent\":\"scans\"}}},"
                + "{\"id\":\"emailme\",\"name\":\"E-mail me\",\"description\":\"E-mail me\",\"email\":true}]}]}");
            // Port 0 lets the OS pick a free port. The listener is stopped so that the python
            // process can bind that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            string script = Path.Combine(Path.GetDirectoryName(typeof(CloudStandIn).Assembly.Location), "cloud_service.py");
            // {0} is the script, {1} the port, {2} the folder. The outbox is Folder, where the
            // e-mail test looks for *.eml files.
            m_Server = Process.Start(new ProcessStartInfo("python3", string.Format("\"{0}\" --port {1} --data \"{2}/accounts.json\" --outbox \"{2}\"", script, port, Folder))
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            });
            // Blocks on the server's first output line, so no request is sent before it is
            // listening; any other first line fails the fixture.
            Assert.StartsWith("listening", m_Server.StandardOutput.ReadLine());
            BaseUrl = "http://127.0.0.1:" + port;

            AppSettings settings = AppSettings.CreateInstance();
            // SignIn reads CYMEREL_Link back through another CreateInstance call and expects to
            // reach this server there.
            settings.CYMEREL_Link = BaseUrl;
            settings.OCRProcess = BaseUrl + "/processor/ocr";
            settings.ScanEmailLink = "emailme";
            settings.AppDataFolder = "Printer Hub";
            // Runs after the settings above are filled in.
            DocHubManagerCtrl.SetupSettings(string.Empty);
        }

        public void SignIn()
        {
            // LoginAsync returns 0 on success; the login test expects -1 on failure.
            Assert.Equal(0, DocHubManagerCtrl.LoginAsync(User, Password, AppSettings.CreateInstance().CYMEREL_Link));
        }

        public void Dispose()
        {
            // The variable is restored before the server is killed and the folder deleted.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", m_OldDataHome);
            m_Server.Kill();
            m_Server.Dispose();
            Directory.Delete(Folder, true);
        }
    }

    /// <summary>Login, the document hub's services, upload, text recognition, e-mail me, search, download and favourites.</summary>
    public class CloudJobsTests : Suite, IClassFixture<CloudStandIn>
    {
        private readonly CloudStandIn m_Cloud;

        public CloudJobsTests(CloudStandIn cloud)
        {
            m_Cloud = cloud;
            // Every test starts signed in, because the login test ends by logging out.
            cloud.SignIn();
        }

        private string Scan(string name, string text)
        {
            string file = Path.Combine(Root, name);
            File.WriteAllText(file, text);
            return file;
        }

        /// <summary>
        /// Returns the raw HTTP response body as text; tests search it for names and ids.
        /// </summary>
        private static string Read<T>(ClouldResult<T> result)
        {
            using (StreamReader reader = new StreamReader(result.Response.HttpResponse.GetResponseStream()))
            {
                return reader.ReadToEnd();
            }
        }

        [Fact]
        public void Login_ListsTheServices_RemembersTheAccount_RefusesAWrongPasswordAnEmptyFieldAndNoLink()
        {
            // Service ids arrive in the order they appear in accounts.json.
            Assert.Equal(new[] { "storage1", "emailme" }, ClouldContext.Current.Services.services.Select(s => s.id));
            Assert.Equal(CloudStandIn.User, ClouldContext.Current.UserName);

            // A Read, Add, Write, Read round trip checks that the saved account list persists.
            AccountCYMEREL.Read();
            AccountCYMEREL.Instance.listAccount.Add(new Account { UserName = CloudStandIn.User, Password = string.Empty, Date = DateTime.Now });
            AccountCYMEREL.Write();
            AccountCYMEREL.Read();
            Assert.Contains(CloudStandIn.User, AccountCYMEREL.Instance.listAccount.Select(a => a.UserName));

            Assert.False(Utility.ValidateEmailAndPassword(CloudStandIn.User, string.Empty));
            Assert.False(Utility.ValidateEmailAndPassword(string.Empty, CloudStandIn.Password));
            // A well-formed address with the password "short" is rejected.
            Assert.False(Utility.ValidateEmailAndPassword(CloudStandIn.User, "short"));
            Assert.False(Utility.ValidateEmailAndPassword("scanner.example.com", CloudStandIn.Password));
            Assert.True(Utility.ValidateEmailAndPassword(CloudStandIn.User, CloudStandIn.Password));
            Assert.Equal(-1, DocHubManagerCtrl.LoginAsync(CloudStandIn.User, "wrong", m_Cloud.BaseUrl));
            // An empty service link fails the same way as a wrong password.
            Assert.Equal(-1, DocHubManagerCtrl.LoginAsync(CloudStandIn.User, CloudStandIn.Password, string.Empty));

            m_Cloud.SignIn();
            DocHubManagerCtrl.Logout();
            // After Logout, a services request no longer succeeds.
            Assert.False(DocHubManagerCtrl.GetServicesAsync().IsSuccess);
        }

        [Fact]
        public void TextRecognition_UploadsProcessesWaitsAndDownloadsTheResult_AMissingTaskLeavesNoFile()
        {
            SaveAsFileCollectionData.Reset();
            SaveAsFileCollectionData.IsInitOCR = true;
            // The screen walks the list it was given while the load adds the cloud's formats.
            IEnumerator<SaveAsFileType> shown = SaveAsFileCollectionData.GetListData().GetEnumerator();
            Assert.True(shown.MoveNext());
            SaveAsFileCollectionData.Instance.InitDataOCR();
            Assert.True(shown.MoveNext());
            Assert.Contains("application/pdf;searchable", SaveAsFileCollectionData.GetListData().Where(t => t.IsOCR).Select(t => t.FileType));
            Assert.True(SaveAsFileCollectionData.IsVcardAvaiable);

            string url = DocHubManagerCtrl.CreateInputDocumentUri("application/pdf");
            using (var client = new WebClient())
            {
                client.UploadData(url, "PUT", File.ReadAllBytes(Scan("page.pdf", "%PDF page")));
            }
            string taskId = string.Empty, error = string.Empty;
            // On OK, ProcessDocument fills taskId through ref; WaitLoopbackProcess then waits for
            // that task.
            Assert.Equal(SAVE_SCAN_STATUS.OK, DocHubManagerCtrl.ProcessDocument(url, "eng", false, false, false, "text/plain", string.Empty, ref taskId, ref error));
            Assert.True(DocHubManagerCtrl.WaitLoopbackProcess(taskId));
            string result = Path.Combine(Root, "page.txt");
            // The existing file is longer than the result, so the exact equality below checks that
            // the download replaces the whole file and leaves no old tail.
            File.WriteAllText(result, "an older and much longer recognised text");
            Assert.Equal(SAVE_SCAN_STATUS.OK, DocHubManagerCtrl.DownloadFile(taskId, result, ref error));
            Assert.Equal("%PDF page", File.ReadAllText(result));

            string missing = Path.Combine(Root, "missing.txt");
            // "task0" is not a task the service knows, so the download fails and creates no file.
            Assert.NotEqual(SAVE_SCAN_STATUS.OK, DocHubManagerCtrl.DownloadFile("task0", missing, ref error));
            Assert.False(File.Exists(missing));
        }

        [Fact]
        public void EMailMe_AndBusinessCard_MailTheScanWithItsSubjectToTheAccount()
        {
            // Uploads go to the root container of the emailme service, the service that mails them
            // to the account.
            string url = DocHubManagerCtrl.CreateUploadUrl(AppSettings.CreateInstance().ScanEmailLink, "CYMEREL_ROOT_CONTAINER");
            Assert.True(DocHubManagerCtrl.UploadImage(url, new Dictionary<string, string>(), "Scan.pdf", Scan("Scan.pdf", "%PDF scan"), "My scan"));
            Assert.True(DocHubManagerCtrl.UploadImage(url, new Dictionary<string, string>(), "Photo.gif", Scan("Photo.gif", "GIF89a"), "My photo"));
            // The card is sent with the vCard media type and mailed with "text/vcard".
            Assert.True(DocHubManagerCtrl.UploadImageWithOcr(url, new Dictionary<string, string>(), "Card", Scan("Card.pdf", "%PDF card"), "eng", false, false, false, TELRORIX.Constant.VCARD_MEDIA_TYPE, "Card of Ann", string.Empty));

            // Each upload above leaves one .eml file in the server's outbox.
            string[] mails = Directory.GetFiles(m_Cloud.Folder, "*.eml").Select(File.ReadAllText).ToArray();
            Assert.Contains(mails, m => m.Contains("To: " + CloudStandIn.User) && m.Contains("Subject: My scan") && m.Contains("application/pdf") && m.Contains("filename=\"Scan.pdf\""));
            Assert.Contains(mails, m => m.Contains("Subject: Card of Ann") && m.Contains("text/vcard"));
            Assert.Contains(mails, m => m.Contains("Subject: My photo") && m.Contains("image/gif"));
        }

        [Fact]
        public void CloudDocuments_OfTextRecognitionAndImages_ShowTheExtensionOfTheirMediaType()
        {
            string[] types = { "application/msword", "application/vnd.ms-excel", "application/pdf;searchable", "image/gif", "application/x-other" };
            // A ";searchable" suffix still maps to ".pdf", and an unknown media type maps to "**".
            Assert.Equal(new[] { ".doc", ".xls", ".pdf", ".gif", "**" }, types.Select(type =>
            {
                // GetUninitializedObject skips Child's constructor, so only the fields set here
                // hold values.
                Child document = (Child)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(Child));
                document.attributes = new List<RENTAVEX.Entity.Attribute> { new RENTAVEX.Entity.Attribute("urn:cymerel:MEDIA_TYPE", type) };
                return document.extension;
            }));
        }

        [Fact]
        public void Search_FindsTheDocumentsBelowTheFolder_DownloadBringsTheDocumentBack()
        {
            string error;
            string file = Scan("invoice-march.pdf", "%PDF march");
            // The file goes into "receipts", whose parent in accounts.json is "scans".
            Assert.True(DocHubManagerCtrl.UploadFile(DocHubManagerCtrl.CreateUploadUrl("storage1", "receipts"), new Dictionary<string, string>(), "invoice-march.pdf", "application/pdf", file, out error));

            ClouldResult<SearchResult> found;
            // Searching "scans" for "MARCH" finds "invoice-march.pdf", so the search covers child
            // containers and ignores case.
            Assert.Equal(SEARCHERROR.SUCCESS, DocHubManagerCtrl.SearchDocuments("storage1", "scans", "MARCH", out found));
            string listing = Read(found);
            Assert.Contains("\"invoice-march.pdf\"", listing);
            Assert.Equal(SEARCHERROR.SUCCESS, DocHubManagerCtrl.SearchDocuments("ANY", string.Empty, "april", out found));
            Assert.DoesNotContain("invoice", Read(found));

            // Takes the first "doc" plus digits id from the listing; this depends on the JSON
            // having a space after each colon.
            string id = System.Text.RegularExpressions.Regex.Match(listing, "\"id\": \"(doc\\d+)\"").Groups[1].Value;
            Child document = (Child)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(Child));
            document.service = "storage1";
            document.id = id;
            string folder = Path.Combine(Root, "Downloads");
            // The download writes got.pdf into Root\Downloads.
            Assert.Equal(DOWNLOADERROR.SUCCESS, new Controller.DocHubDownload.DownloadCtrl(TELRORIX.DOWNLOADTYPE.DOWNLOAD, folder).StartDownload(document, "got.pdf", out error));
            Assert.Equal("%PDF march", File.ReadAllText(Path.Combine(folder, "got.pdf")));
        }

        [Fact]
        public void Upload_PutsTheFileInTheCloudFolderPicked_WhichListsIt_AnUnknownFolderIsNoSuchResource()
        {
            BrowseFilePage page = new BrowseFilePage { BrowseFileType = BROWSEFILETYPE.CSBSERVICE, ServerID = "storage1" };
            BrowseFilePageCtrl browse = new BrowseFilePageCtrl(page, false);
            var done = new List<BROWSEFILEERROR>();
            // Records one result per finished upload; the checks at the end expect exactly two.
            browse.OnExcuteFunctionComplete += (error, text) => done.Add(error);
            DlgSelectFolderCloudCtrl picker = new DlgSelectFolderCloudCtrl(new List<BrowseFilePage> { page });

            // Path id, container id, display name and path name of the receipts container below
            // scans.
            Assert.True(picker.SelectionChangeItemService("storage1", "CYMEREL_ROOT_CONTAINER\\scans\\receipts", "receipts", "receipts", "Scans\\Receipts"));
            browse.UploadAllFile(Scan("bill.pdf", "%PDF bill"), picker.ListServiceUpload, "bill.pdf", ".pdf");
            ClouldResult<ListContainer> folder;
            string error;
            Assert.True(DocHubManagerCtrl.GetDocuments("storage1", "receipts", out folder, out error));
            Assert.Contains("\"bill.pdf\"", Read(folder));

            // "gone" is not a container of storage1, so the next upload reports NO_SUCH_RESOURCE.
            picker.SelectionChangeItemService("storage1", "CYMEREL_ROOT_CONTAINER\\gone", "gone", "gone", "Gone");
            browse.UploadAllFile(Scan("bill.pdf", "%PDF bill"), picker.ListServiceUpload, "bill.pdf", ".pdf");
            Assert.Equal(2, done.Count);
            Assert.Equal(BROWSEFILEERROR.SUCCESS, done[0]);
            Assert.Equal(BROWSEFILEERROR.NO_SUCH_RESOURCE, done[1]);
        }

        [Fact]
        public void Favourites_AreAddedToTheCloudProfile_ReadBack_Updated_AndDeleted()
        {
            CYMERELFavoriteSettingsUtils favourites = CYMERELFavoriteSettingsUtils.Instance;
            ScanFavortiteItem item = new ScanFavortiteItem { ScanSettingName = "Office", ColorSetting = "Color", Resolution = "300", DocumentSize = "A4", FileType = ".pdf", PDFPassword = "pdf-secret" };
            item.ServiceSaveFile.Add(new ItemService { Name = "Scans", PathName = "CYMEREL_ROOT_CONTAINER\\Scans\\", PathId = "CYMEREL_ROOT_CONTAINER\\scans\\", ServiceId = "storage1", Subject = string.Empty });
            // SynUserProfile sends this item.
            favourites.ScanFavortiteItemSynData = item;

            // false adds or updates the item in the cloud profile; true, used at the end, removes
            // it.
            Assert.Equal(USER_PROFILES_STATE.SYNC_SUCESS, favourites.SynUserProfile(false));
            // With the local profile replaced by an empty one, what follows shows only what
            // InitUserProfile read back.
            favourites.DHUserProfile = new Model.MyObject.UserProfile();
            Assert.Equal(USER_PROFILES_STATE.SYNC_SUCESS, favourites.InitUserProfile());
            Assert.Contains("\"Office\"", favourites.GetDataFavoriteSettings().DHData);

            // The same item is changed and synced again. read.Single below shows it was updated,
            // not added a second time.
            item.Resolution = "600";
            Assert.Equal(USER_PROFILES_STATE.SYNC_SUCESS, favourites.SynUserProfile(false));
            Assert.Equal(USER_PROFILES_STATE.SYNC_SUCESS, favourites.InitUserProfile());
            var read = new List<ScanFavortiteItem>();
            // Each node under the "scan" root of the profile data becomes one ScanFavortiteItem.
            foreach (dynamic node in favourites.GetDataFavoriteSettings().GetDHDataObject()["scan"])
            {
                ScanFavortiteItem one = new ScanFavortiteItem();
                Assert.True(favourites.ApplyCYMERELSettingData(node, ref one, TELRORIX.CYMEREL_FAVORITE_ROOT_KEY.SCAN));
                read.Add(one);
            }
            Assert.Equal("Office", read.Single().ScanSettingName);
            Assert.Equal("600", read.Single().Resolution);
            Assert.Equal("pdf-secret", read.Single().PDFPassword);
            Assert.Equal("storage1", read.Single().ServiceSaveFile.Single().ServiceId);
            // PathId keeps the lower-case container ids, and PathName keeps the display names.
            Assert.Equal("CYMEREL_ROOT_CONTAINER\\scans\\", read.Single().ServiceSaveFile.Single().PathId);
            Assert.Equal("CYMEREL_ROOT_CONTAINER\\Scans\\", read.Single().ServiceSaveFile.Single().PathName);

            Assert.Equal(USER_PROFILES_STATE.SYNC_SUCESS, favourites.SynUserProfile(true));
            Assert.Equal(USER_PROFILES_STATE.SYNC_SUCESS, favourites.InitUserProfile());
            // After SynUserProfile(true) and a fresh read, the favourite is gone from the profile.
            Assert.DoesNotContain("\"Office\"", favourites.GetDataFavoriteSettings().DHData);
        }
    }
}
