/*
 * Supplies fixed message texts for other code to combine with runtime values. Most texts are a
 * slash-separated location followed by a short description. A text either holds composite-format
 * placeholders such as {0} and {1}, which string.Format fills, or ends in a separator such as '=',
 * ':' or '/' so that a value can be joined on by concatenation. Every member except the empty
 * constructor is a public static string field, so the class holds process-wide shared state and no
 * behavior. Fields marked readonly are fixed once the type is initialized. The others can be
 * reassigned by any code, and every later reader then sees the new text.
 */
using System;
using System.IO;
using System.Windows;
using IF;
using System.Management;
using Microsoft.Win32;

namespace TELRORIX
{
    /// <summary>
    /// Every field is static, so callers read texts as LogMessage.NAME without an instance. The
    /// type initializer assigns the fields in textual order before the first access, so no call
    /// order is needed to make a text available.
    /// </summary>
    public class LogMessage
    {
        /// <summary>
        /// Empty public constructor. An instance made here carries no data, and making one neither
        /// sets nor resets any message text, which lives only in the static fields.
        /// </summary>
        public LogMessage()
        {

        }

        /// <summary>
        /// Complete text with no placeholder. If it is passed to string.Format with arguments
        /// anyway, the arguments are ignored and the text comes back unchanged.
        /// </summary>
        public static readonly string SCANUTILS_SAVE_TEMP_ERROR = "ScanUtils/Save/save file tmp error";
        /// <summary>
        /// Starts with a slash, unlike its neighbors, so output built from it shows '/' before the
        /// location segment.
        /// </summary>
        public static readonly string DOCHUB_CYMEREL_LINK = "/DocHubManagerCtrl/LoginAsync/Get CYMEREL_LINK in AppSeting is null";
        /// <summary>
        /// Needs one argument for {0}: string.Format(DEFAULT_SCAN_SET_DATA_ERROR, 5) gives
        /// 'ScanningDuplex/Set data for scan error with ErrorCode = 5'. Calling string.Format with
        /// no argument throws FormatException, because index 0 has nothing to fill it.
        /// </summary>
        public static readonly string DEFAULT_SCAN_SET_DATA_ERROR = "ScanningDuplex/Set data for scan error with ErrorCode = {0}";
        /// <summary>
        /// The doubled backslash is the C# escape for one backslash, which here separates the two
        /// values: formatting with 'out' and 'a.jpg' gives 'DefaultScanCtrl/SaveImage/path =
        /// out\FileName = a.jpg'.
        /// </summary>
        public static readonly string DEFAULT_SCAN_SAVE_SAVE_IMAGE = "DefaultScanCtrl/SaveImage/path = {0}\\FileName = {1}";
        /// <summary>
        /// Same two-argument shape as DEFAULT_SCAN_SAVE_SAVE_IMAGE but with a forward slash before
        /// FileName, so ('out', 'a.jpg') gives 'DefaultScanCtrl/SaveAllImage/path = out/FileName =
        /// a.jpg'. The two lines differ in that separator as well as in the method segment.
        /// </summary>
        public static readonly string DEFAULT_SCAN_SAVE_SAVE_ALL_IMAGE = "DefaultScanCtrl/SaveAllImage/path = {0}/FileName = {1}";
        public static readonly string DEFAULT_SAVE_SCAN_ERROR = "DefaultScan/btnSave_Click/Save image to local or server error";
        /// <summary>
        /// Ends in '= ' and has no placeholder, so the value is joined on by concatenation.
        /// Appending a null string leaves the text ending in '= ', because C# concatenation treats
        /// null as empty.
        /// </summary>
        public static readonly string DEFAULT_SCAN_LOCATE_SETTING_PC = "DefaultScanCtrl/SetUpSettingDefault/Locate setting PC = ";
        /// <summary>
        /// Shares its location with DEFAULT_SCAN_LOCATE_SETTING_PC and differs only in the label
        /// before '= ', which is what tells the two appended values apart in output.
        /// </summary>
        public static readonly string DEFAULT_SCAN_LOCATE_SETTING_RENVELIN = "DefaultScanCtrl/SetUpSettingDefault/Locate setting RENVELIN = ";
        /// <summary>
        /// The placeholder sits inside the text rather than at its end, so string.Format is needed:
        /// ('out') gives 'DefaultScanCtrl/SaveImage/path=out, Access denied'.
        /// MY_ACTION_DEFAULT_SCAN_ACCESS_DENIED has the same location but adds ',Local OCR' after
        /// the path.
        /// </summary>
        public static readonly string DEFAULT_SCAN_SAVE_IMAGE_PATH = "DefaultScanCtrl/SaveImage/path={0}, Access denied";
        /// <summary>
        /// Prefix for concatenation; the joined value follows 'SportCode = ' directly.
        /// </summary>
        public static readonly string DEFAULT_SCAN_SCAN_SPORT_CODE = "DefaultScan/btnScan_Click/ save Processing scan image/SportCode = ";
        /// <summary>
        /// There is no space between '=' and {0}. A bool argument is formatted through its
        /// ToString, so true gives 'DefaultScan/Call LockCrop - method call =True'.
        /// </summary>
        public static readonly string DEFAULT_SCAN_CALL_LOCK_CROP = "DefaultScan/Call LockCrop - method call ={0}";
        /// <summary>
        /// Plain ScanUtils text with no value. It and the LockCrop texts below differ in the method
        /// segment and the description.
        /// </summary>
        public static readonly string REMOVE_CROP_ERROR = "ScanUtils/RemoveCropLayout/m_FrameworkElement=null, Can call remove crop";
        public static readonly string LOCK_CROP_NOT_NULL = "ScanUtils/LockCrop/Call lock crop: m_ScanCropping is not null";
        /// <summary>
        /// Same shape as DEFAULT_SCAN_CALL_LOCK_CROP but under a ScanUtils location, so lines
        /// formed from the two can be told apart by their first segment.
        /// </summary>
        public static readonly string CALL_LOCK_CROP = "ScanUtils/LockCrop/Method call ={0}";
		/// <summary>
		/// Two placeholders filled in order: ('keep', 'a.png') gives
		/// 'ScanUtils/DeleteAllFileScan/Rule:keep - file:a.png'. Supplying only one argument throws
		/// FormatException, because {1} has no value.
		/// </summary>
		public static readonly string CALL_DELETE_ALL_FILE_SCAN = "ScanUtils/DeleteAllFileScan/Rule:{0} - file:{1}";
        /// <summary>
        /// Counterpart of LOCK_CROP_NOT_NULL, with the same location and the opposite null state in
        /// the description.
        /// </summary>
        public static readonly string LOCK_CROP_NULL = "ScanUtils/LockCrop/Call lock crop check m_ScanCropping is null";


        /// <summary>
        /// The text begins with ScanUtils/SaveTempImage, and output shows the text rather than the
        /// field name, so a search of output has to use that path.
        /// </summary>
        public static readonly string MY_ACTION_SAVE_IMAGE_ERROR = "ScanUtils/SaveTempImage/Save ImageProcess error";

        /// <summary>
        /// Concatenation prefix whose location begins with Rotate/save and which ends in 'SportCode
        /// = '.
        /// </summary>
        public static readonly string MY_ACTION_SPORT_CODE = "Rotate/save/ CIP Processing save image false/SportCode = ";

        /// <summary>
        /// Ends in 'path=' with no trailing space, so appending 'a.bmp' gives
        /// 'Enhance/ConvertImageToRGBEnhance/Convert image fail path=a.bmp'. The next field shares
        /// the location and differs only in the description.
        /// </summary>
        public static readonly string MY_ACTION_CONVERT_IMAGE_FAIL_PATH = "Enhance/ConvertImageToRGBEnhance/Convert image fail path=";
        public static readonly string MY_ACTION_CONVERT_IMAGE_PATH = "Enhance/ConvertImageToRGBEnhance/Convert image to rgb path=";
        /// <summary>
        /// Unlike the two texts above, this one has spaces around '=' and a space after the first
        /// slash, so an appended value reads 'path = a.bmp'.
        /// </summary>
        public static readonly string MY_ACTION_CIP_CONVERT_IMAGE_FAIL_PATH = "Enhance/ CIP Convert Image To Enhance Fail path = ";
        /// <summary>
        /// This text and the next two share the Enhance/Save location and describe an error, a
        /// completion and a start. None of them carries a value.
        /// </summary>
        public static readonly string MY_ACTION_ENHANCE_SAVE_FILE_ERROR = "Enhance/Save/Save file error";
        public static readonly string MY_ACTION_ENHANCE_SAVE_FILE_COMPLETED = "Enhance/Save/Save file completed";
        public static readonly string MY_ACTION_ENHANCE_START_SAVE_FILE = "Enhance/Save/Start save file";


        /// <summary>
        /// Plain error text. The DeviceManager/GetListDeviceInfor texts after it end in '= ' or ':
        /// ' and take their value by concatenation.
        /// </summary>
        public static readonly string MY_ACTION_GET_LIST_DEVICE_ERROR = "DeviceManager/Get list Device error";
        public static readonly string MY_ACTION_DEVICE_MANAGER_SPORT_CODE = "DeviceManager/GetListDeviceInfor/EnumerateDevices - SportCode: ";
        /// <summary>
        /// Prefix for a value appended directly. Appending an int uses its ToString, so 3 gives
        /// 'DeviceManager/GetListDeviceInfor/devices = 3'.
        /// </summary>
        public static readonly string MY_ACTION_COUNT_DEVICE = "DeviceManager/GetListDeviceInfor/devices = ";
        public static readonly string MY_ACTION_ARRAY_SCANNER = "DeviceManager/GetListDeviceInfor/ ArrayScannerDevice = ";
        public static readonly string MY_ACTION_TOTAL_NUMBER_SCAN = "DeviceManager/GetListDeviceInfor/ Total number scan = ";
        public static readonly string MY_ACTION_DEVICE_NAME_OS = "DeviceManager/GetListDeviceInfor/ Name OS = ";
        /// <summary>
        /// Begins with a space and has no location, so it reads as a suffix.
        /// MY_ACTION_GET_LIST_DEVICE_ERROR + MY_ACTION_LINE_ERROR + 42 would give
        /// 'DeviceManager/Get list Device error Line Error: 42'.
        /// </summary>
        public static readonly string MY_ACTION_LINE_ERROR = " Line Error: ";

        /// <summary>
        /// The end marker is declared before the start marker. No initializer in this class reads
        /// another field, so declaration order has no effect on any value.
        /// </summary>
        public static readonly string MY_ACTION_DEFAULT_SCAN_END_LOAD_IMAGE = "DefaultScan/LoadAllImage/End load image";
        public static readonly string MY_ACTION_DEFAULT_SCAN_START_LOAD_IMAGE = "DefaultScan/LoadAllImage/Start load image";
        /// <summary>
        /// Plain text for the GetListService location.
        /// </summary>
        public static readonly string MY_ACTION_DEFAULT_SCAN_STOP_LOAD_SERVICE = "DefaultScanCtrl/GetListService/ Stop thread load service";
        /// <summary>
        /// Ends in 'languages=' with no space, so an appended value follows the '=' directly.
        /// </summary>
        public static readonly string MY_ACTION_DEFAULT_SCAN_SAVE_IMAGE_LANGUAGE = "DefaultScanCtrl/SaveImageFromListSevice/Save image to CYMEREL, OCR languages=";
        /// <summary>
        /// One placeholder followed by ',Local OCR, Access denied' with no space after the first
        /// comma: ('out') gives 'DefaultScanCtrl/SaveImage/path=out,Local OCR, Access denied'.
        /// </summary>
        public static readonly string MY_ACTION_DEFAULT_SCAN_ACCESS_DENIED ="DefaultScanCtrl/SaveImage/path={0},Local OCR, Access denied";

        /// <summary>
        /// Start text for Crop/Save. The completed and error texts for the same location are
        /// CROP_SAVE_FILE_COMPLETED and CROP_SAVE_FILE_ERROR further down.
        /// </summary>
        public static readonly string RENTAVEX_CROP_START_SAVE_FILE = "Crop/Save/Start save file";

		/// <summary>
		/// Two placeholders, a length and then data inside brackets. (3, 'abc') gives
		/// 'DocHubManagerCtrl/GetUserProfile/Check data userProfile: Length = 3 - Data= [abc]'. A
		/// null second argument is formatted as empty, giving 'Data= []'.
		/// </summary>
		public static readonly string DOC_HUB_DATA_USER_PROFILE = "DocHubManagerCtrl/GetUserProfile/Check data userProfile: Length = {0} - Data= [{1}]";

        /// <summary>
        /// Declared without readonly, so any code can assign a new text and every later reader sees
        /// it. The two placeholders take the image and then the processed image.
        /// </summary>
        public static string FILE_SCAN_DATA_IMAGE_INFO = "DefaultScan/LoadAllImage/ImageInfo - image:{0}, image process:{1}";
		
		/// <summary>
		/// Also not readonly; the text ends in '= ' and takes its value by concatenation.
		/// </summary>
		public static string DEVICE_INFO_CONNECT_TIME_OUT = "DeviceInfo/Connect/ Connect Timer out = ";

        /// <summary>
        /// The toner texts below have no location path, only a label, a colon and one placeholder.
        /// string.Format(LOG_TONER_VALUE_PERCENT, 75) gives 'TonerValuePercent: 75'.
        /// </summary>
        public static readonly string LOG_TONER_COLOR = "TonerColor: {0}";
        public static readonly string LOG_TONER_COLOR_VALUE = "TonerColorValue: {0}";
        public static readonly string LOG_TONER_COLOR_TEXT = "TonerColorText: {0}";
        public static readonly string LOG_TONER_COLOR_BAR = "TonerColorBar: {0}";
        public static readonly string LOG_TONER_COLOR_BAR_NAME = "TonerColorBarName: {0}";
        public static readonly string LOG_TONER_VALUE_PERCENT = "TonerValuePercent: {0}";
        public static readonly string LOG_TONER_BODER = "TonerBoder: {0}";
        public static readonly string LOG_TONER_BODER_THICKNESS = "TonerBorderThickness: {0}";
        public static readonly string LOG_LABEL_TONER_COLOR = "LabelTonerColor: {0}";
        /// <summary>
        /// The visibility labels take their value through {0}. An enum or bool argument shows as
        /// its ToString name, for example 'VisibleText: True'.
        /// </summary>
        public static readonly string LOG_VISIBLE_TONER_ALERT = "VisibleTonerAlert: {0}";
        public static readonly string LOG_VISIBLE_TEXT = "VisibleText: {0}";
        public static readonly string LOG_TEXT_VALUE = "TextValue: {0}";
        public static readonly string LOG_TONER_VISIBLE = "TonnerVisible: {0}";
        public static readonly string LOG_PROCESSBAR_VISIBLE = "ProcessBarVisible: {0}";

