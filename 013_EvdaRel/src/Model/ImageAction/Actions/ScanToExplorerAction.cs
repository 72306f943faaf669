using EvdaRel.Model.SbmCommon.Interface;

namespace EvdaRel.Model.ImageAction.Actions
{
    public class ScanToExplorerAction : ImageActionBase
    {
        public ScanToExplorerAction(IScanAction scanAction) : base(scanAction, ImageActionType.ScanToExplorer)
        {
        }

        public override string DisplayName => EvdaRel.Multilingual.Resources.UID_ACTIONLIST_TEXT_SCANTOEXPLORER;

        public static bool IsSupported(string scanActionId)
        {
            return scanActionId == ImageActionType.ScanToExplorer.ToString();
        }
    }
}
