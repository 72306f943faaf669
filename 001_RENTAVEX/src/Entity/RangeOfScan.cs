namespace RENTAVEX.Entity
{
    /// <summary>Smallest and largest scan area of a scanner's source (WIA horizontal and vertical extents).</summary>
    public class RangeOfScan
    {
        public double minHorizontal { get; set; }
        public double maxHorizontal { get; set; }
        public double minVertical { get; set; }
        public double maxVertical { get; set; }
        /// <summary>False when the scanner did not answer the last extent read.</summary>
        public bool result { get; set; }
    }
}
