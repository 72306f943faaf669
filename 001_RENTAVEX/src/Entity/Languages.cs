namespace RENTAVEX.Entity
{
    /// <summary>
    /// Class Languages
    /// </summary>
    public class Languages
    {
        /// <summary>
        /// Get or set Id
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Get or set Name
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Get or set DisplayName
        /// </summary>
        public string DisplayName { get; set; }
    }
}
