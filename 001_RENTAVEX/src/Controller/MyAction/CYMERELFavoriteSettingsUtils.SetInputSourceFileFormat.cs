/*
 * Maps two groups of a dynamic settings object onto a ScanFavortiteItem: the input source picks a
 * scanner-kind code, and the file format picks the file type, whether pages are saved per file,
 * and an optional PDF password. Both methods write into the caller's item through ref. When a
 * value cannot be mapped, they call SetReplaceDefaultValue(true) on the item instead. Any
 * exception is logged and not rethrown, so the item can be left partly updated.
 */
using System;
using TELRORIX.Common;
using TELRORIX;

namespace RENTAVEX.Controller.MyAction
{
    public partial class CYMERELFavoriteSettingsUtils
    {
        /// <summary>
        /// Returns true only when a known source, or a known ADF duplex mode, has set
        /// KindOfScanner.
        /// </summary>
        private bool SetFavoriteByCYMERELSettingGroupInputSource(dynamic cymerelData, ref Common.ScanFavortiteItem scanFavortiteItem)
        {
            bool result = false;
            try
            {
                string inputSource = cymerelData.InputSource.Value;
                if (!string.IsNullOrEmpty(inputSource))
                {
                    switch (inputSource)
                    {
                        case "Platen":
                            scanFavortiteItem.KindOfScanner = "2";
                            result = true;
                            break;
                        case "ADF":
                            // Duplex is read only for ADF; a duplex value other than the two below
                            // leaves result false.
                            string tmpKindAdf = cymerelData.InputSource.Duplex.Value.ToString();
                            if (tmpKindAdf.Equals("Dup_1_to_1"))
                            {
                                scanFavortiteItem.KindOfScanner = "1";
                                result = true;
                            }
                            else if (tmpKindAdf.Equals("Dup_2_to_1"))
                            {
                                scanFavortiteItem.KindOfScanner = "3";
                                result = true;
                            }
                            break;
                        default:
                            break;
                    }
                }

                // Reached for an empty or unknown source and for an unmatched ADF duplex value, so
                // the item falls back to defaults.
                if (!result) scanFavortiteItem.SetReplaceDefaultValue(true);

            }catch(Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }

            return result;
        }

        private void SetFavoriteByCYMERELSettingGroupFileFormat(dynamic cymerelDataParam, ref Common.ScanFavortiteItem scanFavortiteItem)
        {
            string tmpData = string.Empty;
            try
            {
                // On success the format string lands in tmpData; a false return sends the item to
                // defaults instead.
                if (GetCYMERELSettingAttribute(cymerelDataParam, ref tmpData, SCAN_FAVORITE_SETTING_ITEM.FILE_FORMAT))
                {
                    // The two multi-page names map to their base type with IsSaveEachFile ON,
                    // while plain PDF or TIFF below gets OFF.
                    if (tmpData.Equals("MultiPagePDF"))
                    {
                        scanFavortiteItem.FileType = Constant.PDF;
                        scanFavortiteItem.IsSaveEachFile = Constant.ON;
                    }
                    else if (tmpData.Equals("MultiPageTiff"))
                    {
                        scanFavortiteItem.FileType = Constant.TIFF;
                        scanFavortiteItem.IsSaveEachFile = Constant.ON;
                    }
                    else if (tmpData.Equals(Constant.PDF) || tmpData.Equals(Constant.TIFF))
                    {
                        scanFavortiteItem.FileType = tmpData;
                        scanFavortiteItem.IsSaveEachFile = Constant.OFF;
                    }
                    else if (Constant.MAPPINGEXTENSION.ContainsKey(tmpData))
                    {
                        scanFavortiteItem.FileType = tmpData;
                        scanFavortiteItem.IsSaveEachFile = Constant.ON;
                    }
                    else
                    {
                        scanFavortiteItem.FileType = string.Empty;
                        scanFavortiteItem.IsSaveEachFile = Constant.ON;
                        scanFavortiteItem.FileTypeOCR = tmpData;
                    }

                    // Reuses tmpData, which the format string no longer needs, and runs for every
                    // format, not only PDF.
                    if (GetCYMERELSettingAttribute(cymerelDataParam.FileFormat, ref tmpData, SCAN_FAVORITE_SETTING_ITEM.PDF_PASSWORD))
                    {
                        scanFavortiteItem.PDFPassword = tmpData;
                    }
                }
                else
                {
                    scanFavortiteItem.SetReplaceDefaultValue(true);
                }
            }catch(Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

    }
}
