/*
 * Defines the containers for update data. The shared holder keeps a list of per-printer entries
 * and one common entry. Each entry records a version, size, file name and download locations as
 * strings. The holder and CommonUpdateInfo each keep their own lazily created single instance.
 * ResetCommonUpdateInfo blanks all eight fields of the object passed to it and returns that same
 * object.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace TELRORIX.Entity
{
    public class BRATEVEXUpdateInfo
    {
        private static BRATEVEXUpdateInfo m_instance = null;

        public static BRATEVEXUpdateInfo CreateInstance()
        {
            if (m_instance == null)
                m_instance = new BRATEVEXUpdateInfo();
            return m_instance;
        }
        /// <summary>
        /// Not initialized, so it is null until a caller assigns a list.
        /// </summary>
        public List<AppUpdateInfor> lstPrinter { get; set; }

        public CommonUpdateInfo comUpdateInfo { get; set; }
    }

    public class AppUpdateInfor
    {
        public string FWVersion { get; set; }

        public string Size { get; set; }

        public string File { get; set; }

        public string Http { get; set; }

        public string Ftpsrv { get; set; }

        public string Ftpdir { get; set; }
                   
        public string Ftpid { get; set; }

        public string Ftppass { get; set; }
    
    }

    [Serializable]
    public class CommonUpdateInfo
    {
        private static CommonUpdateInfo m_instanceCommonUpdateInfo = null;

        public static CommonUpdateInfo CreateInstance()
        {
            if (m_instanceCommonUpdateInfo == null)
                m_instanceCommonUpdateInfo = new CommonUpdateInfo();
            return m_instanceCommonUpdateInfo;
        }

        /// <summary>
        /// Mutates the argument in place instead of building a new object, so resetting the shared
        /// instance clears it for every holder. A null argument throws at the first assignment.
        /// </summary>
        public static CommonUpdateInfo ResetCommonUpdateInfo(CommonUpdateInfo common)
        {           
            // Fields get an empty string rather than null, so readers of a reset object get ""
            // back.
            common.AppFile = string.Empty;
            common.AppFileSize = string.Empty;
            common.AppFtpDir = string.Empty;
            common.AppFtpId = string.Empty;
            common.AppFtpPass = string.Empty;
            common.AppFtpSrv = string.Empty;
            common.AppHttp = string.Empty;
            common.AppLastVersion = string.Empty;

            return common;
        }
        public string AppLastVersion { get; set; }

        public string AppFileSize { get; set; }

        public string AppFile { get; set; }

        public string AppHttp { get; set; }

        public string AppFtpSrv { get; set; }

        public string AppFtpDir { get; set; }

        public string AppFtpId { get; set; }

        public string AppFtpPass { get; set; }

    }
    
}
