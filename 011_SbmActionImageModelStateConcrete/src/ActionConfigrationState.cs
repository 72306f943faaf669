/*
 * Decides whether a configurable image action needs its settings dialog before it runs, shows that
 * dialog when needed and hands the state machine on. Execute loads the per-device action setting
 * and the per-model setting, then initializes the action with the action setting. NeedToShowDialog
 * then decides whether the dialog runs; if it does, the button the user chose picks execution,
 * ending or a return to sign-in. A cancel closes all windows and goes to EndProcessState; any
 * other failure also shows the failed message first. The shared ProcessContext supplies the job,
 * its device id and the cancellation source for every step.
 */
using System;
using System.Windows;
using EvdaRel.Common.Log;
using EvdaRel.Model.ImageAction;
using EvdaRel.Model.UserSetting;
using SbmAction.View;
using EvdaRel.Common;

namespace SbmAction.Image.Model.State.Concrete
{
    internal class ActionConfigrationState : IApplicationState
    {
        /// <summary>
        /// Action to configure; never null after construction, and it is the one executed as is
        /// when the dialog is skipped.
        /// </summary>
        private IConfiguratableImageAction _action;
        /// <summary>
        /// When true the dialog is always shown; SelectActionState passes its own constructor flag
        /// here, so it is false after a silent login.
        /// </summary>
        private bool _needToShow;

        /// <summary>
        /// Read once at construction; it is the same shared instance that Execute reads again into
        /// a local.
        /// </summary>
        private ProcessContext pContext = ProcessContext.Current;

        public ActionConfigrationState(IConfiguratableImageAction action, bool needToShow)
        {
            // A null action is rejected at once, so every later call on _action can assume an
            // instance.
            if (action == null)
            {
                throw new ArgumentException("ActionConfigrationState.ActionConfigrationState: action");
            }

            _action = action;
            _needToShow = needToShow;
        }

        public bool Execute(StateContext context)
        {
            var pContext = ProcessContext.Current;
            try
            {
                // Checking cancellation before any window is shown lets a cancel from an earlier
                // state end here through the OperationCanceledException catch.
                pContext.ThrowIfCancellationRequested();
                // The processing screen gets the shared cancel callback, so the user can cancel
                // while the settings load.
                Common.WindowManager.Current.ShowProcessing(pContext.CheckCancelAction);
                // Either setting is null when its loading threw; a null action setting is still
                // passed to Initialize and later forces the dialog.
                var actionSetting = GetActionSetting(pContext.Job.DeviceId);
                var modelSetting = GetModelSetting(App.Model);
                _action.Initialize(actionSetting);
                if (NeedToShowDialog(context, actionSetting, modelSetting))
                {
                    // The dialog may hand back a different action from its view model; the
                    // settings go by ref because the helper clears the caller's references.
                    switch (ShowActionConfigurationDialog(out IImageAction action, ref actionSetting, ref modelSetting))
                    {
                        case ActionConfigurationDialogResult.Ok:
                            context.SetState(new ExecuteActionState(action));
                            break;

                        case ActionConfigurationDialogResult.Cancel:
                            context.SetState(new EndProcessState());
                            break;

                        // Logout goes back to sign-in with the login dialog forced, since the
                        // constructor flag is true.
                        case ActionConfigurationDialogResult.Logout:
                            context.SetState(new SelectActionState(true));
                            break;

                        default:
                            throw new Exception("Unknwon ActionConfigurationDialogResult");
                    }
                }
                else
                {
                    context.SetState(new ExecuteActionState(_action));
                }

                // Execute returns true after each next state is set, and both catch blocks do the
                // same.
                return true;
            }
            catch (OperationCanceledException)
            {
                // A cancel raised anywhere in the try, including during the dialog, ends the job
                // without an error message.
                Logger.WriteInfo("ActionConfigurationState.Execute:OperationCanceledException");
                Common.WindowManager.Current.DeleteAllWindow();
                context.SetState(new EndProcessState());
                return true;
            }
            catch (Exception ex)
            {
                // Any other failure closes every window before the failed message is shown, then
                // ends the job.
                Logger.WriteError(ex, "ActionConfiguration.Execute:Exception");
                Common.WindowManager.Current.DeleteAllWindow();
                Common.WindowManager.Current.ShowConfirmation(EvdaRel.Multilingual.Resources.UID_MESSAGE_TEXT_ACTION_FAILED, false);
                context.SetState(new EndProcessState());
                return true;
            }
        }

