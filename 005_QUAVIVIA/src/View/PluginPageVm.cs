/*
 * Holds the settings state for the plugin page: a per-model flag for showing the action dialog
 * next time, per-device action settings, and the child ActionListVm and SelectScanFolderVm.
 * Initialize logs in to the service, while ApplyUserSetting and InitializeAction load stored
 * settings into the list and into each configurable action. Property changes from this object,
 * from ActionListVm and from each action passed through InitializeAction all reach
 * OnPropertyChanged, which saves on a new thread while AutoSaveOnParameterChanged is set. Changes
 * to individual actions only reach that path after InitializeAction has attached their handlers.
 * SaveUserSetting collapses concurrent requests so that a burst of changes writes the settings
 * fewer times.
 */
using System;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Threading;
using EvdaRel.Common;
using EvdaRel.Common.Log;
using EvdaRel.Model.ImageAction;
using EvdaRel.Model.SbmCommon;
using EvdaRel.Model.UserSetting;

namespace QUAVIVIA.View
{
    internal class PluginPageVm : INotifyPropertyChanged
    {
        private ConcurrentQueue<object> _saveRequestQueue = new ConcurrentQueue<object>();
        private object _lock = new object();
        private static readonly int SAVE_INTERVAL_MILISEC = 100;

        private string _model = null;
        private string _deviceId = null;
        private CancellationToken _token;
        private bool _saveLastResult = false;

        private bool _isShowDialogNext = false;


        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="model"></param>
        public PluginPageVm(string deviceId, string model, ImageActionInformation info, CancellationToken token)
        {
            _deviceId = deviceId;
            _model = model;
            _token = token;

            ActionListVm = new EvdaRel.View.ActionListVm(info, _token, true);
            SelectFolderVm = new SelectScanFolderVm();

            ActionListVm.PropertyChanged += OnPropertyChanged;
            // Subscribing to its own event means that setting IsShowDialogNext also triggers an
            // automatic save.
            PropertyChanged += OnPropertyChanged;
        }

        /// <summary>
        /// ヘッダー部分から連携メニューの初期化
        /// </summary>
        public void Initialize()
        {
            // UserSetting画面表示中のHeaaderの初期化はLogin済みのため一度Logoutしてから初期化
            if (SbmService.Current.IsLogined)
            {
                Logger.WriteInfo("PluginPageVm.Initialize: already loggined. logout...");
                TaskHelper.RunSync(SbmService.Current.LogoutAsync(_token), _token);
            }

            Logger.WriteInfo("PluginPageVm.Initialize: Login");
            // The login result is only logged; Initialize returns nothing, so callers cannot tell
            // whether it succeeded.
            bool loggined = TaskHelper.RunSync(SbmService.Current.LoginFromRenvelinAsync(_token), _token);
            Logger.WriteInfo("PluginPageVm.Initialize: loggined = {0}", loggined);
        }

        /// <summary>
        /// 同期実行
        /// </summary>
        /// <returns></returns>
        public bool ApplyUserSetting()
        {
            // ModelUserSetting
            bool result = true;
            var model = GetModelSetting(_model);
            if (model != null)
            {
                IsShowDialogNext = model.IsShowActionDialogNext;
            }
            else
            {
                result = false;
            }

            // The non-short-circuit & makes SetUserSetting run even when the model setting is
            // missing; GetActionSetting passes null here when no local data exists.
            return result & ActionListVm.SetUserSetting(GetActionSetting(_deviceId, _model));
        }

        public bool InitializeAction()
        {
            bool result = true;
            Logger.WriteInfo("PluginPageVm.IntializeAction: Start");
            ActionUserSetting setting = GetActionSetting(_deviceId, _model);
            foreach (var action in ActionListVm.ImageActionList)
            {
                try
                {
                    if (action is IConfiguratableImageAction)
                    {
                        Logger.WriteInfo("PluginPageVm.IntializeAction: Start ({0}", action.DisplayName);
                        var ca = action as IConfiguratableImageAction;
                        // Because &= does not short-circuit, later actions are still initialized
                        // after one returns false, and an exception from one action is caught per
                        // iteration so the loop continues.
                        result &= ca.Initialize(setting);
                        Logger.WriteInfo("PluginPageVm.IntializeAction: End ({0})", action.DisplayName);
                    }
                }
                catch (Exception ex)
                {
                    Logger.WriteError(ex, "PluginPageVm.IntializeAction: Exception");
                    result = false;
                }

                // The handler is attached after the try/catch, so an action that failed to
                // initialize still triggers auto-save when it changes.
                action.PropertyChanged += OnPropertyChanged;
            }
            Logger.WriteInfo("PluginPageVm.IntializeAction: End");
            return result;
        }


