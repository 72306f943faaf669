using System;
using System.ComponentModel;
using System.Threading;
using EvdaRel.Common;
using EvdaRel.Common.Log;
using EvdaRel.Model.ImageAction;
using EvdaRel.Model.SbmCommon;
using EvdaRel.Model.UserSetting;

namespace SbmAction.View
{
    /// <summary>
    /// アクション設定ダイアログのビューモデル。While AutoSaveOnParameterChanged is set, every change
    /// of the action or of IsShowDialogNext saves the device's and the model's settings.
    /// </summary>
    internal class ActionConfigurationVm : INotifyPropertyChanged
    {
        private readonly IConfiguratableImageAction _action;
        private readonly string _deviceId;
        private readonly string _model;
        private readonly CancellationToken _token;
        private ActionUserSetting _actionSetting;
        private ModelUserSetting _modelSetting;
        private bool _isShowDialogNext;

        public ActionConfigurationVm(IConfiguratableImageAction action, string deviceId, string model, CancellationToken token)
        {
            _action = action;
            _deviceId = deviceId;
            _model = model;
            _token = token;
            // Closing the window without a button counts as Cancel.
            DialogResult = ActionConfigurationDialogResult.Cancel;

            _action.PropertyChanged += OnPropertyChanged;
            PropertyChanged += OnPropertyChanged;
        }

        /// <summary>
        /// Null settings (none stored or unreadable) start from new ones.
        /// </summary>
        public void ApplyUserSetting(ActionUserSetting actionSetting, ModelUserSetting modelSetting)
        {
            _actionSetting = actionSetting ?? new ActionUserSetting(_deviceId);
            _modelSetting = modelSetting ?? new ModelUserSetting(_model);
            IsShowDialogNext = _modelSetting.IsShowActionDialogNext;
        }

        public IImageAction Action => _action;

        public bool IsLogined => SbmService.Current.IsLogined;

        public string CymerelAccountName => SbmService.Current.CymerelAccountName;

        public bool AutoSaveOnParameterChanged { get; set; }

        public ActionConfigurationDialogResult DialogResult { get; set; }

        public bool IsShowDialogNext
        {
            get { return _isShowDialogNext; }
            set { this.PropertyChanged.SetProperty(this, ref _isShowDialogNext, value, "IsShowDialogNext"); }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!AutoSaveOnParameterChanged)
            {
                return;
            }

            try
            {
                Logger.WriteInfo("ActionConfigurationVm.OnPropertyChanged: {0}", e.PropertyName);
                _modelSetting.IsShowActionDialogNext = IsShowDialogNext;
                _modelSetting.Save();

                if (IsLogined)
                {
                    _actionSetting.CymerelAccountName = CymerelAccountName;
                }
                _actionSetting.Model = _model;
                _action.SaveSetting(_actionSetting);
                _actionSetting.Save();
            }
            catch (Exception ex)
            {
                Logger.WriteError(ex, "ActionConfigurationVm.OnPropertyChanged: Exception");
            }
        }
    }
}
