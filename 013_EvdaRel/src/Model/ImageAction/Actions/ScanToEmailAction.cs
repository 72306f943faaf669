using EvdaRel.Model.SbmCommon.Interface;

namespace EvdaRel.Model.ImageAction.Actions
{
    public class ScanToEmailAction : ImageActionBase
    {
        public ScanToEmailAction(IScanAction scanAction) : base(scanAction, ImageActionType.ScanToEmail)
        {
        }

        public override string DisplayName => EvdaRel.Multilingual.Resources.UID_ACTIONLIST_TEXT_SCANTOEMAIL;

        public static bool IsSupported(string scanActionId)
        {
            return scanActionId == ImageActionType.ScanToEmail.ToString();
        }
    }
}
