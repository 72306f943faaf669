namespace RENTAVEX.Entity
{
    /// <summary>
    /// Class ProcessDocument
    /// </summary>
    public class ProcessDocument
    {
        /// <summary>
        /// string DataReference
        /// </summary>
        public string dataReference;

        /// <summary>
        /// DocumentProcess
        /// </summary>
        public DocumentProcess documentProcess;
    }
}
