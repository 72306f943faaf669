/*
 * Updates the input-source settings of a dynamic favorite object from a dictionary built from the
 * synced scan favorite item. With no input source, the dictionary replaces it as is; otherwise its
 * value is copied and its duplex is set, copied or removed depending on whether the source is ADF.
 */
using System;
using System.Collections.Generic;
using RENTAVEX.Common;
using TELRORIX;
using DLDPHIF;

namespace RENTAVEX.Controller.MyAction
{
    public partial class CYMERELFavoriteSettingsUtils
    {
        private void UpFavoriteByCYMERELSettingInputSource(dynamic dataParam)
        {
            try
            {
                IDictionary<string, object> map = CreateDictionaryGoupInputSource(this.ScanFavortiteItemSynData);
                if (dataParam.InputSource != null)
                {
                    object value;
                    if (map.TryGetValue(Constant.STR_VALUE, out value))
                    {
                        dataParam.InputSource.Value = value;
                    }
                    if (value.ToString().Equals("ADF"))
                    {
                        if (dataParam.InputSource.Duplex != null)
                        {
                            // An existing duplex takes its value from the scanner kind: "1" gives
                            // Dup_1_to_1, any other kind gives Dup_2_to_1.
                            if (this.ScanFavortiteItemSynData.KindOfScanner.Equals("1"))
                            {
                                dataParam.InputSource.Duplex.Value = "Dup_1_to_1";
                            }
                            else
                            {
                                dataParam.InputSource.Duplex.Value = "Dup_2_to_1";
                            }
                        }
                        else
                        {
                            // TryGetValue reuses value, so it now holds the map's duplex entry,
                            // which is assigned directly.
                            if (value.ToString().Equals("ADF") && map.TryGetValue(Constant.STR_DUPLEX, out value))
                            {
                                dataParam.InputSource.Duplex = value;
                            }
                        }
                    }

                    else
                    {
                        if (dataParam.InputSource.Duplex != null)
                        {
                            // A non-ADF source keeps no duplex, so an existing one is removed.
                            dataParam.InputSource.RemoveItems(Constant.STR_INPUT_SOURCE, Constant.STR_DUPLEX);
                        }
                    }
                }
                else
                {
                    dataParam.InputSource = map;
                }
            }
            catch (Exception ex)
            {
                // Errors are only logged, which can leave dataParam partly updated.
                TELRORIX.Common.LogCtrl.WritelogError(ex);
            }
        }
    }
}
