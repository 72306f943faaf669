/*
 * Builds the list of image actions for one connection and tracks the chosen action through each
 * action's IsSelected flag. The view model stores no selection of its own: SelectedAction is
 * worked out from the list. Every IsSelected change on any action is raised again as a
 * SelectedAction change. Stored settings come in through SetUserSetting and go out through
 * SaveUserSetting.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using EvdaRel.Common;
using EvdaRel.Model.ImageAction;
using EvdaRel.Model.UserSetting;

namespace EvdaRel.View
{
    /// <summary>
    /// ActionListView のビューモデル: 接続先のアクション一覧と選択中のアクション
    /// </summary>
    public class ActionListVm : INotifyPropertyChanged
    {
        public ActionListVm(ImageActionInformation info, CancellationToken token, bool isPlugin)
        {
            var factory = new ImageActionFactory(info, token);
            ImageActionList = factory.GetActionList(isPlugin);
            IImageAction defaultAction = factory.GetDefaultAction(ImageActionList);
            if (defaultAction != null)
            {
                defaultAction.IsSelected = true;
            }

            foreach (var action in ImageActionList)
            {
                // Without this relay, bindings to SelectedAction would not refresh when an action
                // is checked in the list.
                action.PropertyChanged += (s, e) =>
                {
                    if (e.PropertyName == "IsSelected")
                    {
                        this.PropertyChanged.RaisePropertyChanged(this, "SelectedAction");
                    }
                };
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public IList<IImageAction> ImageActionList { get; private set; }

        /// <summary>
        /// Returns the first selected action in list order, or null when none is selected.
        /// </summary>
        public IImageAction SelectedAction => ImageActionList.FirstOrDefault(x => x.IsSelected);

        /// <summary>
        /// Selects the stored action; false when nothing is stored or the action is not offered.
        /// </summary>
        public bool SetUserSetting(ActionUserSetting setting)
        {
            IImageAction action = setting == null ? null : ImageActionList.FirstOrDefault(x => x.Type == setting.Action);
            if (action == null)
            {
                return false;
            }

            foreach (var item in ImageActionList)
            {
                // Clears every other action so only the stored one stays selected; each flag
                // change also raises SelectedAction through the relay.
                item.IsSelected = item == action;
            }
            return true;
        }

        public void SaveUserSetting(ActionUserSetting setting)
        {
            // With nothing selected, the stored action is left unchanged.
            if (SelectedAction != null)
            {
                setting.Action = SelectedAction.Type;
            }
        }
    }
}
