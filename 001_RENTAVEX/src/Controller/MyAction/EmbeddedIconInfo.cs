/*
 * Value type pairing a FileName string with an integer IconIndex.
 */
namespace RENTAVEX.Controller.MyAction
{
    public struct EmbeddedIconInfo
    {
        public string FileName;
        public int IconIndex;
    }
}
