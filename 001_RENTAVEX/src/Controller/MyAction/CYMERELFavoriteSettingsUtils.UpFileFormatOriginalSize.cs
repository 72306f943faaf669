/*
 * Copies the synced scan favorite's file format, PDF password and document size into a dynamic
 * settings object, using dictionaries built by the class's other helpers. A section that is absent
 * gets the whole dictionary; an existing one only has its Value overwritten. Failures are logged
 * rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Timers;
using RENTAVEX.Common;
using DLDPHIF;
using System.Windows.Media.Animation;
using TELRORIX.Common;
using System.Resources;
using TELRORIX;

namespace RENTAVEX.Controller.MyAction
{
    public partial class CYMERELFavoriteSettingsUtils
    {

        private void UpFavoriteByCYMERELSettingFileFormat(dynamic dataParam)
        {
            try
            {
                IDictionary<string, object> dict = CreateDictionaryGoupFileFormat(ScanFavortiteItemSynData);
                if (dataParam.FileFormat == null)
                    dataParam.FileFormat = dict;
                else
                {
                    object value;
                    // An existing FileFormat keeps its other members; only the Value entry of the
                    // freshly built dictionary is copied across.
                    if (dict.TryGetValue(Constant.STR_VALUE, out value))
                        dataParam.FileFormat.Value = value;
                    // A password node is created only for a non-empty synced password, but an
                    // existing node is overwritten even with null or empty.
                    if (dataParam.FileFormat.PDFPassword == null)
                    {
                        if (!String.IsNullOrEmpty(ScanFavortiteItemSynData.PDFPassword))
                            dataParam.FileFormat.PDFPassword = CreateDictionaryValueAttribute(ScanFavortiteItemSynData.PDFPassword);
                    }
                    else
                    {
                        dataParam.FileFormat.PDFPassword.Value = ScanFavortiteItemSynData.PDFPassword;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, including runtime binding errors on the dynamic object, is logged
                // and swallowed, which can leave dataParam partly updated.
                LogCtrl.WritelogError(ex);
            }
        }

		private void UpFavoriteByCYMERELSettingOriginalSize(dynamic dataParam)
		{
			try
			{
                IDictionary<string, object> dict = CreateDictionaryOriginalSize(ScanFavortiteItemSynData.DocumentSize);
                    // Same merge rule as file format, without a password step.
                    if (dataParam.OriginalSize == null)
                        dataParam.OriginalSize = dict;
                    else
                    {
                        object value;
                        if (dict.TryGetValue(Constant.STR_VALUE, out value))
                            dataParam.OriginalSize.Value = value;
                    }
			}
			catch (Exception ex)
			{
				LogCtrl.WritelogError(ex);
			}
		}

    }

}
