/*
 * Syncs one favorite item's save-to destination with the matching entry in
 * ScanFavortiteItemSynData.ServiceSaveFile, either updating the item from that entry or removing
 * the item from the favorite data when no entry matches. Each matched entry is flagged with
 * SetIsSyn(true), even when an update step throws.
 */
using RENTAVEX.Entity;
using TELRORIX;
using TELRORIX.Common;
using System;
using System.Linq;

namespace RENTAVEX.Controller.MyAction 
{
    public partial class CYMERELFavoriteSettingsUtils
    {
        #region UpFavoriteByCYMERELSettingToItem

        /// <summary>
        /// Items without a Location are left untouched. Any exception is logged rather than
        /// rethrown.
        /// </summary>
        private void UpFavoriteByCYMERELSettingSaveToItem(dynamic item, dynamic cymerelData)
        {
            ItemService savefile = null;
            try
            {
                if (item.Location != null)
                {
                    string service_id = string.Empty;
                    // A PCorNetwork item always looks up the entry whose ServiceId is "0". Any
                    // other location matches on the item's own cymerel.serviceId.
                    if (item.Location.Value.ToString().Equals("PCorNetwork"))
                    {
                        savefile = ScanFavortiteItemSynData.ServiceSaveFile.Where(o => o.ServiceId.Equals("0")).FirstOrDefault();
                    }
                    else
                    {
                        savefile = ScanFavortiteItemSynData.ServiceSaveFile.Where(o => (bool)o.ServiceId.Equals(item.cymerel.serviceId)).FirstOrDefault();
                        service_id = item.cymerel.serviceId;
                    }
                    // No matching entry means the destination no longer exists, so the item is
                    // dropped from cymerelData under the STR_SAVE_TO key and nothing is marked
                    // synced.
                    if (savefile == null)
                    {
                        cymerelData.RemoveItems(TELRORIX.Constant.STR_SAVE_TO, item.ToDictionary());
                    }
                    else
                    {
                        if (savefile.ServiceId.Equals("0"))
                        {// network
                            item.PCorNetwork.filePath = savefile.PathName;
                        }
                        else
                        {
                            string cloud_name = string.Empty;
                            string serviceId = string.Empty;
                            // Derives two values from the entry's PathId, PathName and Name, which
                            // then fill containerId and containerPath.
                            ConvertContainerInfoToCymerel(out cloud_name, out serviceId, savefile.PathId, savefile.PathName, savefile.Name);
                            item.cymerel.cloudName = savefile.Name;
                            item.cymerel.serviceId = savefile.ServiceId;
                            item.cymerel.containerPath = serviceId;
                            item.cymerel.containerId = cloud_name;
                        }
                        // Kept in its own try so a failure copying Subject is logged without
                        // skipping SetIsSyn below.
                        try
                        {
                            item.subject = savefile.Subject;
                        }
                        catch (Exception e1)
                        {
                            LogCtrl.WritelogError(e1);
                        }
                        savefile.SetIsSyn(true);
                    }
                }
            }
            catch (Exception e)
            {
                // An entry found before the failure is still marked synced.
                if (savefile != null) 
                {
                    savefile.SetIsSyn(true);
                }
                LogCtrl.WritelogError(e);
            }
        }
        #endregion
    }
}
