/*
 * Keeps one lazily created shared instance that holds the scan favorite being synced and a user
 * profile, and works out which profile root a favorite belongs under. GetRootKeyAddFavorite picks
 * a root from the item's file type, its OCR file type, and whether it goes only to email.
 * CheckIsExistFavoriteInTotalRootCYMEREL looks through the scan, OCR scan, email-me and vCard
 * roots in that order and reports the first one that holds the favorite. Both methods catch and
 * log exceptions instead of throwing, and then return an empty key or false.
 */
using System;
using System.Timers;
using System.Windows;
using RENTAVEX.Common;
using RENTAVEX.Entity;
using RENTAVEX.Model.MyObject;
using TELRORIX;
using TELRORIX.Common;

namespace RENTAVEX.Controller.MyAction
{
    public partial class CYMERELFavoriteSettingsUtils
    {
        public ScanFavortiteItem ScanFavortiteItemSynData;

        private static CYMERELFavoriteSettingsUtils m_instance;

        public event EventSynDHUserProfileComplete EventSynDHUserProfile;

        public UserProfile DHUserProfile = new UserProfile();

        public bool IsBusy { get; set; }


        #region Contructor

        public CYMERELFavoriteSettingsUtils()
        {
            IsBusy = false;
            DHUserProfile = new UserProfile();
        }

        public static CYMERELFavoriteSettingsUtils Instance
        {
            get
            {
                // The instance is created on first access and the same object is returned
                // afterwards.
                return m_instance ?? (m_instance = new CYMERELFavoriteSettingsUtils());
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Reads ScanFavortiteItemSynData, so that field must be set first; if it is null, the
        /// exception is logged and an empty key is returned.
        /// </summary>
        private string GetRootKeyAddFavorite()
        {
            LogCtrl.WritelogInfo("CYMERELFavoriteSettingsUtils/GetRootKeyAddFavorite: Start");
            var rootKey = string.Empty;
            try
            {
                if (!string.IsNullOrEmpty(ScanFavortiteItemSynData.FileType))
                {
                    // A scan-to-email favorite with at most one save service goes under email-me;
                    // with two services it goes under the scan root.
                    if (ScanFavortiteItemSynData.IsScanToEmail()  && ScanFavortiteItemSynData.ServiceSaveFile.Count <= 1)
                    {
                        rootKey = Constant.CYMEREL_FAVORITE_SETTINGS_ROOT_EMAIL_ME;
                    }
                    else
                    {
                        rootKey = Constant.CYMEREL_FAVORITE_SETTINGS_ROOT_SCAN;
                    }
                }
                else
                {
                    // When FileType and FileTypeOCR are both empty, no branch sets rootKey, so it
                    // stays empty.
                    if (!string.IsNullOrEmpty(ScanFavortiteItemSynData.FileTypeOCR))
                    {
                        // A vCard OCR type takes priority over the email check below.
                        if (ScanFavortiteItemSynData.FileTypeOCR.Equals(Constant.VCARD_MEDIA_TYPE))
                        {
                            rootKey = Constant.CYMEREL_FAVORITE_SETTINGS_ROOT_VCARD;
                            
                        }else
                        {
                            if (ScanFavortiteItemSynData.IsScanToEmail() && ScanFavortiteItemSynData.ServiceSaveFile.Count <= 1)
                            {
                                rootKey = Constant.CYMEREL_FAVORITE_SETTINGS_ROOT_EMAIL_ME;
                            }
                            else
                            {
                                rootKey = Constant.CYMEREL_FAVORITE_SETTINGS_ROOT_OCR_SCAN;
                            }
                        }
                        
                    }
                }
                if (string.IsNullOrEmpty(rootKey))
                {
                    // Thrown only so that the empty-key case gets logged by the catch below; the
                    // caller still receives an empty string.
                    throw new ArgumentOutOfRangeException();
                }

            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);

            }
            LogCtrl.WritelogInfo("CYMERELFavoriteSettingsUtils/GetRootKeyAddFavorite: Root key= " + rootKey);
            return rootKey;
        }

        /// <summary>
        /// rootExist is set to each root just before it is checked, so on a match it already names
        /// the root that held the favorite.
        /// </summary>
        private bool CheckIsExistFavoriteInTotalRootCYMEREL(ProfileData profileData, out string rootExist)
        {
            try
            {
                LogCtrl.WritelogInfo("CYMERELFavoriteSettingsUtils/CheckIsExistFavoriteInTotalRootCYMEREL: Start");
                rootExist = Constant.CYMEREL_FAVORITE_SETTINGS_ROOT_SCAN;
                if (CheckIsExistFavoriteInItemRootCYMEREL(profileData.GetDHDataObject()[Constant.CYMEREL_FAVORITE_SETTINGS_ROOT_SCAN]))
                {
                    return true;
                }
                else
                {
                    rootExist = Constant.CYMEREL_FAVORITE_SETTINGS_ROOT_OCR_SCAN;
                    if (CheckIsExistFavoriteInItemRootCYMEREL(profileData.GetDHDataObject()[Constant.CYMEREL_FAVORITE_SETTINGS_ROOT_OCR_SCAN]))
                    {
                        return true;
                    }
                    else
                    {
                        rootExist = Constant.CYMEREL_FAVORITE_SETTINGS_ROOT_EMAIL_ME;
                        if (CheckIsExistFavoriteInItemRootCYMEREL(profileData.GetDHDataObject()[Constant.CYMEREL_FAVORITE_SETTINGS_ROOT_EMAIL_ME]))
                        {
                            return true;
                        }
                        else
                        {
                            rootExist = Constant.CYMEREL_FAVORITE_SETTINGS_ROOT_VCARD;
                            if (CheckIsExistFavoriteInItemRootCYMEREL(profileData.GetDHDataObject()[Constant.CYMEREL_FAVORITE_SETTINGS_ROOT_VCARD]))
                            {
                                return true;
                            }
                        }
                    }

                }

            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);

            }
            // Reached when no root matches or when a lookup throws; rootExist is cleared so the
            // caller never sees the last root that was checked.
            rootExist = string.Empty;
            return false;
        }
        #endregion

    }
}
