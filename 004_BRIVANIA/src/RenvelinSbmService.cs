/*
 * Exposes the scanning service's account and option queries to callers as a thin front over shared
 * static state in SBMData and the DocHubManagerCtrl cloud client. The constructor loads app config
 * and user settings, prunes old logs and prepares localization before any call is made. Login
 * reads stored credentials, picks which set to use from the caller's origin, and records the
 * outcome in SBMData.IsLogined. That flag then gates the file format, save location and OCR
 * language queries. Network work runs on background tasks that check the cancellation token
 * between steps, while the dialog methods run on the calling thread.
 */
using System;
using BRIVANIA.Controller.DocHubManager;
using BRIVANIA.Interface;
using System.Collections.Generic;
using BRIVANIA.Common;
using Microsoft.Win32;
using BRIVANIA.Entity;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using BRIVANIA.View;
using System.Windows.Forms;

namespace BRIVANIA
{
    /// <summary>
    /// RenvelinSbmServiceHelper.
    /// </summary>
    public class RenvelinSbmService : IRenvelinSbmService
    {
        /// <summary>
        /// config setting of SBM.
        /// </summary>
        private UserSettings m_UserSetting;

        /// <summary>
        /// setting of SBM.
        /// </summary>
        private InitSetting m_initSetting = new InitSetting();

        /// <summary>
        /// Initializes a new instance of the <see cref="RenvelinSbmService" /> class.
        /// </summary>
        public RenvelinSbmService()
        {
            // Setup order: app config is read first, then the user settings singleton is captured,
            // old logs are cleared, localization is initialised and the cloud client is configured
            // with an empty argument; later calls rely on all of these having run.
            this.m_initSetting.GetAppConfig();
            this.m_UserSetting = UserSettings.Instance;
            LogCtrl.ClearOldLog(Constants.LOG_DLL_NAME, false);
            LocalizeHelper.Initialize();
            DocHubManagerCtrl.SetupSettings(string.Empty);
        }

        /// <summary>
        /// Set language.
        /// </summary>
        /// <param name="lang">language symbol.</param>
        /// <returns>Is success or not.</returns>
        public bool SetLanguage(string lang)
        {
            // Returns false for null or empty input or for any thrown exception. The finally block
            // still applies the current languages in every case, including the early return.
            try
            {
                if (string.IsNullOrEmpty(lang))
                {
                    return false;
                }

                LogCtrl.WritelogInfo(string.Format("RenvelinSbmService/SetLanguage/lang input : {0}", lang));
                // A code with exactly one hyphen is cut to its first part, so "en-US" becomes
                // "en". A code with two or more hyphens stays whole and is then checked against
                // the supported list as is.
                if (lang.Contains("-"))
                {
                    var delim = new char[] { '-' };
                    string[] langcode = lang.Split(delim);

                    if (langcode.Length == 2)
                    {
                        lang = langcode[0];
                    }
                }

                // Unsupported codes still return true. The language falls back to the first hyphen
                // part of SBMData.m_currentLanguageAndLocation, or to the GetGeoInfo result when
                // that value splits into fewer than two parts.
                if (Constants.languages.Contains(lang))
                {
                    SBMData.Language = lang;
                }
                else
                {
                    string langData = string.Empty;
                    langData = Utility.GetGeoInfo();
                    var delim = new char[] { '-' };
                    string[] langcodeLoca = SBMData.m_currentLanguageAndLocation.Split(delim);
                    if (langcodeLoca.Length >= 2)
                    {
                        langData = langcodeLoca[0];
                    }

                    SBMData.Language = langData;
                }

                return true;
            }
            catch (Exception exp)
            {
                LogCtrl.WritelogError(exp);
                return false;
            }
            finally
            {
                LocalizeHelper.SetCurrentLanguages();
            }
        }

        #region IRenvelinSbmService

        /// <summary>
        /// Gets or sets a value. CymerelAccountName
        /// </summary>
        public string CymerelAccountName
        {
            // Reads and writes pass straight through to SBMData, so every instance of the service
            // sees the same account name.
            get
            {
                return SBMData.CymerelAccountName;
            }

            private set
            {
                SBMData.CymerelAccountName = value;
            }
        }

        /// <summary>
        /// Gets or sets a value. IsLogined
        /// </summary>
        public bool IsLogined
        {
            // Like the account name, this flag lives in SBMData, and GetFileFormatsAsync,
            // GetSaveLocationsAsync and GetOcrLanguages all check it.
            get
            {
                return SBMData.IsLogined;
            }

            set
            {
                SBMData.IsLogined = value;
            }
        }

