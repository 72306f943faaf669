namespace RENTAVEX.Entity
{
    /// <summary>
    /// Class DataScanToFolder
    /// </summary>
    public class DataScanToFolder
    {
        /// <summary>
        /// Get or set Key
        /// </summary>
        public string Key { get; set; }

        /// <summary>
        /// Get or set Name
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Get or set Path
        /// </summary>
        public string Path { get; set; }
    }
}
