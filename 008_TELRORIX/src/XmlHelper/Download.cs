/*
 * Works out which software packages from a server file list need updating and turns each one into
 * a SoftwareINI record. CheckSoftware walks the list: "common" entries are checked against the
 * application's own module id and installed version. Entries whose groupID names a known printer
 * model take the vendor path: GetSwInfo downloads the referenced XML, SoftwareVendorAPI resolves
 * it, and ConvertVendorObjToSWini maps the result together with the SiGetVerify model. Non-vendor
 * entries try that path first and otherwise compare against plugin versions. IsNeedUpdate compares
 * dotted versions with System.Version, and the download helpers write timestamped XML files under
 * the all-user Temp folder and delete them after parsing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TELRORIX.AsemblyLoader;
using TELRORIX.Common;
using TELRORIX.Communicate;
using TELRORIX.Entity;
using Version = System.Version;
using IF;

namespace TELRORIX.XmlHelper
{
    public class Download
    {
        /// <summary>
        /// Shared settings instance that CheckSoftware reads for the main module's id and installed
        /// version.
        /// </summary>
        public static AppSettings m_AppSetting = AppSettings.CreateInstance();
        #region Check & Download updated software

        /// <summary>
        /// Returns one SoftwareINI per entry that needs an update; the list is never null but may
        /// be empty. An exception on one entry is logged by the outer catch and the loop moves on,
        /// so one bad entry does not drop the others.
        /// </summary>
        public static List<SoftwareINI> CheckSoftware(List<XmlServer.File> objXml)
        {
            var lstSw = new List<SoftwareINI>();
            // Plugin list read once before the loop and reused for every non-vendor printer entry.
            var pluginDPMUs = PluginInfo.ReadPlugin();
            foreach (var file in objXml)
            {
                try
                {
                    // Entries missing either a group id or a module id are skipped without
                    // logging.
                    if (string.IsNullOrEmpty(file.groupID) || string.IsNullOrEmpty(file.moduleID))
                        continue;
                    switch (file.groupID)
                    {
                        case "common":
                            if (file.moduleID.Equals(m_AppSetting.ModuleID))
                            {
                                LogCtrl.WritelogInfo("Download/CheckSoftware/ModuleID Main:" + m_AppSetting.ModuleID);

                                // Only the first version element is compared. For example,
                                // installed "1.2.0" against server "1.10.0" compares 2 < 10 in the
                                // minor part, so an update is listed.
                                if (file.version.Count != 0 && IsNeedUpdate(m_AppSetting.LatestVersion, file.version[0].value))
                                {
                                    LogCtrl.WritelogInfo("Download/CheckSoftware/Main has new version.");
                                    // The installed version is passed in so the record carries
                                    // both the current and the latest version.
                                    var obj = ConvertToSwIni(file, m_AppSetting.LatestVersion);
                                    if (obj != null)
                                    {
                                        
                                        lstSw.Add(obj);
                                    }
                                }
                            }
                            break;
                        default:
                            var modelName = PrinterUpdate.Instance.PrinterModeNames;
                            // The match is an exact, case-sensitive Equals on the model name;
                            // entries for models not in this list are ignored.
                            var printer = modelName.FirstOrDefault(x => x.Name.Equals(file.groupID));

                            if (printer != null)
                            {
                                if (file.isVendor)
                                {
                                    // The joined location goes to GetSwInfo, which returns null
                                    // unless it ends in ".xml".
                                    var urlModuleVendor =
                                        Path.Combine(file.http,file.href);
                                    LogCtrl.WritelogInfo(
                                        string.Format("Download/CheckSoftware/urlModuleVendor : {0}", urlModuleVendor));

                                    var objModuleVendor = GetSwInfo(urlModuleVendor, file.moduleID);
                                    // continue moves to the next file, so vendor entries have no
                                    // plugin-version fallback.
                                    if (objModuleVendor == null)
                                        continue;

                                    //call MFP API function to check module vendor is updatable or not
                                    ModuleSw model = SoftwareVendorAPI.Current.SiGetVerify(objModuleVendor.Body.sw_info.module_id);

                                    // A null record, which the converter returns on any exception,
                                    // is simply not added.
                                    var obj = ConvertVendorObjToSWini(file, objModuleVendor, model);
                                        if (obj != null)
                                        {
                                            lstSw.Add(obj);
                                        }
                                }
                                else
                                {
                                    //  catch error when GetSWinfo return null and continue seach in plugin.ini

                                    try
                                    {
                                        // The vendor lookup sits in its own try here, so an
                                        // exception is logged and control falls through to the
                                        // plugin comparison below instead of abandoning the entry.
                                        var urlModuleVendor =
                                       Path.Combine(file.http, file.href);
                                        LogCtrl.WritelogInfo(
                                            string.Format("Download/CheckSoftware/urlModuleVendor : {0}", urlModuleVendor));

                                        var objModuleVendor = GetSwInfo(urlModuleVendor, file.moduleID);
                                        if (objModuleVendor != null)
                                        {

                                            //call MFP API function to check module vendor is updatable or not
                                            ModuleSw model =
                                                SoftwareVendorAPI.Current.SiGetVerify(
                                                    objModuleVendor.Body.sw_info.module_id);

                                            var obj = ConvertVendorObjToSWini(file, objModuleVendor, model);
                                            if (obj != null)
                                            {
                                                lstSw.Add(obj);
                                                // Once vendor info has produced a record, the plugin
                                                // comparison is skipped for this entry.
                                                continue;
                                            }
                                        }

                                    }
                                    catch (Exception ex)
                                    {
                                        LogCtrl.WritelogError(ex);
                                    }

                                    //duplicate check
                                    foreach (var plugin in pluginDPMUs)
                                    {
                                        //module duplicated check
                                        if (string.IsNullOrEmpty(plugin.ModuleId)) continue;
                                        // If several plugins share this module id, each one older
                                        // than the server version adds its own record.
                                        if (file.moduleID.Equals(plugin.ModuleId))
                                        {
                                            //version check 
                                            if (file.version.Count == 0
                                                || !IsNeedUpdate(plugin.Version, file.version[0].value)) continue;
                                            // Uses the default isVendor "0", which marks a record
                                            // built from the server list rather than from vendor
                                            // info.
                                            var obj = ConvertToSwIni(file, plugin.Version);
                                            if (obj != null)
                                            {
                                                lstSw.Add(obj);
                                            }
                                        }
                                    }

                                }
                            }
                            break;
                    }
                }
                catch (Exception ex)
                {
                    LogCtrl.WritelogError(ex);
                }
            }

            LogCtrl.WritelogInfo(string.Format("Download/CheckSoftware/lstSw count : {0}", lstSw.Count));
            return lstSw;
        }

        

        /// <summary>
        /// Copies a server file entry into a SoftwareINI and logs each field. Name and release
        /// notes both take the first description, and lastestVersion takes the first version or an
        /// empty string. Any exception, such as a missing execution, execcommand, extract or verify
        /// element, is logged and yields null, which callers skip.
        /// </summary>
        private static SoftwareINI ConvertToSwIni(XmlServer.File obj, string currentVersion, string isVendor = "0")
        {
            try
            {
                var ini = new SoftwareINI();
                ini.IsVendorInstall = isVendor;
                ini.Http = obj.http;
                LogCtrl.WritelogInfo("Download/CheckSoftware/ConvertToSwIni/Http:" + obj.http);
                ini.File = obj.href;
                LogCtrl.WritelogInfo("Download/CheckSoftware/ConvertToSwIni/href:" + obj.href);
                ini.Name = obj.description.Count > 0 ? obj.description[0].value : string.Empty;
                LogCtrl.WritelogInfo("Download/CheckSoftware/ConvertToSwIni/Name:" + ini.Name);
                ini.ExecCom = obj.execution.execcommand.com;
                LogCtrl.WritelogInfo("Download/CheckSoftware/ConvertToSwIni/ExecCom:" + ini.ExecCom);
                ini.ExecDir = obj.execution.execcommand.dir;
                LogCtrl.WritelogInfo("Download/CheckSoftware/ConvertToSwIni/ExecDir:" + ini.ExecDir);
                ini.ExecPar = obj.execution.execcommand.par;
                LogCtrl.WritelogInfo("Download/CheckSoftware/ConvertToSwIni/ExecPar:" + ini.ExecPar);
                ini.ExtractPar = obj.execution.extract.par;
                LogCtrl.WritelogInfo("Download/CheckSoftware/ConvertToSwIni/ExtractPar:" + ini.ExtractPar);
                ini.ExtractType = obj.execution.extract.type;
                LogCtrl.WritelogInfo("Download/CheckSoftware/ConvertToSwIni/ExtractType:" + ini.ExtractType);
                ini.ModuleID = obj.moduleID;
                LogCtrl.WritelogInfo("Download/CheckSoftware/ConvertToSwIni/ModuleID:" + ini.ModuleID);
                ini.RealeaseNotes = obj.description.Count > 0 ? obj.description[0].value : string.Empty;
                LogCtrl.WritelogInfo("Download/CheckSoftware/ConvertToSwIni/RealeaseNotes:" + ini.RealeaseNotes);
                ini.verify = obj.verify.size;
                LogCtrl.WritelogInfo("Download/CheckSoftware/ConvertToSwIni/verify:" + ini.verify);
                ini.currentVersion = currentVersion;
                LogCtrl.WritelogInfo("Download/CheckSoftware/ConvertToSwIni/currentVersion:" + ini.currentVersion);
                ini.lastestVersion = obj.version.Count > 0 ? obj.version[0].value : string.Empty;
                LogCtrl.WritelogInfo("Download/CheckSoftware/ConvertToSwIni/lastestVersion:" + ini.lastestVersion);

                return ini;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return null;
            }
        }

        /// <summary>
        /// Asks the vendor API to write the full software list ("All") to a timestamped temp XML
        /// file, then parses it and returns its entries. An empty list comes back when the call
        /// fails, parsing yields null, or an exception is thrown.
        /// </summary>
        public static List<SwList.sw> GetListSwVendor()
        {
            var lstSw = new List<SwList.sw>();
            try
            {
                var urlSWList = BRATEVEXUtility.GetAllUserPath("Temp\\SWList" + DateTime.Now.ToString("yyyyMMdd.hhMMss.fff") + ".xml");
                // call api get list SW
                bool check = SoftwareVendorAPI.Current.SiGetSwList(ref urlSWList, "All", string.Empty);
                if (!check)
                {
                    // On this early return the temp path is not deleted here.
                    return lstSw;
                }
                var objSwList = BRATEVEXUtility.ConvertXmlToObject<SwList>(urlSWList);
                if (objSwList == null)
                {
                    return lstSw;
                }

                lstSw = objSwList.Body.listSw;
                //Xóa file sau khi đã convert
                BRATEVEXUtility.DeleteFile(urlSWList);
            }
            catch (Exception exception)
            {
                LogCtrl.WritelogError(exception);
            }
            return lstSw;
        }

        /// <summary>
        /// Builds a vendor-install record marked "1". Versions come from the vendor info, not the
        /// server list, and the extract, exec and verify settings come from the model. Http and
        /// File are set only when at least one url exists. Any exception, for example from a null
        /// model, is logged and yields null.
        /// </summary>
        private static SoftwareINI ConvertVendorObjToSWini(XmlServer.File file, SwInfo swIn, ModuleSw model)
        {
            try
            {
                var ini = new SoftwareINI();
                ini.IsVendorInstall = "1";
                if (swIn.Body.sw_info.url.Count > 0)
                {
                    ini.Http = file.http;
                    // Only the first url in the vendor info is used as the file.
                    ini.File = swIn.Body.sw_info.url[0].value;
                }
                ini.Name = swIn.Body.sw_info.release_des.Count > 0 ? swIn.Body.sw_info.release_des[0].value : string.Empty;
                ini.ModuleID = swIn.Body.sw_info.module_id;
                ini.currentVersion = swIn.Body.sw_info.version.current_version;
                ini.lastestVersion = swIn.Body.sw_info.version.server_version;

                ini.ExtractPar = model.ExtractPar;
                ini.ExtractType = model.ExtractType;
                ini.ExecCom = model.ExecCom;
                ini.ExecDir = model.ExecDir;
                ini.ExecPar = model.ExecPar;
                ini.ExecLog = model.ExecLog;
                ini.verify = model.verify;

                return ini;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return null;

            }
        }

        #endregion

        #region Check version old - new

        /// <summary>
        /// Returns true only when current is strictly lower than lastest; equal versions give
        /// false. Version accepts two to four numeric parts, so null, empty, "1" or "v1.2" throw
        /// and the method returns false, meaning such values never trigger an update. Missing parts
        /// count as lower, so "1.0" against "1.0.0" returns true.
        /// </summary>
        public static bool IsNeedUpdate(string current, string lastest)
        {
            try
            {
                LogCtrl.WritelogInfo(string.Format("Download/IsNeedUpdate/ Current version : {0} , New version {1}", current, lastest));

                var verCurrent = new Version(current);
                var verServer = new Version(lastest);
                return verCurrent.CompareTo(verServer) < 0;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return false;
            }
        }

        #endregion

        #region Check Vendor Installer exit or newlast addded
        /// <summary>
        /// Resolves vendor software info for a module from an XML descriptor URL and returns null
        /// on any failure. The descriptor is downloaded to a temp file and passed to SiGetSwInfo,
        /// which writes its answer to urlSWInfo; both temp files are deleted. The urls are then
        /// scanned in order: an "info_ref" url triggers a recursive lookup whose non-null result is
        /// returned, and the first url of any other type returns this info. If there are no urls,
        /// or only info_ref urls with no result, null is returned.
        /// </summary>
        public static SwInfo GetSwInfo(string urlModuleVendor, string moduleVendor)
        {
            try
            {

                var extenstion = Path.GetExtension(urlModuleVendor);
                LogCtrl.WritelogInfo("Download/GetSwInfo/extension: " + extenstion);

                // The extension is lowercased first, so ".XML" is accepted as well.
                if (!extenstion.ToLower().Equals(".xml"))
                    return null;

                string urlSWInfo = BRATEVEXUtility.GetAllUserPath("Temp\\SWInfo" + DateTime.Now.ToString("yyyyMMdd.hhMMss.fff") + ".xml");

                int auth_level = 0;
                string urltmp = string.Empty;
                LogCtrl.WritelogInfo(string.Format("Download/GetSwInfo/urlModuleVendor : {0} moduleVendor: {1}", urlModuleVendor, moduleVendor));
                // urltmp receives the generated local path before the download is attempted.
                DownLoadXml(urlModuleVendor, ref urltmp);

                bool result = SoftwareVendorAPI.Current.SiGetSwInfo(moduleVendor, urltmp, urlSWInfo, ref auth_level);
                // The downloaded descriptor is removed whether or not the API call succeeded.
                BRATEVEXUtility.DeleteFile(urltmp);
                if (!result)
                {
                    return null;
                }

                var objSwInfo = BRATEVEXUtility.ConvertXmlToObject<SwInfo>(urlSWInfo);
                BRATEVEXUtility.DeleteFile(urlSWInfo);
                foreach (SwInfo.file_url url in objSwInfo.Body.sw_info.url)
                {
                    // The type check is case-sensitive; any type other than exactly "info_ref"
                    // counts as a direct entry.
                    if (url.type.Equals("info_ref"))
                    {
                        var refInfo = GetSwInfo(url.value, moduleVendor);
                        if (refInfo != null)
                        {
                            return refInfo;
                        }
                    }
                    else
                    {
                        return objSwInfo;
                    }
                }
                return null;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return null;
            }
        }

        public static string GetParentUriString(Uri uri)
        {
            return uri.AbsoluteUri.Remove(uri.AbsoluteUri.Length - uri.Segments.Last().Length);
        }

        /// <summary>
        /// Downloads url to a Temp file and parses it as T; ReadXml deletes the file after a
        /// successful parse. Returns null if the download reports failure, the file is absent, or
        /// parsing throws.
        /// </summary>
        public static T DownloadReadXml<T>(string url) where T : class
        {
            var path = BRATEVEXUtility.GetAllUserPath("Temp");

            // Creates the Temp folder on first use so that the download has somewhere to write.
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            var filename = Path.GetFileNameWithoutExtension(url);
            // The local name is the URL's file name without its extension, followed by a
            // timestamp, and always ends in ".xml". For example, ".../list.xml" becomes "list"
            // plus a timestamp plus ".xml" in Temp.
            var urlLocal = path + @"\" + filename + DateTime.Now.ToString("yyyyMMdd.hhMMss.fff") + ".xml";

            if (UpdateVersion.DownLoadFile(url, urlLocal))
            {
                T obj = null;
                if (!System.IO.File.Exists(urlLocal))
                {
                    return null;
                }
                obj = ReadXml<T>(urlLocal);
                return obj;
            }
            return null;
        }

        /// <summary>
        /// Uses the same Temp naming as DownloadReadXml but leaves parsing to the caller. urlLocal
        /// is assigned before the download, so callers get the path even when the returned download
        /// result is false.
        /// </summary>
        public static bool DownLoadXml(string url, ref string urlLocal)
        {
            var path = BRATEVEXUtility.GetAllUserPath("Temp");

            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            var filename = Path.GetFileNameWithoutExtension(url);
            urlLocal = path + @"\" + filename + DateTime.Now.ToString("yyyyMMdd.hhMMss.fff") + ".xml";
            return (UpdateVersion.DownLoadFile(url, urlLocal));
        }

        /// <summary>
        /// Returns null when the file is absent or conversion throws, and deletes the file after a
        /// successful conversion. If DeleteFile throws after parsing, the catch still returns null
        /// and the parsed object is not returned.
        /// </summary>
        public static T ReadXml<T>(string filePath) where T : class
        {
            T obj = null;
            try
            {
                if (!System.IO.File.Exists(filePath))
                {
                    return null;
                }
                obj = BRATEVEXUtility.ConvertXmlToObject<T>(filePath);
                BRATEVEXUtility.DeleteFile(filePath);

            }
            catch (Exception)
            {
                return null;
            }

            return obj;
        }

        #endregion

    }
}
