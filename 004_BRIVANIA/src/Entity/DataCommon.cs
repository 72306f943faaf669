/*
 * Shares app-wide data through one DataCommon created lazily: the first CreateInstance call builds
 * it and later calls return that same object. SBMInfo is a plain record of a location id and
 * folder paths, collected in lstServiceInfo, which starts empty.
 */
using System.Collections.Generic;

namespace BRIVANIA.Entity
{
    public class DataCommon
    {
        private static DataCommon m_instance = null;
        public static DataCommon CreateInstance()
        {
            if (m_instance == null)
            {
                m_instance = new DataCommon();
            }
            return m_instance;
        }

        public bool CloseApp { get; set; }
        public string StatusLoginSBM { get; set; }
        public string PathSaveImage { get; set; }
        public List<SBMInfo> lstServiceInfo = new List<SBMInfo>();
    }

    public class SBMInfo
    {
        public string LocationID { get; set; }
        public string FullPathCloud { get; set; }
        public string FolderName { get; set; }
        public string FullPath { get; set; }
    }
}
