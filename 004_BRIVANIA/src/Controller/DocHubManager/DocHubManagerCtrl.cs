/*
 * Wraps the client side of a document cloud's REST interface behind static calls that share one
 * ClouldContext.Current. SetupSettings records platform, language, location and device id in that
 * context; LoginAsync then stores credentials and the base path, and most later calls build their
 * URLs from that path. Reads mostly go through ClouldService, which collects query parameters and
 * sends the request. Uploads and OCR processing instead write multipart POST bodies by hand on an
 * HttpWebRequest and return a task id. That id is polled until the task ends, after which the
 * output URL is fetched and the file streamed to disk. Most methods turn failures into status
 * codes; the task-polling helpers and GetServicesAsync let exceptions reach the caller.
 */
using BRIVANIA.Common;
using BRIVANIA.Entity;
using System;
using System.Text;
using System.Xml.Serialization;
using System.Net;
using System.IO;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Threading;

namespace BRIVANIA.Controller.DocHubManager
{
    /// <summary>
    /// Holds no instance state: every method is static and reads or writes ClouldContext.Current,
    /// so all callers in the process share the same credentials, base path, proxy and settings.
    /// </summary>
    public class DocHubManagerCtrl
    {
        /// <summary>
        /// Only its CloseApp flag is read here, by WaitLoopbackProcess, so that polling stops while
        /// the application is closing.
        /// </summary>
        private static DataCommon dataCommon = DataCommon.CreateInstance();

        /// <summary>
        /// Values of SYSTEM_INFO.wProcessorArchitecture. SetupSettings maps four of them to
        /// Platform names; anything else, including the unknown value, falls to the default branch
        /// and becomes Platform.Unknown.
        /// </summary>
        internal const UInt16 PROCESSOR_ARCHITECTURE_INTEL = 0;
        internal const UInt16 PROCESSOR_ARCHITECTURE_ARM = 5;
        internal const UInt16 PROCESSOR_ARCHITECTURE_IA64 = 6;
        internal const UInt16 PROCESSOR_ARCHITECTURE_AMD64 = 9;
        internal const UInt16 PROCESSOR_ARCHITECTURE_UNKNOWN = 0xFFFF;

        /// <summary>
        /// GetNativeSystemInfo reports the machine's real architecture even for a 32-bit process
        /// running under WOW64, so an x86 build on a 64-bit Windows still puts x64 into the device
        /// id.
        /// </summary>
        [DllImport("kernel32.dll")]
        internal static extern void GetNativeSystemInfo(ref SYSTEM_INFO lpSystemInfo);

        /// <summary>
        /// Field order and widths must match the native SYSTEM_INFO layout, because the struct is
        /// marshalled sequentially into the call. The IntPtr and UIntPtr fields keep the
        /// pointer-sized members correct in both 32-bit and 64-bit processes.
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
        /// Replaces ClouldContext.Current.Settings with a new object, so any base path set earlier,
        /// for example by LoginAsync, is overwritten by baseCloudPath. It must run before any
        /// PickUrl helper or SetDeviceIdAndLocation, since those dereference Settings.
        /// </summary>
        public static void SetupSettings(string baseCloudPath)
        {
            // The struct is filled in place through the ref parameter; only wProcessorArchitecture
            // is read afterwards.
            SYSTEM_INFO sysInfo=new SYSTEM_INFO();
            GetNativeSystemInfo(ref sysInfo);
            string strPlatform = string.Empty;
            switch (sysInfo.wProcessorArchitecture)
            {
                case PROCESSOR_ARCHITECTURE_INTEL:
                    strPlatform = Platform.x86.ToString();
                    break;
                case PROCESSOR_ARCHITECTURE_ARM:
                    strPlatform = Platform.ARM.ToString();
                    break;
                case PROCESSOR_ARCHITECTURE_IA64:
                    strPlatform = Platform.IA64.ToString();
                    break;
                case PROCESSOR_ARCHITECTURE_AMD64:
                    strPlatform = Platform.x64.ToString();
                    break;
                default:
                    strPlatform = Platform.Unknown.ToString();
                    break;
            }

            string language = LocalizeHelper.CurrentLanguages;
            string location = "";
            string geoInfoFromLocEnv = Utility.GetGeoInfo();
            // The replacement applies anywhere in the string, so "en-gb" becomes "en-uk" before
            // the split.
            if (geoInfoFromLocEnv.Contains("gb"))
            {
                geoInfoFromLocEnv = geoInfoFromLocEnv.Replace("gb", "uk");
            }

            // Location is the second hyphen subtag: "en-gb" → "en-uk" → ["en","uk"] → "uk" → "UK"
            // after ToUpper below. A non-empty value without a hyphen, such as "en", leaves
            // location empty; only an empty value falls back to "US".
            if (!string.IsNullOrEmpty(geoInfoFromLocEnv))
            {
                string[] subTags = geoInfoFromLocEnv.Split('-');
                if (subTags.Length >= 2)//"en-US"
                {
                    location = subTags[1];
                }
            }
            else
            {
                location = "US";
            }
            string productVersion = Application.ProductVersion;
            string deviceId = Constants.DEVICEID + productVersion + "_" + strPlatform;
            BRIVANIA.Common.LogCtrl.WritelogInfo("DocHubManagerCtrl/SetupSettings/DeviceId = " + deviceId);
            ClouldContext context = ClouldContext.Current;
            // These values reach the server as query parameters: SetDeviceIdAndLocation sends all
            // four, and the container lookups send VenderId and Languages directly.
            context.Settings = new ClouldSettings()
            {
                Languages = language,
                Location = location.ToUpper(),
                VenderId = "Torritix",
                DeviceId = deviceId,
                BaseClouldPath = baseCloudPath
            };
        }

        private static void ParseBcp47tag(string[] subTags, out string lang, out string region)
        {
            lang = null;
            region = null;
            if (subTags.Length == 0)
            {
                throw new ArgumentException();
            }
            lang = subTags[0];
            if (subTags.Length == 1)
            {
                return;
            }

            for (int i = 1; i < subTags.Length; i++)
            {
                bool isMatch = true;
                for (int j = 0; j < subTags[i].Length; ++j)
                {
                    if (Char.IsLower(subTags[i], j))
                    {
                        isMatch = false;
                        break;
                    }
                }
                if (isMatch)
                {
                    region = subTags[i];
                    return;
                }
            }
        }

        /// <summary>
        /// Each PickUrl helper reads BaseClouldPath at call time, so a path changed by LoginAsync
        /// or SetupSettings takes effect on the next request. None of them adds a separator, so the
        /// base path and the suffix must already join correctly.
        /// </summary>
        private static string PickUrlValidationUser()
        {
            return ClouldContext.Current.Settings.BaseClouldPath + Constants.URL_VALIDATION_USER;
        }
        
        public static string PickUrlGetServices()
        {
            return ClouldContext.Current.Settings.BaseClouldPath + Constants.URL_GET_SERVICES;
        }

        private static string PickUrlGetContainers()
        {
            return ClouldContext.Current.Settings.BaseClouldPath + Constants.URL_GET_CONTAINER;
        }

        private static string PickUrlSearchDocument()
        {
            return ClouldContext.Current.Settings.BaseClouldPath + Constants.URL_SEARCH_DOCUMENTS;
        }

        private static string PickUrlGetDocumentAttr()
        {
            return ClouldContext.Current.Settings.BaseClouldPath + Constants.URL_GET_DOCUMENT_ATTR;
        }

        private static string PickUrlCreateInputDocumentUrl()
        {
            return ClouldContext.Current.Settings.BaseClouldPath + "/CYMEREL_RS/urls";
        }

        /// <summary>
        /// taskId is concatenated as is, so it must already be valid inside a query string.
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
            return ClouldContext.Current.Settings.BaseClouldPath + Constants.URL_GET_DOCUMENT_TASKS;
        }