        /// <summary>
        /// Banner lines with no placeholder. START has a label between runs of '=' and END is only
        /// '=' characters, so a block of lines placed between them stands out in output.
        /// </summary>
        public static readonly string LOG_TONER_START = "=============List<TonerStatus>==============";
        public static readonly string LOG_TONER_END = "============================================";
        /// <summary>
        /// Plain text that names a location and describes a case, with no value.
        /// </summary>
        public static readonly string DEFAULT_SAVE_SETTING_ERROR = "DefaultScan/SaveSetting/Save setting default or favorite error";
        /// <summary>
        /// Has no location path, only a short description.
        /// </summary>
        public static readonly string SET_LANGUAGE_FAIL = "set language fail";
        /// <summary>
        /// One placeholder for the id: (2) gives 'DocumentHub/DocumentHub_Loaded/Auto switch
        /// brosefile when id = 2'.
        /// </summary>
        public static readonly string AUTO_SWITCH_BROSWEFILE = "DocumentHub/DocumentHub_Loaded/Auto switch brosefile when id = {0}";
        public static readonly string SHOW_MESSAGE_USER_NOT_IS_ADMIN = "Setting/ShowMessageConfirmUpdate/Process not is administrator.";
        /// <summary>
        /// The setting name and value after the location are literal text, not placeholders, so
        /// this line never changes with input.
        /// </summary>
        public static readonly string WRITE_REQUEST_DOWNLOAD_NOW = "Setting/Update/Save FlagDpm = REQ_DOWNLOAD_SW_NOW";
        public static readonly string SHOW_MESSAGE_CONFIRM_UPDATE = "Setting/Update/ Active show message confirm installer SW";
        /// <summary>
        /// This text and NETWORK_AVAILABLE_FAILED_UPDATE_NOW share a location and differ only in
        /// the parenthesized case, which is the part that tells the two lines apart.
        /// </summary>
        public static readonly string NETWORK_AVAILABLE_FAILED = "PrinterPage.xaml/btnCheckForUpdate_Click/GetIsNetworkAvailable failed(Check for update)";
        public static readonly string START_CHECK_UPDATE_FIRMWARE = "PrinterPage.xaml/btnCheckForUpdate_Click/ Start check for update firmware";
        public static readonly string NETWORK_AVAILABLE_FAILED_UPDATE_NOW = "PrinterPage.xaml/btnCheckForUpdate_Click/GetIsNetworkAvailable failed(Update Now)";
        public static readonly string START_UPDATE_FIRMWARE = "PrinterPage.xaml/btnCheckForUpdate_Click/ Start update firmware";
        /// <summary>
        /// Mixes both styles: string.Format fills {0}, and the text then ends in 'at: ' so a second
        /// value is appended afterwards. string.Format(CHECK_NOTIFY_FOR_PRINTER, 'P1') + t gives
        /// '...Check notify for printer:P1.Start reset UpdateServiceLastCheck at: ' followed by t.
        /// </summary>
        public static readonly string CHECK_NOTIFY_FOR_PRINTER = "PrinterPage.xaml/cbxAutoCheck_Click/Check notify for printer:{0}.Start reset UpdateServiceLastCheck at: ";

        /// <summary>
        /// Two placeholders separated by ': '. ('a', 'b') gives
        /// 'PrinterPage.xaml/MetroTabControl_SelectionChanged/currentparam : a: currentFirmware :
        /// b'.
        /// </summary>
        public static readonly string SELECTION_CHANGED_CURRENT_PARAM_FIRMWARE = "PrinterPage.xaml/MetroTabControl_SelectionChanged/currentparam : {0}: currentFirmware : {1}";
        public static readonly string FIRMWARE_SELECTED = "PrinterPage.xaml/MetroTabControl_SelectionChanged/Tab firmware is selected";

        /// <summary>
        /// Opens an alert block. Each ALERT_ label below ends in ': ' for one appended value, and
        /// ALERT_INFO_END closes the block. The start and end banners differ in text, so each end
        /// can be matched.
        /// </summary>
        public static readonly string ALERT_INFO_START = "======Alert Infor Start==========";
        public static readonly string ALERT_CODE = "alert.alert_code: ";
        public static readonly string ALERT_ICON = "alert.alert_icon: ";
        public static readonly string ALERT_ID = "alert.alert_id: ";
        public static readonly string ALERT_LINK = "alert.alert_link: ";
        public static readonly string ALERT_SHOW_ME_HOW = "alert.alert_showmehow: ";
        public static readonly string ALERT_SHOW_ME_HOW_ID = "alert.alert_showmehow_id: ";
        public static readonly string ALERT_TEXT = "alert.alert_text: ";
        public static readonly string ALERT_INFO_END = "======Alert Infor End============";
        /// <summary>
        /// Plain location text with no description or value.
        /// </summary>
        public static readonly string PRINTER_INFORMATION = "PrinterPage/PrinterInformation";
        public static readonly string GET_CURRENT_PRINTER_FAIL = "PrinterPage/RefreshDefaultPrinter/Get current printer fail";
        public static readonly string PRINTER_MODEL_NAME = "PrinterPage/PrinterModelName: ";
        /// <summary>
        /// From this field to START_GET_VALUE_SW_COMMON, every text except SW_PRINTER_MODEL_NAME
        /// has no slash-separated path, only a method name and a result or start word.
        /// </summary>
        public static readonly string GET_VALUE_SOFTWARE_PRINTER_FAIL = "GetValueSoftwarePrinter FALSE";
        public static readonly string GET_VALUE_SOFTWARE_PRINTER_SUCCESS = "GetValueSoftwarePrinter SUCCESS";
        public static readonly string START_GET_VALUE_SW_PRINTER = "Start GetValueSoftwarePrinter";
        /// <summary>
        /// Prefix; the model name is appended after ': '.
        /// </summary>
        public static readonly string SW_PRINTER_MODEL_NAME = "GetValueSoftwarePrinter/PrinterModelName: ";
        public static readonly string GET_VALUE_SW_COMMON_FAIL = "GetValueSoftwareCommon FALSE";
        public static readonly string GET_VALUE_SW_COMMON_SUCCESS = "GetValueSoftwareCommon SUCCESS";
        public static readonly string START_GET_VALUE_SW_COMMON = "Start GetValueSoftwareCommon";
        /// <summary>
        /// Each OpenExeTool text ends in ': ' and takes one appended value: a model number, an OS
        /// name, the arguments or the executable path.
        /// </summary>
        public static readonly string CURRENT_PRINTER_MODEL_NUMBER = "PrinterPage/OpenExeTool m_currentPrinter.modelNumber: ";
        public static readonly string CURRENT_PRINTER_NAME_OS = "PrinterPage/OpenExeTool m_currentPrinter.nameOS: ";
        public static readonly string OPEN_EXE_TOOL_ARGUMENTS = "PrinterPage/OpenExeTool arguments: ";
        public static readonly string OPEN_EXE_TOOL_PATH_EXE = "PrinterPage/OpenExeTool path exe: ";
        /// <summary>
        /// One placeholder at the end, after a colon and a space.
        /// </summary>
        public static readonly string FAIL_TO_CREATE_IPV6_URI = "PrinterPage.xaml/ViewPrinter_MouseLeftButtonDown/Failed to create IPv6 uri: {0}";
        /// <summary>
        /// From here the CHECK_PROXY texts are plain static fields, not readonly. Assigning one
        /// changes the text for all later readers in the process, and such an assignment is not
        /// synchronized between threads.
        /// </summary>
        public static string CHECK_PROXY = "PrinterPage.xaml/CheckProxy_Complete/Result :";
        public static string CHECK_PROXY_RESULT_FINAL = "PrinterPage.xaml/CheckProxyUpdate/Result Final: ";
        public static string CHECK_PROXY_RESULT_AFTER_CHECK = "PrinterPage.xaml/CheckProxyUpdate/Result after check: ";
        public static string CHECK_PROXY_RESULT_CANCEL_MESS_PROXY = "PrinterPage.xaml/CheckProxyUpdate/User Cancel message proxy";
        /// <summary>
        /// Plain step texts with no value. The distinct wording of each is what separates them in
        /// output.
        /// </summary>
        public static string CHECK_PROXY_THREAD_CANCEL_OR_OK = "PrinterPage.xaml/CheckProxyUpdate/Thread main wait user OK or Cancel";
        public static string CHECK_PROXY_PASS_THREAD_CANCEL_OR_OK = "PrinterPage.xaml/CheckProxyUpdate/Pass Thread main wait user OK or Cancel";
        public static string CHECK_PROXY_SET_EVENT_WAIT = "PrinterPage.xaml/CheckProxyUpdate/Set event Wait";
        public static string CHECK_PROXY_USER_CANCEL = "PrinterPage.xaml/CheckProxyUpdate/User Cancel";
        public static string CHECK_PROXY_USER_CLICK_OK = "PrinterPage.xaml/CheckProxyUpdate/User input and click OK";
        public static string CHECK_PROXY_SHOW_MESS_OK = "PrinterPage.xaml/CheckProxyUpdate/Show message proxy OK";
        public static string CHECK_PROXY_CALL_MESS_TO_INPUT = "PrinterPage.xaml/CheckProxyUpdate/Start call message proxy to input";
        public static string CHECK_PROXY_RESET_EVENT_WAIT = "PrinterPage.xaml/CheckProxyUpdate/Reset event Wait";
        /// <summary>
        /// Ends in 'Result: ' for an appended value. Its start counterpart,
        /// CHECK_PROXY_START_CALL_IS_NEED_PROXY, has no value.
        /// </summary>
        public static string CHECK_PROXY_END_CALL_IS_NEED_PROXY = "PrinterPage.xaml/CheckProxyUpdate/End call IsNeedProxy.Result: ";
        public static string CHECK_PROXY_START_CALL_IS_NEED_PROXY = "PrinterPage.xaml/CheckProxyUpdate/Start call IsNeedProxy";
        public static string START_CHECK_PROXY = "PrinterPage.xaml/CheckProxyUpdate/Start check proxy";
        /// <summary>
        /// Names two values as literal words, not placeholders.
        /// </summary>
        public static string UPDATE_FIRMWARE_NO_NEED_TO_UPDATE = "PrinterPage.xaml/UpdateGuiTabFirmware/No need update.Reset LatestServerFWversionName + LatestServerFWversion";
        public static string UPDATE_FIRMWARE_IS_NEED_TO_UPDATE = "PrinterPage.xaml/UpdateGuiTabFirmware/Is need to update result: ";
        /// <summary>
        /// Two placeholders: ('2.0', 'p') gives 'PrinterPage.xaml/UpdateGuiTabFirmware/newVersion:
        /// 2.0: new param :p'.
        /// </summary>
        public static string UPDATE_FIRMWARE_NEW_VERSION_PARAM = "PrinterPage.xaml/UpdateGuiTabFirmware/newVersion: {0}: new param :{1}";

        /// <summary>
        /// Not readonly; plain text for the LoadMyPrinter location.
        /// </summary>
        public static string LOAD_MY_PRINTER_LIST_USB_EMPTY = "MyPrinter/LoadMyPrinter/ list PNP mode USB is empty";

        /// <summary>
        /// The reopen and create texts come in pairs for FAVORITE_SCAN and DefaultScan, and they
        /// capitalize 'create' differently, so a case-sensitive search has to match each one as
        /// written.
        /// </summary>
        public static string FAVORITE_SCAN_REOPEN_FORM = "MyAction/reopen form FAVORITE_SCAN";
        public static string FAVORITE_SCAN_CREATE_NEW_FORM = "MyAction/create new form FAVORITE_SCAN";

        public static string DEFAULT_SCAN_REOPEN_FORM = "MyAction/reopen form DefaultScan";
        public static string DEFAULT_SCAN_CREATE_NEW_FORM = "MyAction/Create new form DefaultScan";

        /// <summary>
        /// Prefix; a value appended after ': ' completes the line.
        /// </summary>
        public static string TIME_TO_SHOW_ALERT = "MainPage.xaml/ShowAlert/Time to show alert: ";
        /// <summary>
        /// Three placeholders. Bool arguments format through ToString, so (true, false, true) gives
        /// 'MainPage/ShowAlert isAppUpdate: True, isFWUpdate: False, isErrorPrt: True'. Fewer than
        /// three arguments throws FormatException.
        /// </summary>
        public static string MAIN_PAGE_SHOW_ALERT = "MainPage/ShowAlert isAppUpdate: {0}, isFWUpdate: {1}, isErrorPrt: {2}";
        /// <summary>
        /// Prefixes ending in ':' or a trailing space for an appended value.
        /// </summary>
        public static string MAIN_PAGE_UPDATE_SERVICE_LAST_CHECK = "MainPage.xaml/AutoCheckUpdate/UpdateServiceLastCheck :";
        public static string MAIN_PAGE_ADD_ALERT = "MainPage.xaml/CheckShowAlertOnMain/Add alert update for printer ";
        /// <summary>
        /// These two have no location, only a label and ': ', and read as pieces to join with a
        /// value.
        /// </summary>
        public static string MAIN_PAGE_LASTEST_VERSION = "Lastest version: ";
        public static string MAIN_PAGE_CURRENT_VERSION = "Current version: ";
        /// <summary>
        /// Three placeholders separated by ' /'. (1, 0, true) gives 'MainPage/DisplayLogin/
        /// MyPrinter = 1 /MyAction = 0 /Flag m_IsPrinterOrScanner = True'.
        /// </summary>
        public static string MAIN_PAGE_CHECK_HAVE_PRINTER_SCANNER = "MainPage/DisplayLogin/ MyPrinter = {0} /MyAction = {1} /Flag m_IsPrinterOrScanner = {2}";

        /// <summary>
        /// MainPage counterparts of the PrinterPage CHECK_PROXY texts. The first ends in ': ' for
        /// an appended result.
        /// </summary>
        public static string MAIN_PAGE_RESULT_FINAL = "MainPage.xaml/CheckProxyUpdate/Result Final: ";
        public static string MAIN_PAGE_START_CHECK_PROXY = "MainPage.xaml/CheckProxyUpdate/Start check proxy";


        /// <summary>
        /// Prefix ending in ': ' for an appended value.
        /// </summary>
        public static string LOGIN_LINK_SUPPORT = "Login.xaml/OpenURL/LinkSupports: ";

		/// <summary>
		/// These Login texts vary in form. One separates method and description with a colon, one
		/// has no method segment, and LOGIN_IS_ENABLE ends in '=' for an appended value.
		/// </summary>
		public static string LOGIN_DOWNLOAD_FAIL = "Login/DownloadFileLocalOCR: Download failed";

		public static string LOGIN_START_AUTO_LOGIN = "Login/Start Auto login";

		public static string LOGIN_IS_ENABLE = "Login/LockPage/isEnabled=";

        public static string LOGIN_START_CHECK_PROXY = "Login/CheckBypassProxy/Start check proxy";
        /// <summary>
        /// One placeholder right after '=': (true) gives 'Login/CheckBypassProxy/Enable check proxy
        /// =True'.
        /// </summary>
        public static string LOGIN_END_CHECK_PROXY = "Login/CheckBypassProxy/Enable check proxy ={0}";
        /// <summary>
        /// One placeholder after 'Url= '.
        /// </summary>
        public static string LOGIN_BYPASS_CHECK_PROXY = "Login/CheckBypassProxy/Bypass proxy - Url= {0}";


        /// <summary>
        /// Ends in '/': a location with no description, completed by appending text.
        /// </summary>
        public static string DOWNLOAD_ALL_FILE = "Download/DownloadAllFile/";

        /// <summary>
        /// GoBack texts. The true and false create texts differ only in their last word, and
        /// DEFAULT_SCAN_SAVE_FILE takes two values.
        /// </summary>
        public static string DEFAULT_SCAN_CREATE_NEW_TRUE = "DefaultScan/GoBack/Create new form DefaultScan = true";
        /// <summary>
        /// There is no space between 'image' and {1}: (true, 4) gives 'DefaultScan/GoBack/save file
        /// exist =True/total image4'.
        /// </summary>
        public static string DEFAULT_SCAN_SAVE_FILE = "DefaultScan/GoBack/save file exist ={0}/total image{1}";
        public static string DEFAULT_SCAN_CREATE_NEW_FALSE = "DefaultScan/GoBack/Create new form DefaultScan = false";

