/*
 * Builds, applies and saves the login-time Scan to RENVELIN settings. Initialize gathers OCR file
 * formats, local and cloud save locations and OCR languages from SbmService.Current, and throws if
 * any of the three lists is empty; otherwise it passes them to the base class initializers on the
 * UI thread. ApplySetting copies a stored OptionAtLogin into the current properties. SaveSetting
 * reads those same properties back into a new OptionAtLogin and replaces the stored one. The three
 * overridden default properties supply ids from SettingDefault.
 */
namespace EvdaRel.View.ScanToRenvelinSetting
{
    #region ReferencedNamespaces

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using EvdaRel.Common;
    using EvdaRel.Common.Log;
    using EvdaRel.Model.SbmCommon;
    using EvdaRel.Model.SbmCommon.Interface;
    using EvdaRel.Model.UserSetting.Data;
    using System.Threading.Tasks;
    #endregion ReferencedNamespaces


    /// <summary>
    /// Class for managing setting of Scan to RENVELIN.
    /// </summary>
    public class ScanToRenvelinSettingAtLogin : ScanToRenvelinSettingBase
    {
        #region Construction


        /// <summary>
        /// initil member.
        /// </summary>
        /// <param name="token">CancellationToken.</param>
        /// <param name="numOfScannedPage">Number of page scanned.</param>
        public ScanToRenvelinSettingAtLogin(CancellationToken token,int numOfScannedPage) : base(token,numOfScannedPage)
        {

        }

        #endregion Construction

        #region Properties



        /// <summary>
        /// Default FileFormat id.
        /// </summary>
        protected override string FileFormatDefault
        {
            get
            {
                // The default is the document file type id, even though Initialize lists formats
                // of the OCR type.
                return Model.UserSetting.SettingDefault.FILETYPE_ID_DOCUMENT;
            }
        }

        /// <summary>
        /// Default SaveLocation id.
        /// </summary>
        protected override string SaveLocationDefault
        {
            get
            {
                return Model.UserSetting.SettingDefault.SAVELOCATION_ID;
            }
        }

        /// <summary>
        /// Default OcrLanguage id.
        /// </summary>
        protected override string OcrLanguageDefault
        {
            get
            {
                return Model.UserSetting.SettingDefault.OCR_LANGUAGE;
            }
        }
        #endregion Properties

        #region Methods

        #region Public
        /// <summary>
        /// Initialize parameter for user login.
        /// </summary>
        public override void Initialize()
        {
            var fileFormats = new List<IFileFormat>();
            // A task built with new Task does not run until it is started. Wrapping the
            // synchronous cached lookup this way lets it pass through the same
            // AddCollectionFromTask helper as the asynchronous save-location calls.
            var fileFormatTask = new Task<IList<IFileFormat>>(() =>
            {
                return SbmService.Current.GetFileFormatsSyncWithCache(FILEFORMAT_TYPE_OCR, _token,true);
            });
            AddCollectionFromTask<IFileFormat>(fileFormatTask, fileFormats);

            // Get SaveLocations.
            var saveLocations = new List<ISaveLocation>();
            // Local and cloud results are added to one list, local entries first, so the UI
            // receives a single combined collection.
            AddCollectionFromTask<ISaveLocation>(SbmService.Current.GetSaveLocationsAsync(SAVELOCATION_TYPE_LOCAL, _token), saveLocations);
            AddCollectionFromTask<ISaveLocation>(SbmService.Current.GetSaveLocationsAsync(SAVELOCATION_TYPE_CLOUD, _token), saveLocations);

            var ocrLanguages = SbmService.Current.GetOcrLanguages();

            // Display error dialog if cannot get parameter.
            if (fileFormats.Count == 0 || saveLocations.Count == 0 || ocrLanguages.Count == 0)
            {
                // If any one of the three categories comes back empty, VisibleText is set to true
                // and Initialize throws instead of populating the UI. For example, two formats,
                // one location and zero languages still fail.
                VisibleText = true;
                throw new Exception("ScanToRenvelinSettingAtLogin.Initialize: Fail to get parameter");
            }

            VisibleText = false;

            // Send parameter to control UI.
            TaskHelper.RunInUiThreadSync(() =>
            {
                // RunInUiThreadSync means Initialize returns only after all three UI lists are
                // filled.
                InitializeFileFormat(fileFormats);
                InitializeSaveLocation(saveLocations);
                InitializeOcrLanguage(ocrLanguages);
            });
        }


