/*
 * Scan edit tags ROTATE through SETTINGS, numbered 0 to 4 in order.
 */
namespace TELRORIX
{
    public enum SCANTAG
    {
        ROTATE = 0,
        CROP,
        ENHANCE,
        RESIZE,
        SETTINGS
    }
}
