/*
 * Removes, adds or updates one named scan favorite (ScanFavortiteItemSynData) in the profile data
 * from GetDataFavoriteSettings, then pushes the change through UpdateUserProfile and reports a
 * USER_PROFILES_STATE. Both methods skip all profile work when IsBusy is already set on entry and
 * return SYNC_BUSY. Both use the same handshake: raise EventSynDHUserProfile with
 * UPDATING_FAVORITE and null, then poll IsBusy every 500 ms until it clears. InsertOrUpdateProfile
 * does this before reading the profile, while DeleteProfile does it afterwards in its finally
 * block.
 */
using RENTAVEX.Common;
using DLDPHIF;
using TELRORIX;
using TELRORIX.Common;
using System;
using System.Linq;
using System.Threading;
using System.Web.Script.Serialization;
namespace RENTAVEX.Controller.MyAction
{
    /// <summary>
    /// CYMERELFavoriteSettingsUtils class
    /// </summary>
    public partial class CYMERELFavoriteSettingsUtils
    {
        /// <summary>
        /// DeleteProfile method
        /// </summary>
        /// <returns></returns>
        private USER_PROFILES_STATE DeleteProfile()
        {
            // This value is returned unchanged when IsBusy is set on entry, because only the
            // branches inside the check assign a state.
            USER_PROFILES_STATE state = USER_PROFILES_STATE.SYNC_BUSY;
            // This flag becomes true as soon as any node matches. It decides whether the profile
            // has to be uploaded at all.
            bool sucess = false;
            try
            {
                if (!IsBusy)
                {
                    // When there is no profile data there is nothing to delete, so the method
                    // reports SYNC_SUCESS at the else branch below.
                    ProfileData profileData = GetDataFavoriteSettings();
                    if (profileData != null)
                    {
                        dynamic dynamicObject = profileData.GetDHDataObject();
                        // Every root key is searched, so a setting with the same name under
                        // several roots is removed from each of them. A root that gives null is
                        // skipped.
                        foreach (string rootKey in SCAN_ROOTKEY_LIST)
                        {
                            dynamic subNodeCYMEREL = dynamicObject[rootKey];
                            if (subNodeCYMEREL != null)
                            {
                                foreach (var ScanSettingNode in subNodeCYMEREL)
                                {
                                    dynamic settingName = ScanSettingNode.name;
                                    // The name must match exactly, using ordinal, case-sensitive
                                    // Equals. An empty name never matches.
                                    if (!string.IsNullOrEmpty(settingName.ToString()) && settingName.ToString().Equals(ScanFavortiteItemSynData.ScanSettingName))
                                    {
                                        dynamicObject.RemoveItems(rootKey, ScanSettingNode.ToDictionary());
                                        sucess = true;
                                    }
                                }
                            }
                        }
                        // The profile is uploaded only when something was removed. If nothing
                        // matched, the result is SYNC_SUCESS without calling UpdateUserProfile.
                        if (sucess)
                        {
                            // The device name is stamped on the profile data before the upload, in
                            // the same way as the update path in InsertOrUpdateProfile.
                            profileData.DHDeviceName = Constant.CYMEREL_FAVORITE_DH_DEVICE_NAME;
                            if (!UpdateUserProfile())
                            {
                                state = USER_PROFILES_STATE.SYNC_DELETE_ERROR;
                            }
                            else
                            {
                                state = USER_PROFILES_STATE.SYNC_SUCESS;
                            }
                        }
                        else
                        {
                            state = USER_PROFILES_STATE.SYNC_SUCESS;
                        }
                    }
                    else 
                    {
                        state = USER_PROFILES_STATE.SYNC_SUCESS;
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception is logged and turned into SYNC_DELETE_ERROR. The finally block
                // still runs afterwards.
                state = USER_PROFILES_STATE.SYNC_DELETE_ERROR;
                LogCtrl.WritelogError(e);
            }
            finally
            {
                // This runs on every path, including the busy, failure and exception paths. The
                // null payload is sent first, and then the method blocks until IsBusy clears.
                if (EventSynDHUserProfile != null)
                {
                    EventSynDHUserProfile(SYN_DHUSER_PROFILE.UPDATING_FAVORITE, null);
                }
                while (IsBusy)
                {
                    Thread.Sleep(500);
                }
            }
            return state;
        }   

        /// <summary>
        /// InsertOrUpdateProfile method
        /// </summary>
        /// <returns></returns>
        private USER_PROFILES_STATE InsertOrUpdateProfile()
        {
            // As in DeleteProfile, SYNC_BUSY is kept only when IsBusy is set on entry.
            USER_PROFILES_STATE state = USER_PROFILES_STATE.SYNC_BUSY;
            try
            {
                if (!IsBusy)
                {
                    LogCtrl.WritelogInfo("CYMERELFavoriteSettingsUtils/InsertOrUpdateProfile: start");
                    // The null notification and the wait happen before GetDataFavoriteSettings.
                    // This means the profile is read only after the busy flag has cleared.
                    if (EventSynDHUserProfile != null)
                    {
                        EventSynDHUserProfile(SYN_DHUSER_PROFILE.UPDATING_FAVORITE, null);
                    }
                    LogCtrl.WritelogInfo("CYMERELFavoriteSettingsUtils/InsertOrUpdateProfile: wait sybc data UI");
                    while (IsBusy)
                    {
                        Thread.Sleep(500);
                    }
                    ProfileData profileData = GetDataFavoriteSettings();
                    // There are three outcomes. With no profile, AddFirstFavorite is called. If
                    // the name is not under any root, AddNewFavorite is called unless the limit is
                    // reached. If the name is found, it is updated in place under the root where
                    // it was found.
                    if (profileData == null)
                    {
                        LogCtrl.WritelogInfo("CYMERELFavoriteSettingsUtils/InsertOrUpdateProfile: Crate new Favorite");
                        if (!AddFirstFavorite())
                        {
                            state = USER_PROFILES_STATE.SYNC_ERROR;
                        }
                        else 
                        {
                            state = USER_PROFILES_STATE.SYNC_SUCESS;
                            if (EventSynDHUserProfile != null)
                            {
                                // On success the event carries ScanFavortiteItemSynData instead of
                                // null. The same happens in the other two success branches.
                                EventSynDHUserProfile(SYN_DHUSER_PROFILE.UPDATING_FAVORITE, ScanFavortiteItemSynData);
                            }
                        }
                    }
                    else
                    {
                        string favoriteRootKey = string.Empty;
                        LogCtrl.WritelogInfo("CYMERELFavoriteSettingsUtils/InsertOrUpdateProfile: Update Favorite");
                        // On a match, favoriteRootKey receives the root that holds the name, and
                        // UpdateFavorite edits the favorite under that root.
                        if (!CheckIsExistFavoriteInTotalRootCYMEREL(profileData, out favoriteRootKey))
                        {
                            LogCtrl.WritelogInfo("CYMERELFavoriteSettingsUtils/InsertOrUpdateProfile: favorite name =" + ScanFavortiteItemSynData.ScanSettingName + " do not exist root key");
                            // The capacity check applies only when a new name is being added. At
                            // the limit the method returns SYNC_MAXDATA without writing anything,
                            // while updating an existing name skips this check.
                            if (!ListScanFavorite.Instance.IsMaxSettings(true))
                            {
                                LogCtrl.WritelogInfo("CYMERELFavoriteSettingsUtils/InsertOrUpdateProfile: Update Favorite Call AddNewFavorite");
                                if (!AddNewFavorite(profileData))
                                {
                                    state = USER_PROFILES_STATE.SYNC_ERROR;
                                }
                                else
                                {
                                    state = USER_PROFILES_STATE.SYNC_SUCESS;
                                    if (EventSynDHUserProfile != null)
                                    {
                                        EventSynDHUserProfile(SYN_DHUSER_PROFILE.UPDATING_FAVORITE, ScanFavortiteItemSynData);
                                    }
                                }
                            }
                            else
                            {
                                state = USER_PROFILES_STATE.SYNC_MAXDATA;
                            }
                        }
                        else
                        {
                            LogCtrl.WritelogInfo("CYMERELFavoriteSettingsUtils/InsertOrUpdateProfile: Call UpdateFavorite when favorite name =" + ScanFavortiteItemSynData.ScanSettingName + " exist root key =" + favoriteRootKey);
                            // The resulting state depends only on UpdateUserProfile below, not on
                            // this call.
                            UpdateFavorite(profileData, favoriteRootKey);
                            profileData.DHDeviceName = Constant.CYMEREL_FAVORITE_DH_DEVICE_NAME;
                            if (!UpdateUserProfile())
                            {
                                state = USER_PROFILES_STATE.SYNC_ERROR;
                            }
                            else
                            {
                                state = USER_PROFILES_STATE.SYNC_SUCESS;
                                if (EventSynDHUserProfile != null)
                                {
                                    EventSynDHUserProfile(SYN_DHUSER_PROFILE.UPDATING_FAVORITE, ScanFavortiteItemSynData);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Exceptions here become SYNC_ERROR rather than SYNC_DELETE_ERROR. There is no
                // finally block, so no event is raised after a failure.
                state = USER_PROFILES_STATE.SYNC_ERROR;
                LogCtrl.WritelogError(e);
            }
            return state;
        }
    }
}
