/*
 * Downloads a top-level update list, expands it into a flat list of modules, and logs the result.
 * GetTopXML downloads and decodes the top file through DownloadReadXml and ReadXml. It then builds
 * a new result that keeps the header and fills in printer models first, then non-printer modules.
 * Any module whose refer.filename is set is replaced by the modules of the common file at url plus
 * that filename, which GetCommonXml fetches and expands recursively in the same way. Entries that
 * fail to load are dropped instead of stopping the whole list.
 */
using System.Collections.Generic;
using System.IO;
using System;
using TELRORIX.Entity;

namespace TELRORIX.Common
{
    /// <summary>
    /// Đọc file TOP XML
    /// </summary>
    public static class SerializeXML
    {
        /// <summary>
        /// Returns null for an empty path or when the top file can't be downloaded or decoded;
        /// otherwise returns a newly built object rather than the downloaded one.
        /// </summary>
        public static XMLTopUpdateNew GetTopXML(string file)
        {
            if (string.IsNullOrEmpty(file)) return null;
            string logText = string.Empty;
            // Makes sure the temp folder exists before downloading; DownloadReadXml builds the
            // same path again and creates it if needed.
            var tempPath = BRATEVEXUtility.GetUserPath() + BRATEVEXUtility.GetFolderTemp(Constant.DATA_TEMP_FOLDER);
            BRATEVEXUtility.CreateFolderTemp(tempPath);
            logText = LogMessage.GET_TOP_XML_1 + file;
            XMLTopUpdateNew objTopXML = DownloadReadXml<XMLTopUpdateNew>(file);
            if (objTopXML == null)
            {
                logText += LogMessage.GET_TOP_XML_2;
                return null;
            }
            logText += LogMessage.GET_TOP_XML_3;
            //Log
            LogCtrl.WritelogInfo(logText);
            // Only the header is copied here; the body lists are filled by the two calls below,
            // printers before non-printers, which sets the order of entries in the result.
            XMLTopUpdateNew verifiedList = new XMLTopUpdateNew();
            verifiedList.header = objTopXML.header;
            GetListToolPrinter(objTopXML, ref verifiedList);
            GetListToolNonprinter(objTopXML, ref verifiedList);
            // Logging runs last and lists only printer models and their modules; non-printer
            // entries are not logged.
            LogInformation(verifiedList);
            return verifiedList;
        }

