/*
 * Turns the images held in AdjustScanner.ListFileData into PDF files in the temp scan folder, then
 * uploads each PDF through DocHubManagerCtrl with OCR and the vCard media type. SaveImage is the
 * entry point. It calls SaveImageVcard, which fills m_PathFiles, and calls UploadVcard, which
 * walks that list, only when saving reports success. The outcome reaches callers as an int code
 * through the UploadImagecomplete event rather than as a return value. The subject, file name and
 * languages given to the constructor are passed along with every upload.
 */
using RENTAVEX.Entity;
using TELRORIX;
using TELRORIX.Common;
using TELRORIX.Entity;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Text;

namespace RENTAVEX.Controller.MyAction
{
    public class VcardScan
    {
        /// <summary>
        /// Receives the UPLOADERRRORS result cast to int.
        /// </summary>
        public delegate void UploadImageComplete(int code);
        public event UploadImageComplete UploadImagecomplete;
        private string m_strSubjectEmail = string.Empty;
        private string m_strNameFile = string.Empty;
        private string m_strLanguages = string.Empty;
        /// <summary>
        /// Output PDF paths that SaveImageVcard writes and UploadVcard reads. Entries are only ever
        /// added, so they build up across SaveImage calls on the same object.
        /// </summary>
        private List<string> m_PathFiles;

        public VcardScan(string subject, string fileName,string languages)
        {
            m_PathFiles = new List<string>();
            this.m_strSubjectEmail = subject;
            this.m_strNameFile = fileName;
            this.m_strLanguages = languages;
        }

        /// <summary>
        /// With SaveAll, every image path goes into one array that becomes a single PDF named after
        /// the timestamp, as in '&lt;stamp&gt;.pdf'. Otherwise each image becomes its own PDF,
        /// named with its 1-based position before the stamp, as in '2&lt;stamp&gt;.pdf' for the
        /// second image. Exceptions are logged and mapped to SAVE_SCAN_ERROR.
        /// </summary>
        private SAVE_SCAN_STATUS SaveImageVcard(bool SaveAll, string fileName)
        {
            SAVE_SCAN_STATUS result = SAVE_SCAN_STATUS.SAVE_SCAN_ERROR;
            try
            {
                string imagePath = AdjustScanner.m_Path + Common.Utility.GetFolderTemp(Constant.FOLDER_TEMP_SCAN);
                int lenghtFile = AdjustScanner.ListFileData.ListData.Count;

                string[] listFile = new string[lenghtFile];
                // The stamp has second resolution and is shared by all files from one call, so the
                // per-image branch relies on the index prefix to keep names apart.
                string stamp = DateTime.Now.ToString("yyyyMMddHHmmss");
                if (SaveAll == true)
                {
                    StringBuilder itemPDF = new StringBuilder();
                    string pathPDF = imagePath +  stamp + ".pdf";
                    itemPDF.Append(pathPDF);
                    for (int index = 0; index < lenghtFile; index++)
                    {
                        listFile[index] = imagePath + (AdjustScanner.ListFileData.ListData[index] as FileScanData).ImageFile;
                    }
                    result = Common.Utility.ConvertImageAndSave(listFile, itemPDF, IMAGE_TYPE.PDF, string.Empty);
                    if(result !=  SAVE_SCAN_STATUS.SAVE_SCAN_SUCCES)
                    {
                        // A failed merge returns before any path is queued for upload.
                        return result;
                    }
                    m_PathFiles.Add(itemPDF.ToString());
                }
                else
                {
                    // In this branch the returned status is that of the last image only. Earlier
                    // successful PDFs are still queued, and with no images the result stays
                    // SAVE_SCAN_ERROR.
                    int index = 0;
                    foreach (FileScanData item in AdjustScanner.ListFileData.ListData)
                    {
                        index++;
                        string stringinput = imagePath + (item as FileScanData).ImageFile;
                        string stringoutput = imagePath + index.ToString() + stamp + ".pdf";
                        result = Common.Utility.ConvertImageAndSave(stringinput, stringoutput, IMAGE_TYPE.PDF, string.Empty);
                        if (result == SAVE_SCAN_STATUS.SAVE_SCAN_SUCCES)
                        {
                            m_PathFiles.Add(stringoutput);
                        }
                    }
                }
               

                return result;
            }
            catch(ArgumentOutOfRangeException outRangeException)
            {
                LogCtrl.WritelogError(outRangeException);
                return SAVE_SCAN_STATUS.SAVE_SCAN_ERROR;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return SAVE_SCAN_STATUS.SAVE_SCAN_ERROR;
            }
        }

        /// <summary>
        /// Uploads every queued PDF to a URL built once per call from the scan e-mail link. The
        /// flag is overwritten for each file, so it reports the last upload. With no scanned data
        /// or no queued paths, it stays NOTSUCCESS.
        /// </summary>
        private UPLOADERRRORS UploadVcard()
        {
            UPLOADERRRORS flag = UPLOADERRRORS.MSG_UPLOAD_IMAGE_NOTSUCCESS;
            try
            {
                if (AdjustScanner.ListFileData != null && AdjustScanner.ListFileData.ListData.Count > 0)
                {
                    string url = RENTAVEX.Controller.DocHubManager.DocHubManagerCtrl.CreateUploadUrl(AppSettings.CreateInstance().ScanEmailLink, "CYMEREL_ROOT_CONTAINER");
                    foreach (var PathFile in m_PathFiles)
                    {
                        // A fresh, empty tag dictionary is passed with each upload.
                        Dictionary<string, string> taggingData = new Dictionary<string, string>();
                        if (RENTAVEX.Controller.DocHubManager.DocHubManagerCtrl.UploadImageWithOcr(url, taggingData, m_strNameFile, PathFile, m_strLanguages, false, false,false, Constant.VCARD_MEDIA_TYPE, m_strSubjectEmail, string.Empty))
                        {
                            flag = UPLOADERRRORS.MSG_UPLOAD_IMAGE_SUCCESS;
                        }
                        else
                        {
                            flag = UPLOADERRRORS.MSG_UPLOAD_IMAGE_NOTSUCCESS;
                        }
                    }
                 
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                flag = UPLOADERRRORS.MSG_UPLOAD_IMAGE_NOTSUCCESS;
            }
            return flag;
        }

        /// <summary>
        /// Upload runs only when saving reports success. The finally block raises
        /// UploadImagecomplete once per call, whether the steps succeed, fail or throw.
        /// </summary>
        public void SaveImage(bool saveAll,string name)
        {
            UPLOADERRRORS result = UPLOADERRRORS.MSG_UPLOAD_IMAGE_SUCCESS;
            try
            {
                if (SaveImageVcard(saveAll,name) == SAVE_SCAN_STATUS.SAVE_SCAN_SUCCES)
                {
                    result = UploadVcard();
                }
                else
                {
                    result = UPLOADERRRORS.MSG_UPLOAD_IMAGE_NOTSUCCESS;
                }
                
           
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
            finally
            {
                if (UploadImagecomplete != null)
                {
                    UploadImagecomplete((int)result);
                }
            }
        }
    }
}