        private static string PickUrlGetUserAvailableProcesses()
        {
            return ClouldContext.Current.Settings.BaseClouldPath + "/CYMEREL_RS/user/availableProcesses";
        }
        private static string PickUrlGetUserProfileProcesses()
        {
            return ClouldContext.Current.Settings.BaseClouldPath + "/CYMEREL_RS/profile/setting";
        }

        /// <summary>
        /// If no proxy is set yet, the object returned by WebRequest.DefaultWebProxy is adopted and
        /// the credentials are set on it. Every hand-built request copies
        /// ClouldContext.Current.Proxy onto itself, and Logout clears it.
        /// </summary>
        public static void SaveProxyInfo(string proxyUser, string proxyPass)
        {
            if (ClouldContext.Current.Proxy == null)
            {
                ClouldContext.Current.Proxy = WebRequest.DefaultWebProxy;
            }
            ClouldContext.Current.Proxy.Credentials = new NetworkCredential(proxyUser, proxyPass);
        }

        /// <summary>
        /// Returns true as soon as a response is stored, without looking at its HTTP status. It
        /// returns false only when creating or sending the request throws; the exception is
        /// swallowed and result keeps no Response.
        /// </summary>
        public static bool GetUserAvailableProcesses(out ClouldResult<UserAvailableProcesses> result)
        {
            result = new ClouldResult<UserAvailableProcesses>();
            try
            {
                IClouldService service = ClouldService.CreateService(PickUrlGetUserAvailableProcesses() ,ClouldContext.Current);
                SetDeviceIdAndLocation(service);
                ClouldResponse response = service.RequestAsync();
                result.Response = response;
                return true;
            }
            catch (Exception )
            {
                return false;
            }
        }