        /// <summary>
        /// Apply setting for ScanToRenvelin.
        /// </summary>
        /// <param name="option">ScanToRenvelin option.</param>
        /// <returns></returns>
        public override bool ApplySetting(ScanToRenvelinOption option)
        {
            if (option == null)
            {
                // A missing option, or a missing login section, counts as nothing to apply. The
                // current values stay as they are and the method reports success.
                return true;
            }

            if (option.OptionAtLogin == null)
            {
                return true;
            }

            // The non-short-circuit &= lets every Apply call run even after an earlier one returns
            // false. The result is true only if all of them succeed.
            bool allSucceed = true;

            // FileInfo.
            if (option.OptionAtLogin.FileInfo != null)
            {
                this.BundlePageSetting.BundlePage = option.OptionAtLogin.FileInfo.BundlePage;
                // The stored plain-text password is converted to a SecureString here. SaveSetting
                // reverses this with ToUnsecureString.
                this.FilePassword = option.OptionAtLogin.FileInfo.FilePassword.ToSecureString();

                allSucceed &= ApplyFormatSetting(option.OptionAtLogin.FileInfo.FileFormat);
            }

            // SaveLocation.
            allSucceed &= ApplyLocationSetting(option.OptionAtLogin.FileLocationList);

            // OCR Language.
            allSucceed &= ApplyOcrSetting(option.OptionAtLogin.OcrLanguage);
            // These two OCR flags are copied whether or not ApplyOcrSetting succeeded.
            this.OcrRemoveBlank = option.OptionAtLogin.OcrRemoveBlank;
            this.OcrImageEnhancement = option.OptionAtLogin.OcrImageEnhancement;

            return allSucceed;
        }

        /// <summary>
        /// All setting to option.
        /// </summary>
        /// <param name="renvelinOption">Option will save setting.</param>
        /// <returns></returns>
        public override bool SaveSetting(ScanToRenvelinOption renvelinOption)
        {
            if (renvelinOption == null)
            {
                // A null option throws, unlike ApplySetting, which accepts null. The throw happens
                // before the try block, so the catch below does not handle it.
                throw new ArgumentException("renvelinOption");
            }

            // Set Option.
            try
            {
                // A new OptionAtLogin is built and assigned at the end, so on any exception
                // renvelinOption keeps its previous value and false is returned.
                var settingOption = new OptionAtLogin();

                // FileInfo.
                settingOption.FileInfo.FileFormat = this.CurrentFileFormat.FormatId;
                settingOption.FileInfo.BundlePage = this.BundlePageSetting.BundlePage;
                settingOption.FileInfo.FilePassword = this.FilePassword.ToUnsecureString();

                // OCR Language.
                settingOption.OcrLanguage = this.CurrentOcrLanguage.OcrLanguageId;
                settingOption.OcrImageEnhancement = this.OcrImageEnhancement;
                settingOption.OcrRemoveBlank = this.OcrRemoveBlank;

                // SaveLocation.
                foreach (var location in this.SaveLocationList)
                {
                    // Entries are matched by location Id. If SaveLocationList holds two locations
                    // with the same LocationId, the second one overwrites the entry the first one
                    // added, so only one SaveDirectory remains, with the second location's values.
                    SaveDirectory target =
                        settingOption.FileLocationList.FirstOrDefault(x => x.Id == location.LocationId);

                    // if already exists, then update.
                    if (target != null)
                    {
                        target.IsSelected = location.IsSelected;
                        target.Path = location.Path;
                        target.DisplayPath = location.DisplayPath;
                    }
                    else
                    {
                        settingOption.FileLocationList.Add(new SaveDirectory()
                        {
                            Id = location.LocationId,
                            Path = location.Path,
                            DisplayPath = location.DisplayPath,
                            IsSelected = location.IsSelected
                        });
                    }
                }

                // The new option is assigned only after every field has been filled.
                renvelinOption.OptionAtLogin = settingOption;
                return true;
            }
            catch(Exception e )
            {
                // Any failure inside the block is logged, such as reading FormatId while
                // CurrentFileFormat is null. It then yields false rather than propagating.
                Logger.WriteError(e,"ScanToRenvelinSettingAtLogin.SaveSetting: Exception");
                return false;
            }

        }

        #endregion Public
        #endregion Methods


    }
}