        public static string DEFAULT_SCAN_REMOVE_CROP_LAYOUT = "DefaultScan/btnScan_Click/Call RemoveCropLayout";
        /// <summary>
        /// Prefixes ending in '='. Appending a bool gives, for example,
        /// 'DefaultScan/SetScanSettingToForm/tglImageEnhance=True'.
        /// </summary>
        public static string DEFAULT_SCAN_IMAGE_ENHANCE = "DefaultScan/SetScanSettingToForm/tglImageEnhance=";
        public static string DEFAULT_SCAN_BLANK_PAGE = "DefaultScan/SetScanSettingToForm/tglBlankPage=";


        /// <summary>
        /// These two start with a slash before the location, unlike the BrowseFileListItem texts
        /// after them.
        /// </summary>
        public static string BROWSE_FILE_SPORT_CODE = "/BrowseFileListItem/OnLoadDocumentComplete/Sport code=";
        public static string BROWSE_FILE_CALL_THREAD_LOAD_IMAGE = "/BrowseFileListItem/OnLoadDocumentComplete/Call thread load image";
        public static string BROWSE_FILE_THREAD_RE_SHOW_PAGE_START = "BrowseFileListItem/ThreadReShowPage/Start";
        public static string BROWSE_FILE_SLEEP_WHEN_INITED = "BrowseFileListItem/ThreadReShowPage/Sleep when InitThreadCompleted";
        public static string BROWSE_FILE_RE_SHOW_PAGE_START = "BrowseFileListItem/ReShowPage/Start";
        public static string BROWSE_FILE_RETURN_WHEN_ROOT = "BrowseFileListItem/ReShowPage/return when root folder";
        /// <summary>
        /// Ends in '=' for an appended folder text. The next field takes its value through {0}
        /// instead.
        /// </summary>
        public static string BROWSE_FILE_DISPLAY_CONTENT_IN_FOLDER = "/BrowseFileListItem/DisplayContentInFolder/txtFolder =";
        public static string BROWSE_FILE_VISIBILITY_CONTENT_IN_FOLDER = "/BrowseFileListItem/DisplayContentInFolder/txtFolder.Visibility = {0}";
        /// <summary>
        /// Short location prefixes ending in '/', for a message appended after them.
        /// </summary>
        public static string BROWSE_FILE_EXCEP_MESSAGE = "BrowseFileListItem/";
        /// <summary>
        /// Three placeholders: ('a.pdf', '.pdf', 1) gives '/BrowseFileListItem/GetImage/file=a.pdf,
        /// extension = .pdf,mode =1'.
        /// </summary>
        public static string BROWSE_FILE_IMAGE_DETAIL = "/BrowseFileListItem/GetImage/file={0}, extension = {1},mode ={2}";
        public static string BROWSE_FILE_ERROR_MESSAGE = "BrowseFile/";


        /// <summary>
        /// Each of these ends in '/' and has no description, so appended text completes the line.
        /// </summary>
        public static string SWITCH_PAGE_SWITCH_DOWNLOAD = "SwitchDownload/";
        public static string SWITCH_PAGE_PRINTER = "SwitchPrinterPage/";
        public static string SWITCH_PAGE_DEFAULT_SCANNER = "SwitchDefaultScanner/";
        public static string SWITCH_PAGE_ERROR_MESSAGE = "Forward/";
        public static string SWITCH_PAGE_SWITCH_BROWSE_FILE = "SwitchBrowseFile/";
        public static string SWITCH_PAGE_SWITCH_MAIN = "SwitchMain/";


        /// <summary>
        /// Prefix ending in ': '. The next three are labels with one placeholder and no location.
        /// </summary>
        public static string SPLASH_CURRENT_LANGUAGE_LOCATION = "Splash/Initialize/ m_currentLanguageAndLocation: ";
        public static string SPLASH_WINDOW_BIT = "Windows bit: {0}";
        public static string SPLASH_WINDOW_VERSION = "Windows version: {0}";
        public static string SPLASH_RENVELIN_VERSION = "RENVELIN version: {0}";
        /// <summary>
        /// Two placeholders, the second wrapped in single quotes. ('X', 'app') gives "***** X *****
        /// App Start from Path 'app'.", and an empty path leaves two adjacent quotes.
        /// </summary>
        public static string SPLASH_START_FROM = "***** {0} ***** App Start from Path '{1}'.";

        /// <summary>
        /// One placeholder inside the star banner: ('X') gives '***** X ***** App End Normally.'.
        /// </summary>
        public static string MAIN_WINDOW_END_NORMAL = "***** {0} ***** App End Normally.";
        /// <summary>
        /// The two MetroWindow_Closing texts differ only in 'cant cancel' versus 'confirm cancel'.
        /// </summary>
        public static string MAIN_WINDOW_CANT_CANCEL_UPDATE = "MainWindow/MetroWindow_Closing/Show message cant cancel Update";
		public static string MAIN_WINDOW_CONFIRM_CANCEL_UPDATE = "MainWindow/MetroWindow_Closing/Show message confirm cancel Update";
		
        /// <summary>
        /// Readonly, unlike most fields near it, and starts with a slash before the location.
        /// </summary>
        public static readonly string MAINWINDOWN_INIT_SETTING = "/MainWindow/InitUserSettings/ can not read xml File";
        public static string SET_DISPLAY_CROP_ERROR = "/FileScanData/SetDislayCrop/{0}/Line {1}";
        public static string SET_NEW_IMAGE_ERROR = "/FileScanData/SetNewImage/{0}/Line {1}";
        public static string SET_NEW_IMAGE_TEMP_ERROR = "/FileScanData/SetNewTemp/{0}/Line {1}";
        /// <summary>
        /// Banner with no placeholder, declared without readonly.
        /// </summary>
        public static string APPSETTING_INFORMATION = "===========APPSETTING INFORMATION=============";
        /// <summary>
        /// Two placeholders: ('P1', 't') gives 'AutoUpdateFW/Worker_DoWork/Auto check update for
        /// printer: P1 at: t'.
        /// </summary>
        public static string AUTO_UPDATE_CHECK_UPDATE = "AutoUpdateFW/Worker_DoWork/Auto check update for printer: {0} at: {1}";
        /// <summary>
        /// A sentence ending in a period, then 'last update: ' for an appended value.
        /// </summary>
        public static string AUTO_UPDATE_COMPLETE = "AutoUpdateFW/Worker_DoWork/Auto update complete.Save service last update: ";
        /// <summary>
        /// There is no space before {1}: ('u', 1) gives 'Checkproxy/IsNeedProxy/url :u: iSetting1'.
        /// </summary>
        public static string CHECK_PROXY_IS_NEED_PROXY = "Checkproxy/IsNeedProxy/url :{0}: iSetting{1}";
		/// <summary>
		/// Start and end response texts, followed by numbered step texts whose numbers are fixed
		/// text.
		/// </summary>
		public static string CHECK_PROXY_IS_NEED_PROXY_START = "Checkproxy/IsNeedProxy/Start response";
		public static string CHECK_PROXY_IS_NEED_PROXY_END = "Checkproxy/IsNeedProxy/End response";
		public static string CHECK_PROXY_IS_NEED_PROXY_1 = "Checkproxy/IsNeedProxy/1";
        public static string CHECK_PROXY_IS_NEED_PROXY_2 = "Checkproxy/IsNeedProxy/2";
        public static string CHECK_PROXY_IS_NEED_PROXY_3 = "Checkproxy/IsNeedProxy/3";
        /// <summary>
        /// {0} holds the UpdateFileInfo result and {1} holds the CYMEREL result.
        /// </summary>
        public static string CHECK_PROXY_ON_MAINPAGE = "MainPage/CheckBypassProxy/Check proxy UpdateFileInfo = {0}, CYMEREL = {1}";

        /// <summary>
        /// Two placeholders joined by '-SystemIconSize=': ('.pdf', 16) gives
        /// 'ImageSourceUtils/GetImageSourceByExtension/extension=.pdf-SystemIconSize=16'.
        /// </summary>
        public static string IMAGE_SOURCE_UTILS = "ImageSourceUtils/GetImageSourceByExtension/extension={0}-SystemIconSize={1}";
        /// <summary>
        /// No location path, only a short finish description.
        /// </summary>
        public static string IMAGE_SOURCE_EXTENSION_FINISH = "Get ImageSource by extension finish";

        /// <summary>
        /// Ends in '=' for an appended value.
        /// </summary>
        public static string SCAN_CROPING_SET_VALUE = "ScanCroping/LockThumb/Set value =";
        /// <summary>
        /// This prefix and the four texts after it form one line by concatenation, because each
        /// later text begins with a comma. TOP_LEFT + a + TOP_RIGHT + b gives
        /// 'ScanCroping/LockThumb/_crtTopLeft =a,_crtTopRight =b'.
        /// </summary>
        public static string SCAN_CROPING_TOP_LEFT = "ScanCroping/LockThumb/_crtTopLeft =";
        public static string SCAN_CROPING_TOP_RIGHT = ",_crtTopRight =";
        public static string SCAN_CROPING_BOTTOM_LEFT = ",_crtBottomLeft =";
        public static string SCAN_CROPING_BOTTOM_RIGHT = ",_crtBottomRight =";
        public static string SCAN_CROPING_CENTER = ",_crtCenter =";
        /// <summary>
        /// A label with no location, ending in '= ' for an appended value.
        /// </summary>
        public static string SCAN_MIN_RESOLUTION = "minResolution = ";
        /// <summary>
        /// Completed and error texts for Crop/Save, matching RENTAVEX_CROP_START_SAVE_FILE above.
        /// </summary>
        public static string CROP_SAVE_FILE_COMPLETED = "Crop/Save/Save file completed";
        public static string CROP_SAVE_FILE_ERROR = "Crop/Save/Save file error";
        /// <summary>
        /// The first two Utility texts are locations only; the third adds a description.
        /// </summary>
        public static string UTILITY_LOAD_DYNAMIC_DLL = "Utility/LoadDynamicDLL";
        public static string UTILITY_GET_ENCODER_INFO = "Utility/GetEncoderInfo";
        public static string UTILITY_CHECK_FILE_PATH_ACCESS = "Utility/CheckFilePathAccess/ file permission not access";


        /// <summary>
        /// One placeholder after 'error code = '.
        /// </summary>
        public static string BROWSE_FILE_CALL_SEND_MAIL = "BrosweFilePageCtrl/CallEmail/Call send email error: error code = {0}";
        /// <summary>
        /// START and END texts for the same location.
        /// </summary>
        public static string BROWSE_FILE_CONTROL_DISPLAY_TEXT_START = "BrowseFileCtrl/DisplayTextSearch START";
        public static string BROWSE_FILE_CONTROL_DISPLAY_TEXT_END = "BrowseFileCtrl/DisplayTextSearch END";
        /// <summary>
        /// These texts share the phrase 'stop thread', in varying case, and differ in the method
        /// segment.
        /// </summary>
        public static string BROWSE_FILE_PAGE_CONTROL_STOP_THREAD = "BrowseFilePageCtrl/InitLocalNetwork stop thread";
        /// <summary>
        /// Two placeholders: (5, 'x') gives 'BrowseFilePageCtrl/CopyLocalFile/Convert error code to
        /// browse file error : error code = 5, browsefile error = x'. The next text has the same
        /// shape under CallEmail.
        /// </summary>
        public static string BROWSE_FILE_PAGE_CONTROL_COPY_FILE = "BrowseFilePageCtrl/CopyLocalFile/Convert error code to browse file error : error code = {0}, browsefile error = {1}";
        public static string BROWSE_FILE_PAGE_CONTROL_EMAIL_COPY_FILE = "BrowseFilePageCtrl/CallEmail/Convert error code to browse file error : error code = {0}, browsefile error = {1}";
        public static string BROWSE_FILE_PAGE_CONTROL_GET_CHILD_DOCUMENT = "BrowseFilePageCtrl/GetChildDocument stop thread";
        public static string BROWSE_FILE_PAGE_CONTROL_GET_CURRENT_DOCUMENT = "BrowseFilePageCtrl/GetCurrentDocument stop thread";
        public static string BROWSE_FILE_PAGE_CONTROL_INIT_CSBSEVER = "BrowseFilePageCtrl/InitCYMERELServer Stop thread";
        public static string BROWSE_FILE_PAGE_CONTROL_GET_CHILD_DOCUMENT_CSBSEVER = "BrowseFilePageCtrl/GetChildDocumentCYMERELServer Stop thread";


        /// <summary>
        /// Two placeholders with no spaces around the separators: ('en', 'US') gives
        /// 'DocHubManager/SetupSettings/Languages=en,Location=US'.
        /// </summary>
        public static string DOC_HUB_MANAGEER_SETUPSETTING = "DocHubManager/SetupSettings/Languages={0},Location={1}";
        /// <summary>
        /// Same ending as BROWSE_FILE_CALL_SEND_MAIL, under a Download location.
        /// </summary>
        public static string DOWNLOAD_CALL_SEND_MAIL = "Download/DownloadAllFile/Call send email error: error code = {0}";

        /// <summary>
        /// Labels with no location path. Most end in ': ' for an appended value, but
        /// WIA_MESSAGE_CURRENT_INTENT has no separator, while WIA_CURRENT_INTENT at the end of the
        /// group does.
        /// </summary>
        public static string WIA_MESSAGE_XRES = "WIA_IPS_XRES: ";
        public static string WIA_MESSAGE_BRIGHTNESS_PERCENTS = "WIA_SCAN_BRIGHTNESS_PERCENTS: ";
        public static string WIA_MESSAGE_CONTRAST_PERCENTS = "WIA_SCAN_CONTRAST_PERCENTS: ";
        public static string WIA_MESSAGE_CURRENT_INTENT = "WIA_CURRENT_INTENT";
        public static string WIA_MESSAGE_SCAN_DOCUMENT_HANDLING = "WIA_SCAN_DOCUMENT_HANDLING_CAPABILITES: ";
        /// <summary>
        /// Location prefix ending in '= '.
        /// </summary>
        public static string WIA_MESSAGE_SCAN_DUPLEX = "AdjustScanner/ScanningDuplex/ OS_System = ";
        public static string WIA_MESSAGE_GET_PATH_IMAGE = "AdjustScanner/onGetPathImage/Delete file image sucssess when cancel scan";
        /// <summary>
        /// One placeholder inside a banner: ('a.jpg') gives '======onGetPathImage PathImageTheFist
        /// = a.jpg]====='.
        /// </summary>
        public static string WIA_MESSAGE_GET_PATH_IMAGE_FIRST = "======onGetPathImage PathImageTheFist = {0}]=====";
        public static string WIA_MESSAGE_SCANNING_AGAIN = "=====onGetErrorCode Scanning again when detect error=====";
        /// <summary>
        /// Run of '=' characters and a bracket, ending in '= ' for an appended code.
        /// </summary>
        public static string WIA_MESSAGE_SCANNING_ERROR_CODE = "===============[SCANING ERROR_CODE = ";
        /// <summary>
        /// The ApplyImageAfterScan texts end in ':' with no space, so an appended value follows
        /// directly.
        /// </summary>
        public static string WIA_MESSAGE_VIEW_IMAGE = "AdjustScanner/ApplyImageAfterScan/view image scan error then delete image:";
        public static string WIA_MESSAGE_CALL_STOP_SCANNER = "AdjustScanner/ApplyImageAfterScan/call stop scanner:";
        /// <summary>
        /// Bed and sheet feed size labels, each ending in ': ' for an appended value.
        /// </summary>
        public static string WIA_MESSAGE_SCAN_HORIZONTAL_MAX_BED_SIZE = "WIA_HORIZONTAL_MAX_BED_SIZE: ";
        public static string WIA_MESSAGE_SCAN_VERTICAL_MAX_BED_SIZE = "WIA_VERTICAL_MAX_BED_SIZE: ";
        public static string WIA_MESSAGE_SCAN_HORIZONTAL_MIN_BED_SIZE = "WIA_HORIZONTAL_MIN_BED_SIZE: ";
        public static string WIA_MESSAGE_SCAN_VERTICAL_MIN_BED_SIZE = "WIA_VERTICAL_MIN_BED_SIZE: ";
        public static string WIA_MESSAGE_SCAN_HORIZONTAL_MAX_SHEET_FEED_SIZE = "WIA_HORIZONTAL_MAX_SHEET_FEED_SIZE: ";
        public static string WIA_MESSAGE_SCAN_HORIZONTAL_MIN_SHEET_FEED_SIZE = "WIA_HORIZONTAL_MIN_SHEET_FEED_SIZE: ";
        public static string WIA_MESSAGE_SCAN_VERTICAL_MIN_SHEET_FEED_SIZE = "WIA_VERTICAL_MIN_SHEET_FEED_SIZE: ";
        public static string WIA_MESSAGE_SCAN_VERTICAL_MAX_SHEET_FEED_SIZE = "WIA_VERTICAL_MAX_SHEET_FEED_SIZE: ";
        public static string WIA_CURRENT_INTENT = "WIA_CURRENT_INTENT: ";

