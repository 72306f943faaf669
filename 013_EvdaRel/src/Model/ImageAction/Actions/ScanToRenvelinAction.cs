using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Controls;
using EvdaRel.Common;
using EvdaRel.Common.Log;
using EvdaRel.Model.SbmCommon.Interface;
using EvdaRel.Model.UserSetting;
using EvdaRel.View.ScanToRenvelinSetting;

namespace EvdaRel.Model.ImageAction.Actions
{
    /// <summary>
    /// Upload to the cloud service with the format, save locations and OCR options of
    /// ScanToRenvelinSettingAtLogin; its setting changes are raised as this action's changes.
    /// </summary>
    public class ScanToRenvelinAction : ImageActionBase, IConfiguratableImageAction
    {
        private readonly ImageActionInformation _info;
        private readonly ScanToRenvelinSettingBase _setting;
        private UserControl _settingUi;

        public ScanToRenvelinAction(IScanAction scanAction, ImageActionInformation info, CancellationToken token)
            : base(scanAction, ImageActionType.ScanToRenvelin)
        {
            _info = info;
            _setting = new ScanToRenvelinSettingAtLogin(token, info.NumOfScannedPage);
            _setting.PropertyChanged += (s, e) => RaisePropertyChanged(e.PropertyName);
        }

        public static bool IsSupported(string scanActionId)
        {
            return scanActionId == ImageActionType.ScanToRenvelin.ToString();
        }

        public override string DisplayName => EvdaRel.Multilingual.Resources.UID_SAVEOPT_SAVEDOC;

        public UserControl SettingUi
        {
            get
            {
                if (_settingUi == null)
                {
                    _settingUi = new ScanToRenvelinInfo(_info.ScanToRenvelinToolTipMessage) { DataContext = _setting };
                }
                return _settingUi;
            }
        }

        public bool IsInitialized { get; private set; }

        public bool CanExecute => IsInitialized
            && _setting.CurrentFileFormat != null
            && _setting.CurrentOcrLanguage != null
            && _setting.SaveLocationList.Any(x => x.IsSelected);

        /// <summary>
        /// Fetching the lists fails without a login or a reply; that is logged and gives false.
        /// </summary>
        public bool Initialize(ActionUserSetting setting)
        {
            try
            {
                _setting.Initialize();
                IsInitialized = true;
            }
            catch (Exception ex)
            {
                Logger.WriteError(ex, "ScanToRenvelinAction.Initialize: Exception");
                IsInitialized = false;
                return false;
            }

            return ApplySetting(setting);
        }

        public bool ApplySetting(ActionUserSetting setting)
        {
            return setting == null || _setting.ApplySetting(setting.ScanToRenvelinOption);
        }

        public bool SaveSetting(ActionUserSetting setting)
        {
            return _setting.SaveSetting(setting.ScanToRenvelinOption);
        }

        protected override void AddParameters(IDictionary<string, object> param)
        {
            param[ActionParameterKey.ACTIONKEY_FILE_FORMAT] = _setting.CurrentFileFormat;
            param[ActionParameterKey.ACTIONKEY_SAVE_LOCATIONS] = _setting.SaveLocationList.Where(x => x.IsSelected).Select(x => x.Location).ToList();
            param[ActionParameterKey.ACTIONKEY_FILE_PASSWORD] = _setting.FilePassword.ToUnsecureString();
            param[ActionParameterKey.ACTIONKEY_BUNDLE_PAGE] = _setting.BundlePageSetting.BundlePage;
            param[ActionParameterKey.ACTIONKEY_OCR_LANGUAGE] = _setting.CurrentOcrLanguage.OcrLanguageId;
            param[ActionParameterKey.ACTIONKEY_OCR_REMOVE_BLANK_PAGE] = _setting.OcrRemoveBlank;
            param[ActionParameterKey.ACTIONKEY_OCR_IMAGE_ENHANCEMENT] = _setting.OcrImageEnhancement;
        }
    }
}