        /// <summary>
        /// Each call adds a separate attr_respond parameter, one per attribute name, rather than
        /// one comma-joined value.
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
        /// Lists the content of one container (the "part" parameter set to the content value) with
        /// name, update time and small icon, sorted by DEFAULT_SORT. result is created before the
        /// try, so on failure callers get a non-null object with no Response. A WebException is
        /// mapped through GetErrorCode, which reads the error body. Any other exception gives
        /// SERVICE_NOT_RESPONDING. SUCCESS only means that nothing threw.
        /// </summary>
        public static DOCHUBERROR GetContainers(string serviceID,string containerID,out ClouldResult<ListContainer> result)
        {
            BRIVANIA.Common.LogCtrl.WritelogInfo("SBM Plugin: Check CYMEREL Server - id:" + serviceID + "- folder:" + containerID);
            DOCHUBERROR status = DOCHUBERROR.SUCCESS;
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
                service.AddQueryParameter("sort", Constants.DEFAULT_SORT);
                service.AddQueryParameter("resource_type", "container");
                service.AddQueryParameter("venderId", ClouldContext.Current.Settings.VenderId);
                service.AddQueryParameter("languages", ClouldContext.Current.Settings.Languages);
                service.AddQueryParameter("part", QueryParameter.VALUE_CONTENT);

                // The response is stored unread; the caller deserializes it from result and must
                // check its status itself.
                ClouldResponse response = service.RequestAsync();
                result.Response = response;
            }
            catch (Exception ex)
            {
                BRIVANIA.Common.LogCtrl.WritelogError(ex);
                WebException web = ex as WebException;
                status = web != null ? GetErrorCode(web) : DOCHUBERROR.SERVICE_NOT_RESPONDING;
            }
            return status;
        }

        /// <summary>
        /// Same request as GetContainers, but it asks for the attribute part and only the NAME of
        /// the container itself, with no sort order. It therefore returns one resource instead of a
        /// listing. Its error mapping matches GetContainers.
        /// </summary>
        public static DOCHUBERROR CheckContainers(string serviceID, string containerID, out ClouldResult<DocumentResource> result)
        {
            BRIVANIA.Common.LogCtrl.WritelogInfo("SBM Plugin: Check exist CYMEREL Server - id:" + serviceID + "- folder:" + containerID);
            DOCHUBERROR status = DOCHUBERROR.SUCCESS;
            result = new ClouldResult<DocumentResource>();
            try
            {
                IClouldService service = ClouldService.CreateService(PickUrlGetContainers(), ClouldContext.Current);

                service.AddQueryParameter("container_scope", QueryParameter.VALUE_CONTAINER);
                service.AddQueryParameter("service", serviceID);
                
                service.AddQueryParameter("attr_respond", "NAME");
                
                service.AddQueryParameter("id", containerID);
                service.AddQueryParameter("resource_type", "container");
                service.AddQueryParameter("venderId", ClouldContext.Current.Settings.VenderId);
                service.AddQueryParameter("languages", ClouldContext.Current.Settings.Languages);
                service.AddQueryParameter("part", QueryParameter.VALUE_ATTR);

                ClouldResponse response = service.RequestAsync();
                result.Response = response;
            }
            catch (Exception ex)
            {
                BRIVANIA.Common.LogCtrl.WritelogError(ex);
                WebException web = ex as WebException;
                status = web != null ? GetErrorCode(web) : DOCHUBERROR.SERVICE_NOT_RESPONDING;
            }
            return status;
        }

        /// <summary>
        /// Differs from CheckContainers only in omitting the container_scope and resource_type
        /// parameters; the request and its error mapping are otherwise the same.
        /// </summary>
        public static DOCHUBERROR GetContainerAttribute(string serviceID, string containerID,
            out ClouldResult<DocumentResource> result, string attrName)
        {
            BRIVANIA.Common.LogCtrl.WritelogInfo("SBM Plugin: Check exist CYMEREL Server - id:" + serviceID + "- folder:" + containerID);
            DOCHUBERROR status = DOCHUBERROR.SUCCESS;
            result = new ClouldResult<DocumentResource>();
            try
            {
                IClouldService service = ClouldService.CreateService(PickUrlGetContainers(), ClouldContext.Current);

                service.AddQueryParameter("service", serviceID);

                service.AddQueryParameter("id", containerID);
                service.AddQueryParameter("attr_respond", "NAME");
                service.AddQueryParameter("venderId", ClouldContext.Current.Settings.VenderId);
                service.AddQueryParameter("languages", ClouldContext.Current.Settings.Languages);
                service.AddQueryParameter("part", QueryParameter.VALUE_ATTR);

                ClouldResponse response = service.RequestAsync();
                result.Response = response;
            }
            catch (Exception ex)
            {
                BRIVANIA.Common.LogCtrl.WritelogError(ex);
                WebException web = ex as WebException;
                status = web != null ? GetErrorCode(web) : DOCHUBERROR.SERVICE_NOT_RESPONDING;
            }
            return status;
        }

        /// <summary>
        /// Returns true with result holding the response, or false with error set to a message key
        /// or text. Unlike the container lookups, it adds device id, location and the full document
        /// attribute set. Non-web exceptions are logged and return false with error left empty.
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
                service.AddQueryParameter("sort", Constants.DEFAULT_SORT);
                service.AddQueryParameter("part", "content");
                service.AddQueryParameter("attr_respond", "SIZE");

                ClouldResponse response = service.RequestAsync();
                result.Response = response;
            }
            catch (WebException we)
            {
                LogCtrl.WritelogError(we);
                // This check comes first, so an offline machine reports an empty error whatever
                // the exception status is.
                if (!System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable())
                {
                    error = string.Empty;
                }
                else if (we.Status == WebExceptionStatus.NameResolutionFailure)
                {
                    error = Constants.NO_SUCH_RESOURCE;
                }
                else if (we.Response != null && we.Response.ContentType.Contains(Constants.APP_JSON))
                {
                    using (StreamReader readerStream = new StreamReader(we.Response.GetResponseStream()))
                    {
                        string data = readerStream.ReadToEnd();
                        if (!string.IsNullOrEmpty(data))
                        {
                            if (data.Contains(Constants.USER_PASS_INCORRECT))
                            {
                                error = Constants.USER_PASS_INCORRECT;
                            }
                            else if (data.Contains(Constants.NO_SUCH_RESOURCE))
                            {
                                error = Constants.NO_SUCH_RESOURCE;
                            }
                            else
                            {
                                // This is reached only when the body contains neither known
                                // marker. If JsonParser.Parse throws here, the exception leaves
                                // the method, because the general catch below does not cover code
                                // that runs inside this catch block.
                                DocHubError erorrFromService = JsonParser.Parse<DocHubError>(data);
                                error = erorrFromService.faultstring;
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
            catch (Exception ex)
            {
                LogCtrl.WritelogWarning(ex);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Deserializes an XML file into T, closing the stream on both the success path and the
        /// failure path. A deserialization failure returns null. The FileStream is opened outside
        /// the try, so a missing or locked file throws to the caller instead of returning null.
        /// </summary>
        public static T ConvertXmlToObject<T>(string fileName) where T : class
        {
            XmlSerializer deserializer = new XmlSerializer(typeof(T));
            FileStream fileStream = new FileStream(fileName, FileMode.Open);
            try
            {
                T returnValue = (T)deserializer.Deserialize(fileStream);
                fileStream.Close();
                return returnValue;
            }
            catch (Exception)
            {
                if (fileStream != null)
                {
                    fileStream.Close();
                }
                return null;
            }
        }

        /// <summary>
        /// Fetches the profile setting endpoint and XML-deserializes the response body into
        /// returnValue, which keeps its old value on any failure. Web errors go through
        /// GetErrorCode: the credential and missing-resource markers map to the matching status,
        /// and everything else becomes NETWORK_ERROR. A deserialization failure also becomes
        /// NETWORK_ERROR.
        /// </summary>
        public static CYMEREL_FAVORITE_ERROR GetUserProfile<T>(ref T returnValue) where T : class
        {
            CYMEREL_FAVORITE_ERROR cymerelStatus = CYMEREL_FAVORITE_ERROR.SUCCESS;
            XmlSerializer deserializer = new XmlSerializer(typeof(T));
            try
            {
                IClouldService service = ClouldService.CreateService(PickUrlGetUserProfileProcesses(), ClouldContext.Current);
                SetDeviceIdAndLocation(service);
                ClouldResponse response = service.RequestAsync();
				// The response is read as XML with the serializer built above, regardless of its
				// HTTP status.
				using (StreamReader readerStream = new StreamReader(response.HttpResponse.GetResponseStream()))
				{
					T data = (T)deserializer.Deserialize(readerStream);
					returnValue = data;
					
				}
            }
            catch (WebException ex)
            {
                DOCHUBERROR errorValue = GetErrorCode(ex);
                if (errorValue == DOCHUBERROR.USER_PASS_INCORRECT)
                {
                    cymerelStatus = CYMEREL_FAVORITE_ERROR.USER_PASS_INCORRECT;
                }
                else if (errorValue == DOCHUBERROR.NO_SUCH_RESOURCE)
                {
                    cymerelStatus = CYMEREL_FAVORITE_ERROR.NO_SUCH_RESOURCE;
                }
                else
                {
                    cymerelStatus = CYMEREL_FAVORITE_ERROR.NETWORK_ERROR;
                }
            }
            catch (Exception)
            {
                cymerelStatus = CYMEREL_FAVORITE_ERROR.NETWORK_ERROR;
            }
            return cymerelStatus;
        }

        /// <summary>
        /// POSTs stringData as an octet-stream body to the given url. When Credentials is set, a
        /// Basic Authorization header is also sent up front. That header is built from the
        /// context's UserName and Password, not from Credentials: user "a" with password "b" gives
        /// "a:b" → "Basic YTpi".
        /// </summary>
        public static CYMEREL_FAVORITE_ERROR SetUserProfile(string url, string stringData)
        {
            CYMEREL_FAVORITE_ERROR cymerelStatus = CYMEREL_FAVORITE_ERROR.SUCCESS;
            try
            {                
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                if (ClouldContext.Current.Credentials != null)
                {
                    request.Credentials = ClouldContext.Current.Credentials;
                    string base64 = ClouldContext.Current.UserName+ ":" + ClouldContext.Current.Password;
                    base64 = System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(base64));
                    request.Headers["Authorization"] = "Basic " + base64;
                }
                if (ClouldContext.Current.Proxy != null)
                {
                    request.Proxy = ClouldContext.Current.Proxy;
                }

                request.Method = Constants.METHOD_POST;
                request.ContentType = Constants.CONTENT_TYPE_OCTET_STREAM;
                    
				using (StreamWriter writer = new StreamWriter(request.GetRequestStream()))
				{
					writer.Write(stringData);
					writer.Flush();
					// Only success or failure matters, so the response is disposed as soon as it
					// arrives. A non-success HTTP status surfaces as a WebException handled below.
					using (HttpWebResponse response = (HttpWebResponse)request.GetResponse()) { }
				}
            }
            catch (WebException ex)
            {
                // Both branches start from NETWORK_ERROR; when a network is present, GetErrorCode
                // may refine it to a credential status or a missing-resource status.
                if (!System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable())
                {
                    cymerelStatus = CYMEREL_FAVORITE_ERROR.NETWORK_ERROR;
                }
                else
                {
                    cymerelStatus = CYMEREL_FAVORITE_ERROR.NETWORK_ERROR;
                    DOCHUBERROR errorValue = GetErrorCode(ex);
                    if (errorValue == DOCHUBERROR.USER_PASS_INCORRECT)
                    {
                        cymerelStatus = CYMEREL_FAVORITE_ERROR.USER_PASS_INCORRECT;
                    }
                    else if (errorValue == DOCHUBERROR.NO_SUCH_RESOURCE)
                    {
                        cymerelStatus = CYMEREL_FAVORITE_ERROR.NO_SUCH_RESOURCE;
                    }
                }
            }
            catch (Exception)
            {
                cymerelStatus = CYMEREL_FAVORITE_ERROR.NETWORK_ERROR;
            }
            return cymerelStatus;
        }

        /// <summary>
        /// Returns 0 on success and -1 when url is empty, in which case the base path is cleared.
        /// Web failures are mapped by ReturnException: 1 for proxy authentication, -1 for other
        /// HTTP errors, -2 for connection failures, -3 for timeouts. Cancellation raises
        /// OperationCanceledException, which the WebException catch does not handle, so it reaches
        /// the caller as an exception.
        /// </summary>
        public static int LoginAsync(string user, string pass, string url, CancellationToken token)
        {
            ClouldResult<object> response = new ClouldResult<object>();
            try
            {
                if (token.IsCancellationRequested)
                {
                    token.ThrowIfCancellationRequested();
                }
                // Credentials and BaseClouldPath are stored before the validation request so that
                // ClouldService can use them. A failed login leaves them holding the new values.
                ClouldContext.Current.Credentials = new NetworkCredential(user, pass);
                IClouldService service;
                if (!String.IsNullOrEmpty(url))
                {
                    if (token.IsCancellationRequested)
                    {
                        token.ThrowIfCancellationRequested();
                    }

                    ClouldContext.Current.Settings.BaseClouldPath = url;
                    service = ClouldService.CreateService(PickUrlValidationUser(), ClouldContext.Current);
                    response.Response = service.RequestAsync();
                    // Only the status counts; the response is closed so that its connection is
                    // free for the next requests.
                    response.Response.HttpResponse?.Close();
                }
                else
                {
                    if (token.IsCancellationRequested)
                    {
                        token.ThrowIfCancellationRequested();
                    }

                    ClouldContext.Current.Settings.BaseClouldPath = string.Empty;
                    return -1;
                }

                if (token.IsCancellationRequested)
                {
                    token.ThrowIfCancellationRequested();
                }

                // The service list is fetched with the new credentials. GetServicesAsync rethrows
                // a WebException, so a failure here gets the same mapping as a failed validation.
                ClouldResult<ListService> list = GetServicesAsync();
                ClouldContext.Current.Services = list.ReadObject();
                
                // UserName and Password are stored only after both requests succeed. Until then,
                // the Basic headers built by the upload and profile helpers still use the previous
                // values.
                ClouldContext.Current.UserName = user;
                ClouldContext.Current.Password = pass;
                LogCtrl.WritelogInfo("Service cloud :" + ClouldContext.Current.Services.services.Count);
                if (token.IsCancellationRequested)
                {
                    token.ThrowIfCancellationRequested();
                }
                return 0;
            }
            catch (WebException ex)
            {
                // Disposing ex.Response releases the error response's connection after
                // ReturnException has read its status code. A using block over a null Response is
                // allowed, so timeouts and connect failures pass through as well.
                using (ex.Response)
                {
                    return ReturnException(ex);
                }
            }
        }

        /// <summary>
        /// Sends a multipart POST built in this order: a JSON attributes part, then a part whose
        /// headers come from CreateBoundaryMessage and whose body is the raw file bytes, then the
        /// closing boundary. The reply's taskId is polled by WaitLoopbackProcess, so this call
        /// blocks until the task ends, the token is cancelled or the app closes. It returns true
        /// only if the task reached a downloadable state.
        /// </summary>
        public static bool UploadImage(string url, Dictionary<string, string> postData, string imageName, string filePath, CancellationToken token)
        {
            try
            {
                HttpWebRequest httpRequest = (HttpWebRequest)WebRequest.Create(url);
                // Same header setup as in SetUserProfile: Credentials plus a preemptive Basic
                // header built from the stored user name and password.
                if (ClouldContext.Current.Credentials != null)
                {
                    httpRequest.Credentials = ClouldContext.Current.Credentials;
                    string base64 = ClouldContext.Current.UserName + ":" + ClouldContext.Current.Password;
                    base64 = System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(base64));
                    httpRequest.Headers["Authorization"] = "Basic " + base64;
                }
                if (ClouldContext.Current.Proxy != null)
                {
                    httpRequest.Proxy = ClouldContext.Current.Proxy;
                }
                httpRequest.Method = Constants.METHOD_POST;
                httpRequest.ContentType = Constants.MULTIPART_BOUDARY + Constants.BOUNDARY;
                httpRequest.Accept = Constants.ACCEPT_ALL;
                using (StreamWriter writer = new StreamWriter(httpRequest.GetRequestStream()))
				{
					// The attributes part's media type comes from imageName's extension, while the
					// file part's Content-Type is derived from filePath inside
					// CreateBoundaryMessage.
					string fileType = GetFileType(imageName);
					writer.Write(CreateBoundaryMessageAttr(imageName, fileType));
					writer.Write(CreateBoundaryMessage(filePath, postData));
					// The writer buffers text, so it is flushed here before the file bytes go
					// straight to the request stream; without this flush, the part headers would
					// land after the file content.
					writer.Flush();
					WriteFileByte(filePath, httpRequest.GetRequestStream());
					// This closing boundary ends the multipart body. It is flushed before
					// GetResponse so that the server receives the complete body.
					writer.Write(Constants.BREAK_LINE + Constants.DOUBLE_HYPHEN + Constants.BOUNDARY + Constants.DOUBLE_HYPHEN + Constants.BREAK_LINE);
					writer.Flush();
					using (HttpWebResponse httpResponse = (HttpWebResponse)httpRequest.GetResponse())
					{
						using (StreamReader streamResponse = new StreamReader(httpResponse.GetResponseStream()))
						{
							string ret = streamResponse.ReadToEnd();

							// The reply is JSON carrying the id of the server task that processes
							// the upload; the upload only counts as successful once that task
							// finishes.
							StoreDocumentResult storeDocumentResult = JsonParser.Parse<StoreDocumentResult>(ret);
							string taskId = storeDocumentResult.taskId;
							if (!WaitLoopbackProcess(taskId, token))
							{
								return false;
							}
						}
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
        /// Builds the form-field parts and the header of the file part. It opens with a boundary
        /// line. Each postData entry adds CONTENT_DISPOSITION, the key, a quote and a line break,
        /// then a blank line, the value and the next boundary line. The string ends inside an open
        /// part whose only header is a Content-Type from GetFileType, followed by a blank line. The
        /// caller must write the file bytes and the closing boundary next. An empty dictionary
        /// yields just the boundary line and that header.
        /// </summary>
        private static string CreateBoundaryMessage(string fileName, Dictionary<string, string> postData)
        {
            StringBuilder builder = new StringBuilder(Constants.DOUBLE_HYPHEN).Append(Constants.BOUNDARY);
            builder.Append(Constants.BREAK_LINE);
            foreach (string key in postData.Keys)
            {
                builder.Append(Constants.CONTENT_DISPOSITION).Append(key);
                builder.Append("\"\r\n");
                builder.Append(Constants.BREAK_LINE);
                builder.Append(postData[key]);
                builder.Append(Constants.BREAK_LINE);
                builder.Append(Constants.DOUBLE_HYPHEN);
                builder.Append(Constants.BOUNDARY);
                builder.Append(Constants.BREAK_LINE);
            }
            string fileType = GetFileType(fileName);
            builder.Append(Constants.CONTENT_TYPE).Append(fileType).Append(Constants.BREAK_LINE).Append(Constants.BREAK_LINE);
            return builder.ToString();
        }

        /// <summary>
        /// Returns one complete JSON part: a boundary line, a JSON content-type header, a blank
        /// line, then an UploadDocument with the media type and, only when imageName is non-empty,
        /// the file name. It writes no trailing boundary, because the builders written after it
        /// begin with their own boundary prefix.
        /// </summary>
        private static string CreateBoundaryMessageAttr(string imageName, string mediaType)
        {
            StringBuilder builder = new StringBuilder(Constants.DOUBLE_HYPHEN);
            builder.Append(Constants.BOUNDARY);
            builder.Append(Constants.BREAK_LINE);
            builder.Append(Constants.CONTENT_TYPE_APP_JSON);
            builder.Append(Constants.BREAK_LINE);
            builder.Append(Constants.BREAK_LINE);
            UploadDocument attributes = new UploadDocument();
            attributes.attributes = new List<Entity.Attribute>();
            attributes.attributes.Add(new Entity.Attribute(Constants.MEDIA_TYPE, mediaType));
            if (!string.IsNullOrEmpty(imageName))
            {
                attributes.attributes.Add(new Entity.Attribute(Constants.FILENAME, imageName));
            }
            builder.Append(JsonParser.ParseToString(attributes));
            builder.Append(Constants.BREAK_LINE);
            return builder.ToString();
        }

        /// <summary>
        /// Reads the whole file into memory and writes it in one call. The stream is left open so
        /// that the caller can still append the closing boundary.
        /// </summary>
        private static void WriteFileByte(string filePath, Stream writer)
        {
            byte[] data = System.IO.File.ReadAllBytes(filePath);
            writer.Write(data, 0, data.Length);
        }

        /// <summary>
        /// Looks up the lower-cased extension, dot included, in MAPPINGEXTENSION: "Scan.PDF" looks
        /// up ".pdf". An unknown or missing extension gives an empty string, which then goes out as
        /// an empty media type.
        /// </summary>
        private static string GetFileType(string fileName)
        {
            string extension = System.IO.Path.GetExtension(fileName).ToLower();
            if (Constants.MAPPINGEXTENSION.ContainsKey(extension))
            {
                return Constants.MAPPINGEXTENSION[extension];
            }
            return string.Empty;
        }

        /// <summary>
        /// Uses the same multipart flow as UploadImage, with an extra JSON part holding the OCR
        /// processor and its parameters between the attributes part and the file part. Here the
        /// attributes part takes outputFormat as its media type instead of a type derived from the
        /// file name. Any exception, including one from the language lookup, is logged and returns
        /// false.
        /// </summary>
        public static bool UploadImageWithOcr(string url, Dictionary<string, string> postData, string imageName, string filePath, string languagesOCR, bool correctSkew, bool correctOrientation, bool removeBlankPage, string outputFormat, string strPassWord, CancellationToken token)
        {
            try
            {
                LogCtrl.WritelogInfo("UploadImageWithOcr start");
                string lang = (!string.IsNullOrEmpty(languagesOCR)) ? languagesOCR : Constants.AUTO;
                // An empty languagesOCR first becomes AUTO. When the value equals
                // OCR_LANGUAGE_AUTO, it is replaced by the OCR language mapped from the UI
                // language recorded by SetupSettings.
                if (lang == Constants.OCR_LANGUAGE_AUTO)
                {
                    lang = Constants.MAPPING_LANGUAGES[ClouldContext.Current.Settings.Languages];
                }
                LogCtrl.WritelogInfo(url);
                HttpWebRequest httpRequest = (HttpWebRequest)WebRequest.Create(url);
                if (ClouldContext.Current.Credentials != null)
                {
                    httpRequest.Credentials = ClouldContext.Current.Credentials;
                    string base64 = ClouldContext.Current.UserName + ":" + ClouldContext.Current.Password;
                    base64 = System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(base64));
                    httpRequest.Headers["Authorization"] = "Basic " + base64;
                }
                if (ClouldContext.Current.Proxy != null)
                {
                    httpRequest.Proxy = ClouldContext.Current.Proxy;
                }
                httpRequest.Method = Constants.METHOD_POST;
                httpRequest.ContentType = Constants.MULTIPART_BOUDARY + Constants.BOUNDARY;
                httpRequest.Accept = Constants.ACCEPT_ALL;
                using (StreamWriter writer = new StreamWriter(httpRequest.GetRequestStream()))
				{
					writer.Write(CreateBoundaryMessageAttr(imageName, outputFormat));
					writer.Write(CreateBoundaryMessageOcrAttr(outputFormat, correctOrientation, correctSkew, removeBlankPage, lang, strPassWord));
					writer.Write(CreateBoundaryMessage(filePath, postData));
					writer.Flush();
					// The writer was flushed just before, so the three JSON and header parts
					// precede the raw file bytes in the body.
					WriteFileByte(filePath, httpRequest.GetRequestStream());
					writer.Write(Constants.BREAK_LINE + Constants.DOUBLE_HYPHEN + Constants.BOUNDARY + Constants.DOUBLE_HYPHEN + Constants.BREAK_LINE);
					writer.Flush();
					using (HttpWebResponse httpResponse = (HttpWebResponse)httpRequest.GetResponse())
					{

						using (StreamReader streamResponse = new StreamReader(httpResponse.GetResponseStream()))
						{
							string ret = streamResponse.ReadToEnd();
							StoreDocumentResult storeDocumentResult = JsonParser.Parse<StoreDocumentResult>(ret);
							string taskId = storeDocumentResult.taskId;
							if (!WaitLoopbackProcess(taskId, token))
							{
								return false;
							}
						}
					}
				}
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Builds the JSON part that names the OCR processor from AppSettings.OCRProcess. Its
        /// parameters are added in this order: OCR=true; the output format if one is given; the
        /// three correction flags; the language unless it is empty or auto; the password if one is
        /// given.
        /// </summary>
        private static string CreateBoundaryMessageOcrAttr(string outputFormat, bool correctOrientation, bool correctSkew, bool removeBlankPage, string lang, string strPassWord)
        {
            StringBuilder builder = new StringBuilder(Constants.DOUBLE_HYPEN);
            builder.Append(Constants.BOUNDARY);
            builder.Append(Constants.BREAK_LINE);
            builder.Append(Constants.CONTENT_TYPE_APP_JSON);
            builder.Append(Constants.BREAK_LINE);
            builder.Append(Constants.BREAK_LINE);
            List<ProcessParameter> parameters = new List<ProcessParameter>();
            ProcessParameter parameter = new ProcessParameter(Constants.OCR, "true");
            parameters.Add(parameter);
            if (!string.IsNullOrEmpty(outputFormat))
            {
                parameter = new ProcessParameter(Constants.OUTPUT_FORMAT, outputFormat);
                parameters.Add(parameter);
            }

            // bool.ToString() gives "True" or "False", so ToLower yields the JSON-style "true" or
            // "false".
            parameter = new ProcessParameter(Constants.CORRECT_ORIENTATION, correctOrientation.ToString().ToLower());
            parameters.Add(parameter);

            parameter = new ProcessParameter(Constants.CORRECT_SKEW, correctSkew.ToString().ToLower());
            parameters.Add(parameter);

            parameter = new ProcessParameter(Constants.REMOVE_BLANK_PAGE, removeBlankPage.ToString().ToLower());
            parameters.Add(parameter);

            // An auto or empty language is sent by leaving the language parameter out altogether.
            if (!string.IsNullOrEmpty(lang) && lang != Constants.OCR_LANGUAGE_AUTO)
            {
                parameter = new ProcessParameter(Constants.LANGUAGE, lang);
                parameters.Add(parameter);
            }
            if (!string.IsNullOrEmpty(strPassWord))
            {
                parameter = new ProcessParameter(Constants.PASSWORD, strPassWord);
                parameters.Add(parameter);
            }
            DocumentProcess process = new DocumentProcess();
            process.processor = Entity.AppSettings.CreateInstance().OCRProcess;
            process.parameters = parameters;
            builder.Append(JsonParser.ParseToString(process));
            builder.Append(Constants.BREAK_LINE);
            return builder.ToString();
        }

        /// <summary>
        /// Requests a new document URL by POSTing a JSON body whose contentType is mediaType, and
        /// returns the documentUrl field of the reply. ClouldService only builds the URL here, with
        /// the parameters from SetDeviceIdAndLocation; the request itself is a hand-built
        /// HttpWebRequest. Any failure is logged and returns an empty string, so callers must test
        /// for empty rather than catch.
        /// </summary>
        public static string CreateInputDocumentUri(string mediaType)
        {
            try
            {
                ClouldService service = ClouldService.CreateService(PickUrlCreateInputDocumentUrl(),ClouldContext.Current);

                SetDeviceIdAndLocation(service);
                string url = service.BuildQueryRequest();
                HttpWebRequest httpRequest = (HttpWebRequest)WebRequest.Create(url);
                if (ClouldContext.Current.Credentials != null)
                {
                    httpRequest.Credentials = ClouldContext.Current.Credentials;
                    string base64 = ClouldContext.Current.UserName + ":" + ClouldContext.Current.Password;
                    base64 = System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(base64));
                    httpRequest.Headers["Authorization"] = "Basic " + base64;
                }
                if (ClouldContext.Current.Proxy != null)
                {
                    httpRequest.Proxy = ClouldContext.Current.Proxy;
                }
                httpRequest.Method = Constants.METHOD_POST;
                httpRequest.ContentType = Constants.APP_JSON;
                httpRequest.Accept = Constants.ACCEPT_ALL;
                using (StreamWriter writer = new StreamWriter(httpRequest.GetRequestStream()))
				{
					StringBuilder builder = new StringBuilder();
					CreateInputDocumentUri createUri = new CreateInputDocumentUri();
					createUri.contentType = mediaType;
					builder.Append(JsonParser.ParseToString(createUri));
					writer.Write(builder.ToString());
					writer.Flush();
					using (WebResponse httpResponse = httpRequest.GetResponse())
					{
						using (StreamReader streamResponse = new StreamReader(httpResponse.GetResponseStream()))
						{
							string ret = streamResponse.ReadToEnd();
							DocumentUrl result = JsonParser.Parse<DocumentUrl>(ret);
							return result.documentUrl;
						}
					}
				}
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogWarning(ex);
                return string.Empty;
            }
        }

        /// <summary>
        /// Starts a server-side OCR job on a document that already sits at fileUrl and returns its
        /// id through taskId; it does not wait for the job. The body is a single JSON part from
        /// SetProcessDocumentParam followed by the closing boundary. A WebException with a JSON
        /// body and a non-empty faultstring sets error and returns LOCALOCR_DOWNLOAD_ERROR. Other
        /// failures return OTHER and leave taskId unchanged.
        /// </summary>
        public static SAVE_SCAN_STATUS ProcessDocument(string fileUrl, string lang, bool correctSkew, bool correctOrientation, bool removeBlankPage, string outputFormat, string passWord, ref string taskId, ref string error)
        {
            SAVE_SCAN_STATUS status = SAVE_SCAN_STATUS.SAVE_SCAN_SUCCESS;
            try
            {
                ClouldService service = ClouldService.CreateService(PickUrlProcessDocument(), ClouldContext.Current);
                SetDeviceIdAndLocation(service);
                string url = service.BuildQueryRequest();
                HttpWebRequest httpRequest = (HttpWebRequest)WebRequest.Create(url);
                if (ClouldContext.Current.Credentials != null)
                {
                    httpRequest.Credentials = ClouldContext.Current.Credentials;
                    string base64 = ClouldContext.Current.UserName + ":" + ClouldContext.Current.Password;
                    base64 = System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(base64));
                    httpRequest.Headers["Authorization"] = "Basic " + base64;
                }
                if (ClouldContext.Current.Proxy != null)
                {
                    httpRequest.Proxy = ClouldContext.Current.Proxy;
                }
                httpRequest.Method = Constants.METHOD_POST;
                httpRequest.ContentType = Constants.MULTIPART_BOUDARY + Constants.BOUNDARY;
                httpRequest.Accept = Constants.ACCEPT_ALL;
                using (StreamWriter writer = new StreamWriter(httpRequest.GetRequestStream()))
				{
					string strPostData = SetProcessDocumentParam(fileUrl, lang, correctSkew, correctOrientation, removeBlankPage, passWord, outputFormat);
					writer.Write(strPostData);
					writer.Write(Constants.BREAK_LINE + Constants.DOUBLE_HYPHEN + Constants.BOUNDARY + Constants.DOUBLE_HYPHEN + Constants.BREAK_LINE);

					writer.Flush();
					using (WebResponse httpResponse = httpRequest.GetResponse())
					{
						using (StreamReader streamResponse = new StreamReader(httpResponse.GetResponseStream()))
						{
							string ret = streamResponse.ReadToEnd();
							StoreDocumentResult result = JsonParser.Parse<StoreDocumentResult>(ret);
							taskId = result.taskId;
						}
					}
				}
            }
            catch (WebException ex)
            {
                LogCtrl.WritelogWarning(ex);
                status = SAVE_SCAN_STATUS.OTHER;
                // Response is null when no HTTP reply arrived, for example on a DNS or connect
                // failure, so only real error replies are read.
                if (ex.Response != null && ex.Response.ContentType.Contains(Constants.APP_JSON))
                {
					using (StreamReader readerStream = new StreamReader(ex.Response.GetResponseStream()))
					{
						string data = readerStream.ReadToEnd();
						if (!string.IsNullOrEmpty(data))
						{
							DocHubError errorFromServer = JsonParser.Parse<DocHubError>(data);
							error = errorFromServer.faultstring;
							if (!string.IsNullOrEmpty(error))
							{
								status = SAVE_SCAN_STATUS.LOCALOCR_DOWNLOAD_ERROR;
							}
						}
					}					
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                status = SAVE_SCAN_STATUS.OTHER;
            }
            return status;
        }

        /// <summary>
        /// Uses the same parameter order as CreateBoundaryMessageOcrAttr, but wraps the process in
        /// a ProcessDocument whose dataReference is url instead of sending file bytes. Its header
        /// uses CONTENT_TYPE_APPLICATION_JSON.
        /// </summary>
        private static string SetProcessDocumentParam(string url, string lang, bool correctSkew, bool correctOrientation, bool removeBlankPage, string passWord, string outputFormat)
        {
            StringBuilder builder = new StringBuilder(Constants.DOUBLE_HYPHEN);
            builder.Append(Constants.BOUNDARY);
            builder.Append(Constants.BREAK_LINE);
            builder.Append(Constants.CONTENT_TYPE_APPLICATION_JSON);
            builder.Append(Constants.BREAK_LINE);
            builder.Append(Constants.BREAK_LINE);
            List<ProcessParameter> parameters = new List<ProcessParameter>();
            ProcessParameter parameter = new ProcessParameter(Constants.OCR, "true");
            parameters.Add(parameter);
            if (!string.IsNullOrEmpty(outputFormat))
            {
                parameter = new ProcessParameter(Constants.OUTPUT_FORMAT, outputFormat);
                parameters.Add(parameter);
            }

            parameter = new ProcessParameter(Constants.CORRECT_ORIENTATION, correctOrientation.ToString().ToLower());
            parameters.Add(parameter);

            parameter = new ProcessParameter(Constants.CORRECT_SKEW, correctSkew.ToString().ToLower());
            parameters.Add(parameter);

            parameter = new ProcessParameter(Constants.REMOVE_BLANK_PAGE, removeBlankPage.ToString().ToLower());
            parameters.Add(parameter);

            if (!string.IsNullOrEmpty(lang) && lang != Constants.OCR_LANGUAGE_AUTO)
            {
                parameter = new ProcessParameter(Constants.LANGUAGE, lang);
                parameters.Add(parameter);
            }

            // This is an exact, case-sensitive comparison: any other output format, or differently
            // cased text, drops the password.
            if (!string.IsNullOrEmpty(passWord) && outputFormat == "application/pdf")
            {
                parameter = new ProcessParameter(Constants.PASSWORD, passWord);
                parameters.Add(parameter);
            }
            DocumentProcess process = new DocumentProcess();
            process.processor = Entity.AppSettings.CreateInstance().OCRProcess;
            process.parameters = parameters;

            ProcessDocument document = new ProcessDocument();
            document.documentProcess = process;
            document.dataReference = url;

            builder.Append(JsonParser.ParseToString(document));
            builder.Append(Constants.BREAK_LINE);
            return builder.ToString();
        }

        /// <summary>
        /// Polls the task until CheckAvailableToDownload reports Nowait, then returns CanDownLoad
        /// from the last status. Cancellation or CloseApp ends the loop early. Every status with
        /// Nowait false also has CanDownLoad false, so an early stop returns false. The number of
        /// polls has no upper bound. Lookup exceptions are logged and rethrown.
        /// </summary>
        public static bool WaitLoopbackProcess(string taskId, CancellationToken token)
        {
            try
            {
                AvailableDownLoad status = CheckAvailableToDownload(taskId);
                while (!status.Nowait)
                {
                    if (token.IsCancellationRequested || dataCommon.CloseApp)
                    {
                        break;
                    }
                    status = CheckAvailableToDownload(taskId);
                    // The first poll runs immediately, and each later poll is followed by a
                    // 5-second sleep. A task that finishes on the third poll therefore costs about
                    // 10 seconds of sleep.
                    System.Threading.Thread.Sleep(5000);
                }
                return status.CanDownLoad;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogWarning(ex);
                throw ex;
            }
        }

        /// <summary>
        /// Streams the output document from url into filePath in 4 KB chunks, overwriting any
        /// existing file. Only Credentials are attached here, with no preemptive Basic header. Any
        /// IOException, including a full disk or a locked file, becomes FULL_DISK_SPACE. A JSON
        /// error body with a faultstring becomes LOCALOCR_DOWNLOAD_ERROR, other web failures give
        /// OTHER, and anything else gives SAVE_SCAN_ERROR.
        /// </summary>
        private static SAVE_SCAN_STATUS ReceiveDocumentFromS3(string url, string filePath, ref string error)
        {
            SAVE_SCAN_STATUS status = SAVE_SCAN_STATUS.SAVE_SCAN_SUCCESS;
            try
            {
                HttpWebRequest httpRequest = (HttpWebRequest)WebRequest.Create(url);
                if (ClouldContext.Current.Credentials != null)
                {
                    httpRequest.Credentials = ClouldContext.Current.Credentials;
                }
                if (ClouldContext.Current.Proxy != null)
                {
                    httpRequest.Proxy = ClouldContext.Current.Proxy;
                }
                httpRequest.Method = "Get";
                httpRequest.Accept = "*/*";
                using (HttpWebResponse response = (HttpWebResponse)httpRequest.GetResponse())
				{
					using (Stream responseStream = response.GetResponseStream())
					{
						using (FileStream fs = new FileStream(filePath, FileMode.Create, FileAccess.Write))
						{
							byte[] buff = new byte[4096];
							int c = 0; // 实际读取的字节数   
							// Read returns 0 only at the end of the stream, so the loop copies
							// exactly the bytes received, and a final short chunk writes only c
							// bytes.
							while ((c = responseStream.Read(buff, 0, buff.Length)) > 0)
							{
								fs.Write(buff, 0, c);
							}
						}
					}
				}
                
            }
            catch(System.IO.IOException ex)
            {
                LogCtrl.WritelogWarning(ex);
                status = SAVE_SCAN_STATUS.FULL_DISK_SPACE;
            }
            catch (WebException ex)
            {
                LogCtrl.WritelogWarning(ex);
                status = SAVE_SCAN_STATUS.OTHER;
                if (ex.Response != null && ex.Response.ContentType.Contains(Constants.APP_JSON))
                {
					using (StreamReader readerStream = new StreamReader(ex.Response.GetResponseStream()))
					{
						string data = readerStream.ReadToEnd();
						if (!string.IsNullOrEmpty(data))
						{
							DocHubError errorFromServer = JsonParser.Parse<DocHubError>(data);
							error = errorFromServer.faultstring;
							if (!string.IsNullOrEmpty(error))
							{
								status = SAVE_SCAN_STATUS.LOCALOCR_DOWNLOAD_ERROR;
							}
						}
					}						
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogWarning(ex);
                status = SAVE_SCAN_STATUS.SAVE_SCAN_ERROR;
            }
            finally
            {
                // On any status other than success, a partly written file is deleted so that no
                // truncated output stays at filePath.
                if (status != SAVE_SCAN_STATUS.SAVE_SCAN_SUCCESS)
                {
                    if (System.IO.File.Exists(filePath))
                    {
                        Utility.DeleteFile(filePath);
                    }                   
                }
            }

            return status;
        }

        /// <summary>
        /// Resolves the output URL for taskId and hands off to ReceiveDocumentFromS3, whose status
        /// is returned as is. A cancellation seen after the URL lookup returns SAVE_SCAN_SUCCESS
        /// without writing any file, so callers must check the token to tell the two cases apart.
        /// The catches here only see failures from GetOutputDocumentUrl, which rethrows them.
        /// </summary>
        public static SAVE_SCAN_STATUS DownloadFile(string taskId, string filePath, CancellationToken token, ref string error)
        {
            SAVE_SCAN_STATUS status = SAVE_SCAN_STATUS.SAVE_SCAN_SUCCESS;
            try
            {
                string url = GetOutputDocumentUrl(taskId);
                if (token.IsCancellationRequested)
                {
                    status = SAVE_SCAN_STATUS.SAVE_SCAN_SUCCESS;
                    return status;
                }
                status = ReceiveDocumentFromS3(url, filePath, ref error);
            }
            catch (WebException ex)
            {
                LogCtrl.WritelogWarning(ex);
                status = SAVE_SCAN_STATUS.OTHER;
                if (ex.Response != null && ex.Response.ContentType.Contains(Constants.APP_JSON))
                {
					using (StreamReader readerStream = new StreamReader(ex.Response.GetResponseStream()))
					{
						string data = readerStream.ReadToEnd();
						if (!string.IsNullOrEmpty(data))
						{
							DocHubError errorFromServer = JsonParser.Parse<DocHubError>(data);
							error = errorFromServer.faultstring;
							if (!string.IsNullOrEmpty(error))
							{
								status = SAVE_SCAN_STATUS.LOCALOCR_DOWNLOAD_ERROR;
							}
						}
					}						
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                status = SAVE_SCAN_STATUS.OTHER;
            }

            return status;
        }

        /// <summary>
        /// Requests the task's documentUrl part and returns the first URL in the list. A non-200
        /// status is turned into an exception, and indexing an empty list throws as well. Both are
        /// logged and rethrown, to be classified by DownloadFile.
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
                {
                    throw new Exception("Bad http status: " + result.HttpCode);
                }
                DocumentUrls documentUrls = result.ReadObject();
                return documentUrls.documentUrls[0].documentUrl;

            }
            catch (Exception ex)
            {
                LogCtrl.WritelogWarning(ex);
                throw ex;
            }
        }

        /// <summary>
        /// Maps the task status to the two flags used by the polling loop. Complete or
        /// document-ready gives CanDownLoad and Nowait. Retrieving, storing or processing means
        /// keep waiting. Any other status, or no task at all, stops waiting with CanDownLoad false.
        /// An unknown or error status therefore ends polling as a failure instead of looping.
        /// </summary>
        private static AvailableDownLoad CheckAvailableToDownload(string taskID)
        {
            AvailableDownLoad availableStatus = new AvailableDownLoad();
            ClouldResult<ClouldTask> response = GetTask(taskID);
            ClouldTask task = response.ReadObject();
            if (task == null)
            {
                availableStatus.CanDownLoad = false;
                availableStatus.Nowait = true;
                return availableStatus;
            }
            if (task.status == Constants.STATUS_COMPLETE || task.status == Constants.STATUS_DOCUMENT_READY)
            {
                availableStatus.CanDownLoad = true;
                availableStatus.Nowait = true;
                return availableStatus;
            }
            else if (task.status == Constants.STATUS_RETRIEVING || task.status == Constants.STATUS_STORING
                || task.status == Constants.STATUS_DOCUMENT_PROCESSING)
            {
                availableStatus.CanDownLoad = false;
                availableStatus.Nowait = false;
                return availableStatus;
            }
            else
            {
                availableStatus.CanDownLoad = false;
                availableStatus.Nowait = true;
                return availableStatus;
            }
        }

        /// <summary>
        /// Queries the tasks endpoint by id. A non-200 response comes back with Response set and no
        /// Object. A 200 response is parsed directly, and the first task, if there is one, becomes
        /// Object while Response stays unset.
        /// </summary>
        public static ClouldResult<ClouldTask> GetTask(string taskID)
        {
            ClouldResult<ClouldTask> result = new ClouldResult<ClouldTask>();
            try
            {
                IClouldService service = ClouldService.CreateService(PickUrlGetDocumentTasks(), ClouldContext.Current);

                service.AddQueryParameter(QueryParameter.NAME_ID, taskID);

                ClouldResponse response = service.RequestAsync();
                if (response.HttpResponse.StatusCode != HttpStatusCode.OK)
                {
                    result.Response = response;
                    return result;
                }
                // An empty task list leaves Object unset rather than throwing.
                ListTaskResult listTask = JsonParser.Parse<ListTaskResult>(response);
                if (listTask.tasks.Count > 0)
                {
                    result.Object = listTask.tasks[0];
                }
                return result;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Converts a WebException status into LoginAsync's codes. Timeout gives -3. The listed
        /// connection, DNS, TLS, proxy, cache and pending statuses give -2. A protocol error gives
        /// 1 only for HTTP 407; other protocol errors and any unlisted status give -1. For example,
        /// rejected credentials returned as HTTP 401 arrive as ProtocolError with status 401, so
        /// they give -1.
        /// </summary>
        private static int ReturnException(WebException ex)
        {
            int result = 0;
            switch (ex.Status)
            {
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
                    result = -2;
                    break;
                case WebExceptionStatus.Timeout:
                    result = -3;
                    break;
                case WebExceptionStatus.ProtocolError:
                    HttpWebResponse errorResponse = (HttpWebResponse)ex.Response;
                    // The response can be null, so it is checked before StatusCode is read.
                    if (errorResponse != null && errorResponse.StatusCode.Equals(HttpStatusCode.ProxyAuthenticationRequired))
                    {
                        result = 1;
                    }
                    else
                    {
                        result = -1;
                    }
                    break;
                default:
                    result = -1;
                    break;

            }
            return result;
        }

        public static string GetFinalBaseCloudPath()
        {
            return ClouldContext.Current.Settings.BaseClouldPath;
        }

        /// <summary>
        /// Clears credentials, proxy and the service list, but leaves UserName, Password and
        /// Settings, including BaseClouldPath, in the context. The Basic-header code runs only when
        /// Credentials is non-null, so the stored password stops being sent after this.
        /// </summary>
        public static void Logout()
        {
            ClouldContext.Current.Credentials = null;
            ClouldContext.Current.Proxy = null;
            ClouldContext.Current.Services = null;
        }

        /// <summary>
        /// Builds the containers URL for one service and container without sending it. Unlike most
        /// queries, it carries no device, location, vendor or language parameters.
        /// </summary>
        public static string CreateUploadUrl(string serviceID, string containerID)
        {
            ClouldService service = ClouldService.CreateService(PickUrlGetContainers(),ClouldContext.Current);
            service.AddQueryParameter("service", serviceID);
            service.AddQueryParameter("id", containerID);
            service.AddQueryParameter("container_scope", "container");
            return service.BuildQueryRequest();
        }

        /// <summary>
        /// Builds the profile setting URL with no query parameters; GetUserProfile requests the
        /// same path with the device parameters added.
        /// </summary>
        public static string CreateSetUserProfilesUrl()
        {
            ClouldService service = ClouldService.CreateService(PickUrlGetUserProfileProcesses(), ClouldContext.Current);
            return service.BuildQueryRequest();
            
        }

        /// <summary>
        /// A WebException is passed on to the caller, so LoginAsync can turn it into an error code.
        /// </summary>
        public static ClouldResult<ListService> GetServicesAsync()
        {
            // Asks for storage-type services only, each with its medium icon. The catch only
            // rethrows, so every exception, web or not, reaches the caller.
            ClouldResult<ListService> result = new ClouldResult<ListService>();
            try
            {
                IClouldService service = ClouldService.CreateService(PickUrlGetServices(), ClouldContext.Current);
                service.AddQueryParameter("service_type", "STORAGE");
                service.AddQueryParameter("attr_respond", "SERVICE_ICON_MEDIUM");
                ClouldResponse response = service.RequestAsync();
                result.Response = response;
            }
            catch (WebException)
            {
                throw;
            }
            return result;
        }

        /// <summary>
        /// Adds the four context settings recorded by SetupSettings as query parameters, reading
        /// them at call time. Requests that skip this helper, such as GetTask and the container
        /// lookups, send only the parameters they add themselves.
        /// </summary>
        private static void SetDeviceIdAndLocation(IClouldService service)
        {
            service.AddQueryParameter("deviceId", ClouldContext.Current.Settings.DeviceId);
            service.AddQueryParameter("location", ClouldContext.Current.Settings.Location);
            service.AddQueryParameter("venderId", ClouldContext.Current.Settings.VenderId);
            service.AddQueryParameter("languages", ClouldContext.Current.Settings.Languages);
        }

        /// <summary>
        /// Reads the error body and takes the first marker found, in this order: token expired,
        /// unauthorized, not responding, no such resource, wrong user or password. A body
        /// containing several markers gets the earliest in that order. No response, an empty body
        /// or no match gives SERVICE_NOT_RESPONDING. The response stream is consumed here, so the
        /// body cannot be read again afterwards.
        /// </summary>
        private static DOCHUBERROR GetErrorCode(WebException web)
        {
            DOCHUBERROR result = DOCHUBERROR.SERVICE_NOT_RESPONDING;
            if (web.Response != null)
            {
                using (var errorResponse = web.Response.GetResponseStream())
                {
                    StreamReader errorReader = new StreamReader(errorResponse);
                    string errorResult = errorReader.ReadToEnd();
                    if (!string.IsNullOrEmpty(errorResult))
                    {
                        if (errorResult.Contains(Constants.TOKEN_EXPIRED))
                        {
                            result = DOCHUBERROR.TOKEN_EXPIRED;
                        }
                        else if (errorResult.Contains(Constants.UNAUTHORIZED_USER))
                        {
                            result = DOCHUBERROR.UNAUTHORIZED_USER;
                        }
                        else if (errorResult.Contains(Constants.SERVICE_NOT_RESPONDING))
                        {
                            result = DOCHUBERROR.SERVICE_NOT_RESPONDING;
                        }
                        else if (errorResult.Contains(Constants.NO_SUCH_RESOURCE))
                        {
                            result = DOCHUBERROR.NO_SUCH_RESOURCE;
                        }
                        else if (errorResult.Contains(Constants.USER_PASS_INCORRECT))
                        {
                            result = DOCHUBERROR.USER_PASS_INCORRECT;
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Requests the task's document part and returns the raw response without checking its
        /// status; any exception is rethrown to the caller.
        /// </summary>
        public static ClouldResult<object> GetDocumentTask(string taskID)
        {
            ClouldResult<object> result = new ClouldResult<object>();
            try
            {
                IClouldService service = ClouldService.CreateService(PickUrlGetDocumentTasks(), ClouldContext.Current);

                service.AddQueryParameter("id", taskID);
                service.AddQueryParameter("part", "document");

                ClouldResponse response = service.RequestAsync();
                result.Response = response;
                return result;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        private static DOWNLOADERROR DownloadException(WebException ex)
        {
            DOWNLOADERROR result = DOWNLOADERROR.CANCEL;
            WebExceptionStatus extatus = ex.Status;
            if (extatus == WebExceptionStatus.NameResolutionFailure)
            {
                result = DOWNLOADERROR.NO_SUCH_RESOURCE;
            }
            else
            {
                result = DOWNLOADERROR.NETWORK_ERROR;
            }
            return result;
        }

        private static SEARCHERROR SearchException(WebException ex)
        {
            SEARCHERROR result = SEARCHERROR.CANCEL;
            WebExceptionStatus extatus = ex.Status;
            switch (extatus)
            {
                case WebExceptionStatus.ProtocolError:
                    result = SEARCHERROR.NETWORK_ERROR;
                    break;
                case WebExceptionStatus.NameResolutionFailure:
                    result = SEARCHERROR.NO_SUCH_RESOURCE;
                    break;

                case WebExceptionStatus.Timeout:
                    result = SEARCHERROR.TIMEOUT_ERROR;
                    break;
                default:
                    result = SEARCHERROR.NETWORK_ERROR;
                    break;
            }
            return result;
        }
    }

}
