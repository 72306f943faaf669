/*
 * Turns the scan actions from SbmService.Current into IImageAction objects, picking a concrete
 * class for each by asking each action class's IsSupported in turn. GetActionList builds a sorted
 * list from every action, or from only the one at index 3 when isPlugin is set. GetImageAction
 * builds one action by id, and GetDefaultAction picks from a list already built. The stored info
 * and token reach only ScanToRenvelinAction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EvdaRel.Common.Log;
using System.Threading;
using EvdaRel.Model.ImageAction.Actions;
using EvdaRel.Model.SbmCommon;
using EvdaRel.Model.SbmCommon.Interface;
using EvdaRel.Model.UserSetting;

namespace EvdaRel.Model.ImageAction
{
    public class ImageActionFactory
    {
        private ImageActionInformation _info;
        private CancellationToken _token;

        #region コンストラクタ

        public ImageActionFactory(ImageActionInformation info, CancellationToken token)
        {
            _info = info;
            _token = token;
        }

        #endregion

        #region パブリック メソッド

        /// <summary>
        /// アクション リストを取得
        /// </summary>
        public IList<IImageAction> GetActionList(bool isPlugin)
        {
            IList<IScanAction> actionList = SbmService.Current.GetActions(); 

            List<IImageAction> list = new List<IImageAction>();
            if (isPlugin)
            {
                try
                {
                    // If the list has fewer than four entries, the exception is caught below and
                    // logged, and an empty list is returned.
                    IImageAction imageAction = this.CreateImageAction(actionList[3]);
                    if (imageAction != null)
                    {
                        list.Add(imageAction);
                    }
                }
                catch (Exception e)
                {
                    Logger.WriteError(e, "ImageActionFactory.GetActionList: Exception");
                }                
            }
            else
            {
                foreach (IScanAction action in actionList)
                {
                    // The try sits inside the loop, so an action that fails to build is logged and
                    // skipped while the rest are still added.
                    try
                    {
                        IImageAction imageAction = this.CreateImageAction(action);
                        if (imageAction != null)
                        {
                            list.Add(imageAction);
                        }
                    }
                    catch (Exception e)
                    {
                        Logger.WriteError(e, "ImageActionFactory.GetActionList: Exception");
                    }
                }
            }

            // Sorting by each Type's Index() makes the result order independent of the order
            // GetActions returns; OrderBy is stable, so equal indexes keep their source order.
            return new List<IImageAction>(list.OrderBy(x => x.Type.Index()));
        }

        public IImageAction GetImageAction(ImageActionType type)
        {
            IList<IScanAction> actionList = SbmService.Current.GetActions();
            // Nothing is caught here: First throws when no action id equals type.ToString(), and
            // the result is null if no action class supports that id.
            IScanAction action = actionList.First(x => x.ScanActionId == type.ToString());
            return this.CreateImageAction(action);
        }

        public IImageAction GetDefaultAction(IList<IImageAction> list)
        {
            if (list == null)
            {
                return null;
            }

            IImageAction defaultAction = list.FirstOrDefault(x => x.Type == SettingDefault.ACTION_TYPE);
            // Falls back to the first element when no item has the default type, which gives null
            // for an empty list.
            return defaultAction ?? list.FirstOrDefault();
        }

        #endregion

        #region プライベート メソッド

        /// <summary>
        /// アクションを作る
        /// </summary>
        private IImageAction CreateImageAction(IScanAction action)
        {
            Logger.WriteInfo("ImageActionFactory.CreateAction: action = {0}", action.ScanActionId);

            IImageAction imageAction = null;

            // The first match wins, so the order of these checks decides which class takes an id
            // that several IsSupported checks accept; an id that none accepts yields null.
            if (ScanToImageAction.IsSupported(action.ScanActionId))
            {
                Logger.WriteInfo("ImageActionFactory.CreateAction: match ScanToImage");
                imageAction = new ScanToImageAction(action);
            }
            else if (ScanToExplorerAction.IsSupported(action.ScanActionId))
            {
                Logger.WriteInfo("ImageActionFactory.CreateAction: match ScanToExplorer");
                imageAction = new ScanToExplorerAction(action);
            }
            else if (ScanToEmailAction.IsSupported(action.ScanActionId))
            {
                Logger.WriteInfo("ImageActionFactory.CreateAction: match ScanToEmaillication");
                imageAction = new ScanToEmailAction(action);
            }
            else if (ScanToRenvelinAction.IsSupported(action.ScanActionId))
            {
                Logger.WriteInfo("ImageActionFactory.CreateAction: match ScanToRenvelin");
                imageAction = new ScanToRenvelinAction(action, _info, _token);
            }

            return imageAction;
        }

        #endregion
    }
}
