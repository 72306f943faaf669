using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Principal;
using System.Threading;
using System.Xml.Serialization;
using TELRORIX.Entity;

namespace TELRORIX.Common
{
    /// <summary>
    /// Helpers shared by the suite: INI settings, program, user and AllUsers folders, temp files, XML/object
    /// conversion, version and disk checks, process launch.
    /// </summary>
    public static class BRATEVEXUtility
    {
        #region Shared state

        /// <summary>Language and location of the user, "language-country" (e.g. "en-us").</summary>
        public static string m_currentLanguageAndLocation = GetGeoInfo();

        /// <summary>Printers whose firmware is being updated.</summary>
        public static List<PrinterSetting> ListPrinter = new List<PrinterSetting>();

        /// <summary>The firmware update in progress.</summary>
        public static UpdateFwINI infor = UpdateFwINI.Instance;

        public static bool isRunningUpdate;

        public static bool isWaitingGetResult;

        /// <summary>A download waits here while it is paused (reset) and goes on when set.</summary>
        public static ManualResetEvent _pauseEvent = new ManualResetEvent(true);

        #endregion

        #region INI

        /// <summary>
        /// Reads a key of the section named after the setting type.
        /// </summary>
        public static string GetAppSettingInfo(APPSETTINGTYPE type, string key, string filePath)
        {
            return ReadFileINI(type.ToString(), key, filePath);
        }

