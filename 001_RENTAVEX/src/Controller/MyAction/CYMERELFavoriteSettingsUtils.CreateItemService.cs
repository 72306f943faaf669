/*
 * Fills an ItemService from a dynamic settings object according to its Location value and returns
 * true only when the fields that location needs are present. The local case takes a file path or
 * falls back to a default folder under the user's Pictures folder. The other case converts
 * container info through ConvertContainerInfoToRenvelin and copies cloud, service and subject
 * fields. Other exceptions are logged and leave the result false.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace RENTAVEX.Controller.MyAction
{
    public partial class CYMERELFavoriteSettingsUtils
    {
        private bool CreateItemServiceByCYMERELSetting(dynamic cymerelData, ref RENTAVEX.Entity.ItemService itemService)
        {
            bool valueReturn = false;
            try
            {
                // Location values other than the two cases match nothing, so the method returns
                // false.
                switch ((string)cymerelData.Location.Value)
                {
                    case "PCorNetwork":
                        // The bare catch handles a missing or unreadable filePath member on the
                        // dynamic object by switching to the default folder.
                        try
                        {
                            itemService.PathName = cymerelData.PCorNetwork.filePath.ToString();
                        }
                        catch
                        {
                            string myDocument = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
                            itemService.PathName = Path.Combine(myDocument, TELRORIX.Constant.DEFAULT_FOLDER);
                            TELRORIX.Common.LogCtrl.WritelogInfo("Fail to find cymerelData.PCorNetwork.filePath so use default path");
                        }
                        itemService.Name = TELRORIX.Constant.SERVICE_LOCAL;
                        if (!string.IsNullOrEmpty(itemService.PathName))
                            valueReturn = true;
                        break;
                    case "CYMEREL":
                        string pathId;
                        string pathName;
                        ConvertContainerInfoToRenvelin(out pathId,
                                                  out pathName,
                                                  cymerelData.cymerel.containerId.ToString(),
                                                  cymerelData.cymerel.containerPath.ToString());
                        itemService.PathId = pathId;
                        itemService.Name   = cymerelData.cymerel.cloudName.ToString();
                        itemService.PathName = pathName;
                        itemService.ServiceId = cymerelData.cymerel.serviceId.ToString();
                        itemService.Subject = cymerelData.subject.ToString();
                        // Because && binds tighter than ||, a ServiceId equal to ScanEmailLink
                        // makes the result true even when PathName, Name or PathId are empty.
                        if (!string.IsNullOrEmpty(itemService.PathName) &&
                            !string.IsNullOrEmpty(itemService.Name) &&
                            (itemService.PathId != null) &&
                            !string.IsNullOrEmpty(itemService.ServiceId) ||
                            itemService.ServiceId.Equals(TELRORIX.Entity.AppSettings.CreateInstance().ScanEmailLink))
                            valueReturn = true;
                        break;
                }
            }
            catch (Exception error)
            {
                // Fields already written to itemService before the exception stay set, because it
                // is passed by ref.
                TELRORIX.Common.LogCtrl.WritelogError(error);
            }
            return valueReturn;
        }
    }
}
