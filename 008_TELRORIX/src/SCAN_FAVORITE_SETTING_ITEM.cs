/*
 * Favorite scan setting items, with gaps at 6, 9 and 12. The aliases below reuse these numbers, so
 * COLOR and COLOR_MODE are both 1, and TITLE is 0 through SCAN_NAME.
 */
namespace TELRORIX
{
    public enum SCAN_FAVORITE_SETTING_ITEM
    {
        SCAN_SETTING_NAME = 0,
        COLOR_SETTING,
        RESOLUTION,
        DOCUMENT_SIZE,
        GROUP_FILE_FORMAT,
        PDF_PASSWORD,
        BRIGHTNESS = 7,
        CONTRAST,
        SCAN_TO_EMAIL = 10,
        SERVICE_SAVE_FILE,
        OCR_LANGUAGE = 13,
        BLANK_PAGE_REMOVABLE,
        IMAGE_ENHANCEMENT,
        // used by 001
        SCAN_NAME = SCAN_SETTING_NAME,
        COLOR = COLOR_SETTING,
        COLOR_MODE = COLOR_SETTING,
        FILE_FORMAT = GROUP_FILE_FORMAT,
        FILE_PASSWORD = PDF_PASSWORD,
        DENSITY = BRIGHTNESS,
        OCR_LANG = OCR_LANGUAGE,
        /// <summary>
        /// These take the new values 16 to 18, after IMAGE_ENHANCEMENT at 15.
        /// </summary>
        BLANK_PAGE_OR_ENHANCEMENT = 16,
        NOTICE_AND_ENHANCEMENT = 17,
        WHITE_FRAME_REMOVAL = 18,
        TITLE = SCAN_NAME,
    }
}
