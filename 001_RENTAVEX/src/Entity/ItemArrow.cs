namespace RENTAVEX.Entity
{
    /// <summary>
    /// Class ItemArrow
    /// </summary>
    public class ItemArrow
    {
        /// <summary>
        /// Name of item
        /// </summary>
        public string Name { get; set; }
        
        /// <summary>
        /// Path of item
        /// </summary>
        public string Path { get; set; } //phan duong dan
    }
}