        /// <summary>
        /// Reads a key of an INI file; empty when the file, the section or the key is missing.
        /// </summary>
        public static string ReadFileINI(string section, string key, string filePath)
        {
            if (string.IsNullOrEmpty(filePath) || !File.Exists(filePath))
            {
                return string.Empty;
            }
            bool inSection = false;
            foreach (string raw in File.ReadAllLines(filePath))
            {
                string line = raw.Trim();
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    inSection = string.Equals(line.Substring(1, line.Length - 2).Trim(), section, StringComparison.OrdinalIgnoreCase);
                }
                else if (inSection && line.Contains("="))
                {
                    int pos = line.IndexOf('=');
                    if (string.Equals(line.Substring(0, pos).Trim(), key, StringComparison.OrdinalIgnoreCase))
                    {
                        return line.Substring(pos + 1).Trim();
                    }
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Writes a key of an INI file; the file, the section and the key are added when missing.
        /// </summary>
        public static bool WriteFileINI(string section, string key, string value, string filePath)
        {
            try
            {
                List<string> lines = File.Exists(filePath) ? File.ReadAllLines(filePath).ToList() : new List<string>();
                int sectionAt = -1;
                int insertAt = lines.Count;
                for (int i = 0; i < lines.Count; i++)
                {
                    string line = lines[i].Trim();
                    if (line.StartsWith("[") && line.EndsWith("]"))
                    {
                        if (sectionAt >= 0)
                        {
                            break;
                        }
                        if (string.Equals(line.Substring(1, line.Length - 2).Trim(), section, StringComparison.OrdinalIgnoreCase))
                        {
                            sectionAt = i;
                            insertAt = i + 1;
                        }
                    }
                    else if (sectionAt >= 0 && line.Contains("="))
                    {
                        if (string.Equals(line.Substring(0, line.IndexOf('=')).Trim(), key, StringComparison.OrdinalIgnoreCase))
                        {
                            lines[i] = key + "=" + value;
                            File.WriteAllLines(filePath, lines);
                            return true;
                        }
                        insertAt = i + 1;
                    }
                }
                if (sectionAt < 0)
                {
                    lines.Add("[" + section + "]");
                    insertAt = lines.Count;
                }
                lines.Insert(insertAt, key + "=" + value);
                File.WriteAllLines(filePath, lines);
                return true;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return false;
            }
        }

        /// <summary>
        /// Deletes an INI file (a decoded temp copy); with waitUnlocked it first waits while another process holds it.
        /// </summary>
        public static bool DeleteFileINI(string filePath, bool waitUnlocked)
        {
            for (int i = 0; waitUnlocked && i < 10 && File.Exists(filePath) && IsFileLocked(new FileInfo(filePath)); i++)
            {
                Thread.Sleep(200);
            }
            return DeleteFile(filePath);
        }

        /// <summary>
        /// Decodes a stored settings file into a readable copy (native library).
        /// </summary>
        public static bool Decode(string encryptedFile, string readableFile)
        {
            return BRATEVEXNativeMethods.DecodeXMLFile(encryptedFile, readableFile) == 1;
        }

        #endregion

        #region Files and folders

        public static bool CreateFolderTemp(string folderPath)
        {
            try
            {
                Directory.CreateDirectory(folderPath);
                return true;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return false;
            }
        }

        /// <summary>Creates an empty file (emptying one that exists).</summary>
        public static bool CreateNewFile(string filePath)
        {
            try
            {
                File.Create(filePath).Dispose();
                return true;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return false;
            }
        }

        public static bool CopyFile(string sourceFile, string destFile)
        {
            try
            {
                if (!File.Exists(sourceFile))
                {
                    return false;
                }
                File.Copy(sourceFile, destFile, true);
                return true;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return false;
            }
        }

        public static bool DeleteFile(string filePath)
        {
            try
            {
                if (!string.IsNullOrEmpty(filePath) && File.Exists(filePath))
                {
                    File.Delete(filePath);
                }
                return true;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return false;
            }
        }

        public static bool DeleteFolder(string folderPath)
        {
            try
            {
                if (Directory.Exists(folderPath))
                {
                    Directory.Delete(folderPath, true);
                }
                return true;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return false;
            }
        }

        /// <summary>True while another process holds the file open.</summary>
        public static bool IsFileLocked(FileInfo file)
        {
            try
            {
                using (file.Open(FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                {
                }
                return false;
            }
            catch (FileNotFoundException)
            {
                return false;
            }
            catch (IOException)
            {
                return true;
            }
        }

        /// <summary>Adds the names of the sub-folders of root (the downloaded versions).</summary>
        public static void ProcessSubDirectory(string root, List<string> listFolder)
        {
            if (Directory.Exists(root))
            {
                listFolder.AddRange(Directory.GetDirectories(root).Select(Path.GetFileName));
            }
        }

        /// <summary>Adds the paths of every file named fileName below root.</summary>
        public static void ProcessDirectory(string root, List<string> listFile, string fileName)
        {
            if (Directory.Exists(root) && !string.IsNullOrEmpty(fileName))
            {
                listFile.AddRange(Directory.GetFiles(root, Path.GetFileName(fileName), SearchOption.AllDirectories));
            }
        }

        /// <summary>Folder of the port-address files of the printers (one "&lt;printer&gt;.txt" each).</summary>
        public static string CreatePathIPAddressFolder()
        {
            return GetUserPath() + GetFolderTemp("IPAddress");
        }

        public static bool CreateIPAddressFolder(string folderPath)
        {
            return CreateFolderTemp(folderPath);
        }

        public static void DeleteIPAddressFolder()
        {
            DeleteFolder(CreatePathIPAddressFolder());
        }

        #endregion

        #region Paths

        /// <summary>Path of a file or folder beside the program.</summary>
        public static string GetCurrentPathApp(string name)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name ?? string.Empty);
        }

        /// <summary>Name of the data folder of the suite (setting AppDataFolder).</summary>
        public static string GetAppDataFolderName()
        {
            return AppSettings.CreateInstance().AppDataFolder ?? string.Empty;
        }

        /// <summary>Path below the data folder shared by all users (%ALLUSERSPROFILE%).</summary>
        public static string GetAllUserPath(string name)
        {
            string root = Environment.GetEnvironmentVariable("ALLUSERSPROFILE");
            if (string.IsNullOrEmpty(root))
            {
                root = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            }
            return Path.Combine(root, name ?? string.Empty);
        }

        /// <summary>Path in the temp folder of the suite's AllUsers data folder.</summary>
        public static string GetAllUserTempPath(string fileName)
        {
            return Path.Combine(GetAllUserPath(Path.Combine(GetAppDataFolderName(), Constant.DATA_TEMP_FOLDER)), fileName ?? string.Empty);
        }

        /// <summary>The user's local data folder, ending with a separator.</summary>
        public static string GetUserPath()
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + Constant.PATH_COMBINE;
        }

        /// <summary>"&lt;AppDataFolder&gt;\folder\": a folder of the suite below GetUserPath().</summary>
        public static string GetFolderTemp(string folder)
        {
            return GetAppDataFolderName() + Constant.PATH_COMBINE + folder + Constant.PATH_COMBINE;
        }

        #endregion

        #region XML

        public static T ConvertXmlToObject<T>(string filePath) where T : class
        {
            try
            {
                using (var stream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    return new XmlSerializer(typeof(T)).Deserialize(stream) as T;
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return null;
            }
        }

        public static bool ConvertObjectToXml<T>(string filePath, T obj)
        {
            try
            {
                using (var stream = new FileStream(filePath, FileMode.Create, FileAccess.Write))
                {
                    new XmlSerializer(typeof(T)).Serialize(stream, obj);
                }
                return true;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return false;
            }
        }

        public static T ReadXml<T>(string filePath) where T : class
        {
            return File.Exists(filePath) ? ConvertXmlToObject<T>(filePath) : null;
        }

        #endregion

        #region Checks

        /// <summary>
        /// True when the disk of path has less free space than size (bytes), so the file does not fit.
        /// </summary>
        public static bool CheckDiskSpace(string path, string size)
        {
            try
            {
                long needed;
                long.TryParse(size, out needed);
                var drive = new DriveInfo(Path.GetPathRoot(Path.GetFullPath(path)));
                return drive.AvailableFreeSpace < needed;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return true;
            }
        }

        /// <summary>A printer on the network is reached over SNMP, which needs the community name.</summary>
        public static bool IsNeedSetCommunity(string modeConnect, string printerModelName)
        {
            return !string.IsNullOrEmpty(printerModelName) && string.Equals(modeConnect, "NetWork", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Version of an installed module: the file version of the program that value names beside this one,
        /// else value itself.
        /// </summary>
        public static string GetVersionSoftware(string value)
        {
            try
            {
                string path = GetCurrentPathApp(value);
                if (!string.IsNullOrEmpty(value) && File.Exists(path))
                {
                    return FileVersionInfo.GetVersionInfo(path).FileVersion;
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
            return value;
        }

        /// <summary>True when the program processName runs in this user's session.</summary>
        public static bool GetUserName(string processName)
        {
            try
            {
                int session = Process.GetCurrentProcess().SessionId;
                return Process.GetProcessesByName(processName).Any(p => p.SessionId == session);
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return false;
            }
        }

        public static bool GetAdminRight()
        {
            try
            {
                return new WindowsPrincipal(WindowsIdentity.GetCurrent()).IsInRole(WindowsBuiltInRole.Administrator);
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return false;
            }
        }

        /// <summary>"language-country" of the user, e.g. "en-us".</summary>
        public static string GetGeoInfo()
        {
            try
            {
                return (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName + "-" + RegionInfo.CurrentRegion.TwoLetterISORegionName).ToLower();
            }
            catch (Exception)
            {
                return "en-us";
            }
        }

        /// <summary>Natural order ("Printer 2" before "Printer 10").</summary>
        public static int Compare(string x, string y)
        {
            return BRATEVEXNativeMethods.StrCmpLogicalW(x, y);
        }

        #endregion

        /// <summary>Starts a program with its arguments; true when it started.</summary>
        public static bool Install(string path, string arguments, bool noWindow = false)
        {
            try
            {
                using (var process = Process.Start(new ProcessStartInfo(path, arguments) { UseShellExecute = false, CreateNoWindow = noWindow }))
                {
                    return process != null;
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return false;
            }
        }

        // used by 001
        /// <summary>True while the dashboard shows the message about an update in progress.</summary>
        public static bool isShowMessage;

        /// <summary>Starts the printer-icon tool (LORRENIX.exe beside the program), which refreshes the printers' icons.</summary>
        public static bool CallLORRENIX()
        {
            return Install(GetCurrentPathApp("LORRENIX.exe"), string.Empty, true);
        }

        /// <summary>Starts the updater of the vendor software (the dashboard closes itself right after).</summary>
        public static bool InstallSW(string path, string arguments)
        {
            return Install(path, arguments);
        }
    }
}
