using System.Collections.Generic;

namespace RENTAVEX.Entity
{
    /// <summary>
    /// Class ListTaskResult
    /// </summary>
    public class ListTaskResult
    {

        /// <summary>
        /// List of ClouldTask
        /// </summary>
        public List<ClouldTask> tasks { get; set; }
    }
}
