/*
 * Holds one saved scan preset and persists it as an encoded XML file whose root element is
 * ScanSetting. Reading decodes the stored file into a timestamped temp file, deserializes that
 * into a second instance and copies its values into this one. Saving runs the other way: it
 * serializes to a temp file, then encodes that into the target file. The static m_path, set by
 * SetPath or ReadXMLFile, is the directory for every instance. The per-instance filePath and
 * filePathTemp are set only by ReadXMLFile or CreateXMLFile, so one of these must run before
 * SaveXMLFile or Delete.
 */
using TELRORIX.Entity;
using TELRORIX.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using RENTAVEX.Entity;

namespace RENTAVEX.Common
{
    /// <summary>
    /// Scanの「よく使う設定」項目クラス
    /// </summary>
    [XmlRoot("ScanSetting")]
    public class ScanFavortiteItem
    {
        // 初期設定を指定する
        public string ScanSettingName { get; set; }
        /// <summary>
        /// XmlSerializer writes only public members, so these settings are persisted while the
        /// private path fields below are not. Members missing from a file keep these empty-string
        /// defaults.
        /// </summary>
        public string ColorSetting = string.Empty;
        public string Resolution = string.Empty;
        public string DocumentSize = string.Empty;
        public string KindOfScanner = string.Empty;
        public string FileType = string.Empty;
        public string PDFPassword = string.Empty;
        public string Brightness = string.Empty;
        public string Contrast = string.Empty;
        public string IsSaveEachFile = string.Empty;
        /// <summary>
        /// SetObject and ShallowCopy both hand over this list by reference, so instances can end up
        /// sharing and changing the same list.
        /// </summary>
        public List<ItemService> ServiceSaveFile = new List<ItemService>();
        public string FileTypeOCR = string.Empty;
        public string OCRLanguage = string.Empty;
        public string BlankPageRemovable = string.Empty;
        public string ImageEnhancement = string.Empty;
        /// <summary>
        /// Being static, this value is shared by all instances. Each ReadXMLFile call overwrites
        /// it, so a later CreateXMLFile on any instance writes into the directory read last.
        /// </summary>
        private static string m_path = string.Empty;
        private string filePath = string.Empty;
        private string filePathTemp = string.Empty;
        private bool isReplaceDefaultValue;

        public bool IsScanToEmail()
        {
            // Returns true as soon as at least one save target's ServiceId equals the configured
            // scan-to-email link.
            var items = ServiceSaveFile.Where(m => m.ServiceId.Equals(AppSettings.CreateInstance().ScanEmailLink));
            var itemFirst = items.FirstOrDefault();
            if (itemFirst != null)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Set Default dialogbox value for add
        /// </summary>
        public void SetReplaceDefaultValue(bool isReplace)
        {
            isReplaceDefaultValue = isReplace;
        }

        /// <summary>
        /// Get old default value when replace
        /// </summary>
        public bool GetReplaceDefaultValue()
        {
            return isReplaceDefaultValue;
        }

        public static void SetPath(string path)
        {
            m_path = path;
        }

        /// <summary>
        /// XMLファイルデータを取得し、読み込む処理
        /// </summary>
        public bool ReadXMLFile(string path, string fileName)
        {
            bool Result = false;
            try
            {
                if (!System.IO.Directory.Exists(path))
                {
                    System.IO.Directory.CreateDirectory(path);
                }

                m_path = path;

                // The directory and name are joined with no separator, so the path must already
                // end with one: "dir/" + "a.xml" gives "dir/a.xml".
                filePath     = path + fileName;
                // The millisecond timestamp keeps each temp file name distinct, and the file sits
                // in the same directory as the source.
                filePathTemp = path + "_temp" + DateTime.Now.ToString("yyyyMMdd.HHmmss.fff") + ".xml";

                // If the file is missing, the method returns false and leaves all fields
                // unchanged.
                if (System.IO.File.Exists(filePath))
                {
                    BRATEVEXNativeMethods.DecodeXMLFile(filePath, filePathTemp);
                    var model = Utility.ConvertXmlToObject<ScanFavortiteItem>(filePathTemp);

                    if (model != null)
                    {
                        // Copying into this instance keeps the caller's reference valid while it
                        // takes on the loaded values.
                        SetObject(model);
                        Result = true;
                    }
                }
            }
            catch (Exception e)
            {
                // Any error is logged and not rethrown, so the caller sees only a false result.
                LogCtrl.WritelogError(e);
            }
            finally
            {
                // The decoded temp file is deleted whether or not the read succeeded.
                Utility.DeleteFile(filePathTemp);
            }

            return Result;
        }

        private void SetObject(ScanFavortiteItem item)
        {            
            this.ScanSettingName = item.ScanSettingName;
            this.ColorSetting = item.ColorSetting;
            this.Resolution = item.Resolution;
            this.DocumentSize = item.DocumentSize;
            this.KindOfScanner = item.KindOfScanner;
            this.FileType = item.FileType;
            this.Brightness = item.Brightness;
            this.Contrast = item.Contrast;
            this.IsSaveEachFile = item.IsSaveEachFile;
            this.PDFPassword = item.PDFPassword;
            this.FileTypeOCR = item.FileTypeOCR;
            this.OCRLanguage = item.OCRLanguage;
            this.BlankPageRemovable = item.BlankPageRemovable;
            this.ImageEnhancement = item.ImageEnhancement;
            this.ServiceSaveFile = item.ServiceSaveFile;
        }

        /// <summary>
        /// XMLファイルを新規作成する処理
        /// </summary>
        public bool CreateXMLFile()
        {
            // One timestamp feeds both names, so the file "ScanFavorite_<stamp>.xml" is written by
            // way of "_temp<stamp>.xml".
            string sFileName = DateTime.Now.ToString("yyyyMMdd.HHmmss.fff") + ".xml";
            filePath     = m_path + "ScanFavorite_" + sFileName;
            filePathTemp = m_path + "_temp" + sFileName;

            return SaveXMLFile();
        }

        /// <summary>
        /// XMLファイルデータを保存する処理
        /// </summary>
        public bool SaveXMLFile()
        {
            try
            {
                if (!System.IO.Directory.Exists(m_path))
                {
                    System.IO.Directory.CreateDirectory(m_path);
                }
                // The plain XML goes to the temp path first, and EncodeXMLFile then writes the
                // encoded form to filePath.
                Utility.ConvertObjectToXml<ScanFavortiteItem>(filePathTemp, this);
                BRATEVEXNativeMethods.EncodeXMLFile(filePathTemp, filePath);
            }
            catch (Exception e)
            {
                LogCtrl.WritelogError(e);
                return false;
            }

            // The plain-text intermediate is removed only after encoding has succeeded.
            Utility.DeleteFile(filePathTemp);
            return true;
        }

        public bool Delete()
        {
            // Removes the file this instance last read or created and returns Utility.DeleteFile's
            // result.
            return Utility.DeleteFile(filePath);
        }

        /// <summary>
        /// 浅いコピーを行う
        /// </summary>
        public ScanFavortiteItem ShallowCopy()
        {
            //浅いコピーを作成して返す
            return (ScanFavortiteItem)this.MemberwiseClone();
        }
    }
}
