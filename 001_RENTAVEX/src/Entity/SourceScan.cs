/*
 * Holds one scan source with its numeric value and display name.
 */
namespace RENTAVEX.Entity
{
    public class SourceScan
    {
        public int Value { get; set; }
        public string Source { get; set; }
        public string DisplayName{ get; set; }
    }
}
