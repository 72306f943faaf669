/*
 * Reads one scan setting, chosen by an enum value, from a dynamically typed scan-job object and
 * returns it as a string through the ref key. Title and password are copied directly. Every other
 * item passes its raw value's text through the matching Switch helper, and key is written only
 * when that helper reports success. Unknown items, failed conversions and runtime exceptions all
 * make the method return false, and exceptions are also logged.
 */
using System;
using System.Web;

using TELRORIX;
using TELRORIX.Common;
using DLDPHIF;

namespace RENTAVEX.Controller.MyAction
{
    /// <summary>
    /// CYMERELFavoriteSettingsUtils
    /// CSBファイルから、スキャンお気に入りのパラメータを抽出するクラス
    /// </summary>
    public partial class CYMERELFavoriteSettingsUtils
    {
        /// <summary>
        /// GetCYMERELSettingAttribute
        /// CSBのデータから任意のパラメータを抽出する
        /// </summary>
        /// <param name="cymerelData">CSBのデータ(ScanJobCustomizationBase)</param>
        /// <param name="key">任意のパラメータ</param>
        /// <param name="item">抽出対象</param>
        private bool GetCYMERELSettingAttribute(dynamic cymerelData, ref string key, SCAN_FAVORITE_SETTING_ITEM item)
        {
            // Starts as true so that the title and password cases, which call no helper, report
            // success.
            bool result = true;
            // Receives the helper's converted text, so a failed conversion leaves the caller's key
            // unchanged instead of half-written.
            string type = string.Empty;
            try
            {
                switch (item)
                {
                    case SCAN_FAVORITE_SETTING_ITEM.TITLE:
                        // The title is taken from name as it is, with no conversion and no null
                        // check.
                        key = cymerelData.name;
                        break;
                    case SCAN_FAVORITE_SETTING_ITEM.COLOR_MODE:
                        // Each conversion case reads the property's Value and passes its ToString
                        // text. A null property or Value throws here, and the catch below turns
                        // that into false.
                        result = SwitchColorMode(cymerelData.ColorMode.Value.ToString(), ref type);
                        if (result)
                        {
                            key = type;
                        }
                        break;
                    case SCAN_FAVORITE_SETTING_ITEM.RESOLUTION:
                        result = SwitchResolution(cymerelData.Resolution.Value.ToString(), ref type);
                        if (result)
                        {
                            key = type;
                        }
                        break;
                    case SCAN_FAVORITE_SETTING_ITEM.DOCUMENT_SIZE:
                        result = SwitchDocumentSize(cymerelData.OriginalSize.Value.ToString(), ref type);
                        if (result)
                        {
                            key = type;
                        }
                        break;
                    case SCAN_FAVORITE_SETTING_ITEM.DENSITY:
                        result = SwitchDensity(cymerelData.Density.Value.ToString(), ref type);
                        if (result)
                        {
                            key = type;
                        }
                        break;
                    case SCAN_FAVORITE_SETTING_ITEM.CONTRAST:
                        result = SwitchContrast(cymerelData.Contrast.Value.ToString(), ref type);
                        if (result)
                        {
                            key = type;
                        }
                        break;
                    case SCAN_FAVORITE_SETTING_ITEM.FILE_FORMAT:
                        result = SwitchFileFormat(cymerelData.FileFormat.Value.ToString(), ref type);
                        if (result)
                        {
                            key = type;
                        }
                        break;
                    case SCAN_FAVORITE_SETTING_ITEM.FILE_PASSWORD:
                        // Password is the only item checked for null at every level. A missing
                        // level gives an empty key while result stays true, so having no password
                        // is a valid outcome rather than an error.
                        if(cymerelData != null && cymerelData.PDFPassword != null && cymerelData.PDFPassword.Value != null)
                        {
                            key = cymerelData.PDFPassword.Value.ToString();
                        }
                        else
                        {
                            key = string.Empty;
                        }
                        break;
                    case SCAN_FAVORITE_SETTING_ITEM.OCR_LANG:
                        result = SwitchOCRLanguage(cymerelData.OCRLanguage.Value.ToString(), ref type);

                        if (result)
                        {
                            key = type;
                        }
                        break;
                    case SCAN_FAVORITE_SETTING_ITEM.BLANK_PAGE_OR_ENHANCEMENT:
                        // The blank page setting uses the SwitchBlankPageOREnhancement mapping.
                        result = SwitchBlankPageOREnhancement(cymerelData.BlankPage.Value.ToString(), ref type);
                        if (result)
                        {
                            key = type;
                        }
                        break;
                    case SCAN_FAVORITE_SETTING_ITEM.NOTICE_AND_ENHANCEMENT:
                        // The enhancement setting goes through the same helper as the blank page
                        // setting, so both items share one value mapping.
                        result = SwitchBlankPageOREnhancement(cymerelData.Enhancement.Value.ToString(), ref type);
                        if (result)
                        {
                            key = type;
                        }
                        break;
                    default:
                        // An item with no case here returns false and leaves key as the caller
                        // passed it.
                        result = false;
                        break;
                }
            }
            catch (Exception e)
            {
                // Any exception, including a dynamic binding failure on a member the object lacks,
                // is logged and reported as false. Key keeps its earlier value unless the failing
                // step had already set it.
                result = false;
                LogCtrl.WritelogError(e);
            }
            return result;
        }
    }
}
