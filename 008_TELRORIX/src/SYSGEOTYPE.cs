/*
 * Geographic info kinds numbered explicitly from 1 to 11, so the default value 0 has no member.
 */
namespace TELRORIX
{
    public enum SYSGEOTYPE
    {
        GEO_NATION = 1,
        GEO_LATITUDE = 2,
        GEO_LONGITUDE = 3,
        GEO_ISO2 = 4,
        GEO_ISO3 = 5,
        GEO_RFC1766 = 6,
        GEO_LCID = 7,
        GEO_FRIENDLYNAME = 8,
        GEO_OFFICIALNAME = 9,
        GEO_TIMEZONES = 10,
        GEO_OFFICIALLANGUAGES = 11
    }
}
