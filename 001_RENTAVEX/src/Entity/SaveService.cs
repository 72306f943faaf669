namespace RENTAVEX.Entity
{
    /// <summary>
    /// Class SaveService
    /// </summary>
    public class SaveService
    {
        /// <summary>
        /// Get or set Nameopt
        /// </summary>
        public string Nameopt { get; set; }

        /// <summary>
        /// Get or set Pathopt
        /// </summary>
        public string Pathopt { get; set; }

        /// <summary>
        /// Get or set Id
        /// </summary>
        public string Id { get; set; }
    }
}
