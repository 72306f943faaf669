/*
 * Client for a document cloud service. It fills the shared ClouldContext with locale, device and
 * base-URL settings, logs the user in, lists services, containers and documents, searches, uploads
 * files as hand-built multipart posts, submits OCR processing jobs and downloads their results.
 * Every request URL is built from ClouldContext.Current.Settings.BaseClouldPath, so SetupSettings
 * must run before any other call. LoginAsync must succeed before authenticated calls, since it
 * stores the credentials, user name, password and service list that later requests read. Downloads
 * poll the task status every five seconds until it settles, then stream the file to disk and
 * delete it on any failure. Web errors are turned into the caller's enum or string from the status
 * code and a scan of the error body.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Net.NetworkInformation;
using RENTAVEX.Entity;
using RENTAVEX.Common;
using IF;
using System.Runtime.InteropServices;
using TELRORIX;
using TELRORIX.Common;
using TELRORIX.Entity;

namespace RENTAVEX.Controller.DocHubManager
{
    /// <summary>
    /// All members are static and share state only through ClouldContext.Current and the dataMaster
    /// singleton, so every caller sees and changes the same settings, credentials, proxy and
    /// service list.
    /// </summary>
    public class DocHubManagerCtrl
    {
        /// <summary>
        /// Singleton read by GetDeviceID. Its DisplayName and m_DefaultScanner decide whether a
        /// scanner description is appended to the device id, and GetDeviceID clears DisplayName the
        /// first time it uses it.
        /// </summary>
        private static DataMasterList dataMaster = DataMasterList.CreateInstance();

        /// <summary>
        /// Values of the Windows wProcessorArchitecture field that SetupSettings maps to Platform
        /// names; any other value, including 0xFFFF, falls to Platform.UNKNOWN.
        /// </summary>
        internal const UInt16 PROCESSOR_ARCHITECTURE_INTEL = 0;
        internal const UInt16 PROCESSOR_ARCHITECTURE_ARM = 5;
        internal const UInt16 PROCESSOR_ARCHITECTURE_IA64 = 6;
        internal const UInt16 PROCESSOR_ARCHITECTURE_AMD64 = 9;
        internal const UInt16 PROCESSOR_ARCHITECTURE_UNKNOWN = 0xFFFF;
        /// <summary>
        /// Sequential layout lets the marshaller fill the fields in the same order and sizes as the
        /// native SYSTEM_INFO structure. The IntPtr and UIntPtr members take the pointer size of
        /// the running process, so the layout matches in 32-bit and 64-bit processes. Only
        /// wProcessorArchitecture is read afterwards.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        internal struct SYSTEM_INFO
        {
            public UInt16 wProcessorArchitecture;
            public UInt16 wReserved;
            public UInt32 dwPageSize;
            public IntPtr lpMinimumApplicationAddress;
            public IntPtr lpMaximumApplicationAddress;
            public UIntPtr dwActiveProcessorMask;
            public UInt32 dwNumberOfProcessors;
            public UInt32 dwProcessorType;
            public UInt32 dwAllocationGranularity;
            public UInt16 wProcessorLevel;
            public UInt16 wProcessorRevision;
        }

        /// <summary>
        /// GetNativeSystemInfo reports the machine's real architecture even to a 32-bit process
        /// running under WOW64, so a 64-bit host is reported as AMD64 rather than Intel; the struct
        /// is filled in place through the ref argument.
        /// </summary>
        [DllImport("kernel32.dll")]
        internal static extern void GetNativeSystemInfo(ref SYSTEM_INFO lpSystemInfo);

        /// <summary>
        /// Builds a new ClouldSettings and assigns it to ClouldContext.Current.Settings, replacing
        /// any earlier one. Languages come from LocalizeHelper, Location from the current language
        /// tag, DeviceId from a constant plus product version and platform, and BaseClouldPath from
        /// the argument. Every PickUrl method and SetDeviceIdAndLocation dereference Settings, so
        /// this has to run first.
        /// </summary>
        public static void SetupSettings(string baseCloudPath)
        {
            SYSTEM_INFO si = new SYSTEM_INFO();
            GetNativeSystemInfo(ref si);
            string platform = string.Empty;
            switch (si.wProcessorArchitecture)
            {
                case PROCESSOR_ARCHITECTURE_INTEL:
                    platform = Platform.I386.ToString();
                    break;
                case PROCESSOR_ARCHITECTURE_ARM:
                    platform = Platform.ARM.ToString();
                    break;
                case PROCESSOR_ARCHITECTURE_IA64:
                    platform = Platform.IA64.ToString();
                    break;
                case PROCESSOR_ARCHITECTURE_AMD64:
                    platform = Platform.AMD64.ToString();
                    break;
                default:
                    platform = Platform.UNKNOWN.ToString();
                    break;
            }

            //cache the settings
            string languages = LocalizeHelper.CurrentLanguages;

            //set locationFormat
            string location = string.Empty;
            
            //ExecuteLanguages.ini (eg. en-US-Us)
            String currentLangLocation = BRATEVEXUtility.m_currentLanguageAndLocation;
            // Location is the second dash-separated segment, so "en-US-Us" gives "US" and later
            // segments are ignored. A tag without a dash, such as "en", leaves location empty;
            // only a null or empty tag falls back to "US".
            if (!string.IsNullOrEmpty(currentLangLocation))
            {
                string[] locationParams = currentLangLocation.Split('-');
                if (locationParams.Length >= 2)
                {
                    location = locationParams[1];
                }
            }
            else
            {
                location = "US";
            }

            LogCtrl.WritelogDebug(string.Format(LogMessage.DOC_HUB_MANAGEER_SETUPSETTING, languages, location));

            // Application.ProductVersion is the version of the running executable, so builds with
            // different version numbers send different device ids.
            string version = Application.ProductVersion;

            ClouldContext context = ClouldContext.Current;

            // Location is upper-cased here, so a segment written "us" is sent as "US". These
            // values are appended to requests later by SetDeviceIdAndLocation, and GetContainers
            // reads VenderId and Languages directly.
            context.Settings = new ClouldSettings()
            {
                Languages = languages,
                Location = location.ToUpper() ,
                VenderId = "Torritix",
                DeviceId = TELRORIX.Constant.DEVICEID + version + "_" + platform,
                BaseClouldPath = baseCloudPath
            };
        }

        /// <summary>
        /// Splits an already split BCP47 tag into language and region. The first subtag is the
        /// language, and the region is the first later subtag that contains no lowercase letter.
        /// Example: {"zh","Hant","TW"} gives lang zh and region TW, because Hant holds lowercase
        /// letters. {"en"} gives lang en and a null region, and an empty array throws
        /// ArgumentException. A numeric region such as 419, or an empty subtag, also passes the
        /// test, because neither contains a lowercase letter.
        /// </summary>
        private static void ParseBcp47tag(string[] subTags, out string lang, out string region)
        {
            //The BCP47 tag. A BCP47 tag follows this grammar: language extlangs script region variants extensions privateuse.
            //Example:ja-Jpan-JP: After parsing, the lang is ja (Japanese), the script is Jpan (Japanese Kanji), the region is JP (Japan) 

            //parse a BCP47 tag
            lang = null;
            region = null;
            if (subTags.Length == 0)
            {
                throw new System.ArgumentException();
            }
            else
            {
                //At least we could get a language. Get this language.
                //subtags.length==1 means we also only get a language, no region and etc.
                lang = subTags[0];
                if (subTags.Length == 1)
                {
                    return;
                }
                else
                {
                    //Here, subtags.length>1, we may get a region. However, a Bcp47 tag consists of a language, number of scripts, a region, number of variants and an extension information.
                    //A usual BCP47 is like :
                    //(1) language-region
                    //(2) language-script-region
                    //We can judge a region by checking this:the subtag is upper case and the lenth is not 0.
                    //Notice:According to the grammar specification of BCP47, a region is 2 upper case chars or 3 number chars. We don't check them.
                    for (int i = 1; i < subTags.Length; i++)
                    {

                        bool myregion = true;
                        // char.IsLower is tested per character, so digits and symbols never
                        // disqualify a subtag, while one lowercase letter anywhere does.
                        for (int j = 0; j < subTags[i].Length; j++)
                        {
                            if (char.IsLower(subTags[i], j))
                            {
                                myregion = false;
                                break;
                            }
                        }
                        if (myregion == true)
                        {
                            region = subTags[i];
                            return;
                        }
                    }
                    //also ends here. We don't get a region information.
                    return;
                }
            }
        }

        /// <summary>
        /// Each PickUrl method reads BaseClouldPath at call time and appends a fixed path, so a URL
        /// always follows the base path that LoginAsync stored last.
        /// </summary>
        private static string PickUrlValidationUser()
        {
            return ClouldContext.Current.Settings.BaseClouldPath + Constant.URL_VALIDATION_USER;
        }

        public  static string PickUrlGetServices()
        {
            return ClouldContext.Current.Settings.BaseClouldPath + Constant.URL_GET_SERVICES;
        }

        private static string PickUrlGetContainers()
        {
            return ClouldContext.Current.Settings.BaseClouldPath + Constant.URL_GET_CONTAINER;
        }
        private static string PickUrlSearchDocument()
        {
            return ClouldContext.Current.Settings.BaseClouldPath + Constant.URL_SEARCH_DOCUMENTS;
        }
        private static string PickUrlGetDocumentAttr()
        {
            return ClouldContext.Current.Settings.BaseClouldPath + Constant.URL_GET_DOCUMENT_ATTR;
        }
        private static string PickUrlCreateInputDocumentUrl()
        {
            return ClouldContext.Current.Settings.BaseClouldPath + "/CYMEREL_RS/urls";
        }
        /// <summary>
        /// taskId is concatenated into the query string exactly as given, and part=documentUrl
        /// selects the URL list that GetOutputDocumentUrl reads.
        /// </summary>
        private static string PickUrlGetOutputDocumentUrl(string taskId)
        {
            return ClouldContext.Current.Settings.BaseClouldPath + "/CYMEREL_RS/tasks?id=" + taskId + "&part=documentUrl";
        }

        private static string PickUrlProcessDocument()
        {
            return ClouldContext.Current.Settings.BaseClouldPath + "/CYMEREL_RS/processors";
        }

        private static string PickUrlGetDocumentTasks()
        {
            return ClouldContext.Current.Settings.BaseClouldPath + Constant.URL_GET_DOCUMENT_TASKS;
        }

        //url for GetUserAvailableProcesses
        private static string PickUrlGetUserAvailableProcesses()
        {
            return ClouldContext.Current.Settings.BaseClouldPath + "/CYMEREL_RS/user/availableProcesses";
        }

        //url for GetUserProfileProcesses
        private static string PickUrlGetUserProfileProcesses()
        {
            return ClouldContext.Current.Settings.BaseClouldPath + "/CYMEREL_RS/profile/setting";
        }

        /// <summary>
        /// When no proxy is stored yet, this takes the system default proxy and attaches the given
        /// credentials to it. Later requests copy ClouldContext.Current.Proxy onto themselves.
        /// Logout clears the stored proxy, so this has to be called again after a logout when the
        /// proxy needs credentials.
        /// </summary>
        public static void SaveProxyInfo(string proxyUser, string proxyPass)
        {
            if (ClouldContext.Current.Proxy == null)
            {
                ClouldContext.Current.Proxy = WebRequest.DefaultWebProxy;
            }

            ClouldContext.Current.Proxy.Credentials = new System.Net.NetworkCredential(proxyUser, proxyPass);
        }

        /// <summary>
        /// Returns true whenever a response object came back and false only when an exception was
        /// thrown and logged. The caller still has to check the HTTP status in result.Response.
        /// Device and locale query parameters are added before the request.
        /// </summary>
        public static bool GetUserAvailableProcesses(out ClouldResult<UserAvailableProcesses> result)
        { 
            result = new ClouldResult<UserAvailableProcesses>();
            try
            {
                IClouldService service = ClouldService.CreateService(PickUrlGetUserAvailableProcesses(), ClouldContext.Current);
                SetDeviceIdAndLocation(service);
                ClouldResponse response = service.RequestAsync();
                result.Response = response;
                return true;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return false;
            }
        }

        #region APIs for CYMEREL Favorite

        /// <summary>
        /// Deserializes an XML file into T. The FileStream is opened before the try block, so a
        /// missing or locked file throws to the caller instead of being logged. Only a failure
        /// during deserialization is logged as a warning and yields null, the default of a class
        /// type. The stream is closed on both paths.
        /// </summary>
        public static T ConvertXmlToObject<T>(string fileName) where T : class
        {
            //Create serializer for this class type which would convert Xml to Object
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            FileStream fs = new FileStream(fileName, FileMode.Open);
            try
            {
                T returnValue = (T)serializer.Deserialize(fs);
                fs.Close();
                return returnValue;
            }
            catch (Exception ex)
            {
 
                if (fs != null)
                {
                    fs.Close();
                }
                LogCtrl.WritelogWarning(ex);
                return default(T);
            }
        }

        /// <summary>
        /// Fetches the profile XML and deserializes it into returnValue. An empty or
        /// whitespace-only body creates a fresh T through Activator, which needs a public
        /// parameterless constructor. On failure returnValue keeps the caller's value and the
        /// result code gives the reason. Web errors are classified by GetErrorCode into
        /// USER_PASS_INCORRECT, NO_SUCH_RESOURCE or NETWORK_ERROR, and any other exception becomes
        /// NETWORK_ERROR.
        /// </summary>
        public static CYMEREL_FAVORITE_ERROR GetUserProfile<T>(ref T returnValue) where T : class
        {
            CYMEREL_FAVORITE_ERROR ret = CYMEREL_FAVORITE_ERROR.SUCCESS;

            // The serializer is created outside the try, so a type that XmlSerializer cannot
            // handle throws to the caller instead of being turned into a result code.
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            try
            {
                IClouldService service = ClouldService.CreateService(PickUrlGetUserProfileProcesses(), ClouldContext.Current);
                SetDeviceIdAndLocation(service);
                ClouldResponse response = service.RequestAsync();

                // Disposing the reader at the end of the using also closes the response stream,
                // which releases the HTTP connection.
                using (System.IO.StreamReader reader = new StreamReader(response.HttpResponse.GetResponseStream()))
                {
                    // An empty body is treated like a missing profile and produces a new default
                    // object rather than a parse error.
                    if (reader.EndOfStream)
                    {
                        LogCtrl.WritelogInfo("CYMERELFavoriteSettingsUtils/GetUserProfile: Create new UserProfile data");
                        returnValue = (T)Activator.CreateInstance(typeof(T));
                    }
                    else
                    {
                        string responseresult = reader.ReadToEnd();


                        // The whole response text is written to the info log together with its
                        // length.
                        LogCtrl.WritelogInfo(String.Format(LogMessage.DOC_HUB_DATA_USER_PROFILE, responseresult.Length, responseresult));

                        if (String.IsNullOrEmpty(responseresult.Trim()))
                        {
                            LogCtrl.WritelogInfo("CYMERELFavoriteSettingsUtils/GetUserProfile: Create new UserProfile data");
                            returnValue = (T)Activator.CreateInstance(typeof(T));
                        }
                        else
                        {
                            LogCtrl.WritelogInfo("CYMERELFavoriteSettingsUtils/GetUserProfile: convert UserProfile data");
                            //convert xml into object
                            System.IO.StringReader xmlStreamReader = new System.IO.StringReader(responseresult);

                            // Malformed XML makes Deserialize throw InvalidOperationException,
                            // which reaches the general catch and is reported as NETWORK_ERROR.
                            T getData = (T)serializer.Deserialize(xmlStreamReader);

                            returnValue = getData;
                        }
                    }
                }
            }
            catch (WebException ex)
            {
                LogCtrl.WritelogWarning(ex);
                DOCHUBERROR docHubErrorCode = GetErrorCode(ex);
                if (docHubErrorCode == DOCHUBERROR.USER_PASS_INCORRECT)
                {
                    ret = CYMEREL_FAVORITE_ERROR.USER_PASS_INCORRECT;
                }
                else if (docHubErrorCode == DOCHUBERROR.NO_SUCH_RESOURCE)
                {
                    ret = CYMEREL_FAVORITE_ERROR.NO_SUCH_RESOURCE;
                }
                else
                {
                    ret = CYMEREL_FAVORITE_ERROR.NETWORK_ERROR;
                }
            }
            catch (Exception ex)
            {
                ret = CYMEREL_FAVORITE_ERROR.NETWORK_ERROR;
                LogCtrl.WritelogError(ex);
            }

            return ret;
        }

        /// <summary>
        /// Posts stringData to url as an octet-stream body and discards the response.
        /// Authentication is attached twice: as NetworkCredential for challenge-based schemes and
        /// as a Basic header built from the cached user name and password, so the first request
        /// already carries the credentials. Returns SUCCESS unless an exception occurs.
        /// </summary>
        public static CYMEREL_FAVORITE_ERROR SetUserProfile(string url, string stringData)
        {
            CYMEREL_FAVORITE_ERROR ret = CYMEREL_FAVORITE_ERROR.SUCCESS;
            try
            {
                HttpWebRequest sendrequest = (HttpWebRequest)WebRequest.Create(url);

                if (ClouldContext.Current.Credentials != null)
                {
                    sendrequest.Credentials = ClouldContext.Current.Credentials;

                    string nameAndPass = ClouldContext.Current.UserName + ":" +
                        ClouldContext.Current.Password;

                    // Example: user "a" with password "b" gives "a:b", which encodes to "YTpi", so
                    // the header becomes "Basic YTpi".
                    nameAndPass = Convert.ToBase64String(Encoding.UTF8.GetBytes(nameAndPass));

                    sendrequest.Headers["Authorization"] = "Basic " + nameAndPass;
                }

                if (ClouldContext.Current.Proxy != null)
                {
                    sendrequest.Proxy = ClouldContext.Current.Proxy;
                }

                sendrequest.Method = Constant.METHOD_POST;
                sendrequest.ContentType = Constant.CONTENT_TYPE_OCTET_STREAM;


                // The body is flushed before GetResponse so all bytes go out. The empty using only
                // disposes the response, because success is judged by GetResponse not throwing; a
                // non-success HTTP status surfaces as WebException.
                using (StreamWriter requestWriter = new StreamWriter(sendrequest.GetRequestStream()))
                {
                    requestWriter.Write(stringData);
                    requestWriter.Flush();

                    using (HttpWebResponse httpResponse = (HttpWebResponse)sendrequest.GetResponse())
                    {
                    }
                }
            }
            catch (WebException ex)
            {
                // Any WebException starts as NETWORK_ERROR. When the machine has a network, the
                // error body is scanned to narrow it to USER_PASS_INCORRECT or NO_SUCH_RESOURCE,
                // and every other body keeps NETWORK_ERROR.
                LogCtrl.WritelogWarning(ex);
                ret = CYMEREL_FAVORITE_ERROR.NETWORK_ERROR;
                if (!NetworkInterface.GetIsNetworkAvailable())
                {
                    ret = CYMEREL_FAVORITE_ERROR.NETWORK_ERROR;
                }
                else if (ret == CYMEREL_FAVORITE_ERROR.NETWORK_ERROR)
                {
                    DOCHUBERROR docHubErrorCode = GetErrorCode(ex);
                    if (docHubErrorCode == DOCHUBERROR.USER_PASS_INCORRECT)
                    {
                        ret = CYMEREL_FAVORITE_ERROR.USER_PASS_INCORRECT;
                    }
                    else if (docHubErrorCode == DOCHUBERROR.NO_SUCH_RESOURCE)
                    {
                        ret = CYMEREL_FAVORITE_ERROR.NO_SUCH_RESOURCE;
                    }
                }
            }
            catch (Exception ex)
            {
                ret = CYMEREL_FAVORITE_ERROR.NETWORK_ERROR;
                LogCtrl.WritelogError(ex);
            }


            return ret;
        }
        #endregion

        /// <summary>
        /// Stores the credentials, points the base path at url, validates the user with one
        /// request, then caches the service list and finally the user name and password. Returns 0
        /// on success and -1 when url is empty, in which case the base path is cleared. For a
        /// WebException it returns the code from ReturnException. Exceptions other than
        /// WebException reach the caller.
        /// </summary>
        public static int LoginAsync(string user, string pass , string url)
        {
            ClouldResult<object> result = new ClouldResult<object>();
            try
            {
                // Credentials go into the shared context before the validation request, which
                // receives that context; a failed login does not clear them here.
                ClouldContext.Current.Credentials = new System.Net.NetworkCredential(user, pass);


                if (!String.IsNullOrEmpty(url))
                {
                    ClouldContext.Current.Settings.BaseClouldPath = url;
                    IClouldService service = ClouldService.CreateService(PickUrlValidationUser(), ClouldContext.Current);
                    result.Response = service.RequestAsync();
                    // Only the status counts; the response is closed so that its connection is
                    // free for the next requests.
                    result.Response.HttpResponse.Close();
                }
                else
                {
                    ClouldContext.Current.Settings.BaseClouldPath = string.Empty;
                    LogCtrl.WritelogError(LogMessage.DOCHUB_CYMEREL_LINK);
                    return -1;
                }

                //Cache settings if success

                ClouldResult<RENTAVEX.Entity.ListService> serviceResult = GetServicesAsync();
                ClouldContext.Current.Services = serviceResult.ReadObject();

                // UserName and Password are stored only after both requests succeeded; the upload,
                // profile and processing methods build their Basic header from these two values.
                ClouldContext.Current.UserName = user;
                ClouldContext.Current.Password = pass;

                return 0;
            }
            catch (WebException e)
            {
                LogCtrl.WritelogError(e);
                // The using disposes e.Response, a null one included, once ReturnException has
                // read its status code, so the error response's connection is released.
                using (e.Response)
                {
                    return ReturnException(e);
                }
            }
        }

        /// <summary>
        /// Maps a WebException to login result codes. Transport, DNS, TLS, cache and
        /// proxy-prohibition failures give -2, Timeout gives -3, and ProtocolError gives 1 only for
        /// HTTP 407 and -1 otherwise. Any unlisted status gives -1. Example: a server answering 401
        /// raises ProtocolError with status code 401, so the result is -1.
        /// </summary>
        private static int ReturnException(WebException ex)
        {
            int ret = 0;
            //check http error
            //if error
            // Whether the error is proxy athentication error ,Prompt the proxy form
            // else Prompt a error    
            switch (ex.Status)
            {
                // Success and Pending are grouped with the transport failures, so they also yield
                // -2.
                case WebExceptionStatus.Success:
                case WebExceptionStatus.NameResolutionFailure:
                case WebExceptionStatus.ConnectFailure:
                case WebExceptionStatus.ReceiveFailure:
                case WebExceptionStatus.SendFailure:
                case WebExceptionStatus.PipelineFailure:
                case WebExceptionStatus.RequestCanceled:
                case WebExceptionStatus.ConnectionClosed:
                case WebExceptionStatus.TrustFailure:
                case WebExceptionStatus.SecureChannelFailure:
                case WebExceptionStatus.ServerProtocolViolation:
                case WebExceptionStatus.KeepAliveFailure:
                case WebExceptionStatus.Pending:
                case WebExceptionStatus.ProxyNameResolutionFailure:
                case WebExceptionStatus.UnknownError:
                case WebExceptionStatus.MessageLengthLimitExceeded:

                case WebExceptionStatus.CacheEntryNotFound:
                case WebExceptionStatus.RequestProhibitedByCachePolicy:
                case WebExceptionStatus.RequestProhibitedByProxy:
                    ret = -2;
                    break;
                case WebExceptionStatus.ProtocolError:
                    WebException webex = ex;
                    // For HTTP requests the error response is an HttpWebResponse; when a
                    // ProtocolError carries no response, the result falls back to -1.
                    HttpWebResponse response = (HttpWebResponse)webex.Response;

                    if (response != null)
                    {
                        LogCtrl.WritelogInfo("DocHubManagerCtrl/ReturnException/Protocol error. Status code :" + response.StatusCode);
                        if (response.StatusCode.Equals(HttpStatusCode.ProxyAuthenticationRequired))
                        {
                            ret = 1;
                        }
                        else
                        {
                            ret = -1;
                        }
                    }
                    else
                    {
                        ret = -1;
                    }
                    break;

                case WebExceptionStatus.Timeout:
                    ret = -3;
                    break;

                default:
                    //verification error
                    ret = -1;
                    break;

            }

            return ret;
        }

        /// <summary>
        /// 得到实际发生的网址
        /// </summary>
        /// <returns></returns>
        public static string GetFinalBaseCloudPath()
        {
            // Returns whatever LoginAsync stored last, which is an empty string after a login
            // attempt with an empty url.
            return ClouldContext.Current.Settings.BaseClouldPath;
        }

        /// <summary>
        /// log out system
        /// </summary>
        public static void Logout()
        {
            //clear user credentials
            ClouldContext.Current.Credentials = null;
        

            // The proxy is dropped too. UserName, Password and Settings are left in the context,
            // so URLs still point at the last base path after a logout.
            ClouldContext.Current.Proxy = null;

            //clear service list
            ClouldContext.Current.Services = null;
        }

        /// <summary>
        /// Builds the container URL with service, id, container scope and the device and locale
        /// parameters, and returns it as a string without sending a request.
        /// </summary>
        public static string CreateUploadUrl(string serviceID, string containerID)
        {
            ClouldService service = ClouldService.CreateService(PickUrlGetContainers(), ClouldContext.Current);
            service.AddQueryParameter("service", serviceID);
            service.AddQueryParameter("id", containerID);
            service.AddQueryParameter("container_scope", "container");
            SetDeviceIdAndLocation(service);
            return service.BuildQueryRequest();
        }

        /// <summary>
        /// Builds the profile endpoint URL without device or locale parameters and without sending
        /// a request.
        /// </summary>
        public static string CreateSetUserProfilesUrl()
        {
            ClouldService service = ClouldService.CreateService(PickUrlGetUserProfileProcesses(), ClouldContext.Current);
            return service.BuildQueryRequest();
        }
        /// <summary>
        /// Requests storage services together with their medium icon. Only WebException is caught,
        /// so a web error returns a result whose Response was never assigned, and any other
        /// exception reaches the caller. LoginAsync stores the parsed list in the context, and
        /// AppendAllServices walks that list later.
        /// </summary>
        public static ClouldResult<ListService> GetServicesAsync()
        {
            ClouldResult<ListService> result = new ClouldResult<ListService>();
            try
            {
                IClouldService service = ClouldService.CreateService(PickUrlGetServices(), ClouldContext.Current);
                service.AddQueryParameter("service_type", "STORAGE");
                service.AddQueryParameter("attr_respond", "SERVICE_ICON_MEDIUM");
                ClouldResponse response = service.RequestAsync();
                result.Response = response;
            }
            catch (WebException e)
            {
                LogCtrl.WritelogError(e);
                
            }
            return result;
        }

        /// <summary>
        /// Returns the device id from Settings. A default scanner's description is appended only
        /// when DisplayName is "DefaultScan" and a default scanner is set; otherwise the plain id
        /// comes back. Any exception is logged and yields an empty string, which
        /// SetDeviceIdAndLocation then sends as the deviceId parameter.
        /// </summary>
        private static string GetDeviceID()
        {
            try
            {
                string deviceID = ClouldContext.Current.Settings.DeviceId;
                if (String.IsNullOrEmpty(dataMaster.DisplayName) || dataMaster.m_DefaultScanner == null)
                {
                    return ClouldContext.Current.Settings.DeviceId;
                }

                // DisplayName is cleared before the name is built, so only this call appends the
                // scanner name; later calls take the early return above until DisplayName is set
                // again.
                if (dataMaster.DisplayName == "DefaultScan")
                {
                    dataMaster.DisplayName = string.Empty;
                    String fullDesc = dataMaster.m_DefaultScanner.Description;
                    string scannerName = string.Empty;
                    // Descriptions longer than 121 characters after trimming are cut at the last
                    // space of the whole trimmed string, or at 121 characters when there is no
                    // space. Example: a 130-character description whose last space is at index 125
                    // keeps its first 125 characters, giving "<id>(name:<those 125 chars>)".
                    if (fullDesc.Trim().Length > 121)
                    {
                        if (fullDesc.Trim().LastIndexOf(" ") > -1)
                        {
                            scannerName = fullDesc.Trim().Substring(0, fullDesc.Trim().LastIndexOf(" "));
                        }
                        else
                        {
                            scannerName = fullDesc.Trim().Substring(0, 121);
                        }

                        return string.Format("{0}(name:{1})", deviceID, scannerName.Trim());
                    }
                    else
                    {
                        return string.Format("{0}(name:{1})", deviceID, fullDesc.Trim());
                    }
                }
                else
                {
                    return deviceID;
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return string.Empty;
            }
        }

        /// <summary>
        /// Adds deviceId, location, venderId and languages from the settings to the query, and
        /// writes the device id to the info log. It needs Settings from SetupSettings, and the
        /// GetDeviceID call inside may change dataMaster.
        /// </summary>
        private static void SetDeviceIdAndLocation(IClouldService service)
        {
            string deviceId = GetDeviceID();
            LogCtrl.WritelogInfo("DocHubManagerCtrl/SetDeviceIDAndLocation/ DeviceId = " + deviceId);
            service.AddQueryParameter("deviceId", deviceId);
            service.AddQueryParameter("location", ClouldContext.Current.Settings.Location);
            service.AddQueryParameter("venderId", ClouldContext.Current.Settings.VenderId);
            service.AddQueryParameter("languages", ClouldContext.Current.Settings.Languages);
        }

        /// <summary>
        /// Six attr_respond parameters ask for name, update time, media type, medium file-type
        /// icon, page count and size for each returned document.
        /// </summary>
        private static void AppendDocumentAttribute(IClouldService service)
        {
            service.AddQueryParameter("attr_respond", "NAME");
            service.AddQueryParameter("attr_respond", "UPDATED");
            service.AddQueryParameter("attr_respond", "MEDIA_TYPE");
            service.AddQueryParameter("attr_respond", "FILE_TYPE_ICON_MEDIUM");
            service.AddQueryParameter("attr_respond", "NUM_OF_PAGES");
            service.AddQueryParameter("attr_respond", "SIZE");
        }

        /// <summary>
        /// Lists the child containers of containerID in the given service, asking for name, update
        /// time and small icon with the default sort. Unlike GetDocuments it skips
        /// SetDeviceIdAndLocation and adds only venderId and languages. Returns SUCCESS when a
        /// response arrived. A WebException is classified by GetErrorCode, and any other exception
        /// becomes SERVICE_NOT_RESPONDING.
        /// </summary>
        public static DOCHUBERROR GetContainers(string serviceID, string containerID, out ClouldResult<ListContainer> result)
        {
            DOCHUBERROR ret = DOCHUBERROR.SUCCESS;
            result = new ClouldResult<ListContainer>();
            try
            {
                IClouldService service = ClouldService.CreateService(PickUrlGetContainers(), ClouldContext.Current);
                service.AddQueryParameter("container_scope", QueryParameter.VALUE_CONTAINER);
                service.AddQueryParameter("service", serviceID);
                service.AddQueryParameter("attr_respond", "NAME");
                service.AddQueryParameter("attr_respond", "UPDATED");
                service.AddQueryParameter("attr_respond", "FILE_TYPE_ICON_SMALL");
                service.AddQueryParameter("id", containerID);
                service.AddQueryParameter("sort", Constant.DEFAULT_SORT);
                service.AddQueryParameter("resource_type", "container");
                service.AddQueryParameter("venderId", ClouldContext.Current.Settings.VenderId);
                service.AddQueryParameter("languages", ClouldContext.Current.Settings.Languages);
                service.AddQueryParameter("part", QueryParameter.VALUE_CONTENT);

                ClouldResponse response = service.RequestAsync();
                result.Response = response;
            }
            catch (Exception e)
            {
                LogCtrl.WritelogWarning(e);

                // A non-web exception carries no error body, so it goes straight to
                // SERVICE_NOT_RESPONDING.
                WebException web = e as WebException;
                ret = web != null ? GetErrorCode(web) : DOCHUBERROR.SERVICE_NOT_RESPONDING;

                LogCtrl.WritelogInfo("DocHubManagerCtrl/ Get service error = " + ret.ToString());
            }
            return ret;
        }

        /// <summary>
        /// Reads the whole error body and looks for the Constant error tokens in a fixed order:
        /// token expired, unauthorized user, service not responding, no such resource,
        /// user/password incorrect. The first token found in the body wins. A missing response, an
        /// empty body or a body with none of the tokens gives SERVICE_NOT_RESPONDING. The response
        /// stream is consumed and disposed here, so the body cannot be read a second time.
        /// </summary>
        private static DOCHUBERROR GetErrorCode(WebException web)
        {
            DOCHUBERROR ret = DOCHUBERROR.SERVICE_NOT_RESPONDING;

            if (web.Response != null)
            {
                using (Stream response_stream = web.Response.GetResponseStream())
                {
                    StreamReader reader = new StreamReader(response_stream);
                    string responseresult = reader.ReadToEnd();

                    if (!String.IsNullOrEmpty(responseresult))
                    {
                        if (responseresult.Contains(Constant.TOKEN_EXPIRED))
                        {
                            ret = DOCHUBERROR.TOKEN_EXPIRED;
                        }
                        else if (responseresult.Contains(Constant.UNAUTHORIZED_USER))
                        {
                            ret = DOCHUBERROR.UNAUTHORIZED_USER;
                        }
                        else if (responseresult.Contains(Constant.SERVICE_NOT_RESPONDING))
                        {
                            ret = DOCHUBERROR.SERVICE_NOT_RESPONDING;
                        }
                        else if (responseresult.Contains(Constant.NO_SUCH_RESOURCE))
                        {
                            ret = DOCHUBERROR.NO_SUCH_RESOURCE;
                        }
                        else if (responseresult.Contains(Constant.USER_PASS_INCORRECT))
                        {
                            ret = DOCHUBERROR.USER_PASS_INCORRECT;
                        }
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Lists the documents inside containerID with the document attributes and the content
        /// part. Returns true when a response arrived and false on any exception. For web failures
        /// error is set as follows: empty when the network is down or no branch matches,
        /// NO_SUCH_RESOURCE on a DNS failure, the matching Constant for a known token in a JSON
        /// body, the faultstring for other JSON bodies, and the service-error message id for an
        /// empty JSON body.
        /// </summary>
        public static bool GetDocuments(string serviceID, string containerID, out ClouldResult<ListContainer> result, out string error)
        {
            error = string.Empty;
            result = new ClouldResult<ListContainer>();
            try
            {
                IClouldService service = ClouldService.CreateService(PickUrlGetContainers(), ClouldContext.Current);
                SetDeviceIdAndLocation(service);
                service.AddQueryParameter("container_scope", "container");
                service.AddQueryParameter("service", serviceID);
                AppendDocumentAttribute(service);
                service.AddQueryParameter("id", containerID);
                service.AddQueryParameter("sort", Constant.DEFAULT_SORT);
                service.AddQueryParameter("part", "content");
                service.AddQueryParameter("attr_respond", "SIZE");
                ClouldResponse response = service.RequestAsync();

                result.Response = response;
            }
            catch (WebException e)
            {
                LogCtrl.WritelogWarning(e);
                if (!NetworkInterface.GetIsNetworkAvailable())
                {
                    error = string.Empty;
                }
                else if (e.Status == WebExceptionStatus.NameResolutionFailure)
                {
                    error = Constant.NO_SUCH_RESOURCE;
                }
                else if (e.Response != null && e.Response.ContentType.Contains(Constant.APP_JSON))
                {
                    using (StreamReader reader = new StreamReader(e.Response.GetResponseStream()))
                    {
                        string responseresult = reader.ReadToEnd();
                        if (!string.IsNullOrEmpty(responseresult))
                        {
                            if (responseresult.Contains(Constant.USER_PASS_INCORRECT))
                            {
                                error = Constant.USER_PASS_INCORRECT;
                            }
                            else if (responseresult.Contains(Constant.NO_SUCH_RESOURCE))
                            {
                                error = Constant.NO_SUCH_RESOURCE;
                            }
                            else
                            {
                                DocHubError error_object = JsonParser.Parse<DocHubError>(responseresult);
                                error = error_object.faultstring;
                            }
                        }
                        else
                        {
                            error = MessageID.MSG_ERRORS_FROM_SERVICE_HEADER;
                        }
                    }
                }

                return false;
            }
            catch (Exception e)
            {
                LogCtrl.WritelogWarning(e);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Adds one container parameter per cached service, each pairing that service id with the
        /// root container id; together with the subtree scope set by SearchDocuments, the search
        /// spans each service from its root. With no cached service list, as before login or after
        /// Logout, no container parameter is added.
        /// </summary>
        private static void AppendAllServices(IClouldService service)
        {
            if (ClouldContext.Current.Services != null )
            { 
                foreach (Service s in ClouldContext.Current.Services.services)
                {
                    service.AddQueryParameter("container", 
                        QueryParameter.ToValueMulti(new QueryParameter("service", s.id),
                            new QueryParameter("id", "CYMEREL_ROOT_CONTAINER")));
                }
            }
        }

        /// <summary>
        /// Searches for documents matching key, either in one container or, when serviceID is
        /// "ANY", from the root of every cached service; containerID is ignored in the ANY case.
        /// Returns SUCCESS when a response arrived. A WebException is first mapped by
        /// SearchException, forced to NETWORK_ERROR when the machine is offline, and otherwise a
        /// NETWORK_ERROR is narrowed from the body. Any other exception gives NETWORK_ERROR.
        /// </summary>
        public static SEARCHERROR SearchDocuments(string serviceID, string containerID, string key, out ClouldResult<SearchResult> result)
        {
            result = new ClouldResult<SearchResult>();

            SEARCHERROR ret = SEARCHERROR.SUCCESS;
            try
            {
                IClouldService service = ClouldService.CreateService(PickUrlSearchDocument(), ClouldContext.Current);

                SetDeviceIdAndLocation(service);

                if (serviceID == "ANY")
                {
                    AppendAllServices(service);
                }
                else
                {
                    service.AddQueryParameter("container", 
                        QueryParameter.ToValueMulti(new QueryParameter("service", serviceID),
                            new QueryParameter("id", containerID)));
                }

                service.AddQueryParameter("resource_type", "document");
                service.AddQueryParameter("filter_op", "or");
                // key is placed inside single quotes in the filter expression; for key report the
                // value is defaults='report'.
                service.AddQueryParameter("filter", "defaults='" + key + "'");
                service.AddQueryParameter("container_scope", "subtree");        //Search key in all containers
                service.AddQueryParameter("attr_respond", "SERVICE_ICON_MEDIUM");
                service.AddQueryParameter("attr_respond", "NAME");
                service.AddQueryParameter("attr_respond", "UPDATED");
                service.AddQueryParameter("attr_respond", "MEDIA_TYPE");
                service.AddQueryParameter("attr_respond", "FILE_TYPE_ICON_MEDIUM");
                service.AddQueryParameter("attr_respond", "SIZE");

                ClouldResponse response = service.RequestAsync();

                result.Response = response;
            }
            catch (WebException e)
            {
                LogCtrl.WritelogWarning(e);

                // Example: a DNS failure maps to NO_SUCH_RESOURCE and is kept while online. A 401
                // ProtocolError maps to NETWORK_ERROR and becomes USER_PASS_INCORRECT when
                // GetErrorCode finds that token in the body.
                ret = SearchException(e);
                if (!NetworkInterface.GetIsNetworkAvailable())
                {
                    ret = SEARCHERROR.NETWORK_ERROR;
                }
                else
                    if (ret == SEARCHERROR.NETWORK_ERROR)
                    {
                        DOCHUBERROR docHubError_errorCode = GetErrorCode(e);
                        if (docHubError_errorCode == DOCHUBERROR.USER_PASS_INCORRECT)
                        {
                            ret = SEARCHERROR.USER_PASS_INCORRECT;
                        }
                        else if (docHubError_errorCode == DOCHUBERROR.NO_SUCH_RESOURCE)
                        {
                            ret = SEARCHERROR.NO_SUCH_RESOURCE;
                        }
                    }
            }
            catch (Exception e)
            {
                LogCtrl.WritelogWarning(e);
                ret = SEARCHERROR.NETWORK_ERROR;
            }
            return ret;
        }


        /// <summary>
        /// serviceID is used as the complete request URL, not as a service id, and no query
        /// parameters are added. Returns false only when an exception was logged.
        /// </summary>
        public static bool GetImage(string serviceID, out ClouldResult<ListContainer> result)
        {
            result = new ClouldResult<ListContainer>();
            try
            {
                IClouldService service = ClouldService.CreateService(serviceID, ClouldContext.Current);
                ClouldResponse response = service.RequestAsync();
                result.Response = response;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogWarning(ex);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Requests the thumbnail part of a document at 100 by 100; the image comes back in the
        /// response, and the HTTP status is not checked here.
        /// </summary>
        public static bool GetThumbnailImage(string serviceID, string documentID, out ClouldResult<ListContainer> result)
        {
            result = new ClouldResult<ListContainer>();
            try
            {
                ClouldService service = ClouldService.CreateService(PickUrlGetDocumentAttr(), ClouldContext.Current);
                service.AddQueryParameter("service", serviceID);
                service.AddQueryParameter("id", documentID);
                service.AddQueryParameter("part", "thumbnail");
                service.AddQueryParameter("width", "100");
                service.AddQueryParameter("height", "100");
                ClouldResponse response = service.RequestAsync();
                result.Response = response;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogWarning(ex);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Posts a multipart body to url in this order: a JSON part with media type, file name and
        /// optional subject; one part per postData field; the file part's header; the raw file
        /// bytes; and the closing boundary. The attribute media type comes from imageName's
        /// extension, and the file part's Content-Type comes from filePath's extension. Returns
        /// true when GetResponse succeeds and false on any logged exception.
        /// </summary>
        public static bool UploadImage(string url, Dictionary<string, string> postData, string imageName, string filePath, string subject)
        {
            try
            {
                HttpWebRequest sendrequest = (HttpWebRequest)WebRequest.Create(url);

                if (ClouldContext.Current.Credentials != null)
                {
                    sendrequest.Credentials = ClouldContext.Current.Credentials;

                    string nameAndPass = ClouldContext.Current.UserName + ":" +
                        ClouldContext.Current.Password;

                    nameAndPass = Convert.ToBase64String(Encoding.UTF8.GetBytes(nameAndPass));

                    sendrequest.Headers["Authorization"] = "Basic " + nameAndPass;
                }

                if (ClouldContext.Current.Proxy != null)
                {
                    sendrequest.Proxy = ClouldContext.Current.Proxy;
                }

                sendrequest.Method = Constant.METHOD_POST;
                sendrequest.ContentType = Constant.MULTIPART_BOUDARY + Constant.BOUNDARY;
                sendrequest.Accept = Constant.ACCEPT_ALL;

                using (StreamWriter requestWriter = new StreamWriter(sendrequest.GetRequestStream()))
                {
                    string fileType = GetFileType(imageName);

                    requestWriter.Write(CreateBoundaryMessageAttr(imageName, fileType, subject));
                    requestWriter.Write(CreateBoundaryMessage(filePath, postData));
                    // The writer is flushed before the file bytes are written straight to the
                    // request stream, so the buffered headers go out ahead of the bytes; without
                    // the flush the text would land after the file.
                    requestWriter.Flush();
                    WriteFileByte(filePath, sendrequest.GetRequestStream());

                    // The final boundary, wrapped in double hyphens on its own line, ends the
                    // multipart body.
                    requestWriter.Write(Constant.BREAK_LINE + Constant.DOUBLE_HYPHEN + Constant.BOUNDARY + Constant.DOUBLE_HYPHEN + Constant.BREAK_LINE);
                    requestWriter.Flush();

                    using (HttpWebResponse httpResponse = (HttpWebResponse)sendrequest.GetResponse())
                    {
                    }
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogWarning(ex);
                // An error response is closed so that its connection is free for the next requests.
                (ex as WebException)?.Response?.Close();
                return false;
            }

            return true;
        }

        /// <summary>
        /// Same multipart layout as UploadImage, but the caller's fileType serves as both the
        /// media-type attribute and the file part's Content-Type, and no subject is sent. Returns
        /// false on any exception. error is filled as in GetDocuments: empty when offline,
        /// NO_SUCH_RESOURCE for a DNS failure, a Constant token or faultstring from a JSON body, or
        /// the service-error message id for an empty JSON body.
        /// </summary>
        public static bool UploadFile(string url, Dictionary<string, string> postData, string imageName, string fileType, string filePath, out string error)
        {
            error = string.Empty;
            try
            {
                HttpWebRequest sendrequest = (HttpWebRequest)WebRequest.Create(url);

                if (ClouldContext.Current.Credentials != null)
                {
                    sendrequest.Credentials = ClouldContext.Current.Credentials;

                    string nameAndPass = ClouldContext.Current.UserName + ":" +
                        ClouldContext.Current.Password;

                    nameAndPass = Convert.ToBase64String(Encoding.UTF8.GetBytes(nameAndPass));

                    sendrequest.Headers["Authorization"] = "Basic " + nameAndPass;
                }

                if (ClouldContext.Current.Proxy != null)
                {
                    sendrequest.Proxy = ClouldContext.Current.Proxy;
                }

                sendrequest.Method = Constant.METHOD_POST;
                sendrequest.ContentType = Constant.MULTIPART_BOUDARY + Constant.BOUNDARY;
                sendrequest.Accept = Constant.ACCEPT_ALL;

                using (StreamWriter requestWriter = new StreamWriter(sendrequest.GetRequestStream()))
                {
                    requestWriter.Write(CreateBoundaryMessageAttr(imageName, fileType, string.Empty));
                    requestWriter.Write(CreateFileBoundaryMessage(filePath, postData, fileType));
                    requestWriter.Flush();
                    WriteFileByte(filePath, sendrequest.GetRequestStream());

                    requestWriter.Write(Constant.BREAK_LINE + Constant.DOUBLE_HYPHEN + Constant.BOUNDARY + Constant.DOUBLE_HYPHEN + Constant.BREAK_LINE);
                    requestWriter.Flush();

                    using (HttpWebResponse httpResponse = (HttpWebResponse)sendrequest.GetResponse())
                    {
                    }
                }
            }
            catch (WebException ex)
            {
                LogCtrl.WritelogWarning(ex);
                if (!NetworkInterface.GetIsNetworkAvailable())
                {
                    error = string.Empty;
                }
                else
                {
                    if (ex.Status == WebExceptionStatus.NameResolutionFailure)
                    {
                        error = Constant.NO_SUCH_RESOURCE;
                    }
                    else if (ex.Response != null && ex.Response.ContentType.Contains(Constant.APP_JSON))
                    {
                        using (StreamReader reader = new StreamReader(ex.Response.GetResponseStream()))
                        {
                            string responseresult = reader.ReadToEnd();
                            if (!string.IsNullOrEmpty(responseresult))
                            {
                                if (responseresult.Contains(Constant.USER_PASS_INCORRECT))
                                {
                                    error = Constant.USER_PASS_INCORRECT;
                                }
                                else if (responseresult.Contains(Constant.NO_SUCH_RESOURCE))
                                {
                                    error = Constant.NO_SUCH_RESOURCE;
                                }
                                else
                                {
                                    DocHubError errors = JsonParser.Parse<DocHubError>(responseresult);
                                    error = errors.faultstring;
                                }
                            }
                            else
                            {
                                error = MessageID.MSG_ERRORS_FROM_SERVICE_HEADER;
                            }
                        }
                    }
                }

                return false;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogWarning(ex);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Uploads like UploadImage but inserts a JSON part with the OCR parameters between the
        /// document attributes and the form fields. outputFormat becomes the document's media-type
        /// attribute, while the file part's Content-Type still comes from filePath's extension.
        /// Returns false on any exception.
        /// </summary>
        public static bool UploadImageWithOcr(string url, Dictionary<string, string> postData, string imageName, string filePath, string lang, bool correctSkew, bool correctOrientation, bool removeBlankPage, string outputFormat, string subject, string strPassWord)
        {
            try
            {
                HttpWebRequest sendrequest = (HttpWebRequest)WebRequest.Create(url);

                if (ClouldContext.Current.Credentials != null)
                {
                    sendrequest.Credentials = ClouldContext.Current.Credentials;

                    string nameAndPass = ClouldContext.Current.UserName + ":" +
                        ClouldContext.Current.Password;

                    nameAndPass = Convert.ToBase64String(Encoding.UTF8.GetBytes(nameAndPass));

                    sendrequest.Headers["Authorization"] = "Basic " + nameAndPass;
                }

                if (ClouldContext.Current.Proxy != null)
                {
                    sendrequest.Proxy = ClouldContext.Current.Proxy;
                }

                sendrequest.Method = Constant.METHOD_POST;
                sendrequest.ContentType = Constant.MULTIPART_BOUDARY + Constant.BOUNDARY;
                sendrequest.Accept = Constant.ACCEPT_ALL;

                using (StreamWriter requestWriter = new StreamWriter(sendrequest.GetRequestStream()))
                {
                    requestWriter.Write(CreateBoundaryMessageAttr(imageName, outputFormat, subject));
                    requestWriter.Write(CreateBoundaryMessageOcrAttr(outputFormat, correctOrientation, correctSkew, removeBlankPage, lang, strPassWord));
                    requestWriter.Write(CreateBoundaryMessage(filePath, postData));
                    requestWriter.Flush();
                    WriteFileByte(filePath, sendrequest.GetRequestStream());

                    requestWriter.Write(Constant.BREAK_LINE + Constant.DOUBLE_HYPHEN + Constant.BOUNDARY + Constant.DOUBLE_HYPHEN + Constant.BREAK_LINE);
                    requestWriter.Flush();

                    using (HttpWebResponse httpResponse = (HttpWebResponse)sendrequest.GetResponse())
                    {
                    }
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogWarning(ex);
                (ex as WebException)?.Response?.Close();
                return false;
            }

            return true;
        }

        /// <summary>
        /// Asks the service for an upload location. It posts a JSON body whose contentType is
        /// mediaType and returns the documentUrl field of the JSON reply. Errors are logged and
        /// rethrown, so callers must catch them.
        /// </summary>
        public static string CreateInputDocumentUri(string mediaType)
        {
            try
            {
                ClouldService service = ClouldService.CreateService(PickUrlCreateInputDocumentUrl(), ClouldContext.Current);
                // The device and locale parameters are carried in the query string built by
                // ClouldService; the request itself is an HttpWebRequest with the same Basic
                // header as the uploads.
                SetDeviceIdAndLocation(service);
                string url = service.BuildQueryRequest();

                System.Net.HttpWebRequest sendrequest = (System.Net.HttpWebRequest)WebRequest.Create(url);

                if (ClouldContext.Current.Credentials != null)
                {
                    sendrequest.Credentials = ClouldContext.Current.Credentials;

                    string nameAndPass = ClouldContext.Current.UserName + ":" +
                        ClouldContext.Current.Password;

                    nameAndPass = Convert.ToBase64String(Encoding.UTF8.GetBytes(nameAndPass));

                    sendrequest.Headers["Authorization"] = "Basic " + nameAndPass;
                }

                if (ClouldContext.Current.Proxy != null)
                {
                    sendrequest.Proxy = ClouldContext.Current.Proxy;
                }

                sendrequest.Method = Constant.METHOD_POST;
                // This body is a plain JSON document, not a multipart one.
                sendrequest.ContentType = Constant.APP_JSON;
                sendrequest.Accept = Constant.ACCEPT_ALL;

                using (StreamWriter requestWriter = new StreamWriter(sendrequest.GetRequestStream()))
                {
                    StringBuilder requestBody = new StringBuilder();
                    CreateInputDocumentUri createInputDocumentUrl = new CreateInputDocumentUri();
                    createInputDocumentUrl.contentType = mediaType;
                    requestBody.Append(JsonParser.ParseToString(createInputDocumentUrl));

                    requestWriter.Write(requestBody.ToString());
                    requestWriter.Flush();

                    using (WebResponse webResponse = sendrequest.GetResponse())
                    {
                        using (StreamReader reader = new StreamReader(webResponse.GetResponseStream()))
                        {
                            string responseresult = reader.ReadToEnd();
                            DocumentUrl url1 = JsonParser.Parse<DocumentUrl>(responseresult);
                            return url1.documentUrl;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogWarning(ex);
                throw ex;
            }
        }

        /// <summary>
        /// Polls the task until CheckAvailableToDownload says polling can stop, then returns
        /// whether the document can be downloaded. Each check is followed by a five-second sleep,
        /// so one sleep still happens after the final check. Example: statuses processing,
        /// processing, complete take three requests and two sleeps before returning true. There is
        /// no limit on the number of polls; exceptions are logged and rethrown.
        /// </summary>
        public static bool WaitLoopbackProcess(string taskId)
        {
            try
            {
                AvailableDownLoad downloadStatus = CheckAvailableToDownload(taskId);
                while (!downloadStatus.Nowait)
                {
                    downloadStatus = CheckAvailableToDownload(taskId);
                    System.Threading.Thread.Sleep(5000);
                }

                return downloadStatus.CanDownLoad;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogWarning(ex);
                throw ex;
            }
        }

        /// <summary>
        /// Reads the task's documentUrl part and returns the first URL in the list. A non-200
        /// status is turned into an exception, and an empty list makes the index throw; both are
        /// logged and rethrown.
        /// </summary>
        public static string GetOutputDocumentUrl(string taskId)
        {
            try
            {
                IClouldService service = ClouldService.CreateService(PickUrlGetOutputDocumentUrl(taskId), ClouldContext.Current);
                SetDeviceIdAndLocation(service);

                ClouldResult<DocumentUrls> result = new ClouldResult<DocumentUrls>();
                result.Response = service.RequestAsync();

                if (result.HttpCode != HttpStatusCode.OK)
                    throw new Exception("Bad http status: " + result.HttpCode);

                DocumentUrls url = result.ReadObject();
                return url.documentUrls[0].documentUrl;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogWarning(ex);
                throw ex;
            }
        }

        /// <summary>
        /// Starts server-side OCR on a document already stored at fileUrl. It posts one multipart
        /// JSON part that names the OCR processor and its parameters, and stores the task id from
        /// the reply in taskId; WaitLoopbackProcess and DownloadFile take that id. Returns
        /// SAVE_SCAN_SUCCESS when a reply is parsed and LOCALOCR_DOWNLOAD_ERROR when a JSON error
        /// body carries a non-empty faultstring, which is also copied into error. All other
        /// failures return OTHER.
        /// </summary>
        public static SAVE_SCAN_STATUS ProcessDocument(string fileUrl, string lang, bool correctSkew, bool correctOrientation, bool removeBlankPage, string outputFormat, string passWord, ref string taskId, ref string error)
        {
            SAVE_SCAN_STATUS ret = SAVE_SCAN_STATUS.SAVE_SCAN_SUCCESS;
            try
            {
                ClouldService service = ClouldService.CreateService(PickUrlProcessDocument(), ClouldContext.Current);
                SetDeviceIdAndLocation(service);
                // The processor URL gets the device and locale parameters from ClouldService, and
                // the body below is written by hand into an HttpWebRequest.
                string url = service.BuildQueryRequest();

                System.Net.HttpWebRequest sendrequest = (System.Net.HttpWebRequest)WebRequest.Create(url);

                if (ClouldContext.Current.Credentials != null)
                {
                    sendrequest.Credentials = ClouldContext.Current.Credentials;

                    string nameAndPass = ClouldContext.Current.UserName + ":" +
                        ClouldContext.Current.Password;

                    nameAndPass = Convert.ToBase64String(Encoding.UTF8.GetBytes(nameAndPass));

                    sendrequest.Headers["Authorization"] = "Basic " + nameAndPass;
                }

                if (ClouldContext.Current.Proxy != null)
                {
                    sendrequest.Proxy = ClouldContext.Current.Proxy;
                }

                sendrequest.Method = Constant.METHOD_POST;
                sendrequest.ContentType = Constant.MULTIPART_BOUDARY + Constant.BOUNDARY;
                sendrequest.Accept = Constant.ACCEPT_ALL;

                using (StreamWriter requestWriter = new StreamWriter(sendrequest.GetRequestStream()))
                {
                    string param = SetProcessDocumentParam(fileUrl, lang, correctSkew, correctOrientation, removeBlankPage, passWord, outputFormat);
                    requestWriter.Write(param);

                    requestWriter.Write(Constant.BREAK_LINE + Constant.DOUBLE_HYPHEN + Constant.BOUNDARY + Constant.DOUBLE_HYPHEN + Constant.BREAK_LINE);
                    requestWriter.Flush();

                    using (WebResponse webResponse = sendrequest.GetResponse())
                    {
                        using (StreamReader reader = new StreamReader(webResponse.GetResponseStream()))
                        {
                            string responseresult = reader.ReadToEnd();
                            // taskId changes only when the reply parses; on any exception it keeps
                            // the caller's value.
                            StoreDocumentResult storeDocumentResult = JsonParser.Parse<StoreDocumentResult>(responseresult);
                            taskId = storeDocumentResult.taskId;
                        }
                    }
                }
            }
            catch (WebException ex)
            {
                LogCtrl.WritelogWarning(ex);
                ret = SAVE_SCAN_STATUS.OTHER;
                // A JSON error body with a non-empty faultstring turns OTHER into
                // LOCALOCR_DOWNLOAD_ERROR and fills error; any other body keeps OTHER and leaves
                // error as passed in.
                if (ex.Response != null && ex.Response.ContentType.Contains(Constant.APP_JSON))
                {
                    using (StreamReader reader = new StreamReader(ex.Response.GetResponseStream()))
                    {
                        string responseresult = reader.ReadToEnd();
                        if (!string.IsNullOrEmpty(responseresult))
                        {
                            DocHubError docError = JsonParser.Parse<DocHubError>(responseresult);
                            error = docError.faultstring;

                            if (!string.IsNullOrEmpty(error))
                            {
                                ret = SAVE_SCAN_STATUS.LOCALOCR_DOWNLOAD_ERROR;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                ret = SAVE_SCAN_STATUS.OTHER;
            }

            return ret;
        }

        /// <summary>
        /// Resolves the output URL for taskId and saves the file to filePath. GetOutputDocumentUrl
        /// rethrows, so its failures land in the catch blocks here: a JSON body with a faultstring
        /// gives LOCALOCR_DOWNLOAD_ERROR and anything else gives OTHER. Failures inside
        /// ReceiveDocumentFromS3 come back as its return value instead.
        /// </summary>
        public static SAVE_SCAN_STATUS DownloadFile(string taskId, string filePath, ref string error)
        {
            SAVE_SCAN_STATUS ret = SAVE_SCAN_STATUS.SAVE_SCAN_SUCCESS;
            try
            {
                string outputDocumentUrl = GetOutputDocumentUrl(taskId);
                ret = ReceiveDocumentFromS3(outputDocumentUrl, filePath, ref error);
            }
            catch (WebException ex)
            {
                LogCtrl.WritelogWarning(ex);
                ret = SAVE_SCAN_STATUS.OTHER;
                if (ex.Response != null && ex.Response.ContentType.Contains(Constant.APP_JSON))
                {
                    using (StreamReader reader = new StreamReader(ex.Response.GetResponseStream()))
                    {
                        string responseresult = reader.ReadToEnd();
                        if (!string.IsNullOrEmpty(responseresult))
                        {
                            DocHubError docError = JsonParser.Parse<DocHubError>(responseresult);
                            error = docError.faultstring;

                            if (!string.IsNullOrEmpty(error))
                            {
                                ret = SAVE_SCAN_STATUS.LOCALOCR_DOWNLOAD_ERROR;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                ret = SAVE_SCAN_STATUS.OTHER;
            }

            return ret;
        }

        /// <summary>
        /// GETs url and streams the body into filePath in 4096-byte chunks, creating or overwriting
        /// the file. Only the NetworkCredential is attached, not the Basic header the other
        /// requests add. An IOException, including one raised while reading the response, is
        /// reported as FULL_DISK_SPACE. A JSON error with a faultstring gives
        /// LOCALOCR_DOWNLOAD_ERROR, other web errors give OTHER, and anything else gives
        /// SAVE_SCAN_ERROR.
        /// </summary>
        private static SAVE_SCAN_STATUS ReceiveDocumentFromS3(string url, string filePath, ref string error)
        {
            SAVE_SCAN_STATUS ret = SAVE_SCAN_STATUS.SAVE_SCAN_SUCCESS;
            try
            {
                System.Net.HttpWebRequest sendrequest = (System.Net.HttpWebRequest)WebRequest.Create(url);

                if (ClouldContext.Current.Credentials != null)
                {
                    sendrequest.Credentials = ClouldContext.Current.Credentials;
                }

                if (ClouldContext.Current.Proxy != null)
                {
                    sendrequest.Proxy = ClouldContext.Current.Proxy;
                }

                sendrequest.Method = "Get";
                sendrequest.Accept = "*/*";

                using (HttpWebResponse webResponse = (HttpWebResponse)(sendrequest.GetResponse()))
                {
                    using (Stream stream = webResponse.GetResponseStream())
                    {
                        using (FileStream fileStream = new FileStream(filePath, FileMode.Create, FileAccess.Write))
                        {
                            byte[] buffer = new byte[4096];
                            int count = 0;

                            // Read returns 0 only at the end of the body. Each pass writes just
                            // count bytes, because the last read can fill the buffer only partly.
                            while (0 < (count = stream.Read(buffer, 0, buffer.Length)))
                            {
                                fileStream.Write(buffer, 0, count);
                            }
                        }
                    }
                }
            }
            catch (IOException ex)
            {
                LogCtrl.WritelogWarning(ex);
                ret = SAVE_SCAN_STATUS.FULL_DISK_SPACE;
            }
            catch (WebException ex)
            {
                LogCtrl.WritelogWarning(ex);
                ret = SAVE_SCAN_STATUS.OTHER;
                if (ex.Response != null && ex.Response.ContentType.Contains(Constant.APP_JSON))
                {
                    using (StreamReader reader = new StreamReader(ex.Response.GetResponseStream()))
                    {
                        string responseresult = reader.ReadToEnd();
                        if (!string.IsNullOrEmpty(responseresult))
                        {
                            DocHubError docError = JsonParser.Parse<DocHubError>(responseresult);
                            error = docError.faultstring;

                            if (!string.IsNullOrEmpty(error))
                            {
                                ret = SAVE_SCAN_STATUS.LOCALOCR_DOWNLOAD_ERROR;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogWarning(ex);
                ret = SAVE_SCAN_STATUS.SAVE_SCAN_ERROR;
            }
            finally
            {
                // On any non-success result, the finally block removes whatever part of the file
                // was written.
                if (ret != SAVE_SCAN_STATUS.SAVE_SCAN_SUCCESS && File.Exists(filePath))
                {
                    Utility.DeleteFile(filePath);
                }
            }

            return ret;
        }

        /// <summary>
        /// Builds the single JSON part for ProcessDocument: boundary line, JSON content-type
        /// header, blank line, then a ProcessDocument whose dataReference is url and whose
        /// documentProcess names the processor from AppSettings. The parameters always include OCR
        /// true and the three correction flags. Output format and password are added only when
        /// non-empty, and language only when it is non-empty and not Constant.OCR_LANGUAGE_AUTO.
        /// </summary>
        private static string SetProcessDocumentParam(string url, string lang, bool correctSkew, bool correctOrientation, bool removeBlankPage, string passWord, string outputFormat)
        {
            StringBuilder request = new StringBuilder(Constant.DOUBLE_HYPHEN);
            request.Append(Constant.BOUNDARY);
            request.Append(Constant.BREAK_LINE);
            request.Append(Constant.CONTENT_TYPE_APPLICATION_JSON);
            request.Append(Constant.BREAK_LINE);
            request.Append(Constant.BREAK_LINE);

            List<ProcessParameter> packages = new List<ProcessParameter>();
            packages.Add(new ProcessParameter(Constant.OCR, "true"));

            if (!string.IsNullOrEmpty(outputFormat))
            {
                packages.Add(new ProcessParameter(Constant.OUTPUT_FORMAT, outputFormat));
            }

            // bool.ToString gives "True" or "False", so ToLower yields the lowercase strings
            // "true" and "false"; correctSkew true with the others false sends orientation=false,
            // skew=true, blank=false.
            packages.Add(new ProcessParameter(Constant.CORRECT_ORIENTATION, correctOrientation.ToString().ToLower()));
            packages.Add(new ProcessParameter(Constant.CORRECT_SKEW, correctSkew.ToString().ToLower()));
            packages.Add(new ProcessParameter(Constant.REMOVE_BLANK_PAGE, removeBlankPage.ToString().ToLower()));

            if (!string.IsNullOrEmpty(lang) && lang != Constant.OCR_LANGUAGE_AUTO)
            {
                packages.Add(new ProcessParameter(Constant.LANGUAGE, lang));
            }

            if (!string.IsNullOrEmpty(passWord))
            {
                packages.Add(new ProcessParameter(Constant.PASSWORD, passWord));
            }

            DocumentProcess process = new DocumentProcess();
            process.processor = AppSettings.CreateInstance().OCRProcess;
            process.parameters = packages;

            ProcessDocument processDocument = new ProcessDocument();
            processDocument.documentProcess = process;
            processDocument.dataReference = url;

            request.Append(JsonParser.ParseToString(processDocument));
            request.Append(Constant.BREAK_LINE);

            return request.ToString();
        }

        /// <summary>
        /// Builds the form-field parts and the file part's header. It writes the opening boundary,
        /// then for each postData entry a Content-Disposition header with the key, a blank line,
        /// the value and the next boundary. Last come the Content-Type for fileName's extension and
        /// the blank line after which the raw bytes are written. Entries follow the dictionary's
        /// enumeration order. An empty dictionary yields only the boundary and the Content-Type
        /// header, and an unmapped extension leaves the Content-Type value empty.
        /// </summary>
        private static string CreateBoundaryMessage(string fileName, Dictionary<string, string> postData)
        {
            StringBuilder sbMsg = new StringBuilder(Constant.DOUBLE_HYPHEN).Append(Constant.BOUNDARY);
            sbMsg.Append(Constant.BREAK_LINE);
            foreach (string keyName in postData.Keys)
            {
                sbMsg.Append(Constant.CONTENT_DISPOSITION).Append(keyName).Append("\"\r\n");
                sbMsg.Append(Constant.BREAK_LINE);
                sbMsg.Append(postData[keyName]);
                sbMsg.Append(Constant.BREAK_LINE);

                sbMsg.Append(Constant.DOUBLE_HYPHEN);
                sbMsg.Append(Constant.BOUNDARY);
                sbMsg.Append(Constant.BREAK_LINE);
            }

            string fileType = GetFileType(fileName);

            sbMsg.Append(Constant.CONTENT_TYPE).Append(fileType).Append(Constant.BREAK_LINE).Append(Constant.BREAK_LINE);

            return sbMsg.ToString();
        }

        /// <summary>
        /// Same output as CreateBoundaryMessage, except that the file part's Content-Type is the
        /// given fileType instead of one looked up from the file name's extension.
        /// </summary>
        private static string CreateFileBoundaryMessage(string fileName, Dictionary<string, string> postData, string fileType)
        {
            StringBuilder sbMsg = new StringBuilder(Constant.DOUBLE_HYPHEN).Append(Constant.BOUNDARY);
            sbMsg.Append(Constant.BREAK_LINE);
            foreach (string keyName in postData.Keys)
            {
                sbMsg.Append(Constant.CONTENT_DISPOSITION).Append(keyName).Append("\"\r\n");
                sbMsg.Append(Constant.BREAK_LINE);
                sbMsg.Append(postData[keyName]);
                sbMsg.Append(Constant.BREAK_LINE);

                sbMsg.Append(Constant.DOUBLE_HYPHEN);
                sbMsg.Append(Constant.BOUNDARY);
                sbMsg.Append(Constant.BREAK_LINE);
            }

            sbMsg.Append(Constant.CONTENT_TYPE).Append(fileType).Append(Constant.BREAK_LINE).Append(Constant.BREAK_LINE);

            return sbMsg.ToString();
        }

        /// <summary>
        /// Looks up the lower-cased extension, dot included, in Constant.MAPPINGEXTENSION, so
        /// "Scan.PDF" looks up ".pdf". A name without an extension gives "" from Path.GetExtension
        /// and therefore an empty result, and any unmapped extension also returns an empty string.
        /// </summary>
        private static string GetFileType(string fileName)
        {
            string extension = Path.GetExtension(fileName).ToLower();
            if (Constant.MAPPINGEXTENSION.ContainsKey(extension))
            {
                return Constant.MAPPINGEXTENSION[extension];
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Builds the OCR parameter part for UploadImageWithOcr with the same parameter rules as
        /// SetProcessDocumentParam. It serializes only the DocumentProcess, without a data
        /// reference, because the file bytes travel in the same request body.
        /// </summary>
        private static string CreateBoundaryMessageOcrAttr(string outputFormat, bool correctOrientation, bool correctSkew, bool removeBlankPage, string lang, string strPassWord)
        {
            StringBuilder sbMsg = new StringBuilder(Constant.DOUBLE_HYPEN);
            sbMsg.Append(Constant.BOUNDARY);
            sbMsg.Append(Constant.BREAK_LINE);
            sbMsg.Append(Constant.CONTENT_TYPE_APP_JSON);
            sbMsg.Append(Constant.BREAK_LINE);
            sbMsg.Append(Constant.BREAK_LINE);

            List<ProcessParameter> packages = new List<ProcessParameter>();
            packages.Add(new ProcessParameter(Constant.OCR, "true"));

            if (!string.IsNullOrEmpty(outputFormat))
            {
                packages.Add(new ProcessParameter(Constant.OUTPUT_FORMAT, outputFormat));
            }

            packages.Add(new ProcessParameter(Constant.CORRECT_ORIENTATION, correctOrientation.ToString().ToLower()));
            packages.Add(new ProcessParameter(Constant.CORRECT_SKEW, correctSkew.ToString().ToLower()));
            packages.Add(new ProcessParameter(Constant.REMOVE_BLANK_PAGE, removeBlankPage.ToString().ToLower()));

            if (!string.IsNullOrEmpty(lang) && lang != Constant.OCR_LANGUAGE_AUTO)
            {
                packages.Add(new ProcessParameter(Constant.LANGUAGE, lang));
            }

            if (!string.IsNullOrEmpty(strPassWord))
            {
                packages.Add(new ProcessParameter(Constant.PASSWORD, strPassWord));
            }

            DocumentProcess process = new DocumentProcess();
            process.processor = AppSettings.CreateInstance().OCRProcess;
            process.parameters = packages;
            sbMsg.Append(JsonParser.ParseToString(process));
            sbMsg.Append(Constant.BREAK_LINE);

            return sbMsg.ToString();
        }

        /// <summary>
        /// Builds the first multipart part of each upload: a JSON UploadDocument whose attributes
        /// always hold the media type and, when non-empty, the file name and the subject email.
        /// Example: imageName "a.jpg" with an empty subject produces two attributes.
        /// </summary>
        private static string CreateBoundaryMessageAttr(string imageName, string mediaType, string subjectEmail)
        {
            StringBuilder sbMsg = new StringBuilder(Constant.DOUBLE_HYPHEN);
            sbMsg.Append(Constant.BOUNDARY);
            sbMsg.Append(Constant.BREAK_LINE);
            sbMsg.Append(Constant.CONTENT_TYPE_APP_JSON);
            sbMsg.Append(Constant.BREAK_LINE);
            sbMsg.Append(Constant.BREAK_LINE);

            UploadDocument document = new UploadDocument();

            document.attributes = new List<RENTAVEX.Entity.Attribute>();
            document.attributes.Add(new RENTAVEX.Entity.Attribute(Constant.MEDIA_TYPE, mediaType));

            if (!string.IsNullOrEmpty(imageName))
            {
                document.attributes.Add(new RENTAVEX.Entity.Attribute(Constant.FILENAME, imageName));
            }

            if (!string.IsNullOrEmpty(subjectEmail))
            {
                document.attributes.Add(new RENTAVEX.Entity.Attribute(Constant.SUBJECT_EMAIL, subjectEmail));
            }

            sbMsg.Append(JsonParser.ParseToString(document));
            sbMsg.Append(Constant.BREAK_LINE);

            return sbMsg.ToString();
        }


        /// <summary>
        /// Reads the whole file into memory and writes it in one call. The stream stays open
        /// because the closing boundary is still to be written after it.
        /// </summary>
        private static void WriteFileByte(string filePath, Stream writer)
        {
            byte[] fileContent = File.ReadAllBytes(filePath);
            writer.Write(fileContent, 0, fileContent.Length);
        }

        /// <summary>
        /// Requests a document's content part and puts the taskId from the JSON reply into
        /// result.Object. On a non-200 status it returns with Response set and Object unset. Unlike
        /// GetDocumentTaskID it does not ask for application/pdf. Exceptions are rethrown without
        /// logging.
        /// </summary>
        public static ClouldResult<string> GetDocumentTaskIDOriginal(string serviceID, string documentID)
        {
            ClouldResult<string> result = new ClouldResult<string>();
            try
            {
                IClouldService service = ClouldService.CreateService(PickUrlGetDocumentAttr(), ClouldContext.Current);
                service.AddQueryParameter(QueryParameter.NAME_SERIVCE, serviceID);
                service.AddQueryParameter(QueryParameter.NAME_ID, documentID);
                service.AddQueryParameter(QueryParameter.NAME_PART, QueryParameter.VALUE_CONTENT);

                SetDeviceIdAndLocation(service);
                ClouldResponse httpRes = service.RequestAsync();
                if (httpRes.HttpResponse.StatusCode != HttpStatusCode.OK)
                {
                    result.Response = httpRes;
                    return result;
                }

                GetAttributeDocumentResult attribute = JsonParser.Parse<GetAttributeDocumentResult>(httpRes);
                result.Object = attribute.taskId;

                return result;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Fetches a task's status by id and returns the first task in the list. An empty list
        /// leaves Object unset, a case CheckAvailableToDownload handles through its null check. A
        /// non-200 status returns early with Response set. Exceptions are logged and rethrown.
        /// </summary>
        public static ClouldResult<ClouldTask> GetTask(string taskID)
        {
            ClouldResult<ClouldTask> result = new ClouldResult<ClouldTask>();
            try
            {
                IClouldService service = ClouldService.CreateService(PickUrlGetDocumentTasks(), ClouldContext.Current);
                service.AddQueryParameter(QueryParameter.NAME_ID, taskID);

                ClouldResponse httpRes = service.RequestAsync();
                if (httpRes.HttpResponse.StatusCode != HttpStatusCode.OK)
                {
                    result.Response = httpRes;
                    return result;
                }

                ListTaskResult TaskList = JsonParser.Parse<ListTaskResult>(httpRes);
                if (TaskList.tasks.Count > 0)
                {
                    result.Object = TaskList.tasks[0];
                }

                return result;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                throw ex;
            }
        }

        /// <summary>
        /// Turns a task status into two flags: Nowait says whether polling can stop, and
        /// CanDownLoad whether a document is ready. Complete and document-ready allow the download
        /// and stop polling. Retrieving, storing and document-processing keep the poll going. A
        /// missing task or any other status stops polling without a download, so an unknown status
        /// ends the wait at once.
        /// </summary>
        private static AvailableDownLoad CheckAvailableToDownload(string taskID)
        {
            try
            {
                AvailableDownLoad result = new AvailableDownLoad();

                ClouldResult<ClouldTask> taskResult = GetTask(taskID);
                ClouldTask status = taskResult.ReadObject();

                if (status == null)
                {
                    result.CanDownLoad = false;
                    result.Nowait = true;
                    return result;
                }

                if (status.status == Constant.STATUS_COMPLETE
                    || status.status == Constant.STATUS_DOCUMENT_READY)
                {
                    result.CanDownLoad = true;
                    result.Nowait = true;
                    return result;
                }

                if (status.status == Constant.STATUS_RETRIEVING
                    || status.status == Constant.STATUS_STORING
                    || status.status == Constant.STATUS_DOCUMENT_PROCESSING)
                {
                    result.CanDownLoad = false;
                    result.Nowait = false;
                    return result;
                }

                result.CanDownLoad = false;
                result.Nowait = true;
                return result;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                throw ex;
            }
        }

        /// <summary>
        /// Requests the document part of a task and returns the open response without reading it.
        /// The download methods read and dispose its stream, or close it on cancel.
        /// </summary>
        public static ClouldResult<object> GetDocumentTask(string taskID)
        {
            ClouldResult<object> result = new ClouldResult<object>();

            try
            {
                IClouldService service = ClouldService.CreateService(PickUrlGetDocumentTasks(), ClouldContext.Current);
                service.AddQueryParameter("id", taskID);
                service.AddQueryParameter("part", "document");

                ClouldResponse httpRes = service.RequestAsync();
                result.Response = httpRes;

                return result;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Same as GetDocumentTaskIDOriginal, but adds media_type=application/pdf, so the content
        /// is requested in that media type.
        /// </summary>
        public static ClouldResult<string> GetDocumentTaskID(string serviceID, string documentID)
        {
            ClouldResult<string> result = new ClouldResult<string>();
            try
            {
                IClouldService service = ClouldService.CreateService(PickUrlGetDocumentAttr(), ClouldContext.Current);
                service.AddQueryParameter("service", serviceID);
                service.AddQueryParameter("id", documentID);
                service.AddQueryParameter("part", "content");
                service.AddQueryParameter("media_type", "application/pdf");
                SetDeviceIdAndLocation(service);
                ClouldResponse httpRes = service.RequestAsync();
                if (httpRes.HttpResponse.StatusCode != HttpStatusCode.OK)
                {
                    result.Response = httpRes;
                    return result;
                }

                GetAttributeDocumentResult attribute = JsonParser.Parse<GetAttributeDocumentResult>(httpRes);
                result.Object = attribute.taskId;

                return result;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Maps a WebException that brought no JSON body: a DNS failure gives NO_SUCH_RESOURCE and
        /// anything else NETWORK_ERROR, so the initial CANCEL is always overwritten.
        /// </summary>
        private static DOWNLOADERROR DownloadException(WebException ex)
        {
            DOWNLOADERROR ret = DOWNLOADERROR.CANCEL;

            WebExceptionStatus status = ex.Status;

            if (status == WebExceptionStatus.NameResolutionFailure)
            {
                ret = DOWNLOADERROR.NO_SUCH_RESOURCE;
            }
            else
            {
                ret = DOWNLOADERROR.NETWORK_ERROR;
            }

            return ret;
        }

        /// <summary>
        /// ProtocolError and every unlisted status give NETWORK_ERROR, which SearchDocuments then
        /// narrows from the response body. DNS failure and timeout have their own codes, and the
        /// initial CANCEL is never returned.
        /// </summary>
        private static SEARCHERROR SearchException(WebException ex)
        {
            SEARCHERROR ret = SEARCHERROR.CANCEL;
            WebExceptionStatus status = ex.Status;

            switch (status)
            {
                case WebExceptionStatus.ProtocolError:
                    ret = SEARCHERROR.NETWORK_ERROR;
                    break;
                case WebExceptionStatus.NameResolutionFailure:
                    ret = SEARCHERROR.NO_SUCH_RESOURCE;
                    break;
                case WebExceptionStatus.Timeout:
                    ret = SEARCHERROR.TIMEOUT_ERROR;
                    break;
                default:
                    ret = SEARCHERROR.NETWORK_ERROR;
                    break;
            }

            return ret;
        }

        /// <summary>
        /// Downloads a document to path\fileName. It gets the task id for the PDF content, polls
        /// the task every five seconds, requests the task's document and streams it to disk.
        /// requestCancel is a ref parameter, so when the caller's variable becomes true, polling
        /// stops and the copy loop drops the file with CANCEL. A missing task id, an undownloadable
        /// task or a failed document request returns DOWNLOAD_OTHER, and the catch blocks map IO,
        /// web, access and other failures.
        /// </summary>
        public static DOWNLOADERROR DownloadDocumentAsync(string serviceID, string documentID, string fileName, string path, ref bool requestCancel, out string error)
        {
            error = string.Empty;
            DOWNLOADERROR ret = DOWNLOADERROR.SUCCESS;
            try
            {
                ClouldResult<string> documentResult = GetDocumentTaskID(serviceID, documentID);
                string taskid = documentResult.ReadObject();

                if (string.IsNullOrEmpty(taskid))
                {
                    ret = DOWNLOADERROR.DOWNLOAD_OTHER;
                    return ret;
                }

                AvailableDownLoad downloadStatus = CheckAvailableToDownload(taskid);
                // The loop ends on a settled task or a cancel request. The sleep follows each
                // check, so a cancel is noticed after up to one more request and five seconds.
                while (!downloadStatus.Nowait && requestCancel != true)
                {
                    downloadStatus = CheckAvailableToDownload(taskid);
                    System.Threading.Thread.Sleep(5000);
                }

                // After a cancel these checks are skipped, GetDocumentTask still runs, and the
                // else branch below closes its response before returning CANCEL.
                if (downloadStatus.CanDownLoad == false && requestCancel != true)
                {
                    ret = DOWNLOADERROR.DOWNLOAD_OTHER;
                    return ret;
                }

                ClouldResult<object> taskhttpResult = GetDocumentTask(taskid);
                if (!taskhttpResult.IsSuccess && requestCancel != true)
                {
                    ret = DOWNLOADERROR.DOWNLOAD_OTHER;
                    return ret;
                }

                if (requestCancel != true)
                {
                    // The document response from GetDocumentTask is read here and disposed by the
                    // using.
                    using (Stream stream = taskhttpResult.Response.HttpResponse.GetResponseStream())
                    {
                        // Create a bytes' array to read the file with a set limit
                        int timeOut = 0;
                        // DownloadTimeout is read as whole seconds, and an unparsable, zero or
                        // negative value falls back to 60. Example: "30" sets a read timeout of
                        // 30000 ms on each Read of the response stream.
                        int.TryParse(AppSettings.CreateInstance().DownloadTimeout, out timeOut);
                        if (timeOut <= 0)
                            timeOut = 60;

                        stream.ReadTimeout = timeOut * 1000;
                        using (FileStream fileStream = new FileStream(path + "\\" + fileName, FileMode.Create, FileAccess.Write))
                        {
                            byte[] buffer = new byte[4096];
                            int count = 0;

                            // The cancel flag is checked after each read and before writing, so
                            // the chunk just read is dropped. The streams are closed, and because
                            // ret is CANCEL the finally block removes the partial file.
                            while (0 < (count = stream.Read(buffer, 0, buffer.Length)))
                            {
                                if (requestCancel == true)
                                {
                                    ret = DOWNLOADERROR.CANCEL;
                                    stream.Close();
                                    stream.Dispose();

                                    fileStream.Close();
                                    fileStream.Dispose();
                                    break;
                                }
                                fileStream.Write(buffer, 0, count);

                            }
                            stream.Close();
                            stream.Dispose();
                            fileStream.Close();
                            fileStream.Dispose();
                        }
                    }
                }
                else
                {
                    if (taskhttpResult.Response != null && taskhttpResult.Response.HttpResponse != null)
                    {
                        taskhttpResult.Response.HttpResponse.Close();
                    }
                    ret = DOWNLOADERROR.CANCEL;
                    return ret;
                }

                return ret;
            }
            catch (IOException ex)
            {
                LogCtrl.WritelogWarning(ex);

                // An IOException counts as a full disk unless the network is down. A missing
                // target directory raises DirectoryNotFoundException, which is an IOException, so
                // it also reports FULL_DISK_SPACE while online.
                if (!NetworkInterface.GetIsNetworkAvailable())
                {
                    ret = DOWNLOADERROR.NETWORK_ERROR;
                }
                else
                    ret = DOWNLOADERROR.FULL_DISK_SPACE;
                return ret;
            }
            catch (WebException ex)
            {
                LogCtrl.WritelogWarning(ex);

                // A JSON error body chooses between DOWNLOAD_ERROR, when a faultstring is present
                // and copied to error, and DOWNLOAD_OTHER. Without a JSON body, DownloadException
                // decides from the status.
                if (ex.Response != null && ex.Response.ContentType.Contains(Constant.APP_JSON))
                {
                    using (StreamReader reader = new StreamReader(ex.Response.GetResponseStream()))
                    {
                        string responseresult = reader.ReadToEnd();

                        if (!string.IsNullOrEmpty(responseresult))
                        {
                            DocHubError errorDocHub = JsonParser.Parse<DocHubError>(responseresult);
                            error = errorDocHub.faultstring;

                            if (!string.IsNullOrEmpty(error))
                            {
                                ret = DOWNLOADERROR.DOWNLOAD_ERROR;
                            }
                            else
                            {
                                ret = DOWNLOADERROR.DOWNLOAD_OTHER;
                            }

                            return ret;
                        }
                        else
                        {
                            ret = DOWNLOADERROR.DOWNLOAD_OTHER;
                            return ret;
                        }
                    }
                }
                else
                {
                    ret = DownloadException(ex);
                    return ret;
                }
            }
            catch (UnauthorizedAccessException ex)
            {
                // UnauthorizedAccessException, raised for example when the target file is
                // read-only or the folder denies write access, gives AUTHORIZED.
                LogCtrl.WritelogWarning(ex);
                ret = DOWNLOADERROR.AUTHORIZED;
                return ret;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogWarning(ex);
                ret = DOWNLOADERROR.NETWORK_ERROR;
                return ret;
            }
            finally
            {
                // ret holds the value set on the returning path when this runs, so any result
                // other than SUCCESS removes the file at the target path.
                string fullFileName = path + "\\" + fileName;
                if (ret != DOWNLOADERROR.SUCCESS && File.Exists(fullFileName))
                {
                    Utility.DeleteFile(fullFileName);
                }
            }

        }


        /// <summary>
        /// Same flow, results and cleanup as DownloadDocumentAsync, except that the task id comes
        /// from GetDocumentTaskIDOriginal, which does not ask for application/pdf. Here
        /// UnauthorizedAccessException is caught before IOException; neither type derives from the
        /// other, so the order does not change which handler runs.
        /// </summary>
        public static DOWNLOADERROR DownloadOriginalFileAsync(string serviceID, string documentID, string fileName, string path, ref bool requestCancel, out string error)
        {
            error = string.Empty;
            DOWNLOADERROR ret = DOWNLOADERROR.SUCCESS;
            try
            {
                ClouldResult<string> documentResult = GetDocumentTaskIDOriginal(serviceID, documentID);
                string taskid = documentResult.ReadObject();

                if (string.IsNullOrEmpty(taskid))
                {
                    ret = DOWNLOADERROR.DOWNLOAD_OTHER;
                    return ret;
                }

                AvailableDownLoad downloadStatus = CheckAvailableToDownload(taskid);
                // Polling and cancel handling match DownloadDocumentAsync: a check, then a
                // five-second sleep, until the task settles or requestCancel becomes true.
                while (!downloadStatus.Nowait && requestCancel != true)
                {
                    downloadStatus = CheckAvailableToDownload(taskid);
                    System.Threading.Thread.Sleep(5000);
                }

                if (downloadStatus.CanDownLoad == false && requestCancel != true)
                {
                    ret = DOWNLOADERROR.DOWNLOAD_OTHER;
                    return ret;
                }

                ClouldResult<object> taskhttpResult = GetDocumentTask(taskid);
                if (!taskhttpResult.IsSuccess && requestCancel != true)
                {
                    ret = DOWNLOADERROR.DOWNLOAD_OTHER;
                    return ret;
                }

                if (requestCancel != true)
                {
                    using (Stream stream = taskhttpResult.Response.HttpResponse.GetResponseStream())
                    {
                        // Create a bytes' array to read the file with a set limit
                        int timeOut = 0;
                        // Same timeout rule: whole seconds from the settings, with 60 used when
                        // the value is missing, unparsable or not positive.
                        int.TryParse(AppSettings.CreateInstance().DownloadTimeout, out timeOut);
                        if (timeOut <= 0)
                            timeOut = 60;

                        stream.ReadTimeout = timeOut * 1000;
                        using (FileStream fileStream = new FileStream(path + "\\" + fileName, FileMode.Create, FileAccess.Write))
                        {
                            byte[] buffer = new byte[4096];
                            int count = 0;

                            while (0 < (count = stream.Read(buffer, 0, buffer.Length)))
                            {
                                // A cancel drops the chunk just read, and the finally block
                                // deletes the partial file because ret is CANCEL.
                                if (requestCancel == true)
                                {
                                    ret = DOWNLOADERROR.CANCEL;
                                    stream.Close();
                                    stream.Dispose();

                                    fileStream.Close();
                                    fileStream.Dispose();
                                    break;
                                }
                                fileStream.Write(buffer, 0, count);

                            }
                            fileStream.Close();
                            fileStream.Dispose();
                            stream.Close();
                            stream.Dispose();
                        }
                    }
                }
                else
                {
                    if (taskhttpResult.Response != null && taskhttpResult.Response.HttpResponse != null)
                    {
                        taskhttpResult.Response.HttpResponse.Close();
                    }
                    ret = DOWNLOADERROR.CANCEL;
                    return ret;
                }


                return ret;
            }
            catch (UnauthorizedAccessException ex)
            {
                LogCtrl.WritelogWarning(ex);
                ret = DOWNLOADERROR.AUTHORIZED;
                return ret;
            }
            catch (IOException ex)
            {
                LogCtrl.WritelogWarning(ex);

                if (!NetworkInterface.GetIsNetworkAvailable())
                {
                    ret = DOWNLOADERROR.NETWORK_ERROR;
                }
                else
                    ret = DOWNLOADERROR.FULL_DISK_SPACE;
                return ret;
            }
            catch (WebException ex)
            {
                LogCtrl.WritelogWarning(ex);

                if (ex.Response != null && ex.Response.ContentType.Contains(Constant.APP_JSON))
                {
                    using (StreamReader reader = new StreamReader(ex.Response.GetResponseStream()))
                    {
                        string responseresult = reader.ReadToEnd();

                        if (!string.IsNullOrEmpty(responseresult))
                        {
                            DocHubError errorDocHub = JsonParser.Parse<DocHubError>(responseresult);
                            error = errorDocHub.faultstring;

                            if (!string.IsNullOrEmpty(error))
                            {
                                ret = DOWNLOADERROR.DOWNLOAD_ERROR;
                            }
                            else
                            {
                                ret = DOWNLOADERROR.DOWNLOAD_OTHER;
                            }

                            return ret;
                        }
                        else
                        {
                            ret = DOWNLOADERROR.DOWNLOAD_OTHER;
                            return ret;
                        }
                    }
                }
                else
                {
                    ret = DownloadException(ex);
                    return ret;
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogWarning(ex);
                ret = DOWNLOADERROR.NETWORK_ERROR;
                return ret;
            }
            finally
            {
                string fullFileName = path + "\\" + fileName;
                if (ret != DOWNLOADERROR.SUCCESS && File.Exists(fullFileName))
                {
                    Utility.DeleteFile(fullFileName);
                }
            }

        }
    }
}
