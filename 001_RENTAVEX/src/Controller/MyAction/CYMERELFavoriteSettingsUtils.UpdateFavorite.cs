/*
 * Looks up the favorite entries stored under rootExist in the profile's data object and finds
 * those whose name equals the synced scan setting name. Each match gets its save-to and parameter
 * settings updated. If the current favorite root differs from rootExist, the match is moved there.
 */
using System;
using System.Linq;
using System.Windows;
using RENTAVEX.Common;
using DLDPHIF;

namespace RENTAVEX.Controller.MyAction
{
    public partial class CYMERELFavoriteSettingsUtils
    {
        private void UpdateFavorite(ProfileData profileData, string rootExist)
        {
            TELRORIX.Common.LogCtrl.WritelogInfo("CYMERELFavoriteSettingsUtils/UpdateFavorite: Start ");
            dynamic dhd = profileData.GetDHDataObject();

            dynamic extraData = dhd[rootExist];
            foreach (dynamic CYMERELGroupSaveTo in extraData)
            {
                dynamic ScanSettingName = CYMERELGroupSaveTo.name;

                // An empty or missing name never matches, even when the synced name is also empty.
                if (!string.IsNullOrEmpty(ScanSettingName.ToString()) &&
                    ScanSettingName.ToString().Equals(ScanFavortiteItemSynData.ScanSettingName))
                {
                    string root = GetRootKeyAddFavorite();
                    TELRORIX.Common.LogCtrl.WritelogInfo("CYMERELFavoriteSettingsUtils/UpdateFavorite: Update new root = " + root);
                    UpFavoriteByCYMERELSettingGroupSaveTo(CYMERELGroupSaveTo, root);
                    UpFavoriteByCYMERELSettingGroupParam(CYMERELGroupSaveTo);

                    // If the root is unchanged, the entry is only updated in place. Otherwise the
                    // updated entry is inserted under the new root before it is removed from
                    // rootExist.
                    if (!GetRootKeyAddFavorite().Equals(rootExist))
                    {
                        dhd.InsertItems(root, CYMERELGroupSaveTo.ToDictionary());
                        TELRORIX.Common.LogCtrl.WritelogInfo("CYMERELFavoriteSettingsUtils/UpdateFavorite: Remove item in root = " + rootExist);
                        dhd.RemoveItems(rootExist, CYMERELGroupSaveTo.ToDictionary());
                    }
                }
            }
        }
    }
}
