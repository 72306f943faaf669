/*
 * Fetches the user profile that holds favorite settings through DocHubManagerCtrl and keeps it in
 * DHUserProfile, then reads or syncs it. InitUserProfile and SynUserProfile both fetch the profile
 * into DHUserProfile. SynUserProfile does so only when IsBusy is false, and afterwards calls
 * InsertOrUpdateProfile or DeleteProfile. GetDataFavoriteSettings reads from that cached profile,
 * so one of those two methods must run first for current data. It also renames the chosen entry's
 * items so their names are unique before returning it. Errors are logged and turned into false,
 * null or an error state instead of being thrown.
 */
using RENTAVEX.Common;
using RENTAVEX.Controller.DocHubManager;
using RENTAVEX.Model.MyObject;
using TELRORIX;
using TELRORIX.Common;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RENTAVEX.Controller.MyAction
{
    public partial class CYMERELFavoriteSettingsUtils
    {
        /// <summary>
        /// Returns true as soon as any item's name equals ScanFavortiteItemSynData.ScanSettingName.
        /// A null rootData, no match, or an exception while reading the items (logged) all give
        /// false.
        /// </summary>
        private bool CheckIsExistFavoriteInItemRootCYMEREL (dynamic rootData)
        {
            try
            {
                LogCtrl.WritelogInfo("CYMERELFavoriteSettingsUtils/CheckIsExistFavoriteInItemRootCYMEREL: Start check");
                if (rootData != null)
                {
                    foreach (var itemData in rootData)
                    {
                        // itemData is dynamic, so the name member is resolved at runtime for each
                        // item.
                        var nameSettings = itemData.name;
                        if (!string.IsNullOrEmpty(nameSettings.ToString()) &&
                            nameSettings.ToString().Equals(ScanFavortiteItemSynData.ScanSettingName))
                        {
                            return true;
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }

            return false;
        }

        /// <summary>
        /// Returns the first DHProfileData entry whose DHDeviceName starts with the favorite
        /// prefix. Returns null when no entry matches or when an exception is thrown, which is
        /// logged.
        /// </summary>
        public ProfileData GetDataFavoriteSettings()
        {
            try
            {
                LogCtrl.WritelogInfo("CYMERELFavoriteSettingsUtils/GetDataFavoriteSettings: Start");
                foreach (var profileData in DHUserProfile.DHProfileData)
                {
                    if (profileData.DHDeviceName.StartsWith(Constant.CYMEREL_FAVORITE_DH_DEVICE_NAME_PREFIX))
                    {
                        LogCtrl.WritelogInfo("CYMERELFavoriteSettingsUtils/GetDataFavoriteSettings: Get settings by DHDeviceName=" + profileData.DHDeviceName);

                        // The renaming is done in place on the returned object, so the caller sees
                        // the unique names.
                        UpdateProfileNamesToUniqueness(profileData);

                        return profileData;
                    }
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }

            LogCtrl.WritelogInfo("CYMERELFavoriteSettingsUtils/GetDataFavoriteSettings: Get settings null");
            return null;
        }

        /// <summary>
        /// For each key in SCAN_ROOTKEY_LIST, gives every item a name not already taken by an
        /// earlier item and writes it back to itemData.name.
        /// </summary>
        private void UpdateProfileNamesToUniqueness(ProfileData profileData)
        {
            if (profileData == null)
            {
                return;
            }
            
            // Accepted names are gathered across all root keys, so uniqueness spans every list,
            // not only the list being walked.
            List<string> names = new List<string>();
            var settingsData = profileData.GetDHDataObject();
            foreach (var rootKey in SCAN_ROOTKEY_LIST)
            {
                var rootData = settingsData[rootKey];
                if (rootData != null)
                {
                    foreach (var itemData in rootData)
                    {
                        var name = itemData.name as string;
                        var nameUnique = name;
                        var i = 1;
                        try
                        {
                            // Appends "-1", "-2" and so on until the name is unused. For example,
                            // if "Scan" is taken it becomes "Scan-1", and if that is taken too,
                            // "Scan-2". The search stops once i reaches 5000.
                            while ((names.Contains(nameUnique)) && i < 5000)
                            {
                                var iString = "-" + i;
                                nameUnique = name + iString;
                                // Keeps the result within FAVORITE_NAME_MAX_CHARACTERS by trimming
                                // the base name to make room for the suffix. For example, with a
                                // maximum of 10, "ABCDEFGHIJ" plus "-1" becomes "ABCDEFGH-1".
                                if (nameUnique.Length > Constant.FAVORITE_NAME_MAX_CHARACTERS)
                                {
                                    var nameSplit = name.Substring(0, Constant.FAVORITE_NAME_MAX_CHARACTERS - iString.Length);
                                    nameUnique = nameSplit + iString;
                                }
                                i++;
                            }

                            // If all 5000 tries were used without finding a free name, the item
                            // keeps its original name and nothing is added to names.
                            if (!names.Contains(nameUnique))
                            {
                                names.Add(nameUnique);
                                itemData.name = nameUnique;
                            }
                        }
                        catch (Exception ex2)
                        {
                            // A failure on one item is logged, and the loop continues with the
                            // next item.
                            LogCtrl.WritelogInfo(string.Format("fail to create unique name: {0}", name));
                            LogCtrl.WritelogError(ex2);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Fills userProfile through DocHubManagerCtrl and returns its error code, where
        /// CYMEREL_SUCCESS means success.
        /// </summary>
        private CYMEREL_FAVORITE_ERROR GetUserProfile(ref UserProfile userProfile)
        {
            return DocHubManagerCtrl.GetUserProfile<UserProfile>(ref userProfile);
        }

        /// <summary>
        /// Loads the profile without checking IsBusy. Every path, including the catch, replaces the
        /// initial SYNC_BUSY, so the result is only SYNC_SUCESS or SYNC_ERROR.
        /// </summary>
        public USER_PROFILES_STATE InitUserProfile()
        {
            var ret = USER_PROFILES_STATE.SYNC_BUSY;
            try
            {
                LogCtrl.WritelogInfo("CYMERELFavoriteSettingsUtils/InitUserProfile: Get user profile");
                UserProfile userProfile = new UserProfile();
                var errorCode = GetUserProfile(ref userProfile);

                if (errorCode == CYMEREL_FAVORITE_ERROR.CYMEREL_SUCCESS)
                {
                    ret = USER_PROFILES_STATE.SYNC_SUCESS;
                }
                else
                {
                    ret = USER_PROFILES_STATE.SYNC_ERROR;
                }

                // Assigned even when the fetch failed, so DHUserProfile then holds whatever
                // userProfile contains after the call.
                DHUserProfile = userProfile;

            }
            catch (System.Exception ex)
            {
                ret = USER_PROFILES_STATE.SYNC_ERROR;
                LogCtrl.WritelogError(ex);
            }
            return ret;
        }

        /// <summary>
        /// To sync user profile
        /// </summary>
        /// <param name="isDelete">true to delete the profile, false to insert or update it</param>
        public USER_PROFILES_STATE SynUserProfile(bool isDelete)
        {
            // Stays SYNC_BUSY only when IsBusy is true, in which case nothing is fetched.
            var ret = USER_PROFILES_STATE.SYNC_BUSY;

            try
            {
                LogCtrl.WritelogInfo("CYMERELFavoriteSettingsUtils/SynUserProfile: IsBusy=" + IsBusy);

                if (!IsBusy)
                {
                    // Get User profile
                    UserProfile userProfile = new UserProfile();
                    LogCtrl.WritelogInfo("CYMERELFavoriteSettingsUtils/SynUserProfile: Call get userProfile");
                    var error = GetUserProfile(ref userProfile);
                    if (error == CYMEREL_FAVORITE_ERROR.CYMEREL_SUCCESS)
                    {
                        // The cache is replaced only after a successful fetch, before
                        // InsertOrUpdateProfile or DeleteProfile runs. A failed fetch leaves the
                        // previous DHUserProfile in place.
                        DHUserProfile = userProfile;
                        LogCtrl.WritelogInfo("CYMERELFavoriteSettingsUtils/SynUserProfile: get userProfile success");

                        if (!isDelete)
                        {
                            ret = InsertOrUpdateProfile();
                        }
                        else
                        {
                            ret = DeleteProfile();
                        }

                    }
                    else
                    {
                        LogCtrl.WritelogInfo("CYMERELFavoriteSettingsUtils/SynUserProfile: get userProfile fail");
                        // A fetch failure maps to SYNC_DELETE_ERROR for a delete and to SYNC_ERROR
                        // otherwise.
                        if (isDelete)
                        {
                            ret = USER_PROFILES_STATE.SYNC_DELETE_ERROR;
                        }
                        else
                        {
                            ret = USER_PROFILES_STATE.SYNC_ERROR;
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Any exception reports SYNC_ERROR, even on the delete path.
                ret = USER_PROFILES_STATE.SYNC_ERROR;
                LogCtrl.WritelogError(ex);
            }

            return ret;
        }

    }

}
