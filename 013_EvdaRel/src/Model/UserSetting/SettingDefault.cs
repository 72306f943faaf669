/*
 * Shared default values for user settings. The data classes copy them when constructed or before
 * deserialization, so changing a value here changes the default both for new settings and for
 * stored settings that lack the member.
 */
using EvdaRel.Model.ImageAction;
namespace EvdaRel.Model.UserSetting
{
    public static class SettingDefault
    {
        public static readonly string FILETYPE_ID_IMAGE = "pdf";
        public static readonly string FILETYPE_ID_DOCUMENT = "application/pdf;searchable";

        public static readonly bool BUNDLE_PAGE = false;
        public static readonly string FILE_PASSWORD = "";

        public static readonly string OCR_LANGUAGE = "Auto";
        public static readonly bool OCR_REMOVE_BLANK = false;
        public static readonly bool OCR_IMAGE_ENHANCEMENT = true;

        public static readonly string SAVELOCATION_ID = "PcOrNetwork";

        public static readonly bool IS_SHOW_ACTION_DIALOG = false;
        public static readonly ImageActionType ACTION_TYPE = ImageActionType.ScanToRenvelin;
    }
}