        /// <summary>
        /// Prefixes ending in '= ' for an appended path or id.
        /// </summary>
        public static string UC_ALERT_OPEN_PDF_PATH = "UC_AlertItem.xaml/OpenPDF/pathPDF = ";
        public static string UC_ALERT_OPEN_ERROR_ID = "UC_AlertItem.xaml/OpenPDF/errorID = ";

        /// <summary>
        /// Two placeholders: (1, true) gives 'MyActionCtrl/FillDataObjScanner/Connect Scanner Id:1
        /// and ConnectStatus:True'.
        /// </summary>
        public static string CONNECT_STATUS = "MyActionCtrl/FillDataObjScanner/Connect Scanner Id:{0} and ConnectStatus:{1}";
        /// <summary>
        /// {0} is the scanner name and {1} is the RENVELIN support value.
        /// </summary>
        public static string SCANNER_NAME = "MyActionCtrl/CheckInSettingINI/ScannerName={0} , RENVELIN support={1}";
        /// <summary>
        /// Two placeholders separated by ' - ': (5, 'x') gives 'adjScan/onGetPathImage/ErrorCode :
        /// 5 - x'.
        /// </summary>
        public static string ERROR_CODE = "adjScan/onGetPathImage/ErrorCode : {0} - {1}";
        /// <summary>
        /// FAVORITE_SCAN and FAVORITE_SCAN_WITH_TYPE differ only in '&gt; 0' versus '= 0', and
        /// FAVORITE_SCAN_THREAD names a third case.
        /// </summary>
        public static string FAVORITE_SCAN = "Call auto scan FAVORITE_SCAN with image > 0";
        public static string FAVORITE_SCAN_THREAD = "Call auto scan FAVORITE_SCAN with thread";
        /// <summary>
        /// One placeholder right after '=' with no space: ('x') gives
        /// 'DefaultScan/ApplyActionSettingtoObj=x'.
        /// </summary>
        public static string ACTION_SETTING ="DefaultScan/ApplyActionSettingtoObj={0}";
        /// <summary>
        /// Plain text with no value.
        /// </summary>
        public static string COLOR_SETTING = "DefaultScan/Call SetColorSetting";

        /// <summary>
        /// One placeholder after 'error code = '.
        /// </summary>
        public static string DEFAULT_SCAN_CALL_SEND_MAIL = "DefaultScan/DefaultScanCtrl_SaveImgComplete/Call send email error: error code = {0}";
        /// <summary>
        /// Both place {0} right after '='. SCAN_CLICK has no slash-separated location.
        /// </summary>
        public static string SET_COLOR_SETTING = "DefaultScan/SetColorSetting={0}";
        public static string SCAN_CLICK = "btnScan_Click={0}";

        /// <summary>
        /// Short plain text with no location.
        /// </summary>
        public static string SCAN_ERROR = "Call scan error";

        /// <summary>
        /// One placeholder after 'type=': ('A') gives 'Init Scan with type=A'.
        /// </summary>
        public static string INIT_SCAN = "Init Scan with type={0}";
        public static string FAVORITE_SCAN_WITH_TYPE = "Call auto scan FAVORITE_SCAN with image = 0";


        /// <summary>
        /// Each of the next six texts takes one value through {0} after a space: ('k') gives
        /// 'GetValueSoftwareCommon/GetRegistryKeyCommon/mykeyCommon k'.
        /// </summary>
        public static string MY_KEY_COMMON = "GetValueSoftwareCommon/GetRegistryKeyCommon/mykeyCommon {0}";
        public static string SUB_KEY_NAME = "GetValueSoftwareCommon/GetRegistryKeyCommon/subKeyName {0}";
        public static string KEY_COMMON_SOFTWARE = "GetValueSoftwareCommon/GetRegistryKeyCommon/keyCommonSoftware {0}";
        public static string MY_KEY_SOFTWARE = "GetValueSoftwarePrinter/GetRegistryKeyPrinter/mykeySoftware {0}";
        public static string SUB_KEY_PRINTER = "GetValueSoftwarePrinter/GetRegistryKeyPrinter/subkeyName {0}";
        public static string KEY_ELEMENT = "GetValueSoftwarePrinter/GetRegistryKeyPrinter/keyElement {0}";
        /// <summary>
        /// Fixed texts that name a registry view width and whether the key is under Wow6432Node,
        /// for the common and printer cases. None takes a value.
        /// </summary>
        public static string SWCOMMON_REGISTRYKEY64 = "GetValueSoftwareCommon/Registry key with RegistryView is 64 bit";
        public static string SWCOMMON_REGISTRYKEY64_WOW64 = "GetValueSoftwareCommon/Registry key with RegistryView is 64 bit, folder registry in Wow6432Node";
        public static string SWCOMMON_REGISTRYKEY32 = "GetValueSoftwareCommon/Registry key with RegistryView is 32 bit";
        public static string SWCOMMON_REGISTRYKEY32_WOW64 = "GetValueSoftwareCommon/Registry key with RegistryView is 32 bit, folder registry in Wow6432Node";
        public static string SWPRINTER_REGISTRYKEY64 = "GetValueSoftwarePrinter/Registry key with RegistryView is 64 bit";
        public static string SWPRINTER_REGISTRYKEY64_WOW64 = "GetValueSoftwarePrinter/Registry key with RegistryView is 64 bit, folder registry in Wow6432Node";
        public static string SWPRINTER_REGISTRYKEY32 = "GetValueSoftwarePrinter/Registry key with RegistryView is 32 bit";
        public static string SWPRINTER_REGISTRYKEY32_WOW64 = "GetValueSoftwarePrinter/Registry key with RegistryView is 32 bit, folder registry in Wow6432Node";

        /// <summary>
        /// SetTarget texts: a failure, an input prefix ending in ': ', and a result failure.
        /// </summary>
        public static readonly string SET_TARGET_1 = "LoadDynamicDLL/SetTarget/pAddressOfFunctionSetTarget fail.";
        public static readonly string SET_TARGET_2 = "LoadDynamicDLL/SetTarget/Set Target input: ";
        public static readonly string SET_TARGET_3 = "LoadDynamicDLL/SetTarget/FunctionSetTarget result fail.";

        /// <summary>
        /// CreatePrinterList texts; CREATE_PRINTER_2 ends in ': ' for an appended path.
        /// </summary>
        public static readonly string CREATE_PRINTER_1 = "LoadDynamicDLL/CreatePrinterList/Load APIPiCreatePrinterList Fail.";
        public static readonly string CREATE_PRINTER_2 = "LoadDynamicDLL/CreatePrinterList/Path to save Printerlist XML : ";
        public static readonly string CREATE_PRINTER_3 = "LoadDynamicDLL/HandleDlls/PiCreatePrinterList Fail ";

        /// <summary>
        /// Numbered GetPrinterStatus texts. _1 and _18 open and close with ': ' for an appended
        /// value, and the list labels end in ':' with no space.
        /// </summary>
        public static readonly string GET_PRINTER_STATUS_1 = "LoadDynamicDLL/GetPrinterStatus/Start GetPrinterStatus: ";
        public static readonly string GET_PRINTER_STATUS_2 = "LoadDynamicDLL/GetPrinterStatus/ Load APIPiSetLanguage Fail";
        public static readonly string GET_PRINTER_STATUS_3 = "LoadDynamicDLL/GetPrinterStatus/ APIPiSetLanguage input: ";
        public static readonly string GET_PRINTER_STATUS_4 = "LoadDynamicDLL/GetPrinterStatus/ APIPiSetLanguage Fail => Set Default language : ";
        public static readonly string GET_PRINTER_STATUS_5 = "LoadDynamicDLL/GetPrinterStatus/ Load APIPiGetPrinterStatus Fail";
        public static readonly string GET_PRINTER_STATUS_6 = "LoadDynamicDLL/GetPrinterStatus/ Path to save file Printer Status : ";
        public static readonly string GET_PRINTER_STATUS_7 = "LoadDynamicDLL/GetPrinterStatus/APIPiGetPrinterStatus Fail";
        public static readonly string GET_PRINTER_STATUS_8 = "LoadDynamicDLL/GetPrinterStatus/Convert file xml printer status Error or No Information";
        public static readonly string GET_PRINTER_STATUS_9 = "LoadDynamicDLL/GetPrinterStatus/listCoverInfor :";
        public static readonly string GET_PRINTER_STATUS_10 = "LoadDynamicDLL/GetPrinterStatus/listInputInfor :";
        public static readonly string GET_PRINTER_STATUS_11 = "LoadDynamicDLL/GetPrinterStatus/listOutputInfor :";
        public static readonly string GET_PRINTER_STATUS_12 = "LoadDynamicDLL/GetPrinterStatus/listStatus :";
        public static readonly string GET_PRINTER_STATUS_13 = "LoadDynamicDLL/GetPrinterStatus/listSupplies :";
        public static readonly string GET_PRINTER_STATUS_14 = "LoadDynamicDLL/GetPrinterStatus/Get status: ";
        public static readonly string GET_PRINTER_STATUS_15 = "LoadDynamicDLL/GetPrinterStatus/listAlert :";
        public static readonly string GET_PRINTER_STATUS_16 = "LoadDynamicDLL/GetPrinterStatus/Get Toner: ";
        public static readonly string GET_PRINTER_STATUS_17 = "LoadDynamicDLL/GetPrinterStatus/Get tray status: ";
        public static readonly string GET_PRINTER_STATUS_18 = "LoadDynamicDLL/GetPrinterStatus/End GetPrinterStatus: ";

        /// <summary>
        /// CallAPI texts, of which only CALL_API_2 takes values, two of them: ('P1', 'd') gives
        /// 'LoadDynamicDLL/CallAPI/Printer name: P1 Find dll : d'.
        /// </summary>
        public static readonly string CALL_API_1 = "LoadDynamicDLL/CallAPI/Dont have dll map name.";
        public static readonly string CALL_API_2 = "LoadDynamicDLL/CallAPI/Printer name: {0} Find dll : {1}";
        public static readonly string CALL_API_3 = "LoadDynamicDLL/CallAPI/dll == zero.";
        public static readonly string CALL_API_4 = "LoadDynamicDLL/CallAPI/Set target 1st false.";
        public static readonly string CALL_API_5 = "LoadDynamicDLL/CallAPI/Create Printerlist false.";
        public static readonly string CALL_API_6 = "LoadDynamicDLL/CallAPI/Set target 2nd false.";
        
        /// <summary>
        /// CallAPIEx texts with the same shapes as the CallAPI set; CALL_API_EX_2 takes two values
        /// the same way.
        /// </summary>
        public static readonly string CALL_API_EX_1 = "LoadDynamicDLL/CallAPIEx/Dont have dll map name.";
        public static readonly string CALL_API_EX_2 = "LoadDynamicDLL/CallAPIEx/Printer name: {0} Find dll : {1}";
        public static readonly string CALL_API_EX_3 = "LoadDynamicDLL/CallAPIEx/dll == zero.";
        public static readonly string CALL_API_EX_4 = "LoadDynamicDLL/CallAPIEx/Set target 1st false.";
        public static readonly string CALL_API_EX_5 = "LoadDynamicDLL/CallAPIEx/Create Printerlist false.";
        public static readonly string CALL_API_EX_6 = "LoadDynamicDLL/CallAPIEx/Set target 2nd false.";

        /// <summary>
        /// GetPrinterInfor texts. The start and end prefixes end in ': ', and so do the language,
        /// path and service tag prefixes.
        /// </summary>
        public static readonly string PRINTER_INFOR_1 = "LoadDynamicDLL/GetPrinterInfor/Start GetPrinterInfor: ";
        public static readonly string PRINTER_INFOR_2 = "LoadDynamicDLL/GetPrinterInfor/ Load APIPiSetLanguage Fail";
        public static readonly string PRINTER_INFOR_3 = "LoadDynamicDLL/GetPrinterInfor/ APIPiSetLanguage input: ";
        public static readonly string PRINTER_INFOR_4 = "LoadDynamicDLL/GetPrinterInfor/ APIPiSetLanguage Fail => Set Default language : ";
        public static readonly string PRINTER_INFOR_5 = "LoadDynamicDLL/GetPrinterInfor/ Load APIPiGetPrinterInfo Fail";
        public static readonly string PRINTER_INFOR_6 = "LoadDynamicDLL/GetPrinterInfor/Path to save file Printer Infor : ";
        public static readonly string PRINTER_INFOR_7 = "LoadDynamicDLL/GetPrinterInfor/APIPiGetPrinterInfo Fail";
        public static readonly string PRINTER_INFOR_8 = "LoadDynamicDLL/GetPrinterInfor/Convert file xml printer status Error or No Information";
        public static readonly string PRINTER_INFOR_9 = "LoadDynamicDLL/GetPrinterInfor/Get service tag: ";
        public static readonly string PRINTER_INFOR_10 = "LoadDynamicDLL/GetPrinterInfor/End GetPrinterInfor: ";

