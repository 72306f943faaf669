/*
 * Favorite root keys numbered 0 to 4; OCR_SCAN and EMAIL_ME alias OCRSCAN and EMAIL.
 */
namespace TELRORIX
{
    public enum CYMEREL_FAVORITE_ROOT_KEY
    {
        SCAN = 0,
        OCRSCAN,
        EMAIL,
        VCARD,
        // used by 001
        OCR_SCAN = OCRSCAN,
        EMAIL_ME = EMAIL,
        OCR = 4,
    }
}
