/*
 * Copies three scan favorite settings (image enhancement, blank page removal and OCR language)
 * from ScanFavortiteItemSynData onto a dynamic data object. Each method builds a dictionary for
 * its setting. If the target member is null it assigns the whole dictionary; otherwise it
 * overwrites only that member's Value. Exceptions are logged and swallowed.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using RENTAVEX.Common;
using TELRORIX;
using TELRORIX.Common;
using RENTAVEX.Model;

namespace RENTAVEX.Controller.MyAction
{
    public partial class CYMERELFavoriteSettingsUtils
    {
        void UpFavoriteByCYMERELSettingEnhancement(dynamic dataParam)
        {
            try
            {
                IDictionary<string, object> enhancement = CreateDictionaryBlankPageOrEnhancement(ScanFavortiteItemSynData.ImageEnhancement);

                // A null member takes the whole new dictionary, so every entry it holds arrives at
                // once.
                if ((dataParam.Enhancement as dynamic) == null)
                {
                    // Add
                    dataParam.Enhancement = enhancement;
                }
                else
                {
                    // Merge

                    object value;

                    // Only the value entry is merged. The existing member's other entries stay as
                    // they were, and if the new dictionary has no value entry the member is left
                    // untouched.
                    if (enhancement.TryGetValue(Constant.STR_VALUE, out value))
                    {
                        dataParam.Enhancement.Value = value;
                    }
                }
            }
            catch (Exception ex)
            {
                // Logged and not rethrown, so the caller sees no failure and dataParam keeps
                // whatever was set before the throw.
                LogCtrl.WritelogError(ex);
            }

        }

        void UpFavoriteByCYMERELSettingBlankPage(dynamic dataParam)
        {
            try
            {
                IDictionary<string, object> blankpage = CreateDictionaryBlankPageOrEnhancement(ScanFavortiteItemSynData.BlankPageRemovable);

                if ((dataParam.BlankPage as dynamic) == null)
                {
                    // Add
                    dataParam.BlankPage = blankpage;
                }
                else
                {
                    // Merge

                    object value;

                    // Same merge rule as enhancement: only Value changes on an existing blank page
                    // member.
                    if (blankpage.TryGetValue(Constant.STR_VALUE, out value))
                    {
                        dataParam.BlankPage.Value = value;
                    }
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        void UpFavoriteByCYMERELSettingOCRLanguage(dynamic dataParam)
        {
            try
            {
                // Unlike the other two settings, the OCR language dictionary comes from
                // CreateDictionaryValueAttribute rather than the blank page or enhancement
                // builder.
                IDictionary<string, object> ocrlanguage = CreateDictionaryValueAttribute(ScanFavortiteItemSynData.OCRLanguage);

                if ((dataParam.OCRLanguage as dynamic) == null)
                {
                    // Add
                    dataParam.OCRLanguage = ocrlanguage;
                }
                else
                {
                    // Merge

                    object value;

                    if (ocrlanguage.TryGetValue(Constant.STR_VALUE, out value))
                    {
                        dataParam.OCRLanguage.Value = value;
                    }
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }
    }
}
