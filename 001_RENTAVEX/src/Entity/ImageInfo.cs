using System;

namespace RENTAVEX.Entity
{
    /// <summary>
    /// Image Info
    /// </summary>
    public class ImageInfo
    {
        private static ImageInfo m_instance;
        /// <summary>
        /// Returns one shared instance, so every caller reads and writes the same image fields.
        /// </summary>
        public static ImageInfo CreateInstance()
        {
            return m_instance ?? (m_instance = new ImageInfo());
        }
       

        /// <summary>
        /// Path Image File
        /// </summary>
        public string PathImageFile { get; set; }

        /// <summary>
        /// width
        /// </summary>
        public Int64 Width { get; set; }

        /// <summary>
        /// Height
        /// </summary>
        public Int64 Height { get; set; }

        /// <summary>
        /// ImageType
        /// </summary>
        public Int32 ImageType { get; set; }

        /// <summary>
        /// Resolution
        /// </summary>
        public Int32 Resolution { get; set; }

    }
}
