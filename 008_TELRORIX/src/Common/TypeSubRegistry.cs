/*
 * Two kinds: SubKey is 0 and SubValue is 1.
 */
namespace TELRORIX.Common
{
    public enum TypeSubRegistry
    {
        SubKey = 0,
        SubValue
    }
}