        /// <summary>
        /// Login to CYMEREL.
        /// </summary>
        /// <param name="loginFrom">RENVELIN or local.</param>
        /// <param name="token">token.</param>
        /// <returns>Result of login.</returns>
        public Task<bool> LoginAsync(string loginFrom, CancellationToken token)
        {
            // Because the token is passed to StartNew, a token already cancelled before the task
            // starts gives a cancelled task rather than false. Once the task runs, cancellation is
            // checked before reading settings, before the network login and after it, and each
            // check returns false.
            return Task.Factory.StartNew(() =>
            {
                try
                {
                    LogCtrl.WritelogInfo(string.Format("RenvelinSbmService/LoginAsync/loginFrom {0}", loginFrom));
                    string userName = string.Empty;
                    string passWord = string.Empty;
                    if (token.IsCancellationRequested)
                    {
                        return false;
                    }

                    // Settings are reloaded on each login, so credentials saved after the
                    // constructor ran are picked up.
                    this.m_initSetting.InitUserSettings();
                    this.m_UserSetting = UserSettings.Instance;
                    switch (loginFrom)
                    {
                        // "Renvelin" uses the shared account only when that application is running
                        // and has marked itself logged in (Islogged == 1); otherwise both
                        // credentials stay empty and the method returns false below. Any other
                        // value uses the remembered logon credentials when RememberLogon is "1".
                        case "Renvelin":
                            // check local user setting
                            if (Utility.IsRENVELINRunning())
                            {
                                LogCtrl.WritelogInfo(string.Format("RenvelinSbmService/LoginAsync/IsRENVELINRunning {0}", "true"));
                                if (this.m_UserSetting.Islogged == 1)
                                {
                                    LogCtrl.WritelogInfo("RenvelinSbmService/LoginAsync/RENVELIN is logged. Using account renvelin is logged");
                                    userName = this.m_UserSetting.UserName;
                                    passWord = this.m_UserSetting.Password;
                                }
                            }

                            break;
                        default:
                            LogCtrl.WritelogInfo(string.Format("RenvelinSbmService/LoginAsync/Case local or RENVELIN not run. Keep me login {0}", this.m_UserSetting.RememberLogon));
                            if (this.m_UserSetting.RememberLogon.Equals("1"))
                            {
                                userName = this.m_UserSetting.LogonUserName;
                                passWord = this.m_UserSetting.LogonPassword;
                            }

                            break;
                    }

                    if (token.IsCancellationRequested)
                    {
                        return false;
                    }

                    if (string.IsNullOrEmpty(userName) || string.IsNullOrEmpty(passWord))
                    {
                        LogCtrl.WritelogInfo("RenvelinSbmService/LoginAsync/Account is empty.");
                        return false;
                    }

                    // The account name is recorded before the login attempt, so it stays set even
                    // when the login fails.
                    this.CymerelAccountName = userName;
                    int result = DocHubManagerCtrl.LoginAsync(userName, passWord, Entity.AppSettings.CreateInstance().CYMEREL_Link, token);

                    if (token.IsCancellationRequested)
                    {
                        return false;
                    }

                    // Only a result code of 0 counts as success; any other code clears the
                    // logged-in flag.
                    switch (result)
                    {
                        case 0:
                            this.IsLogined = true;
                            return true;
                        default:
                            this.IsLogined = false;
                            return false;
                    }
                }
                catch (Exception ex)
                {
                    // Exceptions are logged and reported as false, and IsLogined is left
                    // unchanged.
                    LogCtrl.WritelogError(ex);
                    return false;
                }
            }, token);
        }

        /// <summary>
        /// Logout to CYMEREL.
        /// </summary>
        /// <param name="token">token.</param>
        /// <returns>Result of login.</returns>
        public Task LogoutAsync(CancellationToken token)
        {
            return Task.Factory.StartNew(() =>
            {
                // If cancellation is requested before the body runs, neither the client logout nor
                // the flag reset happens.
                if (!token.IsCancellationRequested)
                {
                    DocHubManagerCtrl.Logout();
                    this.IsLogined = false;
                }
            }, token);
        }

