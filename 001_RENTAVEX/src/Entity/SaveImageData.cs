using System.Collections.Generic;
using RENTAVEX.Common;

namespace RENTAVEX.Entity
{
    /// <summary>
    /// Save Scan data 
    /// </summary>
    public class SaveImageData
    {
        /// <summary>
        /// Save Scan Status
        /// </summary>
        public SAVE_SCAN_STATUS Status { get; set; }

        /// <summary>
        /// Save normal image.
        /// Default = false
        /// </summary>
        public bool IsSaveNormal { get; set; }

        /// <summary>
        /// Error Message
        /// </summary>
        public string ErrorMessage { get; set; }

        /// <summary>
        /// List Data To send mail
        /// </summary>
        public Dictionary<string, string> ListDataSendMail { get; set; }
    }
}
