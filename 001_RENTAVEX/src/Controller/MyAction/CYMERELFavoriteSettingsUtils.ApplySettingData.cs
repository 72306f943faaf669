/*
 * Fills a ScanFavortiteItem, passed by ref, from a dynamic settings object in a fixed order: the
 * name, then the parameters, then the save-to destinations. The public entry method logs any
 * exception that reaches it and returns false. The name and save-to steps catch and log their own
 * errors, so a failure inside them does not change that result. When no destination is built,
 * defaults are chosen from the root key.
 */
using RENTAVEX.Entity;
using System;
using RENTAVEX.Common;
using TELRORIX;
using TELRORIX.Common;
using RENTAVEX.Controller.MyAction;

namespace RENTAVEX.Controller.MyAction
{
    /// <summary>
    /// 取CSB配置的常用設定
    /// </summary>
    public partial class CYMERELFavoriteSettingsUtils
    {
        /// <summary>
        /// 取CSB配置的常用設定
        /// </summary>
        /// <param name="cymerelData"></param>
        /// <param name="scanFavortiteItem"></param>
        /// <param name="rootKey"></param>
        /// <returns>沒有套用到任何設定回傳false</returns>
        public bool ApplyCYMERELSettingData(dynamic cymerelData, ref ScanFavortiteItem scanFavortiteItem, CYMEREL_FAVORITE_ROOT_KEY rootKey)
        {
            // Stays true unless an exception reaches the catch below.
            bool rtnVal = true;

            try
            {
                // The name step must run first so that the empty-name check can stop everything
                // after it. When the name is still empty, the throw skips the parameters and
                // save-to steps and the method returns false.
                SetFavoriteByCYMERELSettingGroupName(cymerelData, ref scanFavortiteItem);
                if (string.IsNullOrEmpty(scanFavortiteItem.ScanSettingName))
                {
                    throw new Exception("NullOrEmpty Favorite name");
                }
                SetFavoriteByCYMERELSettingGroupParam(cymerelData, ref scanFavortiteItem);
                SetFavoriteByCYMERELSettingGroupSaveTo(cymerelData, ref scanFavortiteItem, rootKey);

            }
            catch (Exception e)
            {
                rtnVal = false;
                // The exception is only logged; the caller sees just the false result, and any
                // changes already made to the item stay in place.
                LogCtrl.WritelogError(e);
            }
            return rtnVal;
        }

        /// <summary>
        /// 設定favorite的scanName
        /// </summary>
        /// <param name="cymerelData"></param>
        /// <param name="scanFavortiteItem"></param>
        private void SetFavoriteByCYMERELSettingGroupName(dynamic cymerelData, ref ScanFavortiteItem scanFavortiteItem)
        {
            try
            {
                string nameValue = string.Empty;
                // When the name attribute is not found, the item's current name is kept and
                // SetReplaceDefaultValue(true) is called instead.
                if (GetCYMERELSettingAttribute(cymerelData, ref nameValue, SCAN_FAVORITE_SETTING_ITEM.SCAN_NAME))
                {
                    scanFavortiteItem.ScanSettingName = nameValue;
                }
                else
                {
                    scanFavortiteItem.SetReplaceDefaultValue(true);
                }
            }
            catch (Exception e)
            {
                LogCtrl.WritelogError(e);
            }
        }

        /// <summary>
        ///  根據CSB設定項目取各個功能項目
        /// </summary>
        /// <param name="cymerelData"></param>
        /// <param name="scanFavortiteItem"></param>
        private void SetFavoriteByCYMERELSettingGroupSaveTo(dynamic cymerelData, ref ScanFavortiteItem scanFavortiteItem, CYMEREL_FAVORITE_ROOT_KEY rootKey)
        {
            try
            {
                dynamic saveTo = cymerelData.SaveTo;
                // With no SaveTo entry, the item's current destination list is left untouched and
                // no defaults are added.
                if (saveTo == null)
                {
                    return;
                }

                // The list is cleared before it is rebuilt so that old destinations do not mix
                // with new ones. An entry is dropped when CreateItemServiceByCYMERELSetting
                // returns false.
                scanFavortiteItem.ServiceSaveFile.Clear();
                foreach (var cymerelSaveToData in saveTo)
                {
                    ItemService itemService = new ItemService();
                    if (CreateItemServiceByCYMERELSetting(cymerelSaveToData, ref itemService))
                    {
                        scanFavortiteItem.ServiceSaveFile.Add(itemService);
                    }
                }

                //資料為空直接建立預設值
                if (rootKey == CYMEREL_FAVORITE_ROOT_KEY.EMAIL_ME && scanFavortiteItem.ServiceSaveFile.Count == 1)
                {
                    // For EMAIL_ME with exactly one built destination, that entry is overwritten
                    // with the email-me name, path and ScanEmailLink service id. With two or more
                    // destinations, nothing is changed.
                    ItemService itemService = scanFavortiteItem.ServiceSaveFile[0];
                    itemService.Name = Constant.SERVER_NAME_EMAIL_ME;
                    itemService.PathId = Constant.SERVER_NAME_EMAIL_ME;
                    itemService.ServiceId = TELRORIX.Entity.AppSettings.CreateInstance().ScanEmailLink;
                }
                else if (scanFavortiteItem.ServiceSaveFile.Count == 0)
                {
                    // Example: OCR_SCAN with no valid destinations gets
                    // GetDefaultSaveTo(CYMEREL_FAVORITE_SETTINGS_ROOT_OCR_SCAN). EMAIL_ME with
                    // zero destinations also lands here.
                    scanFavortiteItem.ServiceSaveFile = GetDefaultSaveTo(GetRootKeyStr(rootKey));
                }

            }
            catch (Exception e)
            {
                LogCtrl.WritelogError(e);
            }
        }

        /// <summary>
        /// 轉ROOT KEY 類別
        /// </summary>
        /// <param name="rootKeyEnum"></param>
        /// <returns></returns>
        private string GetRootKeyStr(CYMEREL_FAVORITE_ROOT_KEY rootKeyEnum)
        {
            // The default label shares the SCAN branch, so any unlisted enum value maps to the
            // scan root string.
            switch (rootKeyEnum)
            {
                case CYMEREL_FAVORITE_ROOT_KEY.SCAN:
                default:
                    return Constant.CYMEREL_FAVORITE_SETTINGS_ROOT_SCAN;

                case CYMEREL_FAVORITE_ROOT_KEY.OCR_SCAN:
                    return Constant.CYMEREL_FAVORITE_SETTINGS_ROOT_OCR_SCAN;

                case CYMEREL_FAVORITE_ROOT_KEY.EMAIL_ME:
                    return Constant.CYMEREL_FAVORITE_SETTINGS_ROOT_EMAIL_ME;

                case CYMEREL_FAVORITE_ROOT_KEY.VCARD:
                    return Constant.CYMEREL_FAVORITE_SETTINGS_ROOT_VCARD;
            }
        }




    }
}
