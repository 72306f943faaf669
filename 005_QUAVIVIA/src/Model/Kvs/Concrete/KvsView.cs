/*
 * Builds the plugin page for the View key from the device that a successful IsSupported request
 * left in PluginContext. It cancels any still-active token from an earlier page and installs a
 * fresh CancellationTokenSource. It then creates a PluginPageVm bound to the new token, applies
 * user settings, and starts action initialization on a separate thread. Finally it creates the
 * PluginPageView through TaskHelper and returns it inside a list. A missing device or any
 * exception yields null.
 */
using System;
using System.Linq;
using System.Windows.Controls;
using EvdaRel.Common.Log;
using QUAVIVIA.Common;
using EvdaRel.Common;
using EvdaRel.Model.SbmCommon;
using QUAVIVIA.View;
using System.Threading;
using EvdaRel.Model.Wia;
using System.Windows.Threading;

namespace QUAVIVIA.Model.Kvs.Concrete
{
    class KvsView : IKeyValueStore
    {
        public bool IsSupportedKey(string key)
        {
            return key == PluginRequestKey.PLUGINKEY_VIEW;
        }

        public object GetValue(object obj)
        {
            try
            {
                // Records the dispatcher of the thread calling GetValue in TaskHelper before the
                // view is created through RunInUiThreadSync below.
                EvdaRel.Common.TaskHelper.UiDispather = Dispatcher.CurrentDispatcher;

                Logger.WriteInfo("KvsView.GetValue: Start");

                var device = SbmPlugin.Model.Plugin.PluginContext.Current.Device;

                // The device is null when IsSupported has not run or reported the device as
                // unsupported.
                if (device == null)
                {
                    Logger.WriteError("KvsView.GetValue: Device not set");
                    return null;
                }

                Logger.WriteInfo("KvsView.GetValue: Create VM");

                //!< 状態管理をリセットする
                if (SbmPlugin.Model.Plugin.PluginContext.Current.Cts != null
                    && SbmPlugin.Model.Plugin.PluginContext.Current.Cts.IsCancellationRequested == false)
                {
                    Logger.WriteInfo("KvsView.GetValue: Raise cancel event");
                    SbmPlugin.Model.Plugin.PluginContext.Current.Cts.Cancel();
                }
                // The source is replaced only after cancelling, so the earlier page's token stays
                // cancelled while the new view model receives an uncancelled one.
                SbmPlugin.Model.Plugin.PluginContext.Current.Cts = new CancellationTokenSource();

                var vm = new PluginPageVm(
                    device.DeviceId,
                    device.Model,
                    SbmPlugin.Model.Plugin.PluginContext.Current.ActionInfo,
                    SbmPlugin.Model.Plugin.PluginContext.Current.Cts.Token);
                
                Logger.WriteInfo("KvsView.GetValue: Intialize VM");
                vm.ApplyUserSetting();
                //!< Actionの初期化
                Logger.WriteInfo("KvsView.GetValue: Start intialize action");
                // Initialize and InitializeAction run on this thread, which is never joined, so
                // GetValue can return the view before they finish.
                var th = new Thread(() =>
                {
                    vm.Initialize();                    
                    vm.InitializeAction();
                });
                th.Start();

                vm.AutoSaveOnParameterChanged = true;

                Logger.WriteInfo("KvsView.GetValue: Create View");
                UserControl view = null;
                // The lambda assigns the captured variable, so view is set once this synchronous
                // call returns.
                EvdaRel.Common.TaskHelper.RunInUiThreadSync(new Action(() =>
                {
                    view = new PluginPageView();
                    view.DataContext = vm;
                }));
                
                Logger.WriteInfo("KvsView.GetValue: End");
                return ObjectListConverter.ToList(view);
            }
            catch (Exception ex)
            {
                Logger.WriteError(ex, "KvsView.GetValue: Exception");
                return null;
            }
        }
    }
}
