using IF;
using System.Windows;

namespace RENTAVEX.Entity
{
    /// <summary>
    /// Class SaveAsFileType
    /// </summary>
    public class SaveAsFileType
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public SaveAsFileType()
        {
            // OCR choice is hidden and off by default; callers must turn both on for file types
            // that offer it.
            VisibilityOCR = Visibility.Collapsed;
            IsOCR = false;
        }

        /// <summary>
        /// Get or set DisplayName
        /// </summary>
        public string DisplayName { get; set; }

        /// <summary>
        /// Get or set FileType
        /// </summary>
        public string FileType { get; set; }

        /// <summary>
        /// Get or set IsSaveEachDocument
        /// </summary>
        public bool IsSaveEachDocument { get; set; }

        /// <summary>
        /// Get or set IsOCR
        /// </summary>
        public bool IsOCR { get; set; }


        /// <summary>
        /// Get or set VisibilityOCR
        /// </summary>
        public Visibility VisibilityOCR { get; set; }
    }
}
