namespace RENTAVEX.Entity
{
    /// <summary>
    /// Clas ObjectAccess
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class ObjectAccess<T>
    {
        /// <summary>
        /// Check Access
        /// </summary>
        public bool Access { get; set; }

        /// <summary>
        /// Object
        /// </summary>
        public T Object { get; set; }
    }
}