        /// <summary>
        /// ShowLoginDialog.
        /// </summary>
        /// <param name="window">owner window.</param>
        /// <param name="token">token.</param>
        /// <returns>is login success or fail.</returns>
        public bool ShowLoginDialog(System.Windows.Window window, CancellationToken token)
        {
            // The dialog replaces the caller's window content, and ShowDialog blocks until it
            // closes. The dialog's Result then overwrites the logged-in flag.
            DialogLogin d = new DialogLogin(window, token);
            window.Content = d;
            window.ShowDialog();
            this.IsLogined = d.Result;            
            return this.IsLogined;
        }

        /// <summary>
        /// Access to CYMEREL.
        /// </summary>
        /// <param name="pageType">pageType.</param>
        /// <returns>Is success or fail.</returns>
        public bool AccessToDdhPage(string pageType)
        {
            try
            {
                // Only "Home" is handled: it opens the configured cloud link with the shell's
                // default handler. Any other page type returns false, and a failure to launch is
                // logged and also returns false.
                switch (pageType)
                {
                    case "Home":
                        string cymerelLink = Entity.AppSettings.CreateInstance().CYMEREL_Link;
                        LogCtrl.WritelogInfo("AccessToRenvelinPage:" + cymerelLink);
                        System.Diagnostics.Process.Start(cymerelLink);
                        return true;
                    default:
                        return false;
                }
            }
            catch (Exception e)
            {
                LogCtrl.WritelogError(e);
                return false;
            }
        }

        /// <summary>
        /// Get FileFormat for Type
        /// </summary>
        /// <param name="type">type of file Pdf or Image.</param>
        /// <returns>list FileFormat.</returns>
        public Task<IList<IFileFormat>> GetFileFormatsAsync(string type, CancellationToken token)
        {
            return System.Threading.Tasks.Task.Factory.StartNew<IList<IFileFormat>>(() =>
            {
                IList<IFileFormat> lstResult = new List<IFileFormat>();
                // Without a login, only the image type loads formats; other types get an empty
                // list rather than null.
                if (SBMData.IsLogined || type.Equals(Constants.STR_IMAGE))
                {
                    lstResult = SaveAsFileCollectionData.Instance.InitData(type, token);
                }

                return lstResult;
            }, token);
        }

        /// <summary>
        /// Get Location Scan for Type
        /// </summary>
        /// <param name="type">type scan .</param>
        /// <returns>List ISaveLocation.</returns>
        public Task<IList<ISaveLocation>> GetSaveLocationsAsync(string type, CancellationToken token)
        {
            return System.Threading.Tasks.Task.Factory.StartNew<IList<ISaveLocation>>(() =>
            {
                IList<ISaveLocation> lstResult = new List<ISaveLocation>();
                // Without a login, only the local type loads locations; other types get an empty
                // list.
                if (SBMData.IsLogined || type.Equals(Constants.STR_LOCAL))
                {
                    lstResult = FileLocationUtils.Instance.InitData(type, token);
                }

                return lstResult;
            }, token);
        }

        /// <summary>
        /// GetActions.
        /// </summary>
        /// <returns>return all action.</returns>
        public IList<IScanAction> GetActions()
        {
            // Returns the four actions in this fixed order. If a constructor throws, the actions
            // added before the failure are returned.
            IList<IScanAction> lstResult = new List<IScanAction>();
            try
            {
                // scanToImage
                ScanAction objToImage = new ScanAction(Constants.ScanToImage);
                lstResult.Add(objToImage);

                // scanToExplorer
                ScanAction objToExplorer = new ScanAction(Constants.ScanToExplorer);
                lstResult.Add(objToExplorer);

                // scanToEmail
                ScanAction objToEmail = new ScanAction(Constants.ScanToEmail);
                lstResult.Add(objToEmail);

                // scanToRenvelin
                ScanAction objToRenvelin = new ScanAction(Constants.ScanToRenvelin);
                lstResult.Add(objToRenvelin);
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }

            return lstResult;
        }

        /// <summary>
        /// GetOcrLanguages.
        /// </summary>
        /// <returns>return all OCR languages.</returns>
        public IList<IOcrLanguage> GetOcrLanguages()
        {
            IList<IOcrLanguage> lstResult = new List<IOcrLanguage>();
            try
            {
                // OCR languages are offered only when logged in; otherwise, or after an exception,
                // the list is empty.
                if (SBMData.IsLogined)
                {
                    lstResult = OcrLanguageUtils.Instance.InitData();
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }

            return lstResult;
        }
        #endregion
    }
}