        /// <summary>
        /// Viewが閉じられた場合に実際の保存が行われるようにするため同期実行
        /// </summary>
        /// <returns></returns>
        public bool SaveUserSetting()
        {
            _saveRequestQueue.Enqueue(0);
            object obj;

            bool lockTaken = false;
            try
            {
                Monitor.Enter(_lock, ref lockTaken);

                // Worked example: calls A, B and C enqueue before any holds the lock. The first to
                // enter finds two tokens left and returns the previous result, the second finds
                // one and does the same, and only the third finds the queue empty and saves. A
                // skipped caller therefore gets the result of an earlier save, while the save that
                // does run writes the current state.
                if (_saveRequestQueue.TryDequeue(out obj) && !_saveRequestQueue.IsEmpty)
                {
                    return _saveLastResult;
                }

                // While this thread sleeps holding the lock, further requests enqueue and wait, so
                // they collapse into fewer saves once it is released.
                Thread.Sleep(SAVE_INTERVAL_MILISEC);
                _saveLastResult = SaveUserSettingProcess();

                return _saveLastResult;
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(_lock);
                }
            }
        }

        private bool SaveUserSettingProcess()
        {
            bool result = true;
            try
            {
                // Falls back to a new ModelUserSetting when nothing is stored, so the first save
                // creates the model data.
                ModelUserSetting model = GetModelSetting(_model) ?? new ModelUserSetting(_model);
                model.IsShowActionDialogNext = IsShowDialogNext;
                model.Save();
            }
            catch (Exception ex)
            {
                Logger.WriteError(ex, "PluginPageVm.SaveUserSetting: Exception (model)");
                result = false;
            }

            // Separate try blocks: a failed model save is reported in the result but does not stop
            // the action settings from being saved.
            try
            {
                ActionUserSetting setting = GetActionSetting(_deviceId, _model) ?? new ActionUserSetting(_deviceId);
                // Without a login, CymerelAccountName keeps the loaded value, or the value a new
                // setting starts with.
                if (SbmService.Current.IsLogined)
                {
                    setting.CymerelAccountName = SbmService.Current.CymerelAccountName;
                }

                setting.Model = _model;
                // ActionListVm writes its list state into the setting first, then each
                // configurable action adds its own values, and only then is the combined setting
                // written by Save.
                ActionListVm.SaveUserSetting(setting);

                foreach (var action in ActionListVm.ImageActionList)
                {
                    if (action is IConfiguratableImageAction)
                    {
                        var ca = action as IConfiguratableImageAction;
                        result &= ca.SaveSetting(setting);
                    }
                }

                setting.Save();
            }
            catch (Exception ex)
            {
                Logger.WriteError(ex, "PluginPageVm.SaveUserSetting: Exception (action)");
                result = false;
            }

            return result;
        }

        private ActionUserSetting GetActionSetting(string deviceId, string model)
        {
            try
            {
                ActionUserSetting setting = new ActionUserSetting(deviceId);
                // With no stored data this returns null rather than an empty setting; callers that
                // save create a fresh ActionUserSetting instead.
                if (setting.HasLocalData)
                {
                    setting.Load(model);
                    return setting;
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                Logger.WriteError(ex, "PluginPageVm.GetActionSetting: Exception");
                return null;
            }
        }

        private ModelUserSetting GetModelSetting(string model)
        {
            try
            {
                ModelUserSetting setting = new ModelUserSetting(model);
                if (setting.HasLocalData)
                {
                    setting.Load();
                    return setting;
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                Logger.WriteError(ex, "PluginPageVm.GetModelSetting: Exception");
                return null;
            }
        }

        /// <summary>
        /// Action・Model共通。Modelの中にActionが含まれる
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A new thread per change keeps the blocking save, including its pause under the lock,
            // off the thread that raised the event.
            Thread t = new Thread(() =>
            {
                // The flag is read on the new thread when it runs, not when the event fired.
                if (AutoSaveOnParameterChanged)
                {                                       
                    Logger.WriteInfo("PluginPageVm.OnPropertyChanged: {0}", e.PropertyName);
                    SaveUserSetting();
                }
            });
            t.Start();
        }

        public event PropertyChangedEventHandler PropertyChanged;
        public bool AutoSaveOnParameterChanged { get; set; }


        /// <summary>
        /// Actionのリスト
        /// </summary>
        public EvdaRel.View.ActionListVm ActionListVm { get; private set; }

        public SelectScanFolderVm SelectFolderVm { get; private set; }


        public bool IsShowDialogNext
        {
            get { return _isShowDialogNext; }
            set { this.PropertyChanged.SetProperty(this, ref _isShowDialogNext, value, "IsShowDialogNext"); }
        }
    }

}
