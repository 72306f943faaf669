/*
 * Fills a scan favorite item from the Param group of a dynamic settings object. Each of eight
 * named attributes is copied into its matching field when present; otherwise the item's
 * replace-default flag is raised. The same param and item are then handed to two other methods for
 * file format and input source. Any exception, including a runtime binder error from dynamic
 * member access, is logged and swallowed.
 */
using System;

namespace RENTAVEX.Controller.MyAction
{
    public partial class CYMERELFavoriteSettingsUtils
    {
        /// <summary>
        /// 設定白クリアパラメータ
        /// 退避設定に存在しない場合は、デフォルト値を設定する
        /// </summary>
        /// <param name="cymerelData"></param>
        /// <param name="scanFavortiteItem"></param>
        private void SetFavoriteByCYMERELSettingGroupParam(dynamic cymerelData, ref Common.ScanFavortiteItem scanFavortiteItem)
        {
            // Reused as the out-value of every lookup below; it is only read in the branch where
            // the lookup returned true.
            string settingValue = string.Empty;

            try
            {
                // Reading Param through dynamic binding throws if the object has no such member,
                // which ends in the catch below rather than the null branch.
                dynamic param = cymerelData.Param;
                // With no group at all, the flag is raised once and nothing else runs, including
                // the file format and input source methods.
                if (param == null)
                {
                    scanFavortiteItem.SetReplaceDefaultValue(true);
                    return;
                }

                //白クリア
                if (GetCYMERELSettingAttribute(param, ref settingValue, TELRORIX.SCAN_FAVORITE_SETTING_ITEM.WHITE_FRAME_REMOVAL))
                {
                    // The flag is only ever set to true here, never cleared, so one missing
                    // attribute among the eight leaves it raised even when the rest are found;
                    // later attributes are still copied.
                    scanFavortiteItem.BlankPageRemovable = settingValue;
                }
                else
                {
                    //存在しない場合は設定を置き換える
                    scanFavortiteItem.SetReplaceDefaultValue(true);
                }

                //ＯＣＲ
                if (GetCYMERELSettingAttribute(param, ref settingValue, TELRORIX.SCAN_FAVORITE_SETTING_ITEM.OCR_LANGUAGE))
                {
                    scanFavortiteItem.OCRLanguage = settingValue;
                }
                else
                {
                    //存在しない場合は設定を置き換える
                    scanFavortiteItem.SetReplaceDefaultValue(true);
                }

                //画質強調
                if (GetCYMERELSettingAttribute(param, ref settingValue, TELRORIX.SCAN_FAVORITE_SETTING_ITEM.IMAGE_ENHANCEMENT))
                {
                    scanFavortiteItem.ImageEnhancement = settingValue;
                }
                else
                {
                    //存在しない場合は設定を置き換える
                    scanFavortiteItem.SetReplaceDefaultValue(true);
                }

                //明度
                if (GetCYMERELSettingAttribute(param, ref settingValue, TELRORIX.SCAN_FAVORITE_SETTING_ITEM.BRIGHTNESS))
                {
                    scanFavortiteItem.Brightness = settingValue;
                }
                else
                {
                    //存在しない場合は設定を置き換える
                    scanFavortiteItem.SetReplaceDefaultValue(true);
                }

                //色設定
                if (GetCYMERELSettingAttribute(param, ref settingValue, TELRORIX.SCAN_FAVORITE_SETTING_ITEM.COLOR))
                {
                    scanFavortiteItem.ColorSetting = settingValue;
                }
                else
                {
                    //存在しない場合は設定を置き換える
                    scanFavortiteItem.SetReplaceDefaultValue(true);
                }

                //コントラスト
                if (GetCYMERELSettingAttribute(param, ref settingValue, TELRORIX.SCAN_FAVORITE_SETTING_ITEM.CONTRAST))
                {
                    scanFavortiteItem.Contrast = settingValue;
                }
                else
                {
                    //存在しない場合は設定を置き換える
                    scanFavortiteItem.SetReplaceDefaultValue(true);
                }

                //原稿サイズ
                if (GetCYMERELSettingAttribute(param, ref settingValue, TELRORIX.SCAN_FAVORITE_SETTING_ITEM.DOCUMENT_SIZE))
                {
                    scanFavortiteItem.DocumentSize = settingValue;
                }
                else
                {
                    //存在しない場合は設定を置き換える
                    scanFavortiteItem.SetReplaceDefaultValue(true);
                }

                //解像度
                if (GetCYMERELSettingAttribute(param, ref settingValue, TELRORIX.SCAN_FAVORITE_SETTING_ITEM.RESOLUTION))
                {
                    // These eight checks are independent, so their order only matters for which
                    // fields are already filled if a later step throws.
                    scanFavortiteItem.Resolution = settingValue;
                }
                else
                {
                    //存在しない場合は設定を置き換える
                    scanFavortiteItem.SetReplaceDefaultValue(true);
                }

                //保存形式
                SetFavoriteByCYMERELSettingGroupFileFormat(param, ref scanFavortiteItem);

                //入力元
                SetFavoriteByCYMERELSettingGroupInputSource(param, ref scanFavortiteItem);
            }
            catch (Exception ex)
            {
                // The item is passed by ref, so fields assigned before the failure stay set; the
                // caller sees no error beyond this log entry.
                TELRORIX.Common.LogCtrl.WritelogError(ex);
            }
        }
    }
}
