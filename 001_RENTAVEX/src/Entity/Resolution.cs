namespace RENTAVEX.Entity
{
    /// <summary>
    /// Class Resolution
    /// </summary>
    public class Resolution
    {
        /// <summary>
        /// Get or set Id
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Get or set ResolutionName
        /// </summary>
        public int ResolutionName { get; set; }

        /// <summary>
        /// Get or set DisplayName
        /// </summary>
        public string DisplayName { get; set; }
    }
}
