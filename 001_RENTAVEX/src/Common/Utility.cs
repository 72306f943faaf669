/*
 * Holds the dashboard's process-wide state and its static helpers. The state fields are plain
 * statics that screens set and read, one copy per process. The file and folder queries mostly log
 * failures through LogCtrl and return what they found instead of throwing. Next come text checks
 * for names, subjects and logins, then XML and image conversions that load their data fully so
 * streams can be closed. The window helpers work through the registry and the named title-bar
 * images. The path helpers and two of the XML helpers pass straight through to BRATEVEXUtility.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
using System.Xml.Serialization;
using Microsoft.Win32;
using RENTAVEX.Entity;
using TELRORIX;
using TELRORIX.Common;

namespace RENTAVEX.Common
{
    /// <summary>Internet Explorer version that the WebBrowser control of this program emulates.</summary>
    public enum BrowserEmulationVersion
    {
        Default = 0,
        Version7 = 7000,
        Version8 = 8000,
        Version9 = 9000,
        Version10 = 10000,
        Version11 = 11000,
    }

    /// <summary>
    /// Shared state of the dashboard (the arguments of the scan-button manager, flags of the screens)
    /// and its helpers for files, images, texts and windows.
    /// </summary>
    public static class Utility
    {
        #region State

        /// <summary>Arguments of the scan-button manager (App.Application_Startup).</summary>
        public static string BrowseFileId = string.Empty;
        public static string StatusLoginSBM = string.Empty;
        public static string PathOfSBM = string.Empty;
        public static string FolderName = string.Empty;
        public static string PathCloud = string.Empty;
        public static string FullPath = string.Empty;

        /// <summary>
        /// These flags are shared between screens; being static, a value stays set until some code
        /// clears it.
        /// </summary>
        public static bool isClosing = false;
        public static bool isDisplaySetting = false;
        public static bool isRequestLoginFromMain = false;
        public static bool requestFromCYMEREL = false;
        public static string emailSubjectUtil = string.Empty;
        public static string m_EmailAttachFileName = string.Empty;

        /// <summary>Printers shown in My Printer.</summary>
        public static ListPrinterData m_FilePrinter = new ListPrinterData();

        #endregion

        #region Paths and files

        /// <summary>
        /// Each of the six methods from here to DeleteFolder passes its argument unchanged to the
        /// BRATEVEXUtility method of the same name and returns its result.
        /// </summary>
        public static string GetCurrentPathApp(string name)
        {
            return BRATEVEXUtility.GetCurrentPathApp(name);
        }

        public static string GetAllUserPath(string name)
        {
            return BRATEVEXUtility.GetAllUserPath(name);
        }

        public static string GetUserPath()
        {
            return BRATEVEXUtility.GetUserPath();
        }

        public static string GetFolderTemp(string folder)
        {
            return BRATEVEXUtility.GetFolderTemp(folder);
        }

        public static bool DeleteFile(string filePath)
        {
            return BRATEVEXUtility.DeleteFile(filePath);
        }

        public static bool DeleteFolder(string folderPath)
        {
            return BRATEVEXUtility.DeleteFolder(folderPath);
        }

        /// <summary>Deletes the PDF files that browsing the document hub left in the e-mail temp folder.</summary>
        public static void DeletePDFFileInBrowseFile()
        {
            try
            {
                // The folder is the e-mail temp folder placed under the all-users path, and only
                // *.pdf files at its top level are removed. The loop has no catch of its own, so
                // an exception on one file ends it and is logged.
                string folder = GetAllUserPath(GetFolderTemp(Constant.FOLDER_TEMP_EMAIL));
                if (Directory.Exists(folder))
                {
                    foreach (string file in Directory.GetFiles(folder, "*.pdf"))
                    {
                        DeleteFile(file);
                    }
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>True when the current user is granted the right on the file or folder (and no rule denies it).</summary>
        public static bool CheckAccessControlType(FileSystemInfo directoryInfo, FileSystemRights rights)
        {
            try
            {
                // A missing path gives false before any security lookup, so false can mean either
                // no right or no such file or folder.
                if (directoryInfo == null || !directoryInfo.Exists)
                {
                    return false;
                }
                WindowsIdentity user = WindowsIdentity.GetCurrent();
                FileSystemSecurity security = directoryInfo is FileInfo ? (FileSystemSecurity)((FileInfo)directoryInfo).GetAccessControl() : ((DirectoryInfo)directoryInfo).GetAccessControl();
                // Explicit and inherited rules are both read, with identities as SIDs, so they
                // compare directly with the user's SID and the SIDs of the user's groups.
                AuthorizationRuleCollection rules = security.GetAccessRules(true, true, typeof(SecurityIdentifier));
                bool allow = false;
                foreach (FileSystemAccessRule rule in rules)
                {
                    bool mine = user.User.Equals(rule.IdentityReference) || (user.Groups != null && user.Groups.Contains(rule.IdentityReference));
                    // A rule counts only when it names the user or one of the user's groups and
                    // covers every requested bit. Asking for Write matches a FullControl rule but
                    // not one that grants WriteData alone. Deny rules are filtered the same way,
                    // so a deny covering only some of the bits is passed over.
                    if (!mine || (rule.FileSystemRights & rights) != rights)
                    {
                        continue;
                    }
                    // A matching deny wins at once, even after an allow was seen; with no matching
                    // rule the result stays false.
                    if (rule.AccessControlType == AccessControlType.Deny)
                    {
                        return false;
                    }
                    allow = true;
                }
                return allow;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return false;
            }
        }

        public static bool CheckAccessControlType(string path, FileSystemRights rights)
        {
            // A path that is not an existing file is treated as a folder; if that folder is
            // missing too, the overload above returns false.
            return CheckAccessControlType(File.Exists(path) ? (FileSystemInfo)new FileInfo(path) : new DirectoryInfo(path), rights);
        }

        /// <summary>Whether Explorer shows hidden files (HKCU Explorer\Advanced "Hidden" = 1).</summary>
        public static bool IsDisplayHiddenFile()
        {
            try
            {
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\Advanced"))
                {
                    // A missing value reads as 2 and a missing key as null, so both give false;
                    // only the value 1 gives true.
                    return key != null && Convert.ToInt32(key.GetValue("Hidden", 2)) == 1;
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return false;
            }
        }

        /// <summary>Files of the folder whose extension is one of the given ones (case ignored).</summary>
        public static void GetAllFileInPath(string path, string[] extensions, out List<FileInfo> listFile)
        {
            // The list is set first so that callers get an empty list, not null, when the folder
            // is missing or an error occurs.
            listFile = new List<FileInfo>();
            try
            {
                if (Directory.Exists(path))
                {
                    // FileInfo.Extension keeps the dot, so the extensions must be given as ".pdf",
                    // not "pdf". A null array throws inside the try and leaves the list empty.
                    listFile = new DirectoryInfo(path).GetFiles()
                        .Where(f => extensions.Any(e => e.Equals(f.Extension, StringComparison.OrdinalIgnoreCase))).ToList();
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>Sub-folders of the folder, hidden and system ones left out.</summary>
        public static void GetAllFolderInPath(DirectoryInfo directoryInfo, out List<DirectoryInfo> listFolder)
        {
            listFolder = new List<DirectoryInfo>();
            try
            {
                // A folder is left out when either its hidden bit or its system bit is set. A null
                // or unreadable folder leaves the list empty.
                listFolder = directoryInfo.GetDirectories()
                    .Where(d => (d.Attributes & (FileAttributes.Hidden | FileAttributes.System)) == 0).ToList();
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>Files of the folder and its sub-folders whose name holds the search text; stops when cancel is set.</summary>
        public static List<FileInfo> GetAllFileInPathAndSubPath(DirectoryInfo directoryInfo, string searchValue, bool showHidden, ref bool requestCancel)
        {
            List<FileInfo> result = new List<FileInfo>();
            // An explicit stack walks the tree depth first without recursion, so a deep tree does
            // not grow the call stack.
            Stack<DirectoryInfo> folders = new Stack<DirectoryInfo>();
            folders.Push(directoryInfo);
            // Cancel is checked only before each folder, so the folder in progress is finished
            // first; the files found so far are returned.
            while (folders.Count > 0 && !requestCancel)
            {
                DirectoryInfo folder = folders.Pop();
                try
                {
                    foreach (FileInfo file in folder.GetFiles())
                    {
                        if ((showHidden || (file.Attributes & FileAttributes.Hidden) == 0)
                            && file.Name.IndexOf(searchValue ?? string.Empty, StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            result.Add(file);
                        }
                    }
                    foreach (DirectoryInfo sub in folder.GetDirectories())
                    {
                        // Hidden sub-folders are entered only when showHidden is set, but the
                        // starting folder is scanned either way.
                        if (showHidden || (sub.Attributes & FileAttributes.Hidden) == 0)
                        {
                            folders.Push(sub);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // A folder that cannot be read is skipped with a warning, and files already
                    // added from it stay in the result.
                    LogCtrl.WritelogWarning(ex);
                }
            }
            return result;
        }

        /// <summary>Folders below the folder whose name holds the search text.</summary>
        public static List<DirectoryInfo> GetAllFoderAndSubFolderInPath(DirectoryInfo directoryInfo, string searchValue)
        {
            List<DirectoryInfo> result = new List<DirectoryInfo>();
            Stack<DirectoryInfo> folders = new Stack<DirectoryInfo>();
            folders.Push(directoryInfo);
            while (folders.Count > 0)
            {
                DirectoryInfo folder = folders.Pop();
                try
                {
                    // There is no hidden filter and no cancel here. Every sub-folder is entered
                    // whether or not its name matches, and the starting folder itself is never in
                    // the result.
                    foreach (DirectoryInfo sub in folder.GetDirectories())
                    {
                        if (sub.Name.IndexOf(searchValue ?? string.Empty, StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            result.Add(sub);
                        }
                        folders.Push(sub);
                    }
                }
                catch (Exception ex)
                {
                    LogCtrl.WritelogWarning(ex);
                }
            }
            return result;
        }

        /// <summary>Appends " (n)" to the file name until no file of that name is in the folder.</summary>
        public static void CreateDownloadFileName(ref string fileName, string path)
        {
            string name = Path.GetFileNameWithoutExtension(fileName);
            string extension = Path.GetExtension(fileName);
            string candidate = fileName;
            // Example: with "scan.pdf" and "scan (1).pdf" in the folder, the loop tries "scan
            // (1).pdf", then "scan (2).pdf", and keeps the latter; a name that is free comes back
            // unchanged. The counter is always added to the original name, so an input of "scan
            // (1).pdf" can become "scan (1) (1).pdf".
            for (int i = 1; File.Exists(Path.Combine(path, candidate)); i++)
            {
                candidate = string.Format("{0} ({1}){2}", name, i, extension);
            }
            fileName = candidate;
        }

        #endregion

        #region Texts

        /// <summary>Drops the accents and every other non-ASCII character.</summary>
        public static string ConvertStringToASCII(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }
            StringBuilder builder = new StringBuilder();
            // FormD splits an accented letter into its base letter and a combining mark above 127,
            // so "é" becomes "e" once the mark is dropped. A character with no such split, such as
            // "ß", vanishes completely.
            foreach (char c in text.Normalize(NormalizationForm.FormD))
            {
                if (c < 128)
                {
                    builder.Append(c);
                }
            }
            return builder.ToString();
        }

        public static bool IsASCII(string text)
        {
            // Null and empty texts both count as ASCII.
            return text == null || text.All(c => c < 128);
        }

        /// <summary>
        /// Checks a file name typed in a box: drops the characters a file name cannot hold (kind 1) and
        /// cuts it to maxLength (kind 2). False when it changed the name, with the caret position to
        /// restore; true when the name stands as it is.
        /// </summary>
        public static bool IsvalidationFileName(ref string name, int maxLength, ref int errorType, ref int position)
        {
            if (string.IsNullOrEmpty(name))
            {
                return true;
            }
            bool changed = false;
            char[] invalid = Path.GetInvalidFileNameChars();
            // errorType and position keep the caller's values when nothing changes. Example with
            // maxLength 3 and "ab/cd": the slash at index 2 sets kind 1 and position 2, and the
            // name becomes "abcd". The length check then sets kind 2 and position 3 and cuts the
            // name to "abc", so the later kind wins.
            int bad = name.IndexOfAny(invalid);
            if (bad >= 0)
            {
                errorType = 1;
                position = bad;
                name = new string(name.Where(c => !invalid.Contains(c)).ToArray());
                changed = true;
            }
            // A maxLength of zero or less turns the length check off.
            if (maxLength > 0 && name.Length > maxLength)
            {
                errorType = 2;
                position = maxLength;
                name = name.Substring(0, maxLength);
                changed = true;
            }
            return !changed;
        }

        /// <summary>The subject without line breaks and tabs, which a mail subject cannot hold.</summary>
        public static string IsValidationSubjectEmail(string subject)
        {
            // Example: "Scan\r\nreport" becomes "Scanreport"; the characters are removed, not
            // replaced by spaces.
            return subject == null ? string.Empty : Regex.Replace(subject, "[\\r\\n\\t]", string.Empty);
        }

        /// <summary>True when the e-mail matches the login pattern and both lengths are in range.</summary>
        public static bool ValidateEmailAndPassword(string email, string password)
        {
            if (string.IsNullOrEmpty(email) || string.IsNullOrEmpty(password))
            {
                return false;
            }
            // Only the e-mail is trimmed before it is measured; the password's length includes any
            // spaces it holds.
            email = email.Trim();
            return email.Length >= Constant.LOGIN_EMAIL_MINLENGTH && email.Length <= Constant.LOGIN_EMAIL_MAXLENGTH
                && password.Length >= Constant.LOGIN_PASSWORD_MINLENGTH && password.Length <= Constant.LOGIN_PASSWORD_MAXLENGTH
                && Regex.IsMatch(email, Constant.LOGIN_PATTERN, RegexOptions.IgnoreCase);
        }

        /// <summary>OCR language of the dashboard's language (English when the document hub has none for it).</summary>
        public static string GetOCRLanguage()
        {
            // The code must match exactly, so any other code, a regional one such as "fr-FR"
            // included, falls to English.
            switch (LocalizeHelper.CurrentLanguages)
            {
                case "fr": return Constant.OCR_LANGUAGE_FRE;
                case "de": return Constant.OCR_LANGUAGE_GER;
                case "it": return Constant.OCR_LANGUAGE_ITA;
                case "es": return Constant.OCR_LANGUAGE_SPA;
                case "nl": return Constant.OCR_LANGUAGE_DUT;
                case "da": return Constant.OCR_LANGUAGE_DAN;
                case "no": return Constant.OCR_LANGUAGE_NOR;
                case "sv": return Constant.OCR_LANGUAGE_SWE;
                default: return Constant.OCR_LANGUAGE_ENG;
            }
        }

        /// <summary>Name of a scanner error code, or the number when it has none.</summary>
        public static string ConvertErrorCodeToString(int errorCode)
        {
            // A code that SCANERRORCODE defines gives its member name, and any other code gives
            // its digits, so the text is never empty.
            return Enum.IsDefined(typeof(SCANERRORCODE), errorCode) ? ((SCANERRORCODE)errorCode).ToString() : errorCode.ToString();
        }

        /// <summary>File and line of the first frame of the stack trace that has them.</summary>
        public static string GetLineException(StackTrace stackTrace)
        {
            StackFrame frame = stackTrace.GetFrames()?.FirstOrDefault(f => f.GetFileLineNumber() > 0);
            return frame == null ? string.Empty : frame.GetFileName() + ":" + frame.GetFileLineNumber();
        }

        /// <summary>Width and height in hundredths of an inch of a page size name; 0 for the original size.</summary>
        public static int ConvertPageSizeToInt(string pageSize)
        {
            Dictionary<string, int> sizes = new Dictionary<string, int>
            {
                { Constant.PAGESIZE_A3, 3 }, { Constant.PAGESIZE_A4, 4 }, { Constant.PAGESIZE_A5, 5 }, { Constant.PAGESIZE_A6, 6 },
                { Constant.PAGESIZE_B4, 14 }, { Constant.PAGESIZE_B5, 15 }, { Constant.PAGESIZE_B6, 16 },
                { Constant.PAGESIZE_LETTER, 1 }, { Constant.PAGESIZE_LEGAL, 2 }, { Constant.PAGESIZE_LEGAL_14, 2 }
            };
            int value;
            // The table is built on each call and matched case-sensitively. A null or unknown name
            // gives 0, and both legal names give the same code, 2.
            return pageSize != null && sizes.TryGetValue(pageSize, out value) ? value : 0;
        }

        /// <summary>True when the latest version is newer than the installed one.</summary>
        public static bool IsNeedUpdate(string installedVersion, string latestVersion)
        {
            Version installed, latest;
            // A text that does not parse, such as "2" with no minor part, gives false, so a bad
            // version never leads to an update. Version compares part by part with unset parts
            // lowest, so "1.2.0" counts as newer than "1.2".
            if (!Version.TryParse(installedVersion, out installed) || !Version.TryParse(latestVersion, out latest))
            {
                return false;
            }
            return latest > installed;
        }

        /// <summary>Writes every public property of the settings into the log.</summary>
        public static void LogAllPropertiesSetting(object setting)
        {
            if (setting == null)
            {
                return;
            }
            foreach (var property in setting.GetType().GetProperties())
            {
                try
                {
                    // A property that throws when read, an indexer read without arguments
                    // included, is logged as a warning and the loop goes on.
                    LogCtrl.WritelogInfo(property.Name + " = " + property.GetValue(setting, null));
                }
                catch (Exception ex)
                {
                    LogCtrl.WritelogWarning(ex);
                }
            }
        }

        /// <summary>
        /// Puts the text of each element of the screen whose Uid or name is a text id (IDS_..., MSG_...) into it.
        /// </summary>
        public static bool MultiLanguage(this DependencyObject screen)
        {
            try
            {
                // The walk follows the logical tree, so parts made only by templates are not
                // visited. Every child is recursed into, whether or not it had a text id.
                foreach (object child in LogicalTreeHelper.GetChildren(screen))
                {
                    DependencyObject element = child as DependencyObject;
                    if (element == null)
                    {
                        continue;
                    }
                    FrameworkElement framework = element as FrameworkElement;
                    // Uid wins when it is a text id; otherwise the Name is tried.
                    string id = framework == null ? null : (IsTextId(framework.Uid) ? framework.Uid : framework.Name);
                    if (IsTextId(id))
                    {
                        string text = LocalizeHelper.Content(id);
                        // The TextBlock checks come first, and HeaderedContentControl must be
                        // tested before ContentControl, from which it derives; otherwise its
                        // content would be replaced instead of its header.
                        if (framework is TextBlock && ((TextBlock)framework).Inlines.Count > 0)
                        {
                            // Its runs (such as the sign-up and skip links of Login) stay: the text goes in a run before them.
                            TextBlock textBlock = (TextBlock)framework;
                            textBlock.Inlines.InsertBefore(textBlock.Inlines.FirstInline, new System.Windows.Documents.Run(text + " "));
                        }
                        else if (framework is TextBlock)
                        {
                            ((TextBlock)framework).Text = text;
                        }
                        else if (framework is HeaderedContentControl)
                        {
                            ((HeaderedContentControl)framework).Header = text;
                        }
                        else if (framework is ContentControl)
                        {
                            ((ContentControl)framework).Content = text;
                        }
                        else if (framework is TextBox)
                        {
                            ((TextBox)framework).Text = text;
                        }
                    }
                    // An exception inside a child's walk is caught and logged by that nested call,
                    // and its false result is ignored here. Only the rest of that subtree is
                    // skipped, and this loop goes on.
                    MultiLanguage(element);
                }
                return true;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return false;
            }
        }

        private static bool IsTextId(string name)
        {
            // Matching is case-sensitive, so "ids_Title" is not a text id.
            return !string.IsNullOrEmpty(name) && (name.StartsWith("IDS_") || name.StartsWith("MSG_"));
        }

        #endregion

        #region XML

        /// <summary>
        /// These two pass straight to BRATEVEXUtility.
        /// </summary>
        public static T ConvertXmlToObject<T>(string filePath) where T : class
        {
            return BRATEVEXUtility.ConvertXmlToObject<T>(filePath);
        }

        public static bool ConvertObjectToXml<T>(string filePath, T obj)
        {
            return BRATEVEXUtility.ConvertObjectToXml<T>(filePath, obj);
        }

        /// <summary>XML text of the object, without a declaration (a plug-in reads the text as UTF-8, not as the string's UTF-16).</summary>
        public static string ConvertObjectToStringXml<T>(T obj)
        {
            using (StringWriter writer = new StringWriter())
            using (System.Xml.XmlWriter xml = System.Xml.XmlWriter.Create(writer, new System.Xml.XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                new XmlSerializer(typeof(T)).Serialize(xml, obj);
                // XmlWriter buffers, so it is flushed before the StringWriter is read; without the
                // flush the text can come out cut short.
                xml.Flush();
                return writer.ToString();
            }
        }

        public static T ConvertStringXmlToObject<T>(string xml) where T : class
        {
            try
            {
                using (StringReader reader = new StringReader(xml))
                {
                    // A null text makes StringReader throw, and XML that does not fit T fails to
                    // deserialize; both are logged and give null.
                    return new XmlSerializer(typeof(T)).Deserialize(reader) as T;
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return null;
            }
        }

        #endregion

        #region Images

        /// <summary>Loads an image file without keeping it open, decoded to the width of the use (0: full size).</summary>
        public static BitmapImage BitmapFromUri(string path, DECODEPIXEL decodePixel = 0)
        {
            BitmapImage bitmap = new BitmapImage();
            // FileShare.ReadWrite lets the file be read while another program still has it open
            // for writing.
            using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                bitmap.BeginInit();
                // OnLoad decodes all pixels during EndInit, so the file can close when the using
                // ends. Freeze then lets the image be used from other threads.
                bitmap.CacheOption = BitmapCacheOption.OnLoad;
                if (decodePixel > 0)
                {
                    // Only the width is set, so the height is scaled to keep the aspect ratio.
                    bitmap.DecodePixelWidth = (int)decodePixel;
                }
                bitmap.StreamSource = stream;
                bitmap.EndInit();
            }
            bitmap.Freeze();
            return bitmap;
        }

        /// <summary>BitmapFromUri that reports a file it cannot load instead of throwing.</summary>
        public static bool BitmapFromUri(string path, DECODEPIXEL decodePixel, ref BitmapImage bitmap)
        {
            try
            {
                bitmap = BitmapFromUri(path, decodePixel);
                return true;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return false;
            }
        }

        public static BitmapImage ConvertUriImageToBitmapImage(Uri uri, DECODEPIXEL decodePixel)
        {
            BitmapImage bitmap = new BitmapImage();
            bitmap.BeginInit();
            bitmap.CacheOption = BitmapCacheOption.OnLoad;
            // Here the width is set even when decodePixel is 0, which BitmapImage takes as full
            // size.
            bitmap.DecodePixelWidth = (int)decodePixel;
            bitmap.UriSource = uri;
            bitmap.EndInit();
            bitmap.Freeze();
            return bitmap;
        }

        public static BitmapImage ConvertBitmapToBitmapImage(Bitmap bitmap, DECODEPIXEL decodePixel = 0)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                // The bitmap makes a round trip through PNG in memory; OnLoad and Freeze keep the
                // result valid after the stream is disposed.
                bitmap.Save(stream, ImageFormat.Png);
                stream.Position = 0;
                BitmapImage image = new BitmapImage();
                image.BeginInit();
                image.CacheOption = BitmapCacheOption.OnLoad;
                if (decodePixel > 0)
                {
                    image.DecodePixelWidth = (int)decodePixel;
                }
                image.StreamSource = stream;
                image.EndInit();
                image.Freeze();
                return image;
            }
        }

        public static bool ConvertImageToBitmapImage(System.Drawing.Image image, out BitmapImage bitmapImage)
        {
            bitmapImage = null;
            try
            {
                // Copying into a new Bitmap lets any System.Drawing image be converted, not only a
                // Bitmap. The copy is disposed here, while the caller keeps its own image.
                using (Bitmap bitmap = new Bitmap(image))
                {
                    bitmapImage = ConvertBitmapToBitmapImage(bitmap);
                }
                return true;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return false;
            }
        }

        public static BitmapImage ConvertIconToBitmapImage(Icon icon, int height, int width)
        {
            // The Icon constructor picks the image in the icon closest to the requested size. The
            // parameters arrive as height then width and are passed on as width then height.
            using (Bitmap bitmap = new Icon(icon, width, height).ToBitmap())
            {
                return ConvertBitmapToBitmapImage(bitmap);
            }
        }

        /// <summary>Downloads an image (the logo of a document-hub service).</summary>
        public static BitmapImage GetImageFromUrl(string url)
        {
            // The whole response is held in memory, and OnLoad decodes it before the stream is
            // disposed; a network error propagates to the caller.
            using (WebClient client = new WebClient())
            using (MemoryStream stream = new MemoryStream(client.DownloadData(url)))
            {
                BitmapImage bitmap = new BitmapImage();
                bitmap.BeginInit();
                bitmap.CacheOption = BitmapCacheOption.OnLoad;
                bitmap.StreamSource = stream;
                bitmap.EndInit();
                return bitmap;
            }
        }

        /// <summary>Width, height, pixel kind and horizontal resolution of an image file.</summary>
        internal static bool GetImageInfomation(string path, ref long width, ref long height, ref PIXELFORMAT pixelFormat, ref int resolution)
        {
            try
            {
                using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                using (System.Drawing.Image image = System.Drawing.Image.FromStream(stream, false, false))
                {
                    width = image.Width;
                    height = image.Height;
                    // The resolution is cut to an integer, so 299.9 dpi reports 299.
                    resolution = (int)image.HorizontalResolution;
                    switch (image.PixelFormat)
                    {
                        case System.Drawing.Imaging.PixelFormat.Format1bppIndexed: pixelFormat = PIXELFORMAT.BLACK_WHILE; break;
                        // Any 8-bit indexed image reports GRAY, whatever its palette holds.
                        case System.Drawing.Imaging.PixelFormat.Format8bppIndexed:
                        case System.Drawing.Imaging.PixelFormat.Format16bppGrayScale: pixelFormat = PIXELFORMAT.GRAY; break;
                        case System.Drawing.Imaging.PixelFormat.Format24bppRgb:
                        case System.Drawing.Imaging.PixelFormat.Format32bppArgb:
                        case System.Drawing.Imaging.PixelFormat.Format32bppRgb: pixelFormat = PIXELFORMAT.COLOR; break;
                        // Other formats, such as 4-bit indexed or 48-bit, report OTHER.
                        default: pixelFormat = PIXELFORMAT.OTHER; break;
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return false;
            }
        }

        /// <summary>Saves the image again with the scan's resolution.</summary>
        public static bool ChangeResolutionOfImage(string fileName, string newFileName, int resolution, int color)
        {
            try
            {
                // The source file stays open until the using ends, so newFileName has to be a
                // different path.
                using (Bitmap bitmap = new Bitmap(fileName))
                {
                    bitmap.SetResolution(resolution, resolution);
                    // The output is TIFF whatever the extension of newFileName.
                    bitmap.Save(newFileName, ImageFormat.Tiff);
                }
                return true;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return false;
            }
        }

        /// <summary>Joins the images into one PDF (or TIFF) file through the image library.</summary>
        internal static SAVE_SCAN_STATUS ConvertImageAndSave(string[] inputFiles, string outputFile, IMAGE_TYPE type, string password)
        {
            try
            {
                // The password goes only to the PDF call, and any type other than PDF is made a
                // TIFF.
                int result = type == IMAGE_TYPE.PDF
                    ? NativeMethods.convert_multi_file_to_pdf(inputFiles, inputFiles.Length, outputFile, password)
                    : NativeMethods.convert_multi_file_to_tiff(inputFiles, inputFiles.Length, outputFile);
                // Success needs both a zero return from the library and the output file on disk.
                return result == 0 && File.Exists(outputFile) ? SAVE_SCAN_STATUS.SAVE_SCAN_SUCCESS : SAVE_SCAN_STATUS.SAVE_SCAN_ERROR;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return SAVE_SCAN_STATUS.SAVE_SCAN_ERROR;
            }
        }

        /// <summary>
        /// This overload and the next only reshape their arguments for the one above.
        /// </summary>
        internal static SAVE_SCAN_STATUS ConvertImageAndSave(string[] inputFiles, StringBuilder outputFile, IMAGE_TYPE type, string password)
        {
            return ConvertImageAndSave(inputFiles, outputFile.ToString(), type, password);
        }

        internal static SAVE_SCAN_STATUS ConvertImageAndSave(string inputFile, string outputFile, IMAGE_TYPE type, string password)
        {
            return ConvertImageAndSave(new[] { inputFile }, outputFile, type, password);
        }

        #endregion

        #region Windows

        /// <summary>Makes the WebBrowser control of this program emulate the given Internet Explorer version.</summary>
        public static void SetBrowserEmulationVersion(BrowserEmulationVersion version)
        {
            try
            {
                // The value is keyed by the program's file name alone, so for this user it applies
                // to any program of that name.
                string program = Path.GetFileName(Process.GetCurrentProcess().MainModule.FileName);
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey("Software\\Microsoft\\Internet Explorer\\Main\\FeatureControl\\FEATURE_BROWSER_EMULATION"))
                {
                    // CreateSubKey under HKCU needs no administrator rights. The value is written
                    // as a DWORD: 11000 for Version11 and 0 for Default.
                    key?.SetValue(program, (int)version, RegistryValueKind.DWord);
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>Title-bar images of the main window: the blue set over the dashboard's sub-pages (as SwitchPage sets them).</summary>
        public static void AdjustWindowImage(Window window, bool isSwitched)
        {
            SetTitleImage(window, "img_minimize", isSwitched ? Constant.IMG_MINIBLUE : Constant.IMG_MINI);
            SetTitleImage(window, "img_Close", isSwitched ? Constant.IMG_CLOSEBLUE : Constant.IMG_CLOSE);
            // The image set of the middle button depends on whether the window is maximized, so it
            // only matches the state at the time of the call.
            if (window.WindowState == WindowState.Maximized)
            {
                SetTitleImage(window, "img_MaxiMize", isSwitched ? Constant.IMG_MAXIBLUE : Constant.IMG_MAXI);
            }
            else
            {
                SetTitleImage(window, "img_MaxiMize", isSwitched ? Constant.IMG_MAXINORMBLUE : Constant.IMG_MAXINORM);
            }
        }

        private static void SetTitleImage(Window window, string name, string uri)
        {
            // A name that the window's name scope does not hold is skipped, so a window without
            // these images is left as it is.
            System.Windows.Controls.Image image = window.FindName(name) as System.Windows.Controls.Image;
            if (image != null)
            {
                // The relative URI resolves against the application, so the Constant image paths
                // must be relative resource paths.
                image.Source = new BitmapImage(new Uri(uri, UriKind.Relative));
            }
        }

        /// <summary>Keeps the main window's size in the shared screen information and its images in step.</summary>
        public static void AdjustWindowSize(Window window, bool isSwitched, bool isInit)
        {
            MainInfo info = MainInfo.CreateInstance();
            // ActualWidth is 0 until the first layout pass, so before that the set Width is
            // stored, which is NaN when no width was given.
            info.widthWin = window.ActualWidth > 0 ? window.ActualWidth : window.Width;
            AdjustWindowImage(window, isSwitched);
        }

        /// <summary>Rebuilds the list of the printer-change dialog from the printers shown in My Printer.</summary>
        public static void ConvertFilePrinterDataToListPrinterView(ref List<TELRORIX.Entity.PrinterView> list)
        {
            // The ref list is replaced by a new one built field by field from m_FilePrinter, so a
            // caller holding the old list does not see the change.
            list = m_FilePrinter.ListData.Select(p => new TELRORIX.Entity.PrinterView
            {
                m_name = p.m_name, m_ipAddress = p.m_ipAddress, m_status = p.m_status, m_iconPath = p.m_iconPath,
                m_connect = p.m_connect, m_printerModel = p.m_printerModel, m_printerDriver = p.m_printerDriver,
                m_printerPort = p.m_printerPort, m_isWarning = p.m_isWarning, m_iconError = p.m_iconError,
                m_deviceUniqueID = p.m_deviceUniqueID, m_lstNameOSIgnore = p.m_lstNameOSIgnore
            }).ToList();
        }

        #endregion
    }
}
