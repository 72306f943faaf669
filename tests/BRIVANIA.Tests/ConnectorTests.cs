using System.Collections.Generic;
using System.Linq;
using System.Threading;
using EvdaRel.Common;
using EvdaRel.Model.SbmCommon;
using Xunit;

namespace BRIVANIA.Tests
{
    /// <summary>
    /// The connector as the host joins it: SbmService loads BRIVANIA.RenvelinSbmService from BRIVANIA.dll
    /// and every call goes through the host's interfaces to the cloud stand-in.
    /// </summary>
    [Collection("Cloud")]
    public class ConnectorTests
    {
        /// <summary>
        /// One instance serves every class in the "Cloud" collection, so the server process, its
        /// data folder and the host's login state are shared with UploadTests.
        /// </summary>
        private readonly CloudFixture _cloud;

        public ConnectorTests(CloudFixture cloud)
        {
            _cloud = cloud;
        }

        [Fact]
        public void HostSignsInWithTheRememberedAccountOnlyWithItsRightPassword()
        {
            Assert.True(_cloud.SignIn(CloudFixture.Password));
            Assert.True(SbmService.Current.IsLogined);
            Assert.Equal(CloudFixture.User, SbmService.Current.CymerelAccountName);

            // SignIn stores the password it is given before logging in, so after this line the
            // remembered account holds "wrong-password". A failed login also leaves the host
            // signed out, not still signed in from the line above.
            Assert.False(_cloud.SignIn("wrong-password"));
            Assert.False(SbmService.Current.IsLogined);

            // Logging out while already signed out still returns with IsLogined false, so this
            // test ends signed out.
            TaskHelper.RunSync(SbmService.Current.LogoutAsync(CancellationToken.None), CancellationToken.None);
            Assert.False(SbmService.Current.IsLogined);
        }

        [Fact]
        public void FormatsLocationsAndOcrLanguagesFollowTheLogin()
        {
            var token = CancellationToken.None;
            // Another test may have left the host signed in, so the signed-out lists are only
            // checked after an explicit logout.
            TaskHelper.RunSync(SbmService.Current.LogoutAsync(token), token);
            // While signed out, only the six image formats are offered. PDF alone allows a
            // password, and PDF and TIFF allow bundling. Document formats, OCR languages and cloud
            // locations are all empty.
            var images = SbmService.Current.GetFileFormatsSyncWithCache("Image", token, false);
            Assert.Equal(new[] { "Pdf", "Bmp", "Tiff", "Gif", "Png", "Jpg" }, images.Select(f => f.FormatId));
            Assert.Equal(new[] { "Pdf" }, images.Where(f => f.CanSetPassword).Select(f => f.FormatId));
            Assert.Equal(new[] { "Pdf", "Tiff" }, images.Where(f => f.CanSelectBundling).Select(f => f.FormatId));
            Assert.Empty(SbmService.Current.GetFileFormatsSyncWithCache("Document", token, false));
            Assert.Empty(SbmService.Current.GetOcrLanguages());
            Assert.Empty(TaskHelper.RunSync(SbmService.Current.GetSaveLocationsAsync("Cloud", token), token));

            // Signing in fills all three lists from the service, with its single account and
            // storage service.
            Assert.True(_cloud.SignIn(CloudFixture.Password));
            // The service offers eight OCR outputs; plain text is not among the plug-in's document formats.
            var documents = SbmService.Current.GetFileFormatsSyncWithCache("Document", token, false);
            Assert.Equal(7, documents.Count);
            Assert.DoesNotContain(documents, f => f.FormatId == "text/plain");
            Assert.All(documents, f => Assert.Equal("Document", f.Type));
            Assert.Equal(new[] { "application/pdf;searchable" }, documents.Where(f => f.CanSetPassword).Select(f => f.FormatId));

            var languages = SbmService.Current.GetOcrLanguages();
            // Ten languages are offered, and "Auto" comes first.
            Assert.Equal(10, languages.Count);
            Assert.Equal("Auto", languages[0].OcrLanguageId);

            var cloud = TaskHelper.RunSync(SbmService.Current.GetSaveLocationsAsync("Cloud", token), token).Single();
            Assert.Equal(CloudFixture.ServiceId, cloud.LocationId);
            Assert.Equal("Document storage", cloud.DisplayName);
            // A new location starts at the root container, with a trailing backslash.
            Assert.Equal("CYMEREL_ROOT_CONTAINER\\", cloud.Path);
            // "scans" exists in the fixture's accounts.json with the display name "Scans", so the
            // update succeeds and DisplayPath becomes "\Scans".
            Assert.True(TaskHelper.RunSync(cloud.UpdatePathAsync("CYMEREL_ROOT_CONTAINER\\scans", token), token));
            Assert.Equal("\\Scans", cloud.DisplayPath);
            // A container the service does not have is refused, and Path keeps the last accepted
            // value.
            Assert.False(TaskHelper.RunSync(cloud.UpdatePathAsync("CYMEREL_ROOT_CONTAINER\\missing", token), token));
            Assert.Equal("CYMEREL_ROOT_CONTAINER\\scans", cloud.Path);
        }

        [Fact]
        public void ScanActionsRefuseUnknownIdsMissingParametersAndCancellation()
        {
            var actions = SbmService.Current.GetActions();
            // actions[1], used below, is ScanToExplorer.
            Assert.Equal(new[] { "ScanToImage", "ScanToExplorer", "ScanToEmail", "ScanToRenvelin" }, actions.Select(a => a.ScanActionId));

            var parameters = new Dictionary<string, object> { { "Folder", _cloud.Folder } };
            // An id outside the four offered actions fails, even with a valid Folder parameter.
            Assert.False(new ScanAction("ScanToFolder").Execute(parameters, CancellationToken.None));
            // Without the owner window the folder is not opened.
            Assert.False(actions[1].Execute(parameters, CancellationToken.None));
            // A token that is already cancelled also makes the action fail.
            Assert.False(actions[1].Execute(parameters, new CancellationToken(true)));
        }
    }
}
