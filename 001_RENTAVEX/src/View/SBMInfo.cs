/*
 * Plain data holder pairing a settable location string with a path string.
 */
namespace RENTAVEX.View
{
    public class SBMInfo
    {
        public SBMInfo()
        {
        }
        public string Location { get; set; }
        public string Path { get; set; }
    }
}