        /// <summary>
        /// GetPrinterInforEx texts with the same shapes as the GetPrinterInfor set.
        /// </summary>
        public static readonly string PRINTER_INFOR_EX_1 = "LoadDynamicDLL/GetPrinterInforEx/Start GetPrinterInfor: ";
        public static readonly string PRINTER_INFOR_EX_2 = "LoadDynamicDLL/GetPrinterInforEx/ Load APIPiSetLanguage Fail";
        public static readonly string PRINTER_INFOR_EX_3 = "LoadDynamicDLL/GetPrinterInforEx/ APIPiSetLanguage input: ";
        public static readonly string PRINTER_INFOR_EX_4 = "LoadDynamicDLL/GetPrinterInforEx/ APIPiSetLanguage Fail => Set Default language : ";
        public static readonly string PRINTER_INFOR_EX_5 = "LoadDynamicDLL/GetPrinterInforEx/ Load APIPiGetPrinterInfo Fail";
        public static readonly string PRINTER_INFOR_EX_6 = "LoadDynamicDLL/GetPrinterInforEx/Path to save file Printer Infor : ";
        public static readonly string PRINTER_INFOR_EX_7 = "LoadDynamicDLL/GetPrinterInforEx/APIPiGetPrinterInfo Fail";
        public static readonly string PRINTER_INFOR_EX_8 = "LoadDynamicDLL/GetPrinterInforEx/Convert file xml printer status Error or No Information";
        public static readonly string PRINTER_INFOR_EX_9 = "LoadDynamicDLL/GetPrinterInforEx/Get service tag: ";
        public static readonly string PRINTER_INFOR_EX_10 = "LoadDynamicDLL/GetPrinterInfor/End GetPrinterInfor: ";

        /// <summary>
        /// GetFirmwareVersion texts. GET_FIRMWARE_VERSION_6 takes two values: ('A', '1.0') gives
        /// 'LoadDynamicDLL/GetFirmwareVersion/firmware: A : firmwareVerisonStr: 1.0'.
        /// </summary>
        public static readonly string GET_FIRMWARE_VERSION_1 = "LoadDynamicDLL/GetFirmwareVersion/Start GetFirmwareVersion: ";
        public static readonly string GET_FIRMWARE_VERSION_2 = "LoadDynamicDLL/GetFirmwareVersion/Load APIPiGetVersion Fail";
        public static readonly string GET_FIRMWARE_VERSION_3 = "LoadDynamicDLL/GetFirmwareVersion/paramFirmware Input:";
        public static readonly string GET_FIRMWARE_VERSION_4 = "LoadDynamicDLL/GetFirmwareVersion/FunctionGetVersion Input:";
        public static readonly string GET_FIRMWARE_VERSION_5 = "LoadDynamicDLL/GetFirmwareVersion/Call function FunctionGetVersion Fail";
        public static readonly string GET_FIRMWARE_VERSION_6 = "LoadDynamicDLL/GetFirmwareVersion/firmware: {0} : firmwareVerisonStr: {1}";
        public static readonly string GET_FIRMWARE_VERSION_7 = "LoadDynamicDLL/GetFirmwareVersion/End GetFirmwareVersion: ";

        /// <summary>
        /// Ex counterparts of the set above, with the same shapes.
        /// </summary>
        public static readonly string GET_FIRMWARE_VERSION_EX_1 = "LoadDynamicDLL/GetFirmwareVersionEx/Start GetFirmwareVersion: ";
        public static readonly string GET_FIRMWARE_VERSION_EX_2 = "LoadDynamicDLL/GetFirmwareVersionEx/Load APIPiGetVersion Fail";
        public static readonly string GET_FIRMWARE_VERSION_EX_3 = "LoadDynamicDLL/GetFirmwareVersionEx/paramFirmware Input:";
        public static readonly string GET_FIRMWARE_VERSION_EX_4 = "LoadDynamicDLL/GetFirmwareVersionEx/FunctionGetVersion Input:";
        public static readonly string GET_FIRMWARE_VERSION_EX_5 = "LoadDynamicDLL/GetFirmwareVersionEx/Call function FunctionGetVersion Fail";
        public static readonly string GET_FIRMWARE_VERSION_EX_6 = "LoadDynamicDLL/GetFirmwareVersionEx/firmware: {0} : firmwareVerisonStr: {1}";
        public static readonly string GET_FIRMWARE_VERSION_EX_7 = "LoadDynamicDLL/GetFirmwareVersionEx/End GetFirmwareVersion: ";

        /// <summary>
        /// GetModelName texts; the start, model name and end prefixes end in ': '.
        /// </summary>
        public static readonly string GET_MODEL_1 = "LoadDynamicDLL/GetModelName/Start GetModelName: ";
        public static readonly string GET_MODEL_2 = "LoadDynamicDLL/GetModelName/Load APIPiGetModelName Fail";
        public static readonly string GET_MODEL_3 = "LoadDynamicDLL/GetModelName/Start Call FunctionGetModel Fail";
        public static readonly string GET_MODEL_4 = "LoadDynamicDLL/GetModelName/Get model name: ";
        public static readonly string GET_MODEL_5 = "LoadDynamicDLL/GetModelName/End GetModelName: ";

        /// <summary>
        /// Ex counterparts of the GetModelName texts.
        /// </summary>
        public static readonly string GET_MODEL_EX_1 = "LoadDynamicDLL/GetModelNameEx/Start GetModelName: ";
        public static readonly string GET_MODEL_EX_2 = "LoadDynamicDLL/GetModelNameEx/Load APIPiGetModelName Fail";
        public static readonly string GET_MODEL_EX_3 = "LoadDynamicDLL/GetModelNameEx/Start Call FunctionGetModel Fail";
        public static readonly string GET_MODEL_EX_4 = "LoadDynamicDLL/GetModelNameEx/Get model name: ";
        public static readonly string GET_MODEL_EX_5 = "LoadDynamicDLL/GetModelNameEx/End GetModelName: ";

        /// <summary>
        /// CompareVersion texts. COMPARE_3 takes two values: ('1.0', '2.0') gives
        /// 'LoadDynamicDLL/CompareVersion/FunctionCompare Input: 1.0 : 2.0'.
        /// </summary>
        public static readonly string COMPARE_1 = "LoadDynamicDLL/CompareVersion/Start CompareVersion: ";
        public static readonly string COMPARE_2 = "LoadDynamicDLL/CompareVersion/pAddressOfFunctionCompare fail.";
        public static readonly string COMPARE_3 = "LoadDynamicDLL/CompareVersion/FunctionCompare Input: {0} : {1}";
        public static readonly string COMPARE_4 = "LoadDynamicDLL/CompareVersion/Result FunctionCompare:";
        public static readonly string COMPARE_5 = "LoadDynamicDLL/CompareVersion/End CompareVersion: ";

        /// <summary>
        /// CompareVersionEx texts. MSG_DYNAMIC_DLL_COMPARE_VERSION ends in ':' and takes its value
        /// by concatenation, while COMPARE_3 uses placeholders.
        /// </summary>
        public static readonly string MSG_DYNAMIC_DLL_START = "LoadDynamicDLL/CompareVersionEx/Start CompareVersion: ";
        public static readonly string MSG_DYNAMIC_DLL_Address = "LoadDynamicDLL/CompareVersionEx/pAddressOfFunctionCompare fail.";
        public static readonly string MSG_DYNAMIC_DLL_COMPARE_VERSION = "LoadDynamicDLL/CompareVersionEx/FunctionCompare Input:";
        public static readonly string MSG_DYNAMIC_DLL_RESULT_FUNCTION = "LoadDynamicDLL/CompareVersionEx/Result FunctionCompare:";
        public static readonly string MSG_DYNAMIC_DLL_END = "LoadDynamicDLL/CompareVersionEx/End CompareVersion: ";

        /// <summary>
        /// GetResult texts; the start, result and end texts end in ': ' for an appended value.
        /// </summary>
        public static readonly string MSG_DYNAMIC_DLL_START_GETRESULT = "LoadDynamicDLL/GetResult/Start GetResult: ";
        public static readonly string MSG_DYNAMIC_DLL_FUNCTION_GET_RESULT = "LoadDynamicDLL/GetResult/pAddressOfFunctionGetResult fail.";
        public static readonly string MSG_DYNAMIC_DLL_FUNCTION_GET_RESULT_1 = "LoadDynamicDLL/GetResult/Result: ";
        public static readonly string MSG_DYNAMIC_DLL_FUNCTION_GET_RESULT_2 = "LoadDynamicDLL/GetResult/End GetResult: ";

        /// <summary>
        /// GetUpdateStatus texts, each ending in ': '.
        /// </summary>
        public static readonly string MSG_DYNAMIC_DLL_GETUPDATE_STATUS_1 = "LoadDynamicDLL/GetUpdateStatus/Start GetUpdateStatus: ";
        public static readonly string MSG_DYNAMIC_DLL_GETUPDATE_STATUS = "LoadDynamicDLL/GetUpdateStatus/GetUpdateStatus success: ";
        public static readonly string MSG_DYNAMIC_DLL_END_GETUPDATE_STATUS = "LoadDynamicDLL/GetUpdateStatus/End GetUpdateStatus: ";
        public static readonly string MSG_DYNAMIC_DLL_START_GETUPDATE_STATUS = "LoadDynamicDLL/GetUpdateStatus/Start GetUpdateStatus: ";

        /// <summary>
        /// HandleDlls texts from start to end. The path, load and XML prefixes each end in ': ' for
        /// an appended value.
        /// </summary>
        public static readonly string MSG_DYNAMIC_DLL_START_HANDLE_DLL = "LoadDynamicDLL/HandleDlls/Start HandleDlls.";
        public static readonly string MSG_DYNAMIC_DLL_FILE_PATH = "LoadDynamicDLL/HandleDlls/File path DLL: ";
        public static readonly string MSG_DYNAMIC_DLL_START_LOAD= "LoadDynamicDLL/HandleDlls/Start load DLL : ";
        public static readonly string MSG_DYNAMIC_LOAD_DLL_FAIL ="LoadDynamicDLL/HandleDlls/Load DLL Fail: ";
        public static readonly string MSG_DYNAMIC_DLL_START_API = "LoadDynamicDLL/HandleDlls/Start Load APIPiCreatePrinterList  : ";
        public static readonly string MSG_DYNAMIC_DLL_LOAD_API_FAIL ="LoadDynamicDLL/HandleDlls/Load APIPiCreatePrinterList Fail: ";
        public static readonly string MSG_DYNAMIC_DLL_LOAD = "LoadDynamicDLL/HandleDlls/Printerlist XML : ";
        public static readonly string MSG_DYNAMIC_DLL_END_HANDLE_DLL = "LoadDynamicDLL/HandleDlls/End HandleDlls.";

        /// <summary>
        /// ReleaseDlls texts: a start, a prefix for each released name, and an end.
        /// </summary>
        public static readonly string MSG_DYNAMIC_DLL_START_RELEASE_DLL = "LoadDynamicDLL/ReleaseDlls/Start ReleaseDlls.";
        public static readonly string MSG_DYNAMIC_DLL_RELEASE_DLL = "LoadDynamicDLL/ReleaseDlls/Release DLL: ";
        public static readonly string MSG_DYNAMIC_DLL_END_RELEASE_DLL = "LoadDynamicDLL/ReleaseDlls/End ReleaseDlls.";
        
        /// <summary>
        /// The two texts after this one begin with ':' and join after this prefix and a value.
        /// GET_TOP_XML_1 + 'top.xml' + GET_TOP_XML_3 gives 'SerializeXML/GetTopXML/Start dowload
        /// top xml :top.xml: Result True'.
        /// </summary>
        public static readonly string GET_TOP_XML_1 = "SerializeXML/GetTopXML/Start dowload top xml :";
        public static readonly string GET_TOP_XML_2 = ": Result False";
        public static readonly string GET_TOP_XML_3 = ": Result True";

        /// <summary>
        /// Opening banner, followed by labels ending in ': ' for an appended value.
        /// LOG_INFORMATION_5 has no separator, and LOG_INFORMATION_8 holds the banner text again.
        /// </summary>
        public static readonly string LOG_INFORMATION_1 = "===============Updater Server Info=============";
        public static readonly string LOG_INFORMATION_2 = "Printer model Name : ";
        public static readonly string LOG_INFORMATION_3 = "Printer count module update : ";
        public static readonly string LOG_INFORMATION_4 = "Printer model Name : ";
        public static readonly string LOG_INFORMATION_5 = "Printer refer";
        public static readonly string LOG_INFORMATION_6 = "Printer description : ";
        public static readonly string LOG_INFORMATION_7 = "Printer file count : ";
        public static readonly string LOG_INFORMATION_8 = "===============Updater Server Info=============";
        
        /// <summary>
        /// Prefix ending in ':' for an appended name.
        /// </summary>
        public static readonly string GET_COMMON_1 = "SerializeXML/GetCommonXml/Download file :";

        /// <summary>
        /// Two ReadAllPrinterSupport texts, one for a missing folder and one for no file.
        /// </summary>
        public static readonly string READ_ALL_PRINTER_1 = "SupportPrinter/ReadAllPrinterSupport/Folder support printer not exist!";
        public static readonly string READ_ALL_PRINTER_2 = "SupportPrinter/ReadAllPrinterSupport/No file support printer!";
        
        /// <summary>
        /// Downloader texts. The request prefix ends in ': ', and the start and end response texts
        /// have no value.
        /// </summary>
        public static readonly string DOWNLOADER_1 = "UpdateVersion/Downloader/Start Request : ";
        public static readonly string DOWNLOADER_2 = "UpdateVersion/Downloader/Start Response";
        public static readonly string DOWNLOADER_3 = "UpdateVersion/Downloader/End Response";
        
        /// <summary>
        /// Each text takes two placeholders and differs from the others in its outcome wording.
        /// ('P1', 'D') in COMPARE_DRIVER_1 gives 'Ignore Printer: P1 because have DriverName: D is
        /// in Black List Driver'.
        /// </summary>
        public static readonly string COMPARE_DRIVER_1 = "Ignore Printer: {0} because have DriverName: {1} is in Black List Driver";
        public static readonly string COMPARE_DRIVER_2 = "Show Printer: {0} because have DriverName: {1} is Supported by DPM";
        public static readonly string COMPARE_DRIVER_3 = "Start Check Step 2,3 Printer: {0} because have DriverName: {1} DO NOT Supported by DPM";
        public static readonly string COMPARE_DRIVER_4 = "Ignore Printer: {0} because have DriverName: {1} DO NOT Contains DRIVER_SUPPORT";

        /// <summary>
        /// The second placeholder sits inside single quotes, so an empty value shows as two quotes:
        /// ('P1', '') gives '... SysOID: '' ...'.
        /// </summary>
        public static readonly string CHECK_NETWORK_USB_1 = "Show NetWorkPrinter: {0} because have SysOID: '{1}' is supported by DPM";
        public static readonly string CHECK_NETWORK_USB_2 = "Ignore NetWorkPrinter: {0} because have SysOID: '{1}' DO NOT support by DPM";
        public static readonly string CHECK_NETWORK_USB_3 = "Show USBPrinter: {0} because have SysHardwareID: '{1}' is supported by DPM";
        public static readonly string CHECK_NETWORK_USB_4 = "Ignore USBPrinter: {0} because have SysHardwareID: '{1}' DO NOT support by DPM";
        
        /// <summary>
        /// Both begin with a space and end in '= ', so they read as the middle of a line, with text
        /// before them and a port appended after.
        /// </summary>
        public static readonly string CHECK_ADDRESS_1 = " get IPAddress from FunctionDiscovery false with port = ";
        public static readonly string CHECK_ADDRESS_2 = " get IPAddress from FunctionDiscovery false with port = ";

