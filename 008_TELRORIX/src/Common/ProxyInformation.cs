/*
 * Loads and saves the proxy account settings of the shared Proxy entity, using a stored file and a
 * working copy named with a timestamp. SetPathProxy fills both paths. ReadProxy calls it first,
 * but WriteProxy does not and uses whichever paths were set last. A read turns the stored file
 * into the working copy with Decode, copies three PROXY keys into Proxy.Instance and deletes the
 * copy. A write rebuilds the copy, overwrites those keys and encodes it back over the stored file.
 */
using System;
using System.IO;

namespace TELRORIX.Common
{
    public class ProxyInformation
    {
        /// <summary>
        /// Full path of the stored proxy file. It stays empty until SetPathProxy succeeds, and
        /// WriteProxy needs it to be set already.
        /// </summary>
        public static string m_proxy = string.Empty;
        private static string m_proxyTmp = string.Empty;
        private static readonly TELRORIX.Entity.Proxy Proxy = TELRORIX.Entity.Proxy.Instance;

        public static bool SetPathProxy()
        {
            try
            {
                string appDataFolder = BRATEVEXUtility.GetAppDataFolderName();
                // The stamp has sixteen digits: year, month, day, hour, minute, second and
                // hundredths of a second. Each call therefore picks a new working-copy name unless
                // two calls fall in the same hundredth.
                string time = DateTime.Now.ToString("yyyyMMddHHmmssff");

                m_proxy = Path.Combine(BRATEVEXUtility.GetAllUserPath(appDataFolder), "Proxy.ini");
                m_proxyTmp = Path.Combine(BRATEVEXUtility.GetAllUserPath(appDataFolder), time + "ProxyTmp.ini");
                return true;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return false;
            }
        }

        public static bool ReadProxy()
        {
            try
            {
                if (!SetPathProxy()) return false;
                if (!File.Exists(m_proxy)) return false;

                bool flag = BRATEVEXUtility.Decode(m_proxy, m_proxyTmp);
                if (!flag) return false;

                string sServiceRequest = BRATEVEXUtility.GetAppSettingInfo(APPSETTINGTYPE.PROXY, "ServiceRequestInputProxyAccount", m_proxyTmp);
                // A missing or empty value falls back to "0", whereas the user name and password
                // below fall back to empty.
                Proxy.ServiceRequest = (!string.IsNullOrEmpty(sServiceRequest)) ? sServiceRequest : "0";
                string sUserName = BRATEVEXUtility.GetAppSettingInfo(APPSETTINGTYPE.PROXY, "ProxyAccountUser", m_proxyTmp);
                Proxy.UserName = (!string.IsNullOrEmpty(sUserName)) ? sUserName : string.Empty;
                string sPassWord = BRATEVEXUtility.GetAppSettingInfo(APPSETTINGTYPE.PROXY, "ProxyAccountPass", m_proxyTmp);
                Proxy.PassWord = (!string.IsNullOrEmpty(sPassWord)) ? sPassWord : string.Empty;

                BRATEVEXUtility.DeleteFileINI(m_proxyTmp, true);
                return true;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return false;
            }
        }

        public static bool WriteProxy()
        {
            try
            {
                // With no stored file yet, an empty copy is started, so the first save holds only
                // these three keys. Otherwise the stored file is decoded first, so keys not
                // written below stay as they were in the copy.
                if (!File.Exists(m_proxy)) BRATEVEXUtility.CreateNewFile(m_proxyTmp);
                else
                {
                    bool flag = BRATEVEXUtility.Decode(m_proxy, m_proxyTmp);
                    if (!flag) return false;
                }
                BRATEVEXUtility.WriteFileINI(APPSETTINGTYPE.PROXY.ToString(), "ServiceRequestInputProxyAccount", TELRORIX.Entity.Proxy.Instance.ServiceRequest ?? string.Empty, m_proxyTmp);
                BRATEVEXUtility.WriteFileINI(APPSETTINGTYPE.PROXY.ToString(), "ProxyAccountUser", TELRORIX.Entity.Proxy.Instance.UserName ?? string.Empty, m_proxyTmp);
                BRATEVEXUtility.WriteFileINI(APPSETTINGTYPE.PROXY.ToString(), "ProxyAccountPass", TELRORIX.Entity.Proxy.Instance.PassWord ?? string.Empty, m_proxyTmp);

                BRATEVEXNativeMethods.EncodeXMLFile(m_proxyTmp, m_proxy);
                BRATEVEXUtility.DeleteFileINI(m_proxyTmp, true);
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return false;
            }
            return true;
        }
    }
}