        /// <summary>
        /// Log danh sách 
        /// </summary>
        /// <param name="verifiedList"></param>
        private static void LogInformation(XMLTopUpdateNew verifiedList)
        {
            try
            {
                LogCtrl.WritelogInfo(LogMessage.LOG_INFORMATION_1);
                if (verifiedList == null) return;

                // Each printer model logs its name and module count, then one group of lines per
                // module; a null field throws and is caught below, which ends the log early
                // without failing GetTopXML.
                foreach (var model in verifiedList.body.printer)
                {
                    LogCtrl.WritelogInfo(LogMessage.LOG_INFORMATION_2 + model.modelName);
                    LogCtrl.WritelogInfo(LogMessage.LOG_INFORMATION_3 + model.module.Count);
                    foreach (var module in model.module)
                    {
                        LogCtrl.WritelogInfo(LogMessage.LOG_INFORMATION_4 + model.modelName);
                        LogCtrl.WritelogInfo(LogMessage.LOG_INFORMATION_5 + module.refer.filename);
                        LogCtrl.WritelogInfo(LogMessage.LOG_INFORMATION_6 + module.description);
                        LogCtrl.WritelogInfo(LogMessage.LOG_INFORMATION_7 + module.file.Count);
                    }
                }
                LogCtrl.WritelogInfo(LogMessage.LOG_INFORMATION_8);
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// Get Tool for Non-printer
        /// </summary>
        /// <param name="objTopXml"></param>
        private static void GetListToolNonprinter(XMLTopUpdateNew objTopXml, ref XMLTopUpdateNew verifiedList)
        {
            //non-printer
            foreach (var module in objTopXml.body.nonPrinter)
            {
                if (!string.IsNullOrEmpty(module.refer.filename))
                {
                    try
                    {
                        // If the common file can't be downloaded, GetCommonXml returns null and
                        // AddRange throws, so the catch drops this module and moves on to the
                        // next.
                        List<Module> listCommon = GetCommonXml(module.url + module.refer.filename);
                        verifiedList.body.nonPrinter.AddRange(listCommon);
                    }
                    catch
                    {
                        continue;
                    }
                }
                else
                {
                    // A module with no referenced file is kept as it is.
                    verifiedList.body.nonPrinter.Add(module);
                }
            }
        }

        /// <summary>
        /// Get list tool for Printer
        /// </summary>
        /// <param name="objTopXML"></param>
        public static void GetListToolPrinter(XMLTopUpdateNew objTopXML, ref XMLTopUpdateNew verifiedList)
        {
            //printer
            foreach (var subitem in objTopXML.body.printer)
            {
                // Modules for one model are collected here so the model is added once with its
                // expanded list, even when every module failed and the list is empty.
                List<Module> moduleSub = new List<Module>();
                foreach (var module in subitem.module)
                {

                    if (!string.IsNullOrEmpty(module.refer.filename))
                    {
                        try
                        {
                            List<Module> listCommon = GetCommonXml(module.url + module.refer.filename);
                            moduleSub.AddRange(listCommon);
                        }
                        catch
                        {
                            continue;
                        }
                    }
                    else
                    {

                        moduleSub.Add(module);
                    }
                }
                verifiedList.body.printer.Add(new XMLTopUpdateNew.modelDependant
                {
                    modelName = subitem.modelName,
                    module = moduleSub,
                });
            }
        }

        public static List<Module> GetCommonXml(string file)
        {
            string logText = LogMessage.GET_COMMON_1 + file;

            XmlCommonUpdateNew objCommon = DownloadReadXml<XmlCommonUpdateNew>(file);
            if (objCommon == null)
            {
                logText += LogMessage.GET_TOP_XML_2;
                return null;
            }
            logText += LogMessage.GET_TOP_XML_3;
            //Log
            LogCtrl.WritelogInfo(logText);
            List<Module> listSub = new List<Module>();
            // Each listed item either expands recursively into the modules of its own referenced
            // file or is kept. A failure deep in the chain drops only that branch. Example: item A
            // refers to B.xml, which lists C and D, so A becomes C and D in the result.
            foreach (var item in objCommon.listModel)
            {
                if (!string.IsNullOrEmpty(item.refer.filename))
                {
                    try
                    {
                        List<Module> moduleSub = GetCommonXml(item.url + item.refer.filename);
                        listSub.AddRange(moduleSub);
                    }
                    catch
                    {
                        continue;
                    }
                }
                else
                {
                    listSub.Add(item);
                }
            }
            return listSub;
        }

        public static T DownloadReadXml<T>(string url) where T : class
        {
            var tempPath = BRATEVEXUtility.GetUserPath() + BRATEVEXUtility.GetFolderTemp(Constant.DATA_TEMP_FOLDER); ;
            if (!Directory.Exists(tempPath)) Directory.CreateDirectory(tempPath);
            // The download goes to a file in the temp folder whose name is built from the current
            // time; ReadXml deletes it after reading.
            string tempFile = tempPath + "\\file" + DateTime.Now.ToString("yyyyMMdd.hhMMss.fff") + ".xml";
            var flag = UpdateVersion.DownLoadFile(url, tempFile);
            // A failed download yields null, which callers handle the same way as a missing file.
            if (flag == false) return null;

            // ReadXml
            T objTopXML = null;
            if (!File.Exists(tempFile)) return null;
            objTopXML = ReadXml<T>(tempFile);
            return objTopXML;
        }

        public static T ReadXml<T>(string filePath) where T : class
        {
            T objTopXML = null;
            try
            {
                if (!File.Exists(filePath)) return null;

                // The decoded copy is placed beside the downloaded file, with _temp and a time
                // string added to its name.
                string filepathTemp = Path.Combine(Path.GetDirectoryName(filePath), Path.GetFileNameWithoutExtension(filePath)) + "_temp" + DateTime.Now.ToString("yyyyMMdd.hhMMss.fff") + ".xml"; ;


                // The file on disk is encoded, so it is decoded into the temp copy before being
                // deserialized into T.
                BRATEVEXNativeMethods.DecodeXMLFile(filePath, filepathTemp);
                objTopXML = BRATEVEXUtility.ConvertXmlToObject<T>(filepathTemp);

                // Both the decoded copy and the input file are deleted after a successful read;
                // any exception returns null before these deletes run.
                BRATEVEXUtility.DeleteFile(filepathTemp);
                BRATEVEXUtility.DeleteFile(filePath);
            }
            catch (Exception)
            {
                return null;
            }
            return objTopXML;
        }
    }
}
