/*
 * Internal setting kinds DASH_SETTING, SCAN_SETTING_DEFAULT and SCAN_SETTING_FAVORITE, numbered 0
 * to 2.
 */
namespace TELRORIX
{
    internal enum USERSETTINGTYPE
    {
        DASH_SETTING = 0,
        SCAN_SETTING_DEFAULT ,
        SCAN_SETTING_FAVORITE 
    }
}
