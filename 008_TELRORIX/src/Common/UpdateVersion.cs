/*
 * Downloads a file over HTTP for the update process. DownLoadFile calls DownLoader to get a
 * readable stream, then copies it in chunks into a local file and returns false on any failure.
 * DownLoader sends a request through HttpWebRequest and closes that response, then opens the
 * content with a WebClient, so the URL is contacted twice. Proxy settings are loaded through
 * ProxyUtility before either call.
 */
namespace TELRORIX.Common
{
    using TELRORIX.Entity;
    using TELRORIX.PrinterController;
    using TELRORIX.ProxyEx;
    using System;
    using System.IO;
    using System.Net;

    public class UpdateVersion
    {
        /// <summary>
        /// Returns an open stream for URLString, or null when one of the five caught exception
        /// types occurs. Any other exception, such as a WebException from GetResponse or OpenRead,
        /// reaches the caller, and the caller must close the returned stream.
        /// </summary>
        public static Stream DownLoader(string URLString)
        {
            HttpWebRequest request = null;
            HttpWebResponse response = null;
            Stream stream = null;

            using (WebClient client = new WebClient())
            {
                try
                {
                    LogCtrl.WritelogInfo(LogMessage.DOWNLOADER_1 + URLString);
                    request = (HttpWebRequest)WebRequest.Create(URLString);
                    ProxyUtility utility = new ProxyEx.ProxyUtility();
                    utility.ReadProxy();
                    // Credentials are attached only when PrinterUtil.CompareValue accepts the URL
                    // against AppSettings UpdateFileInfo; for other URLs the request and the
                    // WebClient keep their default proxy.
                    if (PrinterUtil.CompareValue(URLString, AppSettings.CreateInstance().UpdateFileInfo))
                    {
                        // A user name or a password alone is enough. The proxy address is the one
                        // the request's current proxy picks for this URL, and the same proxy is
                        // given to both objects so both calls below use the credentials.
                        if (!string.IsNullOrEmpty(TELRORIX.Entity.Proxy.Instance.UserName) || !string.IsNullOrEmpty(TELRORIX.Entity.Proxy.Instance.PassWord))
                        {
                            WebProxy proxy = new WebProxy(request.Proxy.GetProxy(new Uri(URLString)));
                            proxy.Credentials = new NetworkCredential(TELRORIX.Entity.Proxy.Instance.UserName, TELRORIX.Entity.Proxy.Instance.PassWord);
                            request.Proxy = proxy;
                            client.Proxy = proxy;
                        }
                    }

                    LogCtrl.WritelogInfo(LogMessage.DOWNLOADER_2);
                    // This response is only opened and closed; the stream that is returned comes
                    // from client.OpenRead.
                    response = (HttpWebResponse)request.GetResponse();
                    LogCtrl.WritelogInfo(LogMessage.DOWNLOADER_3);
                    stream = client.OpenRead(URLString);

                    if (response != null)
                    {
                        response.Close();
                    }
                }
                catch (InvalidOperationException exception)
                {
                    LogCtrl.WritelogError(exception);

                    return null;
                }
                catch (NotSupportedException exception)
                {
                    LogCtrl.WritelogError(exception);

                    return null;
                }
                catch (ArgumentNullException exception)
                {
                    LogCtrl.WritelogError(exception);

                    return null;
                }
                catch (System.Security.SecurityException exception)
                {
                    LogCtrl.WritelogError(exception);

                    return null;
                }
                catch (UriFormatException exception)
                {
                    LogCtrl.WritelogError(exception);

                    return null;
                }
            }
            return stream;
        }

        /// <summary>
        /// Returns true only after the whole stream has been written to filePath; a null stream or
        /// any exception gives false. The finally block closes both streams on every path.
        /// </summary>
        public static bool DownLoadFile(string url, string filePath)
        {
            Stream responseStream = null;
            Stream fileStream = null;

            try
            {
                responseStream = DownLoader(url);

                if (responseStream == null)
                {
                    return false;
                }

                if (!File.Exists(filePath))
                {
                    File.Create(filePath).Close();
                }

                // FileMode.Create truncates an existing file, so an earlier download is
                // overwritten rather than appended to.
                fileStream = new FileStream(filePath, FileMode.Create, FileAccess.Write, FileShare.None);

                int count;

                byte[] buffer = new byte[0x800];

                int timeout = 0;
                // DownloadTimeout is read as seconds. A missing, non-numeric, zero or negative
                // value falls back to 60, so "30" gives a ReadTimeout of 30000 ms and "abc" gives
                // 60000 ms.
                int.TryParse(AppSettings.CreateInstance().DownloadTimeout, out timeout);

                if (timeout <= 0)
                {
                    timeout = 60;
                }

                responseStream.ReadTimeout = timeout * 1000;

                while ((count = responseStream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    fileStream.Write(buffer, 0, count);
                }
            }
            catch (Exception exception)
            {
                LogCtrl.WritelogError(exception);

                return false;
            }
            finally
            {
                if (responseStream != null)
                {
                    responseStream.Close();
                }

                if (fileStream != null)
                {
                    fileStream.Close();
                }
            }

            return true;
        }
    }
}