        /// <summary>
        /// Ends in '= ' for an appended value.
        /// </summary>
        public static readonly string GET_PRINTER_INFOR_1 ="PrinterUtil/GetPrinterInfo/ Connect Timer out = ";
        /// <summary>
        /// Four placeholders: ('P1', 9, 'c', true) gives 'GetPrinterInfo/Printer: P1 have port: 9
        /// with community: c Connect is: True'. Fewer than four arguments throws FormatException.
        /// </summary>
        public static readonly string GET_PRINTER_INFOR_2 = "GetPrinterInfo/Printer: {0} have port: {1} with community: {2} Connect is: {3}";
        /// <summary>
        /// Six placeholders, {0} to {5}, filled in argument order. A null argument shows as nothing
        /// between its labels.
        /// </summary>
        public static readonly string GET_PRINTER_INFOR_3 = "GetPrinterInfo/Printer: {0} sysOID: {1} sysDescr: {2} sysName: {3} sysLocation: {4} hrDeviceDescr: {5}";
        /// <summary>
        /// Printer information banner, with a label prefix between the start and end lines.
        /// </summary>
        public static readonly string LOG_ALL_PROPERTIES_1 = "===========PRINTER INFORMATION START=============";
        public static readonly string LOG_ALL_PROPERTIES_2 = "PrinterName: ";
        public static readonly string LOG_ALL_PROPERTIES_3 = "===========PRINTER INFORMATION END===============";
        
        /// <summary>
        /// CHECK_DURATION_1 needs two arguments and the other two need one each.
        /// </summary>
        public static readonly string CHECK_DURATION_1 = "CheckDurationTime/ TimeShow: {0}, DurationTime: {1}";
        public static readonly string CHECK_DURATION_2 = "CheckDurationTime/ TimeNow: {0}";
        public static readonly string CHECK_DURATION_3 = "CheckDurationTime/ TimeNow - TimeShow: {0}";
        
        
        /// <summary>
        /// Prefixes with no location path, each ending in ': '.
        /// </summary>
        public static readonly string GET_REAL_ICON_1 = "GetRealIconPrinter from: ";
        public static readonly string FUNC_DISCOVERY_1 = "Result get icon: ";
        public static readonly string FUNC_DISCOVERY_2 = "Result path icon: ";
        /// <summary>
        /// Prefix ending in ': ' for a width value.
        /// </summary>
        public static readonly string EXTRACT_IMAGE = "PrinterUtil/ExtractImage/Width icon printer: ";
        /// <summary>
        /// Plain text with no value.
        /// </summary>
        public static readonly string SET_LAST_CHECK = "PrinterUtil/SetLastCheck/ save info from UpdateInfoINI fail";
        /// <summary>
        /// Prefix ending in ': ' for a culture value.
        /// </summary>
        public static readonly string SUPPORT_URI = "PrinterUtil/OpenSupportUri/Culture infor: ";
        /// <summary>
        /// Two placeholders: ('o', 'm') gives 'PrinterUtil/GetModelRepresentationURL/OID: o :model:
        /// m'.
        /// </summary>
        public static readonly string GET_MODEL_REPRESENTATION = "PrinterUtil/GetModelRepresentationURL/OID: {0} :model: {1}";
        public static readonly string USER_MANUAL_URI = "PrinterUtil/GetSupplyUri/Link GetUserManualUri: ";

        /// <summary>
        /// Driver download pair: a culture prefix, then a link prefix, each for an appended value.
        /// </summary>
        public static readonly string DRIVER_DOWNLOAD_1 = "PrinterUtil/GetDriverDownLoadUri/Culture infor: ";
        public static readonly string DRIVER_DOWNLOAD_2 = "PrinterUtil/GetDriverDownLoadUri/Link driver and download: ";

        /// <summary>
        /// Supply pair: a culture prefix, then a link prefix.
        /// </summary>
        public static readonly string SUPPLY_URI_1 = "PrinterUtil/GetSupplyUri/Culture infor: ";
        public static readonly string SUPPLY_URI_2 = "PrinterUtil/GetSupplyUri/Link Supply: ";

        /// <summary>
        /// Prefixes ending in ':' or '=' with no trailing space.
        /// </summary>
        public static readonly string GET_MODULE_FW_1 = "PrinterUtil/GetModuleNameFW/modelNameCurrent :";
        public static readonly string GET_MODULE_FW_2 = "PrinterUtil/GetModuleNameFW/moduleName :";
        public static readonly string GET_LANGUAGE_RENVELIN = "PrinterUtil/GetLanguageRENVELIN/lang =";

        public static readonly string GET_PRINTER_STATUS = "PrinterUtil/GetPrinterStatus/status :";

        /// <summary>
        /// Alert description prefixes ending in ':', each for one appended value.
        /// </summary>
        public static readonly string GET_ALERT_DESCRIPTION_1 = "PrinterUtil/GetAlertDescription/alert_group :";
        public static readonly string GET_ALERT_DESCRIPTION_2 = "PrinterUtil/GetAlertDescription/alert_code :";
        public static readonly string GET_ALERT_DESCRIPTION_3 = "PrinterUtil/GetAlertDescription/severily_level :";
        public static readonly string GET_ALERT_DESCRIPTION_4 = "PrinterUtil/GetAlertDescription/severity_level :";
        
        /// <summary>
        /// GetTonner prefixes ending in ':' with no space. The text of GET_TONER_4 names
        /// GetPrinterStatus instead.
        /// </summary>
        public static readonly string GET_TONER_1 = "PrinterUtil/GetTonner/type :";
        public static readonly string GET_TONER_2 = "PrinterUtil/GetTonner/color :";
        public static readonly string GET_TONER_3 = "PrinterUtil/GetTonner/supply_status :";
        public static readonly string GET_TONER_4 = "PrinterUtil/GetPrinterStatus/status :";
        
        /// <summary>
        /// DownloadWithBW texts. The second takes three values: ('in', 'out', 10) gives
        /// 'FirmWareUpdateUtil/DownloadWithBW/sFileInExe: in :sFileOutExe: out :size : 10'.
        /// </summary>
        public static readonly string DOWNLOAD_WITH_BG_1 = "FirmWareUpdateUtil/DownloadWithBW/Input null or empty";
        public static readonly string DOWNLOAD_WITH_BG_2 = "FirmWareUpdateUtil/DownloadWithBW/sFileInExe: {0} :sFileOutExe: {1} :size : {2}";
        public static readonly string DOWNLOAD_WITH_BG_3 = "FirmWareUpdateUtil/DownloadWithBW/iSize <= 0 and strRemote = null";

        /// <summary>
        /// CheckForUpdate texts. _1, _2 and _5 end in a word with no separator, so an appended
        /// value follows it directly; _6 ends in ':' and _8 in '='.
        /// </summary>
        public static readonly string CHECK_FOR_UPDATE_1 = "FirmWareUpdateUtil/CheckForUpdate/m_currentPrinterModelName";
        public static readonly string CHECK_FOR_UPDATE_2 = "FirmWareUpdateUtil/CheckForUpdate/moduleName";
        public static readonly string CHECK_FOR_UPDATE_3 = "FirmWareUpdateUtil/CheckForUpdate/Download xml end";
        public static readonly string CHECK_FOR_UPDATE_4 = "FirmWareUpdateUtil/CheckForUpdate/Download xml success";
        public static readonly string CHECK_FOR_UPDATE_5 = "FirmWareUpdateUtil/CheckForUpdate/m_currentPrinter.modelNumber";
        public static readonly string CHECK_FOR_UPDATE_6 = "FirmWareUpdateUtil/CheckForUpdate/Mapping modelversion with printerdependent server:";
        public static readonly string CHECK_FOR_UPDATE_7 = "FirmWareUpdateUtil/CheckForUpdate/Cancel or insert new printer infor fail.";
        public static readonly string CHECK_FOR_UPDATE_8 = "FirmWareUpdateUtil/CheckForUpdate/xml has new version . URL exe =";

        /// <summary>
        /// Plain text with no value.
        /// </summary>
        public static readonly string ADD_NEW_PRINTER = "FirmWareUpdateUtil/AddNewPrinter/Printer null or empty.";

        /// <summary>
        /// Prefix ending in ': '.
        /// </summary>
        public static readonly string FIND_PARAM = "FirmWareUpdateUtil/FindParamVersion/Param: ";

        /// <summary>
        /// START, input failure and END texts for IsNeedToUpdate.
        /// </summary>
        public static readonly string IS_NEED_UPDATE_1 = "FirmWareUpdateUtil/IsNeedToUpdate/START.";
        public static readonly string IS_NEED_UPDATE_2 = "FirmWareUpdateUtil/IsNeedToUpdate/Input null or empty.";
        public static readonly string IS_NEED_UPDATE_3 = "FirmWareUpdateUtil/IsNeedToUpdate/END.";

        /// <summary>
        /// GetFileInfor texts. The first four end in ':' for an appended value, and the 'pass
        /// check' steps follow. GET_FILE_INFOR_8 takes two values: ('p', '1.0') gives
        /// 'FirmWareUpdateUtil/GetFileInfor/FunctionCompare result fail.param name : p :versionStr:
        /// 1.0'.
        /// </summary>
        public static readonly string GET_FILE_INFOR_1 = "FirmWareUpdateUtil/GetFileInfor/languageID :";
        public static readonly string GET_FILE_INFOR_2 = "FirmWareUpdateUtil/GetFileInfor/architecture :";
        public static readonly string GET_FILE_INFOR_3 = "FirmWareUpdateUtil/GetFileInfor/operatingSystem :";
        public static readonly string GET_FILE_INFOR_4 = "FirmWareUpdateUtil/GetFileInfor/pass check module_name :";
        public static readonly string GET_FILE_INFOR_5 = "FirmWareUpdateUtil/GetFileInfor/pass check operatingSystem";
        public static readonly string GET_FILE_INFOR_6 = "FirmWareUpdateUtil/GetFileInfor/pass check architecture";
        public static readonly string GET_FILE_INFOR_7 = "FirmWareUpdateUtil/GetFileInfor/pass check languageID";
        public static readonly string GET_FILE_INFOR_8 = "FirmWareUpdateUtil/GetFileInfor/FunctionCompare result fail.param name : {0} :versionStr: {1}";
        public static readonly string GET_FILE_INFOR_9 = "FirmWareUpdateUtil/GetFileInfor/pass check EvaluateExclude";
        public static readonly string GET_FILE_INFOR_10 = "FirmWareUpdateUtil/GetFileInfor/pass check EvaluateInclude";

        /// <summary>
        /// Three placeholders: ('gt', 'n', 1) gives 'FirmWareUpdateUtil/EvaluateInclude/updatecmp:
        /// gt :name: n :value: 1'.
        /// </summary>
        public static readonly string EVALUATE_EXCLUDE_1 = "FirmWareUpdateUtil/EvaluateInclude/updatecmp: {0} :name: {1} :value: {2}";
        public static readonly string EVALUATE_EXCLUDE_2 = "FirmWareUpdateUtil/EvaluateInclude/result compare exclude :";

        public static readonly string EVALUATE_INCLUDE_1 = "FirmWareUpdateUtil/EvaluateInclude/updatecmp: {0} :name: {1} :value: {2}";
        /// <summary>
        /// Prefix ending in ':'.
        /// </summary>
        public static readonly string EVALUATE_INCLUDE_2 = "FirmWareUpdateUtil/EvaluateInclude/result updatecmp:";

        /// <summary>
        /// Plain text with no value.
        /// </summary>
        public static readonly string GET_MODULE_INFOR = "FirmWareUpdateUtil/GetModuleInfo/Input null or empty";

        /// <summary>
        /// RunningUpdate texts; each describes a case and takes no value.
        /// </summary>
        public static readonly string RUNNING_UPDATE_1 = "FirmWareUpdateUtil/RunningUpdate/Get information from server again.";
        public static readonly string RUNNING_UPDATE_2 = "FirmWareUpdateUtil/RunningUpdate/Input null or empty.";
        public static readonly string RUNNING_UPDATE_3 = "FirmWareUpdateUtil/RunningUpdate/Cancel or CreateFolderTemp Fail.";
        public static readonly string RUNNING_UPDATE_4 = "FirmWareUpdateUtil/RunningUpdate/ExecuteUpdate when have file firmware fail.";
        public static readonly string RUNNING_UPDATE_5 = "FirmWareUpdateUtil/RunningUpdate/Cancel or delete old file fail.";
        public static readonly string RUNNING_UPDATE_6 = "FirmWareUpdateUtil/RunningUpdate/Full disk space.";
        public static readonly string RUNNING_UPDATE_7 = "FirmWareUpdateUtil/RunningUpdate/Cancel or donwload install error";

        /// <summary>
        /// Plain text with no value.
        /// </summary>
        public static readonly string GET_FINAL_RESULT = "FirmWareUpdateUtil/GetFinalResult/Update success.";

        /// <summary>
        /// One placeholder: (30) gives
        /// 'FirmWareUpdateUtil/OnTimedEvent/FirmwareUpdateCheckStatusDuration: 30'.
        /// </summary>
        public static readonly string TIMER_1 = "FirmWareUpdateUtil/OnTimedEvent/FirmwareUpdateCheckStatusDuration: {0}";
        public static readonly string TIMER_2 = "FirmWareUpdateUtil/OnTimedEvent/FirmwareUpdateCheckStatusDuration: {0}";

        /// <summary>
        /// OnTimedEvent texts; _3 and _5 end in ': ' or ':' for an appended value.
        /// </summary>
        public static readonly string ON_TIME_EVENT_1 = "FirmWareUpdateUtil/OnTimedEvent/FunctionCompare timeout successfull";
        public static readonly string ON_TIME_EVENT_2 = "FirmWareUpdateUtil/OnTimedEvent/FunctionGetResult fail.";
        public static readonly string ON_TIME_EVENT_3 = "FirmWareUpdateUtil/OnTimedEvent/FunctionGetResult value: ";
        public static readonly string ON_TIME_EVENT_4 = "FirmWareUpdateUtil/OnTimedEvent/pAddressOfFunctionGetUpdateStatus fail.";
        public static readonly string ON_TIME_EVENT_5 = "FirmWareUpdateUtil/OnTimedEvent/FunctionGetUpdateStatus value:";

        /// <summary>
        /// Plain text with no value.
        /// </summary>
        public static readonly string DOWNLOAD_INSTALL = "FirmWareUpdateUtil/DownLoadInstall/Download error.";

        /// <summary>
        /// Execute and RunningUpdate texts; EXECUTE_3 and EXECUTE_4 take one value after ': '.
        /// </summary>
        public static readonly string EXECUTE_1 = "FirmWareUpdateUtil/Execute/Over TimeOut, Cancel process update";
        public static readonly string EXECUTE_2 = "FirmWareUpdateUtil/Execute/Cancel or InstallExeFile fail.";
        public static readonly string EXECUTE_3 = "FirmWareUpdateUtil/RunningUpdate/FirmwareUpdateTimeout: {0}";
        public static readonly string EXECUTE_4 = "FirmWareUpdateUtil/RunningUpdate/FirmwareUpdateTimeout: {0}";
        public static readonly string EXECUTE_5 = "FirmWareUpdateUtil/RunningUpdate/Final result after install not increase.";

        /// <summary>
        /// Prefixes ending in ': ' for the arguments and a path.
        /// </summary>
        public static readonly string INSTALL_EXE_FILE_1 = "FirmWareUpdateUtil/InstallExeFile/arguments: ";
        public static readonly string INSTALL_EXE_FILE_2 = "FirmWareUpdateUtil/InstallExeFile/Path DLDPHFW: ";

