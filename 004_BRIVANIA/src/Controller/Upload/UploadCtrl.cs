/*
 * Saves a batch of scanned pages to the configured destinations and reports the outcome through
 * events. SaveImageToLocalAndCYMEREL is the entry point. It handles the first local location and
 * then every non-local location, and builds the files in GUID-named folders under the system temp
 * path that are deleted afterwards. SaveImageToLocal produces the files by choosing the
 * single-file or multi-page writer, and GetUniqueFilename keeps them from overwriting existing
 * files. Document formats go through a remote OCR round trip (UploadFile, ProcessDocument,
 * DocHubManagerCtrl.DownloadFile), and service locations receive uploads through
 * SaveImageToListSevice. Cancellation is read from Data.RequestToken between steps, and results
 * per destination accumulate in m_lstServiceError and m_lstServiceSuccess.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Threading;
using BRIVANIA.Interface;
using BRIVANIA.Common;
using System.Windows;
using BRIVANIA.Entity;
using System.Net;
using BRIVANIA.Controller.DocHubManager;
using System.Net.NetworkInformation;
using System.Security.AccessControl;


namespace BRIVANIA.Controller.Upload
{
    /// <summary>
    /// This controller co-ordinate components in the technical service layer for upload
    /// The basic responsibility of this controller is to pass the business logic layer information to
    /// technical layer components which will do some action on the input arguments.
    /// </summary>
    public class UploadCtrl
    {


        #region Events
        /// <summary>
        /// Raised through SetValueForEvent when work on one destination begins: with the local path
        /// and false for the local location, or with a service display name and true for a service.
        /// </summary>
        public event EventSaveComplete SaveComplete;
        /// <summary>
        /// Raised once per SaveImageToLocalAndCYMEREL call, from its finally block, with the final
        /// status, which becomes SAVE_SCAN_CANCEL when the token was cancelled.
        /// </summary>
        public event EventSaveFileComplete SaveFileComplete;

        public delegate void EventSaveComplete(string DisplayName, bool OCR);
        public delegate void EventSaveFileComplete(SAVE_SCAN_STATUS saveError);


        #endregion

        #region Constructor
        /// <summary>
        /// All work reads its inputs from data: format, page files, base name, password, OCR
        /// options, destinations and the cancellation token.
        /// </summary>
        public UploadCtrl(UploadData data)
        {
            this.Data = data;
        }
        #endregion

        #region Method
        /// <summary>
        /// Paths of failed local locations and display names of failed service locations.
        /// SaveImageToLocalAndCYMEREL clears it when it starts.
        /// </summary>
        public List<string> m_lstServiceError = new List<string>();
        /// <summary>
        /// LocationIds of destinations that received a file. SaveImageToLocalAndCYMEREL does not
        /// clear it, and a service id is added once per uploaded file, so the same id can appear
        /// several times.
        /// </summary>
        public List<string> m_lstServiceSuccess = new List<string>();
        /// <summary>
        /// Shared instance from DataCommon.CreateInstance. Each successful service upload adds an
        /// SBMInfo record to its lstServiceInfo.
        /// </summary>
        DataCommon dataCommon = DataCommon.CreateInstance();

        /// <summary>
        /// Formats written one file per page. Pdf and Tiff in the next list are written one file
        /// per page only when Data.BundlePage is false; otherwise all pages are merged into one
        /// file.
        /// </summary>
        private List<string> SingleOnlyImageFormats = new List<string>() { "Bmp", "Gif", "Png", "Jpg" };
        private List<string> MultiOrSingleImageFormats = new List<string>() { "Pdf", "Tiff" };

        public UploadData Data
        {
            get;
            set;
        }

        /// <summary>
        /// Raises SaveComplete only when a handler is attached.
        /// </summary>
        private void SetValueForEvent(string DisplayName, bool OCR)
        {
            if (SaveComplete != null) SaveComplete(DisplayName, OCR);
        }

        /// <summary>
        /// Returns true when the folder exists and may be used. A missing folder sets error to the
        /// folder name and returns false. When the access check below fails, only the temp folder
        /// is rejected and any other folder passes. When the check succeeds, a cancelled token
        /// makes the result false. Exceptions are logged and give false.
        /// </summary>
        private bool ValidateSaveImage(string path, ref string error, string tempScanFolder)
        {
            try
            {
                // Rights that Utility.CheckAccessControlType must find granted on the folder.
                FileSystemRights fsr = FileSystemRights.ReadData
                       | FileSystemRights.WriteData
                       | FileSystemRights.AppendData
                       | FileSystemRights.ReadExtendedAttributes
                       | FileSystemRights.WriteExtendedAttributes
                       | FileSystemRights.ReadAttributes
                       | FileSystemRights.WriteAttributes
                       | FileSystemRights.ReadPermissions;

                DirectoryInfo info = new DirectoryInfo(path);
                if (!info.Exists)
                {
                    error = info.Name;
                    return false;
                }

                if (!Utility.CheckAccessControlType(path, fsr))
                {
                    if (path.Equals(tempScanFolder))
                    {
                        return false;
                    }
                }
                else
                {
                    if (Data.RequestToken.IsCancellationRequested)
                    {
                        return false;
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

        /// <summary>
        /// Entry point. It handles the local location first and then all service locations, and
        /// each gets its own temp folder that is removed in a finally block. statusSave ends with
        /// the status of the last stage that ran, so the service result replaces the local one.
        /// strLog gathers step codes that are logged at the end. Callers learn the outcome through
        /// SaveFileComplete and the two lists; the returned saveSuccess stays false.
        /// </summary>
        public bool SaveImageToLocalAndCYMEREL()
        {
            StringBuilder strLog = new StringBuilder();
            bool saveSuccess = false;
            string error = string.Empty;
            m_lstServiceError.Clear();
            strLog.Append("0");

            // Starts as an error, so a call that reaches no save step reports SAVE_SCAN_ERROR. For
            // example, with no save locations at all, both branches are skipped and the event
            // reports SAVE_SCAN_ERROR.
            var statusSave = SAVE_SCAN_STATUS.SAVE_SCAN_ERROR;

            try
            {
                // True when the format's Type equals Constants.STR_DOCUMENT. Such output is first
                // built as one PDF in a temp folder and then sent through the OCR round trip
                // instead of being written straight to the destination.
                bool isImageType = Data.FileFormat.Type.Equals(Constants.STR_DOCUMENT);
                    

                // Only the first location whose Type equals STR_LOCAL is handled here, and the
                // service list below excludes all local entries.
                var local = Data.SaveLocations.Where(m => m.Type.Equals(Constants.STR_LOCAL)).FirstOrDefault();

                if (local != null)
                {
                    string tempScanFolder = null;
                    try
                    {
                        var itemInputFile = new List<string>();
                        tempScanFolder = this.CreateTempScanFolder();
                        // Document output is built in the temp folder, because the file that lands
                        // in local.Path is the OCR result. Other formats are written directly into
                        // local.Path.
                        var saveFolder = isImageType ? tempScanFolder : local.Path;
                        

                        // The length check uses local.Path even when saveFolder is the temp
                        // folder, and the folder check uses saveFolder.
                        if (IsValidPathLength(local) && ValidateSaveImage(saveFolder, ref error, tempScanFolder))
                        {
                            // Announces the local destination before saving, with OCR false even
                            // for document formats.
                            SetValueForEvent(local.Path, false);

                            if (isImageType)
                            {
                                strLog.Append("1");
                                // OCR=true makes SaveImageToLocal merge all pages into one PDF,
                                // and its path lands in itemInputFile for the OCR step.
                                statusSave = SaveImageToLocal(ref itemInputFile, saveFolder, true);

                                // The OCR step needs a network connection and a token that is not
                                // cancelled; otherwise the local save counts as failed (code 3).
                                if (statusSave == SAVE_SCAN_STATUS.SAVE_SCAN_SUCCESS && NetworkInterface.GetIsNetworkAvailable()
                                    && !Data.RequestToken.IsCancellationRequested)
                                {
                                    strLog.Append("2");
                                    statusSave = SaveOCRFileToLocal(itemInputFile, local.Path, Data.FileFormat.FormatId,
                                                    Data.OCRLanguage, Data.Password, Data.OCRRemoveBlankPage, Data.OCRImageEnhancement, ref error);
                                }
                                else
                                {
                                    strLog.Append("3");
                                    statusSave = SAVE_SCAN_STATUS.SAVE_SCAN_ERROR;
                                }
                            }
                            else
                            {
                                strLog.Append("4");
                                LogCtrl.WritelogInfo("Local path = " + saveFolder);
                                statusSave = SaveImageToLocal(ref itemInputFile, saveFolder);
                            }

                            // Utility.PathSingleLocal holds the local folder only after a
                            // successful save and is emptied on failure.
                            if (statusSave != SAVE_SCAN_STATUS.SAVE_SCAN_SUCCESS)
                            {
                                strLog.Append("5");
                                m_lstServiceError.Add(local.Path);
                                Utility.PathSingleLocal = string.Empty;
                            }
                            else
                            {
                                Utility.PathSingleLocal = local.Path;
                                m_lstServiceSuccess.Add(local.LocationId);
                            }
                                
                        }
                        else
                        {
                            // A failed path length or folder check marks the local location as
                            // failed without changing statusSave.
                            strLog.Append("5.1");
                            m_lstServiceError.Add(local.Path);
                        }
                            
                    }
                    catch (Exception ex)
                    {
                        // An exception here is recorded as a failure for the local location.
                        LogCtrl.WritelogError(ex);
                        Utility.PathSingleLocal = string.Empty;
                        m_lstServiceError.Add(local.Path);
                        statusSave = SAVE_SCAN_STATUS.SAVE_SCAN_ERROR;
                    }
                    finally
                    {
                     
                        // Runs on success and on failure. DeleteFolder logs and swallows errors,
                        // including a null path when CreateTempScanFolder threw.
                        this.DeleteFolder(tempScanFolder);   
                    }
                }

                // Every location whose Type is not STR_LOCAL is a service destination. All of them
                // receive the same set of files, built once in one temp folder.
                var service = Data.SaveLocations.Where(m => !m.Type.Equals(Constants.STR_LOCAL)).ToList();
                if (service.Count > 0)
                {
                    string tempScanFolder = null;
                    try
                    {
                        var outPutImageBySize = new List<string>();

                        tempScanFolder = this.CreateTempScanFolder();

                        string folderService = tempScanFolder;

                        // The folder was just created, so this mainly checks access rights and
                        // cancellation.
                        if (ValidateSaveImage(folderService, ref error, tempScanFolder))
                        {
                            strLog.Append("6");
                            // isImageType decides whether the pages become one PDF for OCR or are
                            // written in the chosen format. outPutImageBySize receives the
                            // produced paths.
                            statusSave = SaveImageToLocal(ref outPutImageBySize, folderService, isImageType);

                            if (statusSave == SAVE_SCAN_STATUS.SAVE_SCAN_SUCCESS && NetworkInterface.GetIsNetworkAvailable()
                                && !Data.RequestToken.IsCancellationRequested)
                            {
                                strLog.Append("7");
                                // The flag is negated: SaveImageToListSevice takes its OCR branch
                                // when its isImageType parameter is false, which here means the
                                // format is a document.
                                statusSave = SaveImageToListSevice(service, outPutImageBySize, !isImageType, Data.FileFormat.FormatId,
                                                                Data.OCRLanguage, Data.Password, Data.OCRRemoveBlankPage, Data.OCRImageEnhancement);

                                // A failed upload is still reported as success when any
                                // destination, local or service, is in m_lstServiceSuccess.
                                // Example: the local save succeeds and one service fails, so the
                                // status becomes SAVE_SCAN_SUCCESS while that service is listed in
                                // m_lstServiceError.
                                if (statusSave != SAVE_SCAN_STATUS.SAVE_SCAN_SUCCESS && m_lstServiceSuccess.Count > 0)
                                {
                                    strLog.Append("8");
                                    statusSave = SAVE_SCAN_STATUS.SAVE_SCAN_SUCCESS; //there is service exception
                                }
                            }
                            else
                            {
                                // A missing network, a cancellation or a failed file build marks
                                // every service as failed.
                                strLog.Append("9");
                                foreach (var item in service)
                                {
                                    m_lstServiceError.Add(item.DisplayName);
                                }
                                statusSave = SAVE_SCAN_STATUS.SAVE_SCAN_ERROR;
                            }
                        }
                        else
                        {
                            // The temp folder check failed, so no service is attempted.
                            strLog.Append("10");
                            foreach (var item in service)
                            {
                                m_lstServiceError.Add(item.DisplayName);
                            }
                            statusSave = SAVE_SCAN_STATUS.SAVE_SCAN_ERROR;
                        }
                            
                    }
                    catch (Exception ex)
                    {
                        LogCtrl.WritelogError(ex);
                        // An exception here is recorded as a failure for every cloud location.
                        foreach (var item in service)
                        {
                            m_lstServiceError.Add(item.DisplayName);
                        }
                        statusSave = SAVE_SCAN_STATUS.SAVE_SCAN_ERROR;
                    }
                    finally
                    {
                        DeleteFolder(tempScanFolder);
                    }
                        
                }
            }
            catch (Exception ex)
            {
                // Errors outside the handlers for each location, such as a null Data.FileFormat,
                // end the call with false. The finally block still logs and raises
                // SaveFileComplete with the status reached so far.
                LogCtrl.WritelogError(ex);
                return false;
            }
            finally
            {
                LogCtrl.WritelogInfo("SaveImageFromLocalAndCYMEREL/sportCode = " + strLog.ToString());
                // Cancellation overrides any status reached, including the SAVE_SCAN_SUCCESS that
                // the OCR methods return when they stop on cancellation.
                if (Data.RequestToken.IsCancellationRequested)
                {
                    statusSave = SAVE_SCAN_STATUS.SAVE_SCAN_CANCEL;
                }

                if (SaveFileComplete != null) SaveFileComplete(statusSave);
            }

            return saveSuccess;
        }

        /// <summary>
        /// Checks that the final file path in itemLocal.Path stays within 250 characters. The
        /// extension comes from Utility.GetImageExtension when Type is "Image", and otherwise from
        /// Constants.MAPPINGTYPE keyed by FormatId, which throws for an unknown key. Example: a
        /// 230-character folder, a separator, a 16-character base name and a 4-character extension
        /// give 251, so the check fails. A suffix added later by GetUniqueFilename is not counted.
        /// </summary>
        private bool IsValidPathLength(ISaveLocation itemLocal)
        {
            int maxPathLen = 250;
            string fileExten;
            if (Data.FileFormat.Type == "Image")
            {
                fileExten = Utility.GetImageExtension(Data.FileFormat.FormatId);
            }
            else
            {
                fileExten = Constants.MAPPINGTYPE[Data.FileFormat.FormatId];
            }
            string filePath = System.IO.Path.Combine(itemLocal.Path, Data.BaseFileName + fileExten);
            return filePath.Length <= maxPathLen;
        }

        /// <summary>
        /// Deletes the files one by one and logs each failure so the rest are still tried, then
        /// removes the folder recursively. Any error, including a null path, is logged and
        /// swallowed.
        /// </summary>
        private void DeleteFolder(string tempScanFolder)
        {
            try
            {
                DirectoryInfo temFolder = new DirectoryInfo(tempScanFolder);
                foreach (FileInfo file in temFolder.GetFiles().ToList())
                {
                    try
                    {
                        file.Delete();

                    }
                    catch (Exception ex)
                    {
                        LogCtrl.WritelogError(ex);
                    }

                }
                Directory.Delete(tempScanFolder, true);
            }
            catch (Exception temException)
            {
                LogCtrl.WritelogError(temException);
            }
        }

        /// <summary>
        /// Each call returns a new empty folder named by a fresh GUID under the user's temp path.
        /// Callers remove it with DeleteFolder.
        /// </summary>
        private string CreateTempScanFolder()
        {
            string basePath = Path.GetTempPath();
            string guid = Guid.NewGuid().ToString();
            string tempScanFolder = Path.Combine(basePath, guid);

            if (!Directory.Exists(tempScanFolder))
            {
                Directory.CreateDirectory(tempScanFolder);
            }

            return tempScanFolder;
        }

        /// <summary>
        /// Writes every page in Data.ImageUpload into path and adds each produced file path to
        /// lstPathOutput. The folder is created if it is missing, and path gets a trailing
        /// Constants.DEFAULT_SCAN_DOUBLE_S because the writers append file names by concatenation.
        /// Any exception is logged and becomes SAVE_SCAN_ERROR.
        /// </summary>
        private SAVE_SCAN_STATUS SaveImageToLocal(ref List<string> lstPathOutput, string path, bool OCR = false)
        {
            SAVE_SCAN_STATUS error = SAVE_SCAN_STATUS.SAVE_SCAN_SUCCESS;

            List<string> lstScanData = Data.ImageUpload.ToList();
            string fileName = Data.BaseFileName;

            try
            {

                CreateFolder(path);

                // An empty path makes Substring throw, and the call ends as SAVE_SCAN_ERROR.
                if (!path.Substring(path.Length - 1, 1).Equals(Constants.DEFAULT_SCAN_DOUBLE_S))
                {
                    path += Constants.DEFAULT_SCAN_DOUBLE_S;
                }

                string fileFormat = Data.FileFormat.FormatId;

                // The single-file route is taken when OCR is off and the format is Bmp, Gif, Png
                // or Jpg, or Pdf or Tiff without BundlePage. Examples: Png goes single; Pdf with
                // BundlePage goes multi; any format with OCR goes multi. A format in neither list
                // also takes the multi route.
                if (!OCR && ((MultiOrSingleImageFormats.Contains(fileFormat) && !Data.BundlePage) || SingleOnlyImageFormats.Contains(fileFormat)))
                {
                    error = SaveSingileImageToLocal(lstPathOutput, path, lstScanData, fileName);
                }
                else
                {
                    error = SaveMultiImageToLocal(lstPathOutput, path, OCR, lstScanData, fileName);
                }
                
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                error = SAVE_SCAN_STATUS.SAVE_SCAN_ERROR;
            }

            return error;
        }

        /// <summary>
        /// Converts every page to a TIFF named base-1, base-2 and so on in its own temp folder,
        /// then merges them into one output file in path. The output is a PDF when OCR is set, and
        /// otherwise the chosen format with Data.Password. The first failed conversion stops the
        /// loop, and its status is returned. An empty page list returns SAVE_SCAN_ERROR. Exceptions
        /// reach the caller after the temp folder is deleted.
        /// </summary>
        private SAVE_SCAN_STATUS SaveMultiImageToLocal(List<string> lstPathOutput, string path, bool OCR, List<string> lstScanData, string fileName)
        {
            SAVE_SCAN_STATUS saveResult = SAVE_SCAN_STATUS.SAVE_SCAN_ERROR;
            string tempScanFolder = null;
            try
            {
                List<string> lstInputFile = new List<string>();
                tempScanFolder = CreateTempScanFolder();

                int scanIndex = 1;
                foreach (var itemScanData in lstScanData)
                {
                    // A page for which no unique name is found is skipped. The index still
                    // advances, so the numbering then has a gap.
                    var scanFileName = GetUniqueFilename(tempScanFolder, fileName + "-" + scanIndex.ToString(), ".tiff");
                    if (scanFileName != null)
                    {
                        string temFilePath = Path.Combine(tempScanFolder, scanFileName);

                        saveResult = Utility.ConvertImageAndSave(itemScanData, temFilePath, IMAGE_TYPE.TIFF, string.Empty);
                        if (saveResult != SAVE_SCAN_STATUS.SAVE_SCAN_SUCCESS)
                        {
                            break;
                        }

                        lstInputFile.Add(temFilePath);
                    }

                    ++scanIndex;
                }


                if (saveResult == SAVE_SCAN_STATUS.SAVE_SCAN_SUCCESS)
                {
                    // OCR output is always a PDF without a password; the password is handed to the
                    // OCR step instead.
                    string fileExt = OCR ? ".pdf" : Utility.GetImageExtension(Data.FileFormat.FormatId);

                    var fileNameResult = GetUniqueFilename(path, fileName, fileExt);

                    if (fileNameResult != null)
                    {
                        string filePathOutput = path + fileNameResult;
                        StringBuilder pathOutput = new StringBuilder();
                        pathOutput.Append(filePathOutput);
                        // The output path is recorded before the merge, so it is in lstPathOutput
                        // even if the merge fails.
                        lstPathOutput.Add(filePathOutput);
                        IMAGE_TYPE imageType = OCR ? IMAGE_TYPE.PDF : Utility.GetImageType(Data.FileFormat.FormatId);
                        var inputfile = lstInputFile.ToArray();

                        var imagePass = OCR ? string.Empty : Data.Password;
                        saveResult = Utility.ConvertImageAndSave(inputfile, pathOutput, imageType, imagePass);
                    }
                    else
                    {
                        // Having no free name in the destination is reported as PERMISSION.
                        saveResult = SAVE_SCAN_STATUS.PERMISSION;
                    }
                }
            }
            finally
            {
                if (tempScanFolder != null)
                {
                    this.DeleteFolder(tempScanFolder);
                }
            }


            return saveResult;
        }

        /// <summary>
        /// Writes each page as its own file in the chosen format with Data.Password. A single page
        /// is named base plus extension. Several pages are numbered: with base "scan", three pages
        /// give scan-1, scan-2 and scan-3 plus the extension, each made unique by
        /// GetUniqueFilename. An empty page list falls into the loop branch, writes nothing and
        /// returns SAVE_SCAN_ERROR.
        /// </summary>
        private SAVE_SCAN_STATUS SaveSingileImageToLocal(List<string> lstPathOutput, string path, List<string> lstScanData, string fileName)
        {
            SAVE_SCAN_STATUS saveResult = SAVE_SCAN_STATUS.SAVE_SCAN_ERROR;

            string fileExt = Utility.GetImageExtension(Data.FileFormat.FormatId);


            if (lstScanData.Count == 1)
            {

                var fileNameResult = GetUniqueFilename(path, fileName, fileExt);

                if (fileNameResult != null)
                {
                    string filePathOutput = Path.Combine(path, fileNameResult);
                    lstPathOutput.Add(filePathOutput);

                    saveResult = SaveToLocal(lstScanData[0], Data.FileFormat.FormatId, filePathOutput, Data.Password);
                }
                else
                {
                    saveResult = SAVE_SCAN_STATUS.PERMISSION;
                }
                
            }
            else
            {
                int scanIndex = 1;
                foreach (var itemScanData in lstScanData)
                {
                    var fileNameResult = GetUniqueFilename(path, fileName + "-" + scanIndex.ToString(), fileExt);

                    if (fileNameResult != null)
                    {
                        // Path.Combine with one element returns it unchanged, so the name is
                        // joined by concatenation. This relies on the trailing separator that
                        // SaveImageToLocal added.
                        string filePathOutput = Path.Combine(new string[] { path + fileNameResult });
                        lstPathOutput.Add(filePathOutput);

                        saveResult = SaveToLocal(itemScanData, Data.FileFormat.FormatId, filePathOutput, Data.Password);
                        if (saveResult != SAVE_SCAN_STATUS.SAVE_SCAN_SUCCESS)
                        {
                            break;
                        }
                    }
                    else
                    {
                        // A missing unique name stops the remaining pages, and files already
                        // written stay in path.
                        saveResult = SAVE_SCAN_STATUS.PERMISSION;
                        break;
                    }

                    ++scanIndex;
                }
            }

            return saveResult;
        }

        /// <summary>
        /// Find unique filename. If file exists, rename the new file.
        /// </summary>
        /// <param name="fileExt">fileExt</param>
        /// <param name="path">path</param>
        /// <param name="fileName">fileName</param>
        /// <returns>the unique file name, or null if none was found.</returns>
        private static string GetUniqueFilename(string path, string fileName, string _fileType)
        {
            // Example: fileName "scan" and extension ".pdf" in a folder holding scan.pdf and
            // scan(1).pdf. The first name is taken, scan(1).pdf is taken, and scan(2).pdf is
            // returned. Names are compared with == against one directory listing taken at the
            // start. The search stops after the folder's file count plus 1000 candidates, for
            // example 1005 for a folder of 5 files.
            string uniqueFileName = fileName + _fileType;

            var dir = new DirectoryInfo(path);
            // GetFiles throws when the folder does not exist, so callers must create it first.
            var lstFiles = dir.GetFiles();

            if (lstFiles.ToList().Any(x => x.Name == uniqueFileName))
            {
                int maxFileResult = lstFiles.Count() + 1000;
                for (int i = 1; i <= maxFileResult; i++)
                {
                    uniqueFileName = fileName + "(" + i + ")" + _fileType;
                    var listGetFile = lstFiles.ToList();
                    if (!listGetFile.Any(x => x.Name == uniqueFileName))
                    {
                        return uniqueFileName;
                    }
                }
            }
            else
            {
                return uniqueFileName;
            }

            return null;
        }

        /// <summary>
        /// Converts one page file to the format that type maps to and writes it to outPutFile with
        /// passWord. Exceptions are logged and give SAVE_SCAN_ERROR.
        /// </summary>
        public SAVE_SCAN_STATUS SaveToLocal(string inputFile, string type, string outPutFile, string passWord)
        {
            SAVE_SCAN_STATUS saveResult = SAVE_SCAN_STATUS.SAVE_SCAN_ERROR;
            try
            {
                // Formats that map to IMAGE_TYPE.DEFAULT are not written, and the result stays
                // SAVE_SCAN_ERROR.
                IMAGE_TYPE outputFormat = Utility.GetImageType(type);

                if (outputFormat != IMAGE_TYPE.DEFAULT)
                {
                    saveResult = Utility.ConvertImageAndSave(inputFile, outPutFile, outputFormat, passWord);
                }


            }
            catch (Exception temException)
            {
                LogCtrl.WritelogError(temException);
            }
            return saveResult;
        }

        /// <summary>
        /// Errors are logged and swallowed, so a folder that cannot be created only shows up later,
        /// when writing files into it fails.
        /// </summary>
        public void CreateFolder(string path)
        {
            try
            {
                if (!Directory.Exists(path))
                {
                    DirectoryInfo di = Directory.CreateDirectory(path);
                }
            }
            catch (Exception exc)
            {
                LogCtrl.WritelogError(exc);
            }
        }

        /// <summary>
        /// Copies each existing file into fileLocation.Path and overwrites files of the same name;
        /// missing files are skipped without error. A failed copy sets the result to false, but
        /// later files are still copied. Cancellation stops the loop and returns false.
        /// </summary>
        private bool SaveFileToLocal(ISaveLocation fileLocation, IList<string> imagePathList)
        {
            Boolean result = true;
            CancellationToken taskToken = Data.RequestToken;

            foreach (var filePath in imagePathList)
            {
                if (!taskToken.IsCancellationRequested)
                {

                    try
                    {
                        FileInfo fileInfo = new FileInfo(filePath);
                        if (fileInfo.Exists)
                            File.Copy(filePath, Path.Combine(fileLocation.Path, fileInfo.Name), true);

                        continue;
                    }
                    catch (Exception exc)
                    {
                        result = false;
                        LogCtrl.WritelogError(exc);

                        continue;
                    }
                }
                else
                {
                    result = false;
                    break;
                }

            }
            return result;
        }

        /// <summary>
        /// For each PDF in imagePathList it uploads the file, starts OCR processing, picks a unique
        /// name in folderSave with the extension MAPPINGTYPE[itemType], and downloads the result
        /// there. Any step that does not succeed stops the loop with its status. An empty list
        /// returns OTHER.
        /// </summary>
        private SAVE_SCAN_STATUS SaveOCRFileToLocal(IList<string> imagePathList, string folderSave, string itemType,
                                                        string languagesOCR, string pass, bool blankPageRemovable, bool imageEnhancement, ref string error)
        {
            LogCtrl.WritelogInfo("SaveOCRFileFromLocal start");
            SAVE_SCAN_STATUS result = SAVE_SCAN_STATUS.OTHER;

            CancellationToken taskToken = Data.RequestToken;

            try
            {
                string taskId = string.Empty;

                foreach (string imagePath in imagePathList)
                {

                    // Cancellation is reported as SAVE_SCAN_SUCCESS here so the caller does not
                    // log an error; SaveImageToLocalAndCYMEREL turns it into SAVE_SCAN_CANCEL later.
                    if (taskToken.IsCancellationRequested)
                    {
                        result = SAVE_SCAN_STATUS.SAVE_SCAN_SUCCESS;
                        break;
                    }
                    FileInfo fileInfo = new FileInfo(imagePath);
                    string url = string.Empty;
                    result = UploadFile("application/pdf", imagePath, taskToken, ref url, ref error);


                    if (taskToken.IsCancellationRequested)
                    {
                        result = SAVE_SCAN_STATUS.SAVE_SCAN_SUCCESS;
                        break;
                    }

                    if (result != SAVE_SCAN_STATUS.SAVE_SCAN_SUCCESS) break;

                    // An empty or null language falls back to Constants.AUTO.
                    string langOCR = !string.IsNullOrEmpty(languagesOCR) ? languagesOCR : Constants.AUTO;

                    taskId = string.Empty;

                    // imageEnhancement feeds both correctSkew and correctOrientation. Only the
                    // part of itemType before the first ';' is sent as the output format, and a
                    // value without ';' is sent whole.
                    result = ProcessDocument(url, langOCR, imageEnhancement, imageEnhancement, blankPageRemovable, itemType.Split(';')[0], pass, taskToken, ref taskId, ref error);

                    if (taskToken.IsCancellationRequested)
                    {
                        result = SAVE_SCAN_STATUS.SAVE_SCAN_SUCCESS;
                        break;
                    }
                    if (result == SAVE_SCAN_STATUS.SAVE_SCAN_SUCCESS)
                    {
                        // The base name is the temp file's name without its extension, and
                        // uniqueness is checked in folderSave, the real destination.
                        string uniqueFileName = GetUniqueFilename(folderSave, fileInfo.Name.Replace(fileInfo.Extension, ""), Constants.MAPPINGTYPE[itemType]);
                        if (uniqueFileName == null)
                        {
                            result = SAVE_SCAN_STATUS.SAVE_SCAN_ERROR;
                            break;
                        }
                        string outputFile = Path.Combine(folderSave, uniqueFileName);

                        // The destination path and task id are saved to the settings file before
                        // the download and cleared only after it succeeds, so an incomplete
                        // download leaves them stored.
                        UserSettings.Instance.LocalOCR.Path = outputFile;
                        UserSettings.Instance.LocalOCR.TaskID = taskId;
                        UserSettings.SaveXMLFile();

                        if (taskToken.IsCancellationRequested)
                        {
                            result = SAVE_SCAN_STATUS.SAVE_SCAN_SUCCESS;
                            break;
                        }
                        // Downloads the OCR result for taskId into the stored destination path.
                        result = DocHubManagerCtrl.DownloadFile(taskId, UserSettings.Instance.LocalOCR.Path, taskToken, ref error);

                        if (taskToken.IsCancellationRequested)
                        {
                            result = SAVE_SCAN_STATUS.SAVE_SCAN_SUCCESS;
                            break;
                        }
                        if (result == SAVE_SCAN_STATUS.SAVE_SCAN_SUCCESS)
                        {
                            // clear cache value
                            UserSettings.Instance.LocalOCR.Path = string.Empty;
                            UserSettings.Instance.LocalOCR.TaskID = string.Empty;
                            UserSettings.SaveXMLFile();
                        }

                    }

                }
            }
            catch (WebException temWebEx)
            {
                LogCtrl.WritelogWarning(temWebEx);
                // Only a JSON error body with a non-empty faultstring becomes
                // LOCALOCR_DOWNLOAD_ERROR, with error set to that text. An empty body or empty
                // faultstring gives OTHER.
                if (temWebEx.Response != null && temWebEx.Response.ContentType.Contains(Constants.APP_JSON))
                {
                    using (StreamReader objReader = new StreamReader(temWebEx.Response.GetResponseStream()))
                    {
                        string innerErrors = objReader.ReadToEnd();
                        if (!string.IsNullOrEmpty(innerErrors))
                        {
                            DocHubError docHubError = JsonParser.Parse<DocHubError>(innerErrors);
                            error = docHubError.faultstring;
                            if (!string.IsNullOrEmpty(error))
                            {
                                result = SAVE_SCAN_STATUS.LOCALOCR_DOWNLOAD_ERROR;
                            }
                            else
                            {
                                result = SAVE_SCAN_STATUS.OTHER;
                            }
                        }
                        else
                        {
                            result = SAVE_SCAN_STATUS.OTHER;
                        }
                    }

                }
            }
            catch (Exception exc)
            {
                // Any other exception is logged and gives OTHER.
                LogCtrl.WritelogError(exc);
                result = SAVE_SCAN_STATUS.OTHER;
            }

            return result;
        }

        /// <summary>
        /// Asks DocHubManagerCtrl.ProcessDocument to process the document at url, which fills
        /// taskId, then calls WaitLoopbackProcess with that id and the token; a false return gives
        /// OTHER. Cancellation after the request gives SAVE_SCAN_SUCCESS, so the caller's own
        /// cancellation check decides. A WebException gives OTHER, or LOCALOCR_DOWNLOAD_ERROR with
        /// error set when the response carries a JSON faultstring.
        /// </summary>
        private SAVE_SCAN_STATUS ProcessDocument(string url, string lang, bool correctSkew,
                                           bool correctOrientation, bool removeBlankPage,
                                           string outputFormat, string passWord, CancellationToken token, ref string taskId, ref string error)
        {
            SAVE_SCAN_STATUS result = SAVE_SCAN_STATUS.SAVE_SCAN_SUCCESS;

            try
            {
                result = DocHubManagerCtrl.ProcessDocument(url, lang, correctSkew, correctOrientation, removeBlankPage,
                                              outputFormat, passWord, ref taskId, ref error); 

                if (token.IsCancellationRequested)
                {
                    result = SAVE_SCAN_STATUS.SAVE_SCAN_SUCCESS;
                    return result;
                }

                if (result == SAVE_SCAN_STATUS.SAVE_SCAN_SUCCESS)
                {
                    if (!DocHubManagerCtrl.WaitLoopbackProcess(taskId, token))
                    {
                        result = SAVE_SCAN_STATUS.OTHER;
                    }
                }

            }
            catch (WebException temWebEx)
            {
                LogCtrl.WritelogWarning(temWebEx);
                result = SAVE_SCAN_STATUS.OTHER;

                if (temWebEx.Response != null && temWebEx.Response.ContentType.Contains(Constants.APP_JSON))
                {
                    using (StreamReader objReader = new StreamReader(temWebEx.Response.GetResponseStream()))
                    {
                        string innerErrors = objReader.ReadToEnd();
                        if (!string.IsNullOrEmpty(innerErrors))
                        {
                            DocHubError docHubError = JsonParser.Parse<DocHubError>(innerErrors);
                            error = docHubError.faultstring;
                            if (!string.IsNullOrEmpty(error))
                            {
                                result = SAVE_SCAN_STATUS.LOCALOCR_DOWNLOAD_ERROR;
                            }

                        }
                    }

                }
            }
            catch (Exception temEx)
            {
                LogCtrl.WritelogWarning(temEx);
                result = SAVE_SCAN_STATUS.OTHER;
            }


            return result;
        }

        /// <summary>
        /// Gets an upload address for mediatype from CreateInputDocumentUri and hands it back
        /// through url for the processing step. It then sends the file there with SendDocumentToS3,
        /// and result becomes SAVE_SCAN_SUCCESS once that returns. A cancelled token or an empty
        /// url skips the send and returns OTHER. A WebException with a JSON faultstring gives
        /// UPLOAD_ERROR and sets error; other failures give OTHER.
        /// </summary>
        private SAVE_SCAN_STATUS UploadFile(string mediatype, string filePath, CancellationToken token, ref string url, ref string error)
        {
            LogCtrl.WritelogInfo("UploadFile start");
            SAVE_SCAN_STATUS result = SAVE_SCAN_STATUS.OTHER;

            try
            {
                url = DocHubManagerCtrl.CreateInputDocumentUri(mediatype);

                if (!token.IsCancellationRequested && !string.IsNullOrEmpty(url))
                {
                    SendDocumentToS3(url, filePath);
                    result = SAVE_SCAN_STATUS.SAVE_SCAN_SUCCESS;
                }
                LogCtrl.WritelogInfo("UploadFile End");
            }
            catch (WebException temWebEx)
            {
                LogCtrl.WritelogWarning(temWebEx);
                result = SAVE_SCAN_STATUS.OTHER;

                if (temWebEx.Response != null && temWebEx.Response.ContentType.Contains(Constants.APP_JSON))
                {
                    using (StreamReader objReader = new StreamReader(temWebEx.Response.GetResponseStream()))
                    {
                        string innerErrors = objReader.ReadToEnd();
                        if (!string.IsNullOrEmpty(innerErrors))
                        {
                            DocHubError docHubError = JsonParser.Parse<DocHubError>(innerErrors);
                            error = docHubError.faultstring;
                            if (!string.IsNullOrEmpty(error))
                            {
                                result = SAVE_SCAN_STATUS.UPLOAD_ERROR;
                            }
                        }
                    }

                }
            }
            catch (Exception temEx)
            {
                LogCtrl.WritelogWarning(temEx);
                result = SAVE_SCAN_STATUS.OTHER;
            }

            return result;
        }

        /// <summary>
        /// Sends the whole file, read into memory, as the body of an HTTP PUT with content type
        /// application/pdf. Credentials and proxy come from ClouldContext.Current when they are
        /// set. The response is opened only to complete the request and is disposed unread. IO and
        /// other exceptions are logged as warnings and not rethrown.
        /// </summary>
        private void SendDocumentToS3(string url, string filePath)
        {
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(new Uri(url));


                if (ClouldContext.Current.Credentials != null)
                {
                    request.Credentials = ClouldContext.Current.Credentials;
                }

                if (ClouldContext.Current.Proxy != null)
                {
                    request.Proxy = ClouldContext.Current.Proxy;
                }


                request.Method = "PUT";
                request.ContentType = "application/pdf";
                request.Accept = Constants.ACCEPT_ALL;

                // Generation PutObject
                using (Stream requstStream = request.GetRequestStream())
                {
                    byte[] bytesArray = File.ReadAllBytes(filePath);
                    requstStream.Write(bytesArray, 0, bytesArray.Length);
                    requstStream.Flush();

                    using (WebResponse resultStream = request.GetResponse())
                    {
                    }
                }
            }
            catch (IOException temIOEx)
            {
                LogCtrl.WritelogWarning(temIOEx);

            }
            catch (Exception temEx)
            {
                LogCtrl.WritelogWarning(temEx);
            }
        }

        /// <summary>
        /// Uploads every input file to each service in turn. Each uploaded file adds an SBMInfo to
        /// dataCommon.lstServiceInfo and the LocationId to m_lstServiceSuccess. A failed upload or
        /// an exception marks that service as failed and moves on to the next. result then stays
        /// UPLOAD_ERROR even if later services succeed. Cancellation returns SAVE_SCAN_CANCEL at
        /// once.
        /// </summary>
        private SAVE_SCAN_STATUS SaveImageToListSevice(List<ISaveLocation> listService, IList<string> inputFilePaths, bool isImageType,
                                                    string fileType, string languagesOCR, string password, bool blankPageRemovable, bool imageEnhancement)
        {

            SAVE_SCAN_STATUS result = SAVE_SCAN_STATUS.SAVE_SCAN_SUCCESS;
            LogCtrl.WritelogInfo("SaveImageFromListSevice Start");
            CancellationToken taskToken = Data.RequestToken;

            foreach (var itemService in listService)
            {
                // One log block per service, written in finally whatever the outcome.
                StringBuilder strLog = new StringBuilder(string.Format("------------------\r\nUploadCtrl.SaveImageToListSevice:\n\r\n{0}", itemService.DisplayName));
                try
                {

                    // Announces each service before its uploads start.
                    SetValueForEvent(itemService.DisplayName, true);

                    strLog.AppendLine("create container upload url");
                    // The folder name is the last non-empty segment of Path split on
                    // DEFAULT_SCAN_DOUBLE_S. A path with no segments makes Last throw, which fails
                    // this service only.
                    var arrayFolderName = itemService.Path.Split(new string[] { Constants.DEFAULT_SCAN_DOUBLE_S }, StringSplitOptions.RemoveEmptyEntries);
                    string folderName = arrayFolderName.Last();
                    string urlUpload = DocHubManagerCtrl.CreateUploadUrl(itemService.LocationId, folderName);

                    foreach (var fileInput in inputFilePaths)
                    {
                        LogCtrl.Writelog("fileInput = " + fileInput.ToString());

                        // Returning here skips the remaining files and services; the finally block
                        // still writes this service's log.
                        if (taskToken.IsCancellationRequested)
                        {
                            strLog.AppendLine("canceled");
                            result = SAVE_SCAN_STATUS.SAVE_SCAN_CANCEL;
                            return result;
                        }

                        Dictionary<string, string> additionalDataUpload = new Dictionary<string, string>();
                        FileInfo fileInfo = new FileInfo(fileInput);

                        if (!isImageType)
                        {
                            strLog.AppendLine("OCR type");
                            // Every OCR upload to a service uses the same name, BaseFileName plus
                            // the MAPPINGTYPE extension, whatever the input file is called.
                            string outputFileName = Data.BaseFileName + Constants.MAPPINGTYPE[fileType];
                            strLog.AppendLine(string.Format("{0}", outputFileName));

                            bool uploadImage = DocHubManagerCtrl.UploadImageWithOcr(urlUpload, additionalDataUpload, outputFileName, fileInput,
                                                    languagesOCR, imageEnhancement, imageEnhancement, blankPageRemovable, fileType.Split(';')[0], password, taskToken);
                            if (!uploadImage)
                            {
                                result = SAVE_SCAN_STATUS.UPLOAD_ERROR;
                                LogCtrl.WritelogInfo("SaveImageFromListSevice SAVE_SCAN_STATUS.UPLOAD_ERROR");
                                m_lstServiceError.Add(itemService.DisplayName);
                                // break leaves the file loop for this service only, and the outer
                                // loop continues with the next service.
                                break;
                            }

                            var itemsbmInfo = new SBMInfo();
                            itemsbmInfo.LocationID = itemService.LocationId;
                            itemsbmInfo.FullPathCloud = folderName;
                            itemsbmInfo.FolderName = itemService.DisplayName + itemService.DisplayPath;
                            itemsbmInfo.FullPath = itemService.Path;

                            dataCommon.lstServiceInfo.Add(itemsbmInfo);
                            m_lstServiceSuccess.Add(itemService.LocationId);
                        }
                        else
                        {
                            strLog.AppendLine("nonOCR type");
                            strLog.AppendLine("OCR type");
                            strLog.AppendLine(string.Format("{0}", fileInfo.Name));

                            // Files that skip OCR keep the name they got in the temp folder,
                            // including any -N or (N) suffix.
                            bool uploadImage = DocHubManagerCtrl.UploadImage(urlUpload, additionalDataUpload, fileInfo.Name, fileInput, taskToken);
                            if (!uploadImage)
                            {
                                result = SAVE_SCAN_STATUS.UPLOAD_ERROR;
                                m_lstServiceError.Add(itemService.DisplayName);
                                break;
                            }

                            var itemsbmInfo = new SBMInfo();
                            itemsbmInfo.LocationID = itemService.LocationId;
                            itemsbmInfo.FullPathCloud = folderName;
                            itemsbmInfo.FolderName = itemService.DisplayName + itemService.DisplayPath;
                            itemsbmInfo.FullPath = itemService.Path;

                            dataCommon.lstServiceInfo.Add(itemsbmInfo);
                            m_lstServiceSuccess.Add(itemService.LocationId);
                        }

                    }
                }
                catch (Exception temEx)
                {
                    // Any exception from this service's steps, such as an unknown MAPPINGTYPE key,
                    // fails this service only; the loop continues.
                    m_lstServiceError.Add(itemService.DisplayName);
                    LogCtrl.WritelogError(temEx);
                    result = SAVE_SCAN_STATUS.UPLOAD_ERROR;
                }
                finally
                {
                    LogCtrl.Writelog(strLog.ToString());

                }
            }
            return result;
        }

        #endregion Method
    }

}
