/*
 * Static helpers used across the plug-in. Several file helpers catch exceptions, log them through
 * LogCtrl and return false or null instead of throwing. The access checks work by actually
 * opening, listing or writing, not by reading ACLs. Image saving loads each page into memory
 * through LoadImage, then writes a PDF with PdfSharp, a multi-frame TIFF through the GDI+ encoder,
 * or a single-frame image, and maps failures to a SAVE_SCAN_STATUS. MultiLanguage walks a WPF
 * logical tree and fills in texts from LocalizeHelper.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.AccessControl;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Xml.Serialization;
using Image = System.Drawing.Image;
using Microsoft.Win32;
using PdfSharp.Drawing;
using PdfSharp.Pdf;

namespace BRIVANIA.Common
{
    /// <summary>
    /// Helpers of the plug-in: files and folders, access checks, image conversion, texts of the views and the desktop app.
    /// </summary>
    public static class Utility
    {
        /// <summary>
        /// Local folder of the last successful local save, opened by the desktop app.
        /// </summary>
        public static string PathSingleLocal { get; set; }

        #region desktop app

        /// <summary>
        /// Whether the desktop app (the dashboard, ProcessName of setting.ini) runs.
        /// </summary>
        public static bool IsRENVELINRunning()
        {
            // Processes are matched by name without ".exe"; any matching process counts as
            // running.
            return Process.GetProcessesByName(Entity.AppSettings.CreateInstance().ProcessName).Length > 0;
        }

        /// <summary>
        /// Starts the desktop app (InstallLocation of its uninstall key) on the given save location.
        /// </summary>
        public static void CallRenvelin(string locationId)
        {
            try
            {
                string installLocation = null;
                foreach (string key in new[] { Constants.HKEYLOCAL, Constants.HKEYLOCALWOW6432 })
                {
                    using (RegistryKey reg = Registry.LocalMachine.OpenSubKey(key))
                    {
                        // OpenSubKey gives null for a missing key, which reg?. turns into a null
                        // value. The ?? keeps the first string found, so the second key only
                        // matters when the first is missing or has no InstallLocation.
                        installLocation = installLocation ?? reg?.GetValue(Constants.InstallLocation) as string;
                    }
                }
                // When no install location is found, nothing is started and nothing is logged.
                if (!string.IsNullOrEmpty(installLocation))
                {
                    // The exe name comes from the same ProcessName that IsRENVELINRunning looks
                    // for. The location id is formatted through Constants.FORMAT_ARGUMENTS.
                    Process.Start(Path.Combine(installLocation, Entity.AppSettings.CreateInstance().ProcessName + ".exe"), string.Format(Constants.FORMAT_ARGUMENTS, locationId));
                }
            }
            catch (Exception ex)
            {
                // A denied registry read or a failed Process.Start is only logged, so the caller
                // gets no signal.
                LogCtrl.WritelogError(ex);
            }
        }

        #endregion

        #region texts

        /// <summary>
        /// Sets the text of every named element of the view whose name is a text key.
        /// </summary>
        public static bool MultiLanguage(DependencyObject root)
        {
            try
            {
                // Logical children can be plain objects such as string content, which are not
                // DependencyObjects and are skipped below.
                foreach (object child in LogicalTreeHelper.GetChildren(root))
                {
                    var element = child as DependencyObject;
                    if (element == null)
                    {
                        continue;
                    }
                    // FrameworkElement and FrameworkContentElement do not share a Name property,
                    // so both are tried. A Run is a FrameworkContentElement.
                    string name = (element as FrameworkElement)?.Name ?? (element as FrameworkContentElement)?.Name;
                    // An unnamed element is not looked up. A name with no resource entry gives an
                    // empty text and leaves the element unchanged, as do elements of any type not
                    // handled below.
                    string text = string.IsNullOrEmpty(name) ? string.Empty : LocalizeHelper.Content(name);
                    if (!string.IsNullOrEmpty(text))
                    {
                        // A text block that holds runs keeps them; they take their parts of its text (DialogLogin.ShowLearnMore splits IDS_LOGIN_SIGNUP at '|').
                        if (element is TextBlock) { if (((TextBlock)element).Inlines.Count == 0) ((TextBlock)element).Text = text; }
                        else if (element is Run) ((Run)element).Text = text;
                        else if (element is ContentControl) ((ContentControl)element).Content = text;
                    }
                    // Recursion runs for every child, named or not, so nested panels and a
                    // TextBlock's runs are reached. The nested call catches its own exceptions,
                    // and its false result is ignored here. So a failure inside one subtree is
                    // logged, the walk goes on with the next sibling, and the top call can still
                    // return true.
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

        /// <summary>
        /// Language and location of the user, e.g. "en-gb".
        /// </summary>
        public static string GetGeoInfo()
        {
            // Uses CurrentCulture, not the CurrentUICulture that SBMData and LocalizeHelper read,
            // so it can differ from the UI language. For example, "en-GB" becomes "en-gb"; the
            // invariant culture gives an empty string.
            return CultureInfo.CurrentCulture.Name.ToLowerInvariant();
        }

        public static bool IsASCII(string value)
        {
            // Null gives false. An empty string gives true, because All is true when there are no
            // elements.
            return value != null && value.All(c => c < 128);
        }

        /// <summary>
        /// The text with every non-ASCII character replaced by '_'.
        /// </summary>
        public static string ConvertStringToASCII(string value)
        {
            // Works per UTF-16 char: "Café" becomes "Caf_", and a character outside the basic
            // plane becomes two '_'. The value must not be null.
            return new string(value.Select(c => c < 128 ? c : '_').ToArray());
        }

        public static int Compare(string first, string second)
        {
            // Ignores case by the current culture's rules; null sorts before any string. Only the
            // sign of the result carries meaning.
            return string.Compare(first, second, StringComparison.CurrentCultureIgnoreCase);
        }

        #endregion

        #region files and folders

        /// <summary>
        /// "&lt;app data folder&gt;\Temp\&lt;folder&gt;" relative to a base folder.
        /// </summary>
        public static string GetFolderTemp(string folder)
        {
            // Plain string concatenation without Path.Combine, so the result is only as rooted as
            // Constants.APP_DATA_FOLDER. The folder argument is appended as is.
            return Constants.APP_DATA_FOLDER + Constants.DEFAULT_SCAN_DOUBLE_S + "Temp" + Constants.DEFAULT_SCAN_DOUBLE_S + folder;
        }

        /// <summary>
        /// The path under the data folder shared by all users.
        /// </summary>
        public static string GetAllUserPath(string name)
        {
            // CommonApplicationData is the machine-wide data folder. A rooted name replaces it
            // entirely, as Path.Combine does with a rooted second part.
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), name);
        }

        public static void CreateFolderTemp(string folder)
        {
            // Exceptions from CreateDirectory, such as denied access or an invalid path, are not
            // caught here and reach the caller.
            if (!Directory.Exists(folder))
            {
                Directory.CreateDirectory(folder);
            }
        }

        public static bool DeleteFile(string path)
        {
            try
            {
                // File.Delete does not throw for a missing file in an existing folder, so true
                // also covers a file that was already gone. A locked or read-only file is logged
                // as a warning and gives false.
                File.Delete(path);
                return true;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogWarning(ex);
                return false;
            }
        }

        public static void DeleteFolder(string folder)
        {
            try
            {
                if (Directory.Exists(folder))
                {
                    // Deletes the contents recursively. A failure is only logged as a warning, so
                    // the caller cannot tell whether the folder is gone.
                    Directory.Delete(folder, true);
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogWarning(ex);
            }
        }

        public static bool IsFileLocked(FileInfo file)
        {
            try
            {
                // Read-write with FileShare.None fails while any other handle is open. A missing
                // file throws FileNotFoundException, which is an IOException, so it also reports
                // true. UnauthorizedAccessException is not caught and reaches the caller.
                using (file.Open(FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                {
                    return false;
                }
            }
            catch (IOException)
            {
                return true;
            }
        }

        public static bool CheckAccessControlType(string path, FileSystemRights rights)
        {
            // An existing folder goes to the DirectoryInfo overload; anything else is tried as a
            // file. The file is opened read-write only when the rights hold a write bit.
            // FileShare.ReadWrite keeps other open handles from failing the check, and a missing
            // path gives false.
            return Directory.Exists(path) ? CheckAccessControlType(new DirectoryInfo(path), rights) : CheckAccess(() =>
            {
                using (File.Open(path, FileMode.Open, IsWrite(rights) ? FileAccess.ReadWrite : FileAccess.Read, FileShare.ReadWrite))
                {
                }
            });
        }

        /// <summary>
        /// Tries the access: reads the folder's entries and, for a write right, writes and deletes a probe file in it.
        /// </summary>
        public static bool CheckAccessControlType(DirectoryInfo folder, FileSystemRights rights)
        {
            return CheckAccess(() =>
            {
                // Listing the entries is where a denied read throws; Any() stops after the first
                // entry.
                folder.EnumerateFileSystemInfos().Any();
                if (IsWrite(rights))
                {
                    // A random name avoids clashing with an existing file. The probe must also be
                    // deleted, so a folder that allows creating files but not deleting them
                    // reports false.
                    string probe = Path.Combine(folder.FullName, Guid.NewGuid().ToString("N") + ".tmp");
                    File.WriteAllBytes(probe, new byte[0]);
                    File.Delete(probe);
                }
            });
        }

        private static bool IsWrite(FileSystemRights rights)
        {
            // Only these three bits count as write. For example, FileSystemRights.Modify includes
            // WriteData and counts, while ReadAndExecute or Delete alone do not.
            return (rights & (FileSystemRights.WriteData | FileSystemRights.AppendData | FileSystemRights.WriteAttributes)) != 0;
        }

        private static bool CheckAccess(Action access)
        {
            try
            {
                // Any exception means no access, including ones unrelated to rights, such as a
                // missing path or a full disk. Each is logged as a warning.
                access();
                return true;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogWarning(ex);
                return false;
            }
        }

        public static T ConvertXmlToObject<T>(string filePath) where T : class
        {
            try
            {
                using (FileStream stream = File.OpenRead(filePath))
                {
                    // Any failure, such as a missing file, malformed XML or a wrong root element,
                    // is logged and gives null, so callers must check for null.
                    return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return null;
            }
        }

        public static void ConvertObjectToXml<T>(string filePath, T value)
        {
            // File.Create truncates an existing file first. Exceptions reach the caller, unlike in
            // ConvertXmlToObject.
            using (FileStream stream = File.Create(filePath))
            {
                new XmlSerializer(typeof(T)).Serialize(stream, value);
            }
        }

        #endregion

        #region images

        /// <summary>
        /// File extension of an image format id ("Pdf" -> ".pdf").
        /// </summary>
        public static string GetImageExtension(string formatId)
        {
            // Nothing is checked against known formats: "Tiff" gives ".tiff", and null throws.
            return "." + formatId.ToLowerInvariant();
        }

        /// <summary>
        /// Image type of a format id; DEFAULT for an id that is no image format.
        /// </summary>
        public static IMAGE_TYPE GetImageType(string formatId)
        {
            IMAGE_TYPE type;
            // Matching ignores case, so "pdf" gives IMAGE_TYPE.PDF; null fails TryParse and gives
            // DEFAULT. TryParse also accepts numbers and comma lists, so IsDefined rejects a
            // result such as "99" that parses but names no member.
            return Enum.TryParse(formatId, true, out type) && Enum.IsDefined(typeof(IMAGE_TYPE), type) ? type : IMAGE_TYPE.DEFAULT;
        }

        public static SAVE_SCAN_STATUS ConvertImageAndSave(string inputFile, string outputFile, IMAGE_TYPE type, string password)
        {
            // Wraps the one input path in an array and the output path in a StringBuilder, so both
            // forms share one save path and one status mapping.
            return ConvertImageAndSave(new[] { inputFile }, new StringBuilder(outputFile), type, password);
        }

        /// <summary>
        /// Writes the pages into one file of the given type: a PDF (with the password, if any, as its open password)
        /// or a TIFF hold every page, the other types the first.
        /// </summary>
        public static SAVE_SCAN_STATUS ConvertImageAndSave(string[] inputFiles, StringBuilder outputFile, IMAGE_TYPE type, string password)
        {
            try
            {
                if (type == IMAGE_TYPE.PDF)
                {
                    using (var document = new PdfDocument())
                    {
                        foreach (string input in inputFiles)
                        {
                            using (var page = new MemoryStream())
                            {
                                using (Image image = LoadImage(input))
                                {
                                    // Each page is re-encoded to PNG in memory, so XImage reads
                                    // whatever format GDI+ can load, without loss.
                                    image.Save(page, ImageFormat.Png);
                                }
                                using (XImage image = XImage.FromStream(page))
                                {
                                    PdfPage pdfPage = document.AddPage();
                                    // The page is sized to the image in points, that is pixels
                                    // times 72 over the resolution: 2480 px at 300 dpi gives 595.2
                                    // pt. The image then fills the page from 0,0 without margin or
                                    // scaling.
                                    pdfPage.Width = XUnit.FromPoint(image.PointWidth);
                                    pdfPage.Height = XUnit.FromPoint(image.PointHeight);
                                    using (XGraphics graphics = XGraphics.FromPdfPage(pdfPage))
                                    {
                                        graphics.DrawImage(image, 0, 0, image.PointWidth, image.PointHeight);
                                    }
                                }
                            }
                        }
                        // A null or empty password leaves the PDF without an open password.
                        if (!string.IsNullOrEmpty(password))
                        {
                            document.SecuritySettings.UserPassword = password;
                        }
                        document.Save(outputFile.ToString());
                    }
                }
                else if (type == IMAGE_TYPE.TIFF && inputFiles.Length > 1)
                {
                    // Only a TIFF with more than one page takes the multi-frame path; a
                    // single-page TIFF uses the plain save below.
                    SaveTiff(inputFiles, outputFile.ToString());
                }
                else
                {
                    // Any other type, including DEFAULT, is saved as JPEG. Only the first input is
                    // used, and an empty array throws IndexOutOfRangeException, which ends up as
                    // SAVE_SCAN_ERROR.
                    ImageFormat format = type == IMAGE_TYPE.TIFF ? ImageFormat.Tiff : type == IMAGE_TYPE.BMP ? ImageFormat.Bmp : type == IMAGE_TYPE.GIF ? ImageFormat.Gif : type == IMAGE_TYPE.PNG ? ImageFormat.Png : ImageFormat.Jpeg;
                    using (Image image = LoadImage(inputFiles[0]))
                    using (FileStream output = File.Create(outputFile.ToString()))
                    {
                        image.Save(output, format);
                    }
                }
                return SAVE_SCAN_STATUS.SAVE_SCAN_SUCCESS;
            }
            catch (IOException ex)
            {
                // Every IOException maps to FULL_DISK_SPACE, including a missing input file or a
                // locked output file.
                LogCtrl.WritelogError(ex);
                return SAVE_SCAN_STATUS.FULL_DISK_SPACE;
            }
            catch (UnauthorizedAccessException ex)
            {
                LogCtrl.WritelogError(ex);
                // Denied access to an input or the output gives PERMISSION.
                return SAVE_SCAN_STATUS.PERMISSION;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                // A file that is not a readable image makes Image.FromStream throw
                // ArgumentException, which lands here.
                return SAVE_SCAN_STATUS.SAVE_SCAN_ERROR;
            }
        }

        private static void SaveTiff(string[] inputFiles, string outputFile)
        {
            // First throws InvalidOperationException when GDI+ has no TIFF encoder; the caller
            // reports that as SAVE_SCAN_ERROR.
            ImageCodecInfo codec = ImageCodecInfo.GetImageEncoders().First(c => c.FormatID == ImageFormat.Tiff.Guid);
            var parameters = new EncoderParameters(1);
            using (FileStream output = File.Create(outputFile))
            using (Image first = LoadImage(inputFiles[0]))
            {
                // GDI+ multi-frame order: save the first frame with MultiFrame, add each later
                // frame with FrameDimensionPage, then Flush. All frames go through the first
                // image, which must stay open until the flush.
                parameters.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.SaveFlag, (long)EncoderValue.MultiFrame);
                first.Save(output, codec, parameters);
                parameters.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.SaveFlag, (long)EncoderValue.FrameDimensionPage);
                // Skip(1) because the first page is already saved as the base frame.
                foreach (string input in inputFiles.Skip(1))
                {
                    using (Image page = LoadImage(input))
                    {
                        first.SaveAdd(page, parameters);
                    }
                }
                parameters.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.SaveFlag, (long)EncoderValue.Flush);
                // The Flush closes the multi-frame file. The output stream is disposed only after
                // it, when the using block ends.
                first.SaveAdd(parameters);
            }
        }

        /// <summary>
        /// The image of a file, read through a stream (the file is not held open).
        /// </summary>
        private static Image LoadImage(string path)
        {
            // The bytes are copied into memory, so the file stays free once loaded. The
            // MemoryStream is left open because an Image made by FromStream reads from its stream
            // for as long as the image lives.
            return Image.FromStream(new MemoryStream(File.ReadAllBytes(path)));
        }

        #endregion
    }
}
