using EvdaRel.Model.SbmCommon.Interface;

namespace EvdaRel.Model.ImageAction.Actions
{
    public class ScanToImageAction : ImageActionBase
    {
        public ScanToImageAction(IScanAction scanAction) : base(scanAction, ImageActionType.ScanToImage)
        {
        }

        public override string DisplayName => EvdaRel.Multilingual.Resources.UID_ACTIONLIST_TEXT_SCANTOIMAGE;

        public static bool IsSupported(string scanActionId)
        {
            return scanActionId == ImageActionType.ScanToImage.ToString();
        }
    }
}
