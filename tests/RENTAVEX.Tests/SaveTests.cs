/*
 * Tests DefaultScanCtrl's file helpers and EmailUtils inside the Suite base class's Root folder:
 * the first unused numbered name for a saved file, the numbered page files of an earlier scan in
 * numeric order, and the message SendMail opens, which the test reads back from MAPI32.state in
 * Root.
 */
using System.Collections.Generic;
using System.IO;
using RENTAVEX.Common;
using RENTAVEX.Controller.MyAction;
using Xunit;

namespace RENTAVEX.Tests
{
    /// <summary>Names of saved files, the pages of an earlier scan, and the e-mail of the saved files.</summary>
    public class SaveTests : Suite
    {
        [Fact]
        public void SavedFile_TakesTheFirstFreeNumberedName()
        {
            Assert.Equal(Path.Combine(Root, "Scan.pdf"), DefaultScanCtrl.GetUniqueFileName(Root, "Scan", ".pdf"));
            File.WriteAllText(Path.Combine(Root, "Scan.pdf"), "");
            File.WriteAllText(Path.Combine(Root, "Scan(1).pdf"), "");

            // Scan.pdf and Scan(1).pdf are taken, so the next number, 2, is used.
            Assert.Equal(Path.Combine(Root, "Scan(2).pdf"), DefaultScanCtrl.GetUniqueFileName(Root, "Scan", ".pdf"));
            // The numbering is per extension: no .tiff file exists yet.
            Assert.Equal(Path.Combine(Root, "Scan.tiff"), DefaultScanCtrl.GetUniqueFileName(Root, "Scan", ".tiff"));
        }

        [Fact]
        public void PagesOfAnEarlierScan_AreItsNumberedFilesInPageOrder()
        {
            // Non-numeric names, a file with no extension and a _temp page must all be left out.
            foreach (string name in new[] { "10.tiff", "2.tiff", "1.tiff", "vcard.tiff", "saved", "2_temp.tiff" })
            {
                File.WriteAllText(Path.Combine(Root, name), "");
            }

            string[] pages = DefaultScanCtrl.GetPageFiles(Root);

            // Numeric order: a plain string sort would put 10.tiff before 2.tiff.
            Assert.Equal(new[] { "1.tiff", "2.tiff", "10.tiff" }, System.Array.ConvertAll(pages, Path.GetFileName));
        }

        [Fact]
        public void EMail_OpensAMessageWithEverySavedFileAttached_ElseSaysWhichIsMissing()
        {
            var files = new Dictionary<string, string>();
            foreach (string name in new[] { "Scan-1.png", "Scan-2.png" })
            {
                File.WriteAllText(Path.Combine(Root, name), "page");
                // Keys are full paths, values the names shown for the attachments.
                files[Path.Combine(Root, name)] = name;
            }
            EmailUtils email = new EmailUtils();
            email.AddAttachment(files);

            Assert.Equal(0, email.SendMail(string.Empty, "Scan", System.IntPtr.Zero));

            Assert.Equal(new[]
            {
                "subject\tScan\t",
                "file\t" + Path.Combine(Root, "Scan-1.png") + "\tScan-1.png",
                "file\t" + Path.Combine(Root, "Scan-2.png") + "\tScan-2.png"
            }, File.ReadAllLines(Path.Combine(Root, "MAPI32.state")));

            email.AddAttachment(new Dictionary<string, string> { { Path.Combine(Root, "gone.png"), "gone.png" } });
            // With an attachment whose file does not exist, SendMail returns 11 instead of 0.
            Assert.Equal(11, email.SendMail(string.Empty, "Scan", System.IntPtr.Zero));
        }
    }
}
