/*
 * Copies the contrast, brightness and resolution strings of ScanFavortiteItemSynData into a
 * dynamic scan-settings object. Each method parses its string and wraps the number with
 * CreateDictionaryValueAttribute. If the target member is null, the method installs that
 * dictionary as the member; otherwise it copies only the dictionary's value entry into the member.
 * Exceptions are logged, not rethrown.
 */
namespace RENTAVEX.Controller.MyAction
{
    using System;
    using System.Collections.Generic;
    using RENTAVEX.Common;
    using TELRORIX;
    using TELRORIX.Common;

    /// <summary>
    /// 用于初始化【扫描】类型的数据
    /// </summary>
    public partial class CYMERELFavoriteSettingsUtils
    {
        /// <summary>
        /// 调整对比度
        /// </summary>
        /// <param name="dataParam"></param>
        private void UpFavoriteByCYMERELSettingContrast(dynamic dataParam)
        {
            try
            {
                int val = Constant.DEFAULT_SCAN_PROPER_CONTRAST;
                int.TryParse(ScanFavortiteItemSynData.Contrast, out val);
                IDictionary<string, object> valDict = CreateDictionaryValueAttribute(val);

                // A null member receives the whole dictionary; an existing member keeps its other
                // contents and has only Value replaced.
                if (dataParam.Contrast == null)
                {
                    dataParam.Contrast = valDict;
                }
                else
                {
                    // When the dictionary has no entry under Constant.STR_VALUE, the existing
                    // Contrast is left as it is.
                    object v;
                    if (valDict.TryGetValue(Constant.STR_VALUE, out v))
                    {
                        dataParam.Contrast.Value = v;
                    }
                }
            }
            catch (Exception ex)
            {
                // dataParam is dynamic, so a missing member fails only at run time; that binder
                // exception is caught and logged here.
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// 调整密度
        /// </summary>
        /// <param name="dataParam"></param>
        private void UpFavoriteByCYMERELSettingDensity(dynamic dataParam)
        {
            try
            {
                int val = Constant.DEFAULT_SCAN_PROPER_BRIGHTNESS;
                int.TryParse(ScanFavortiteItemSynData.Brightness, out val);
                // Density is stored as the negated brightness, so a Brightness of "3" yields -3
                // and "-2" yields 2.
                IDictionary<string, object> valDict = CreateDictionaryValueAttribute(val * -1);

                if (dataParam.Density == null)
                {
                    dataParam.Density = valDict;
                }
                else
                {
                    object v;
                    if (valDict.TryGetValue(Constant.STR_VALUE, out v))
                    {
                        dataParam.Density.Value = v;
                    }
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// 调整分辨率
        /// </summary>
        /// <param name="dataParam"></param>
        private void UpFavoriteByCYMERELSettingResolution(dynamic dataParam)
        {
            try
            {
                uint val = 0;
                // An empty, negative or non-numeric string fails uint parsing, and the resolution
                // then falls back to Constant.Dpi_300.
                if (!uint.TryParse(ScanFavortiteItemSynData.Resolution, out val))
                {
                    val = uint.Parse(Constant.Dpi_300);
                }

                IDictionary<string, object> valDict = CreateDictionaryValueAttribute(val);

                // This follows the same merge rule as contrast: a null member gets the whole
                // dictionary, and an existing one gets only its Value.
                if (dataParam.Resolution == null)
                {
                    dataParam.Resolution = valDict;
                }
                else
                {
                    object v;
                    if (valDict.TryGetValue(Constant.STR_VALUE, out v))
                    {
                        dataParam.Resolution.Value = v;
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