        /// <summary>
        /// One placeholder each, after ': '.
        /// </summary>
        public static readonly string DOWNLOAD_XML_1 = "UpdateSW/DownLoadXml urlServer: {0}";
        public static readonly string DOWNLOAD_XML_2 = "UpdateSW/DownLoadXml serverStatus: {0}";

        /// <summary>
        /// ServiceUpdate GetFileInfor 'pass check' steps with no value.
        /// </summary>
        public static readonly string GET_FILE_INFOR_SW_1 = "ServiceUpdate/GetFileInfor/pass check operatingSystem";
        public static readonly string GET_FILE_INFOR_SW_2 = "ServiceUpdate/GetFileInfor/pass check architecture";
        public static readonly string GET_FILE_INFOR_SW_3 = "ServiceUpdate/GetFileInfor/pass check languageID";
        public static readonly string GET_FILE_INFOR_SW_4 = "ServiceUpdate/GetFileInfor/pass check EvaluateExclude";
        public static readonly string GET_FILE_INFOR_SW_5 = "ServiceUpdate/GetFileInfor/pass check EvaluateInclude";

        /// <summary>
        /// Two placeholders: ('gt', 1) gives 'ServiceUpdate/EvaluateInclude/update_cmp: gt :value:
        /// 1'. The next text ends in ': ' for an appended result.
        /// </summary>
        public static readonly string EVALUATE_INCLUDE_SW_1 = "ServiceUpdate/EvaluateInclude/update_cmp: {0} :value: {1}";
        public static readonly string EVALUATE_INCLUDE_SW_2 = "ServiceUpdate/EvaluateInclude/isvalid : ";

        /// <summary>
        /// Exclude counterpart with the same shape, using 'ex_cmp'.
        /// </summary>
        public static readonly string EVALUATE_EXCLUDE_SW_1 = "ServiceUpdate/EvaluateExclude/ex_cmp: {0} :value: {1}";
        public static readonly string EVALUATE_EXCLUDE_SW_2 = "ServiceUpdate/EvaluateExclude/isvalid : ";

        /// <summary>
        /// Labels with no location, ending in ': '.
        /// </summary>
        public static readonly string CHECK_VERSION_SERVICE_1 = "Current version: ";
        public static readonly string CHECK_VERSION_SERVICE_2 = "Lastest version: ";

        /// <summary>
        /// One placeholder at the end, after ': '.
        /// </summary>
        public static readonly string DLDPHCM_FILE_NOT_FOUND = "DLDPHCM/m_CallInstall_Elapsed/Do not process setup error because path file not found: {0}";
        /// <summary>
        /// {0} is the RENVELIN run state and {1} is the user login state.
        /// </summary>
        public static readonly string DPM_RUN_AND_USER_LOGIN = "RENVELIN run is: {0}, Userlogin is: {1}";
        /// <summary>
        /// These take one value each through {0}; the working mode and ExcludeVersion texts follow
        /// the same pattern.
        /// </summary>
        public static readonly string PATH_INSTALLER = "Path installer is : {0}";
        public static readonly string CALL_INSTALLER = "DLDPHCM/StartCallInstaller start with path is: {0}";
        /// <summary>
        /// The not-administrator, start and end texts share the StartCallInstaller location.
        /// </summary>
        public static readonly string NOT_IS_ADMINISTRATOR = "DLDPHCM/StartCallInstaller/ user not is administrator.";
        public static readonly string DLDPHCM_START = "DLDPHCM/StartCallInstaller start install.";
        public static readonly string DLDPHCM_END = "DLDPHCM/StartCallInstaller end install.";
        public static readonly string DLDPHCM_WORKING_MODE = "DLDPHCM/Working mode: {0}";
        public static readonly string DLDPHCM_EXCLUDE_VERSION_RENVELIN = "ExcludeVersionRENVELIN: {0}";

        /// <summary>
        /// Fail texts with no value, then a path prefix ending in ': '.
        /// </summary>
        public static readonly string MAIN_WINDOW_INITIALIZE_FAIL = "DLDPHCM Localize.Initialize: Fail";
        public static readonly string MAIN_WINDOW_GET_APP_CONFIG_FAIL = "DLDPHCM InitSetting.GetAppConfig(): Fail";
        public static readonly string MAIN_WINDOW_WRITE_LOG_IN_PATH = "DLDPHCM write log in path : ";
        /// <summary>
        /// Two placeholders with the path in single quotes, the same shape as SPLASH_START_FROM.
        /// </summary>
        public static readonly string APP_START_FROM_PATH = "***** {0} ***** App Start from Path '{1}'.";
        /// <summary>
        /// Application_Startup prefixes, each ending in ': '.
        /// </summary>
        public static readonly string APP_STARTUP_ARGUMENT_COUNT = "App.xaml/Application_Startup/Argument count: ";
        public static readonly string APP_STARTUP_PRINTER_NAME = "App.xaml/Application_Startup/PrinterName: ";
        public static readonly string APP_STARTUP_VENDOR_DLL_PATH = "App.xaml/Application_Startup/VendorDllPath: ";
        public static readonly string APP_STARTUP_INSTALLER_FILE_PATH = "App.xaml/Application_Startup/InstallerFilePath: ";
        /// <summary>
        /// ExecuteInstallFirmWare texts. The Input prefixes end in ':' for an appended value, and
        /// the others are fixed.
        /// </summary>
        public static readonly string MAIN_WINDOW_DOWNLOAD_INPUT = "MainWindow.xaml/ExecuteInstallFirmWare/FunctionExecuteFWDownload Input :";
        public static readonly string MAIN_WINDOW_DOWNLOAD_FAIL = "MainWindow.xaml/ExecuteInstallFirmWare/FunctionExecuteFWDownload fail.";
        /// <summary>
        /// Prefix ending in ': '.
        /// </summary>
        public static readonly string MAIN_WINDOW_RESULT_EXCUTE = "MainWindow.xaml/MainWindow/Result execute: ";
        /// <summary>
        /// One placeholder inside the star banner.
        /// </summary>
        public static readonly string MAIN_WINDOW_APP_END_NORMALY = "***** {0} ***** App End Normally.";

        public static readonly string MAIN_WINDOW_LOAD_DLL_INPUT = "MainWindow.xaml/ExecuteInstallFirmWare/LoadDLLMappingPrinter Input :";
        public static readonly string MAIN_WINDOW_LOAD_DYNAMIC_DLL_FAIL = "MainWindow.xaml/ExecuteInstallFirmWare/LoadDynamicPrinterDLL fail.";
        public static readonly string MAIN_WINDOW_SET_TARGET_FAIL_FW = "MainWindow.xaml/ExecuteInstallFirmWare/pAddressOfFunctionSetTarget fail.";
        public static readonly string MAIN_WINDOW_SET_TARGET_INPUT_FW = "MainWindow.xaml/ExecuteInstallFirmWare/FunctionSetTarget Input :";
        public static readonly string MAIN_WINDOW_FUNCTION_SET_TARGET_FAIL_FW = "MainWindow.xaml/ExecuteInstallFirmWare/FunctionSetTarget fail.";
        public static readonly string MAIN_WINDOW_FILE_PATH_NOT_EXIST = "MainWindow.xaml/ExecuteInstallFirmWare/FilePathExe not exist.";
        public static readonly string MAIN_WINDOW_EXECUTE_FW_DOWNLOAD_FAIL = "MainWindow.xaml/ExecuteInstallFirmWare/pAddressOfFunctionExecuteFWDownload fail.";

        /// <summary>
        /// Initialize and GetAppConfig texts in Fail and Success pairs, headed by the executable
        /// name instead of a slash path.
        /// </summary>
        public static readonly string LOCALIZE_INITIALIZE_FAIL = "DLDPHSTS.exe Localize.Initialize: Fail";
        public static readonly string LOCALIZE_INITIALIZE_SUCCESS = "DLDPHSTS.exe Localize.Initialize: Success";
        public static readonly string INIT_GET_APPCONFIG_FAIL = "DLDPHSTS.exe InitSetting.GetAppConfig(): Fail";
        public static readonly string INIT_GET_APPCONFIG_SUCCESS = "DLDPHSTS.exe InitSetting.GetAppConfig(): Success";
        public static readonly string WRITE_LOG_IN_PATH = "DLDPHSTS.exe write log in path: ";
        /// <summary>
        /// One placeholder, with the path in single quotes.
        /// </summary>
        public static readonly string DLDPHSTS_START_FROM = "***** DLDPHSTS.exe ***** App Start from Path '{0}'.";
        public static readonly string DLDPHSTS_DELETE_ALERT_INI_FROM = "***** DLDPHSTS.exe ***** Delete Alert.ini from Path '{0}'.";
        public static readonly string MODE_USB_IS_EMPTY = "MyPrinter/LoadMyPrinter/ list PNP mode USB is empty";


        /// <summary>
        /// Two placeholders: ('P1', 'v') gives 'CheckPrinterStatus/Default Printer Name: P1 use
        /// vendorDLL: v'.
        /// </summary>
        public static readonly string DEFAULT_PRINTER_NAME = "CheckPrinterStatus/Default Printer Name: {0} use vendorDLL: {1}";
        /// <summary>
        /// Three placeholders separated by ' /': ('P1', true, 2) gives 'AlertError.ini/PrinterName:
        /// P1 /IsShowSettingAlert: True /AlertCount: 2'.
        /// </summary>
        public static readonly string ALERT_ERROR_PRINTER_NAME = "AlertError.ini/PrinterName: {0} /IsShowSettingAlert: {1} /AlertCount: {2}";
        /// <summary>
        /// GetAlertDes texts. The Input prefixes end in ':' or ': ', and the others are fixed
        /// failure texts.
        /// </summary>
        public static readonly string LOAD_DLL_PRINTER_INPUT = "MainWindow.xaml/GetAlertDes/LoadDLLMappingPrinter Input :";
        public static readonly string LOAD_DYNAMIC_PRINTER_DLL_FAIL = "MainWindow.xaml/GetAlertDes/LoadDynamicPrinterDLL fail.";
        public static readonly string MAIN_WINDOW_SET_TARGET_FAIL = "MainWindow.xaml/GetAlertDes/pAddressOfFunctionSetTarget fail.";
        public static readonly string MAIN_WINDOW_SET_TARGET_INPUT = "MainWindow.xaml/GetAlertDes/FunctionSetTarget Input :";
        public static readonly string MAIN_WINDOW_FUNCTION_SET_TARGET_FAIL = "MainWindow.xaml/GetAlertDes/FunctionSetTarget fail.";
        public static readonly string MAIN_WINDOW_SETTING_LANGUAGE_FAIL = "MainWindow.xaml/GetAlertDes/ Load APIPiSetLanguage Fail";
        public static readonly string MAIN_WINDOW_SETTING_LANGUAGE_INPUT = "MainWindow.xaml/GetAlertDes/ APIPiSetLanguage input: ";
        public static readonly string MAIN_WINDOW_SET_DEFAULT_LANGUAGE = "MainWindow.xaml/GetAlertDes/ APIPiSetLanguage Fail => Set Default language : ";
        public static readonly string MAIN_WINDOW_GET_PRINTER_STATUS_FAIL = "MainWindow.xaml/GetAlertDes/ Load APIPiGetPrinterStatus Fail";
        /// <summary>
        /// These three carry no location or description: a bare word, a custom date-time pattern
        /// and a file extension, unlike the message texts around them.
        /// </summary>
        public static readonly string MAIN_WINDOW_CONST_PRINTER_STATUS = "PrinterStatus";
        public static readonly string MAIN_WINDOW_FORMAT_DATE = "yyyyMMdd.hhMMss.fff";
        public static readonly string MAIN_WINDOW_CONST_XML_EXTEND = ".xml";
        /// <summary>
        /// Prefix ending in ': ' for an appended path.
        /// </summary>
        public static readonly string MAIN_WINDOW_FILE_PRINTER_STATUS = "MainWindow.xaml/GetAlertDes/File Printer Status : ";
        public static readonly string DLDPHSTS_GET_PRINTER_STATUS_FAIL = "MainWindow.xaml/GetAlertDes/APIPiGetPrinterStatus Fail";
        public static readonly string DLDPHSTS_CONVERT_FILE_XML_ERROR = "MainWindow.xaml/GetAlertDes/Convert file xml printer status Error or No Information";
        /// <summary>
        /// Prefixes ending in '=' with no space.
        /// </summary>
        public static readonly string DLDPHSTS_CURRENT_LANGUAGE_LOCATION = "PrinterUtil/GetLanguageRENVELIN/m_currentLanguageAndLocation =";
        public static readonly string DLDPHSTS_GET_RENVELIN_LANG = "PrinterUtil/GetLanguageRENVELIN/lang =";
        /// <summary>
        /// The first two take one value each: ('a') in the first gives 'List Alert get from
        /// Printer: a'. The INI text takes two values.
        /// </summary>
        public static readonly string DLDPHSTS_LIST_ALERT_FROM_PRINTER = "List Alert get from Printer: {0}";
        public static readonly string DLDPHSTS_LIST_ALERT_SHOW_BALLON = "List Alert to show Ballon: {0}";
        public static readonly string DLDPHSTS_LIST_ALERT_INI = "List Alert in INI: {0} show last time: {1}";
        /// <summary>
        /// One placeholder, with the path in single quotes; the next text has none.
        /// </summary>
        public static readonly string DLDPHSTS_DELETE_ALERT_FROM = "***** DLDPHSTS.exe ***** Delete Alert.ini from Path '{0}'.";
        public static readonly string DLDPHSTS_END_NORMAL = "***** DLDPHSTS.exe ***** app end normally";
        
        /// <summary>
        /// Fixed text. SERVICE_UPDATE_ONSTART ends in ': ' for an appended status. The texts from
        /// START_TURN to WORKING_MODE each take one value through {0}, and the last two are fixed,
        /// the 5 in SERVICE_UPDATE_EXTRA_FAIL_5 being part of the text.
        /// </summary>
        public static readonly string SERVICE_UPDATE_STATUS_SAVE_DATA = "Service/ServiceWorking/save information software fail";
        public static readonly string SERVICE_UPDATE_ONSTART = "ServiceUpdate/ONSTART ServiceStatus: ";
        public static readonly string SERVICE_UPDATE_START_TURN = "StartUpdateSoftware/START_TURN: {0}";
        public static readonly string SERVICE_UPDATE_WORKING_FIRST = "ServiceUpdate/ServiceWorking is first: {0}";
        public static readonly string SERVICE_UPDATE_WORKING_MODE = "ServiceWorking with mode: {0}";
        public static readonly string SERVICE_UPDATE_EXTRA_FAIL_5 = "Extra installer file fail 5 turn. ReStart job";
        public static readonly string SERVICE_UPDATE_RESTART_WORKING = "Start service wroking to check request from RENVELIN";
        
        /// <summary>
        /// START and END texts around a delete step.
        /// </summary>
        public static readonly string SERVICE_UPDATE_START_DELETE_OLD_FOLDER = "ServiceUpdate/CheckRENVELINUpdate START delete folder old version RENVELIN";
        public static readonly string SERVICE_UPDATE_END_DELETE_OLD_FOLDER = "ServiceUpdate/CheckRENVELINUpdate END delete folder old version RENVELIN";
        