        /// <summary>
        /// In case of
        /// 1. Request from previous state
        /// 2. Setting not exist
        /// 3. Action cannot be executed
        /// 4. User setting
        /// </summary>
        private bool NeedToShowDialog(StateContext context, ActionUserSetting actionSetting, ModelUserSetting modelSetting)
        {
            // The checks run in this order and the first match wins. Example: flag false, both
            // settings loaded, CanExecute true and IsShowActionDialogNext false gives false, so
            // the action runs without the dialog.
            if (_needToShow)
            {
                Logger.WriteInfo("ActionConfigrationState.Execute: Request from previous state");
                return true;
            }

            if (actionSetting == null)
            {
                Logger.WriteInfo("ActionConfigrationState.Execute: User action is not set");
                return true;
            }

            if (_action.CanExecute == false)
            {
                Logger.WriteInfo("ActionConfigrationState.CheckCymerelAction: Cannot execute action");
                return true;
            }

            // A null model setting means loading it failed, so the dialog is shown to let the user
            // set it again.
            if (modelSetting == null || modelSetting.IsShowActionDialogNext)
            {
                Logger.WriteInfo("SelectActionState.Execute: Show dialog (ModelSetting null = {0})", modelSetting == null);
                return true;
            }

            Logger.WriteInfo("ActionConfigrationState.CheckCymerelAction: Skip dialog");
            return false;
        }

        /// <summary>
        /// Builds a view model from the current action, device id, model and token, shows the view
        /// as the only window, then reads the chosen action and the dialog result back from the
        /// view model.
        /// </summary>
        private ActionConfigurationDialogResult ShowActionConfigurationDialog(out IImageAction action, ref ActionUserSetting actionSetting, ref ModelUserSetting modelSetting)
        {
            var vm = new ActionConfigurationVm(_action, pContext.Job.DeviceId, App.Model, pContext.Cts.Token);
            vm.ApplyUserSetting(actionSetting, modelSetting);
            // The view model already holds the values, so the caller's references are cleared;
            // after this call Execute's locals are null.
            actionSetting = null;
            modelSetting = null;
            // The view is created through the UI-thread helper because WPF controls belong to the
            // thread that creates them.
            var dialog = TaskHelper.RunInUiThreadSync(new Func<ActionConfigurationView>(() => 
            {
                return new ActionConfigurationView
                {
                    DataContext = vm
                };
            })) as ActionConfigurationView;

            CymerelAccountInfo accountInfo = null;
            // Account info, with the view's logout handler wired to the button, is passed only
            // when the view model reports a login; otherwise null goes to ShowUserControl.
            if (vm.IsLogined)
            {
                accountInfo = new CymerelAccountInfo
                {
                    AccountName = vm.CymerelAccountName,
                    OnLogoutButtonClicked = new RoutedEventHandler(dialog.btnLogOut_Click),
                };
            }

            pContext.ThrowIfCancellationRequested();
            // Auto save is on only around ShowUserControl, so parameter changes are saved while
            // the view is shown and not afterward.
            vm.AutoSaveOnParameterChanged = true;
            Common.WindowManager.Current.DeleteAllWindow();
            Common.WindowManager.Current.ShowUserControl(dialog, ProcessContext.Current.CheckCancelAction, accountInfo);
            vm.AutoSaveOnParameterChanged = false;

            // vm.Action and vm.DialogResult are read only after ShowUserControl returns.
            action = vm.Action;
            return vm.DialogResult;
        }

        /// <summary>
        /// Returns a new setting for the device, loaded from local data when there is any; any
        /// exception gives null, which NeedToShowDialog treats as a missing setting.
        /// </summary>
        private ActionUserSetting GetActionSetting(string deviceId)
        {
            try
            {
                var setting = new ActionUserSetting(deviceId);
                if (setting.HasLocalData)
                {
                    setting.Load(App.Model);
                }

                return setting;
            }
            catch (Exception ex)
            {
                Logger.WriteError(ex, "ActionConfigurationState.GetActionSetting: Exception");
                return null;
            }
        }

        /// <summary>
        /// Same pattern for the model: loaded when local data exists, null on any exception, and a
        /// null here forces the dialog.
        /// </summary>
        private ModelUserSetting GetModelSetting(string model)
        {
            try
            {
                var setting = new ModelUserSetting(model);
                if (setting.HasLocalData)
                {
                    setting.Load();
                }

                return setting;
            }
            catch (Exception ex)
            {
                Logger.WriteError(ex, "ActionConfigurationState.GetModelSetting: Exception");
                return null;
            }
        }
    }
}