        /// <summary>
        /// StartService and related texts; only the freeze time text takes a value.
        /// </summary>
        public static readonly string SERVICE_UPDATE_START_GET_SETTING = "ServiceUpdate/Start/ get setting error";
        public static readonly string SERVICE_UPDATE_START_SERVICE = "ServiceUpdate/StartService/ Start";
        public static readonly string SERVICE_UPDATE_START_FREEZETIME = "ServiceUpdate/StartService/ Start Freeze Time : {0}";
        public static readonly string SERVICE_UPDATE_STOP_SERVICE = "ServiceUpdate/StopJob/ Stop";
        public static readonly string SERVICE_UPDATE_END_SERVICE = "ServiceUpdate/StartService/ End";
        /// <summary>
        /// One placeholder at the end, after ': '.
        /// </summary>
        public static readonly string SERVICE_UPDATE_START_UPDATE_SW = "Total time check update 7 day is: {0}";
        /// <summary>
        /// Prefix ending in ': '. The next text takes one value and ends in ' .'.
        /// </summary>
        public static readonly string SERVICE_UPDATE_STATUS = "Service status: ";
        public static readonly string SERVICE_UPDATE_SILENCE = "Silence: {0} .";
        /// <summary>
        /// Fixed outcome texts with no location path.
        /// </summary>
        public static readonly string SERVICE_UPDATE_NOT_REQUEST_INSTALL = "Service do not work because have not request install by DPM";
        public static readonly string SERVICE_UPDATE_NOT_REWORK = "Service do not rework because is checking mode silence";
        public static readonly string SERVICE_UPDATE_CONTINUE_UPDATE = "Version not lastest version. Will continue update";
        public static readonly string SERVICE_UPDATE_LASTEST_IS_INSTALL = "Version lastest is installed";
        public static readonly string SERVICE_UPDATE_NOT_EXIT_VERSION_UPDATE = "Not exits lastest version";
        /// <summary>
        /// CheckRENVELINUpdate texts. After the two single words, SERVICE_UPDATE_MODE takes one
        /// value.
        /// </summary>
        public static readonly string SERVICE_UPDATE_INIT_SUCCESS = "ServiceUpdate/CheckRENVELINUpdate InitlizeService success";
        public static readonly string SERVICE_UPDATE_DOWNLOAD_XML_SUCCESS = "ServiceUpdate/CheckRENVELINUpdate DownLoadXML success";
        public static readonly string SERVICE_UPDATE_CHECK_UPDATE = "ServiceUpdate/CheckRENVELINUpdate CheckUpdate success";
        public static readonly string SERVICE_UPDATE_MODE_IS_NULL = "ServiceUpdate/CheckRENVELINUpdate mode update is Null Or Empty";
        /// <summary>
        /// Single words rather than messages. String equality with == or Equals without a comparer
        /// is ordinal and case-sensitive, so 'auto' does not equal SERVICE_UPDATE_MODE_AUTO.
        /// </summary>
        public static readonly string SERVICE_UPDATE_MODE_AUTO = "Auto";
        public static readonly string SERVICE_UPDATE_MODE_MANUAL = "Manual";
        public static readonly string SERVICE_UPDATE_MODE = "ServiceUpdate/CheckRENVELINUpdate mode work is: {0}";
        /// <summary>
        /// Fixed text; the next two are prefixes ending in '= ' for a name.
        /// </summary>
        public static readonly string SERVICE_UPDATE_DOWNLOAD_INSTALLER_SUCCESS = "ServiceUpdate/CheckRENVELINUpdate DownloadInstallerFile success";
        public static readonly string SERVICE_UPDATE_DOWNLOAD_SOFTWARE_ERROR = "ServiceWorking processing download software error. Name of software = ";
        public static readonly string SERVICE_UPDATE_DOWNLOAD_SOFTWARE_SUCCESS = "ServiceWorking processing download software SUCCESS. Name of software = ";
        
        /// <summary>
        /// Fixed CheckRENVELINUpdate status texts.
        /// </summary>
        public static readonly string SERVICE_UPDATE_DOWNLOAD_INSTALLER_STATUS_DONE = "ServiceUpdate/CheckRENVELINUpdate service status: INSTALLER_DOWNLOAD_DONE";
        public static readonly string SERVICE_UPDATE_EXTRA_SUCCESS = "ServiceUpdate/CheckRENVELINUpdate ExtraExe Success";
        public static readonly string SERVICE_UPDATE_STATUS_IDLE = "ServiceUpdate/CheckRENVELINUpdate service is idle";
        
        /// <summary>
        /// Timer start and end texts with no location path; each timer below has its own pair.
        /// </summary>
        public static readonly string SERVICE_UPDATE_START_TIMER_DOWNLOAD_XML = "Start timer download xml";
        public static readonly string SERVICE_UPDATE_END_TIMER_DOWNLOAD_XML = "End timer download xml";
        /// <summary>
        /// DownLoadXML outcome texts for proxy, disconnect, fail and success.
        /// </summary>
        public static readonly string SERVICE_UPDATE_DOWNLOAD_DOWNLOAD_XML_REQUIRED_PROXY = "ServiceUpdate/DownLoadXML is required proxy";
        public static readonly string SERVICE_UPDATE_DOWNLOAD_DOWNLOAD_XML_IS_DISCONECT = "ServiceUpdate/DownLoadXML is disconnect";
        public static readonly string SERVICE_UPDATE_DOWNLOAD_DOWNLOAD_XML_FAIL = "ServiceUpdate/DownLoadXML is fail";
        public static readonly string SERVICE_UPDATE_DOWNLOAD_DOWNLOAD_XML_SUCCESS = "ServiceUpdate/DownLoadXML is success";
        
        public static readonly string SERVICE_UPDATE_START_TIMER_INSTALL = "Start timer download installer";
        public static readonly string SERVICE_UPDATE_END_TIMER_INSTALL = "END timer download installer";
        
        /// <summary>
        /// DownloadInstallerFile texts for missing inputs, an existing file, success and failure.
        /// </summary>
        public static readonly string SERVICE_UPDATE_FILE_IS_NULL = "ServiceUpdate/DownloadInstallerFile fileServer/fileLocal/fileSize is null or empty";
        public static readonly string SERVICE_UPDATE_FILE_INSTALL_EXIT = "ServiceUpdate/DownloadInstallerFile file installer is exit";
        public static readonly string SERVICE_UPDATE_DOWNLOAD_FILE_INSTALL_SUCCESS = "ServiceUpdate/DownloadInstallerFile is success";
        public static readonly string SERVICE_UPDATE_DOWNLOAD_FILE_INSTALL_FAIL = "ServiceUpdate/DownloadInstallerFile is fail";
        
        /// <summary>
        /// A timer pair and a one-placeholder rate text: (2) gives 'Rate ReDownload: 2'.
        /// </summary>
        public static readonly string SERVICE_UPDATE_TIMER_START_CHECK_FLAG_DPM = "Start timer check DPM Flag";
        public static readonly string SERVICE_UPDATE_TIMER_END_CHECK_FLAG_DPM = "End timer check DPM Flag";
        public static readonly string SERVICE_UPDATE_RATE_REDOWNLOAD = "Rate ReDownload: {0}";
        
        /// <summary>
        /// ExtraExe texts; two of them take a value through {0}.
        /// </summary>
        public static readonly string SERVICE_UPDATE_TIMER_START_EXTRA_FILE = "Start timer Extra file";
        public static readonly string SERVICE_UPDATE_TIMER_END_EXTRA_FILE = "End timer Extra file";
        public static readonly string SERVICE_UPDATE_FILE_NOT_EXTRA = "ServiceUpdate/ExtraExe File not extra: {0}";
        public static readonly string SERVICE_UPDATE_PATH_FILE_INSTALL = "ServiceUpdate/ExtraExe Path file installer: {0}";
        public static readonly string SERVICE_UPDATE_NO_FILE_INSTALL = "ServiceUpdate/ExtraExe Not exits file installer";
        
        /// <summary>
        /// Timer pair for the Slience check.
        /// </summary>
        public static readonly string SERVICE_UPDATE_START_TIMER_CHECK_SLIENCE = "Start timer check Slience mode";
        public static readonly string SERVICE_UPDATE_END_TIMER_CHECK_SLIENCE = "End timer check Slience mode";
        
        /// <summary>
        /// CheckUpdate failure texts with no value.
        /// </summary>
        public static readonly string SERVICE_UPDATE_CHECK_UPDATE_XML_FAIL = "ServiceUpdate/CheckUpdate get xml fail";
        public static readonly string SERVICE_UPDATE_CHECK_UPDATE_INI_FAIL = "ServiceUpdate/CheckUpdate get DPM ini fail";
        
        public static readonly string SERVICE_UPDATE_WRITE_COMMON_SW_FAIL = "ServiceUpdate/CheckUpdate write common software fail";
        
        /// <summary>
        /// GetFileInfor texts that put a space, not '/', before the description. The GT and LT
        /// texts take two versions: ('1.0', '2.0') in SERVICE_UPDATE_VERSION_LT gives
        /// 'ServiceUpdate/GetFileInfor Current version: 1.0 &lt; Lastest version: 2.0'.
        /// </summary>
        public static readonly string SERVICE_UPDATE_OPERATING_SYSTEM = "ServiceUpdate/GetFileInfor Operating system: {0}";
        public static readonly string SERVICE_UPDATE_VERSION_GT = "ServiceUpdate/GetFileInfor Current version: {0} > Lastest version: {1}";
        public static readonly string SERVICE_UPDATE_VERSION_LT = "ServiceUpdate/GetFileInfor Current version: {0} < Lastest version: {1}";
        public static readonly string SERVICE_UPDATE_LIST_LASTEST_VERSION = "ServiceUpdate/GetFileInfor List lastest version: {0}";
        
        /// <summary>
        /// Fixed text with no value.
        /// </summary>
        public static readonly string SERVICE_UPDATE_STATUS_MODE = "Have not new version, stop timer check mode Silence";
        
        /// <summary>
        /// Stop-job texts that name a ServiceWorking step; none takes a value.
        /// </summary>
        public static readonly string SERVICE_STOP_JOB_KILL_CHECKFLAGDPH = "Service stop job. ServiceWorking/CheckFlagRENVELIN Fail.";
        public static readonly string SERVICE_STOP_JOB_KILL_DOWNLOAD_INSTALLER = "Service stop job. ServiceWorking/DownLoadInstallerService Fail.";
        public static readonly string SERVICE_STOP_JOB_KILL_DOWNLOAD_XML = "Service stop job. ServiceWorking/DownLoadXMLService Fail.";
        public static readonly string SERVICE_STOP_JOB_KILL_EXTRAFILE = "Service stop job. ServiceWorking/CheckExtraFile Fail.";
        public static readonly string SERVICE_STOP_JOB_KILL_CHECKSILENCE = "Service stop job. ServiceWorking/CheckSilence Fail.";
        
        /// <summary>
        /// Labels with one placeholder each, after ': ' or ' = '.
        /// </summary>
        public static readonly string SERVICE_DATE_LAST_CHECK = "SERVICE_DATE_LAST_CHECK: {0}";
        public static readonly string SERVICE_DOWN_ON_MODE = "Download file installer on mode: {0}";
        public static readonly string SERVICE_REQUEST_FLAG_DPM = "Request DPM: {0}";
        public static readonly string SERVICE_SILENCE_MODE = "SILENCE_MODE = {0}";
        
        /// <summary>
        /// User session event texts with no location and no value.
        /// </summary>
        public static readonly string USER_RESTART_COMPUTER = "User restart computer";
        public static readonly string USER_REMOTE_DISCONNECT = "User remote computer disconnect";
        public static readonly string USER_LOGOFF_COMPUTER = "User logoff computer";
        public static readonly string USER_LOGIN = "User login computer";
        public static readonly string USER_LOCK_COMPUTER = "User lock computer";

        /// <summary>
        /// Prefixes ending in '= ' or ': '.
        /// </summary>
        public static readonly string SERVICE_FREEZE_TIME = "ServiceStartFreezeTime = ";
        public static readonly string LOG_PATH = "TALRETIX.exe write log in path: ";
        /// <summary>
        /// DOWNLOAD_XML_START is fixed; the UpdateSW texts after it take one value after ' = '.
        /// </summary>
        public static readonly string DOWNLOAD_XML_START = "DOWNLOAD XML START";
        public static readonly string STATUS_DOWNLOAD_XML = "UpdateSW/DownLoadXml/ Status download Xml sportCode = {0}";
        public static readonly string CHECK_UPDATE_VERSION = "UpdateSW/CheckUpdate/ Have newest version = {0}";
        public static readonly string STATUS_DOWNLOAD_INSTALLER = "UpdateSW/DownloadInstallerFile/ status download SportCode = {0}";
        /// <summary>
        /// Fixed text with no value.
        /// </summary>
        public static readonly string START_EXTRA_FILE = "Start ExtraFileInstaller and ReadUpdateInfo";
        
        /// <summary>
        /// Delete texts. DELETE_FOLDER_SOFTWARE is not readonly, so unlike its neighbors it can be
        /// reassigned at runtime.
        /// </summary>
        public static readonly string DELETE_FOLDER_FAIL = "Delete folder fail when disk full";
        public static readonly string DELETE_OLD_FOLDER_NAME = "Delete folder old version RENVELIN: {0}";
        public static string DELETE_FOLDER_SOFTWARE = "Delete folder software: {0}";
        /// <summary>
        /// InitSetting prefixes ending in ': ', plus a fixed decode error text.
        /// </summary>
        public static readonly string PATH_FOLDER_USER_SETTING = "InitSetting/InitUserSettings/Path folder User Setting : ";
        public static readonly string PATH_FILE_INI = "InitSetting/GetAppConfig/Path file INI : ";
        public static readonly string PATH_FILE_INI_TMP = "InitSetting/GetAppConfig/Path file temp setting INI : ";
        public static readonly string MSG_DECODE_ERROR = "InitSetting/GetAppConfig/Decode settingINI error!";
        /// <summary>
        /// Prefix ending in ': '.
        /// </summary>
        public static readonly string MSG_TOTAL_PRINTER_SUPPORT = "InitSetting/GetSupport/Total printer support : ";
        /// <summary>
        /// Two placeholders, an exception and then a url: ('e', 'u') gives 'IsProxy/IsNeedProxy
        /// Exception: e when connect with url: u'.
        /// </summary>
        public static readonly string MSG_IS_NEED_PROXY = "IsProxy/IsNeedProxy Exception: {0} when connect with url: {1}";
        public static readonly string MSG_IS_NEED_PROXY_STATUS_CODE = "IsProxy/IsNeedProxy ResponStatusCode: {0}";
        
        /// <summary>
        /// One placeholder each: (2) in SERVICE_UPDATE_NUMBER_VERSION gives 'Server have 2 new
        /// version can update'.
        /// </summary>
        public static readonly string SERVICE_UPDATE_FILE_EXTRA = "ServiceUpdate/ExtraExe File extra: {0}";
        public static readonly string SERVICE_UPDATE_NUMBER_VERSION = "Server have {0} new version can update";

        /// <summary>
        /// Not readonly. CHECK_SOFTWARE_1 takes one value after ': ', and the other two texts are
        /// fixed.
        /// </summary>
        public static string CHECK_SOFTWARE_1 = "Download/CheckSoftware/url top xml: {0}";
        public static string CHECK_SOFTWARE_2 = "Download/CheckSoftware/Url is empty.";
        public static string CHECK_SOFTWARE_3 = "Download/CheckSoftware/Top xml is null.";


    }
}
