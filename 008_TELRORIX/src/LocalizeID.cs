/*
 * Gathers the string keys that name pieces of interface text, so other code can refer to a key
 * through a field instead of repeating a literal. Every member is static and gets its value when
 * the type is initialized; most are readonly, while the last three can be reassigned at run time.
 * A field's value is not always its own name, and several fields hold the same key, so any code
 * comparing these strings treats those fields as one entry. The groups cover scan page sizes, OCR
 * languages and file types, scan sources, resolutions, dialogs, login, software update and printer
 * status.
 */
namespace TELRORIX
{
    /// <summary>
    /// Acts only as a holder of keys: it has no instance fields and no methods, so each value is
    /// read through the type name.
    /// </summary>
    public class LocalizeID
    {
        /// <summary>
        /// The constructor does nothing, and since every field is static an instance carries no
        /// state of its own; creating one is never needed to read a key.
        /// </summary>
        public LocalizeID()
        {
        }

		/// <summary>
		/// The original-size key matches its field name, but the fixed sizes below point at the
		/// crop paper-size list keys, so the scan page list and the crop list resolve to the same
		/// entries.
		/// </summary>
		public static readonly string			IDS_DEFAULT_SCAN_PAGE_ORIGINAL					= "IDS_DEFAULT_SCAN_PAGE_ORIGINAL";
        public static readonly string			IDS_DEFAULT_SCAN_PAGE_A3						= "IDS_CROP_PAPERSIZELIST_A3";
        public static readonly string			IDS_DEFAULT_SCAN_PAGE_A4						= "IDS_CROP_PAPERSIZELIST_A4";
        public static readonly string			IDS_DEFAULT_SCAN_PAGE_A5						= "IDS_CROP_PAPERSIZELIST_A5";
        public static readonly string			IDS_DEFAULT_SCAN_PAGE_A6						= "IDS_CROP_PAPERSIZELIST_A6";
        public static readonly string			IDS_DEFAULT_SCAN_PAGE_B5						= "IDS_CROP_PAPERSIZELIST_B5";
        public static readonly string			IDS_DEFAULT_SCAN_PAGE_B4						= "IDS_CROP_PAPERSIZELIST_B4";
        public static readonly string			IDS_DEFAULT_SCAN_PAGE_B6						= "IDS_CROP_PAPERSIZELIST_B6";
        public static readonly string			IDS_DEFAULT_SCAN_PAGE_LEGAL						= "IDS_CROP_PAPERSIZELIST_LEGAL";
        public static readonly string			IDS_DEFAULT_SCAN_PAGE_LETTER					= "IDS_CROP_PAPERSIZELIST_LETTER";
        /// <summary>
        /// The custom entry follows the same pattern as the sizes above: its field name says scan
        /// page while its value is the crop list's custom key.
        /// </summary>
        public static readonly string			IDS_DEFAULT_SCAN_CUSTOM_PAGE					= "IDS_CROP_PAPERSIZELIST_CUSTOM";

        /// <summary>
        /// Language keys all use the OCR scan language prefix with a short code at the end; some
        /// field names spell the language out and others copy the code, but only the value is what
        /// other code receives.
        /// </summary>
        public static readonly string			IDS_DEFAULT_SCAN_LG_AUTO						= "MSG_OCRSCAN_LANG_AUTO";
        public static readonly string			IDS_DEFAULT_SCAN_LG_ENGLISH						= "MSG_OCRSCAN_LANG_ENG";
        public static readonly string			IDS_DEFAULT_SCAN_LG_GERMAN						= "MSG_OCRSCAN_LANG_GER";
        public static readonly string			IDS_DEFAULT_SCAN_LG_DUT							= "MSG_OCRSCAN_LANG_DUT";
        public static readonly string			IDS_DEFAULT_SCAN_LG_DAN							= "MSG_OCRSCAN_LANG_DAN";
        public static readonly string			IDS_DEFAULT_SCAN_LG_NOR							= "MSG_OCRSCAN_LANG_NOR";
        public static readonly string			IDS_DEFAULT_SCAN_LG_SWE							= "MSG_OCRSCAN_LANG_SWE";
        public static readonly string			IDS_DEFAULT_SCAN_LG_FRE							= "MSG_OCRSCAN_LANG_FRE";
        public static readonly string			IDS_DEFAULT_SCAN_LG_ITA							= "MSG_OCRSCAN_LANG_ITA";
        public static readonly string			IDS_DEFAULT_SCAN_LG_SPA							= "MSG_OCRSCAN_LANG_SPA";

        /// <summary>
        /// The three source keys name the flatbed platen and the document feeder in one-sided and
        /// two-sided modes; the field names say FLAT, FEED_ONE and FEED_TWO while the values say
        /// PLATEN, ADF_SIMPLEX and ADF_DUPLEX.
        /// </summary>
        public static readonly string			IDS_DEFAULT_SCAN_SOURCE_FLAT					= "IDS_SCAN_PLATEN";
        public static readonly string			IDS_DEFAULT_SCAN_SOURCE_FEED_ONE				= "IDS_SCAN_ADF_SIMPLEX";
        public static readonly string			IDS_DEFAULT_SCAN_SOURCE_FEED_TWO				= "IDS_SCAN_ADF_DUPLEX";

        /// <summary>
        /// These are static readonly rather than const, so their values are read at run time and
        /// cannot appear in switch case labels or attribute arguments; the resolution keys here
        /// equal their field names.
        /// </summary>
        public static readonly string			IDS_DPI200										= "IDS_DPI200";
        public static readonly string			IDS_DPI300										= "IDS_DPI300";
        public static readonly string			IDS_DPI400										= "IDS_DPI400";
        public static readonly string			IDS_DPI600										= "IDS_DPI600";
        
        /// <summary>
        /// Image and document format keys for scan output, each value identical to its field name.
        /// </summary>
        public static readonly string           IDS_SCAN_PDF                                    = "IDS_SCAN_PDF";
        public static readonly string           IDS_SCAN_BMP                                    = "IDS_SCAN_BMP";
        public static readonly string           IDS_SCAN_TIFF                                   = "IDS_SCAN_TIFF";
        public static readonly string           IDS_SCAN_GIF                                    = "IDS_SCAN_GIF";
        public static readonly string           IDS_SCAN_PNG                                    = "IDS_SCAN_PNG";
        public static readonly string           IDS_SCAN_JPG                                    = "IDS_SCAN_JPG";

        /// <summary>
        /// OCR output file type keys; the two PDF entries differ only by the searchable and secured
        /// suffixes.
        /// </summary>
        public static readonly string           MSG_OCRSCAN_FILETYPE_PDF_SEARCHABLE             = "MSG_OCRSCAN_FILETYPE_PDF_SEARCHABLE";
        public static readonly string           MSG_OCRSCAN_FILETYPE_PDF_SECURED                = "MSG_OCRSCAN_FILETYPE_PDF_SECURED";
        public static readonly string           MSG_OCRSCAN_FILETYPE_RTF                        = "MSG_OCRSCAN_FILETYPE_RTF";
        public static readonly string           MSG_OCRSCAN_FILETYPE_DOCX                       = "MSG_OCRSCAN_FILETYPE_DOCX";
        public static readonly string           MSG_OCRSCAN_FILETYPE_DOC                        = "MSG_OCRSCAN_FILETYPE_DOC";
        public static readonly string           MSG_OCRSCAN_FILETYPE_XLSX                       = "MSG_OCRSCAN_FILETYPE_XLSX";
        public static readonly string           MSG_OCRSCAN_FILETYPE_XLS                        = "MSG_OCRSCAN_FILETYPE_XLS";
        public static readonly string           MSG_OCRSCAN_FILETYPE_PPTX                       = "MSG_OCRSCAN_FILETYPE_PPTX";

        public static readonly string           IDS_DEFAULT_SCANNING_FROM                       = "IDS_DEFAULT_SCANNING_FROM";
        /// <summary>
        /// This tooltip field holds the same key as MSG_LOGIN_REQUIRED_CONTENT further down, so
        /// both fields compare equal as strings and show the same text.
        /// </summary>
        public static readonly string           IDS_TOOLTIP_MYACTION                            = "MSG_LOGIN_REQUIRED_CONTENT";
        public static readonly string           IDS_SCAN_INFO_BUSSINESSCARD                     = "IDS_SCAN_INFO_BUSSINESSCARD";
        
        public static readonly string           IDS_SAVEOPT_ALERT_BLANK_PASS                    = "IDS_SAVEOPT_ALERT_BLANK_PASS";
        /// <summary>
        /// These four values contain a dot, so each ON and OFF pair shares one base key and differs
        /// only in the part after the dot, for example MSG_OCRSCANIMAGEENH.OnContent against
        /// MSG_OCRSCANIMAGEENH.OffContent.
        /// </summary>
        public static readonly string           MSG_OCRSCAN_REMOVEBLANKPAGE_ON                  = "MSG_OCRSCAN_REMOVEBLANKPAGE.OnContent";
        public static readonly string           MSG_OCRSCAN_REMOVEBLANKPAGE_OFF                 = "MSG_OCRSCAN_REMOVEBLANKPAGE.OffContent";
        public static readonly string           MSG_OCRSCANIMAGEENH_ON                          = "MSG_OCRSCANIMAGEENH.OnContent";
        public static readonly string           MSG_OCRSCANIMAGEENH_OFF                         = "MSG_OCRSCANIMAGEENH.OffContent";

        /// <summary>
        /// Error keys for loading and deleting favorites, kept with their spelling as they stand
        /// since the value is matched as given.
        /// </summary>
        public static readonly string           IDS_FAILD_LOAD_FAVOR                            = "IDS_FAILD_LOAD_FAVOR";
        public static readonly string           IDS_FAILD_DELETE_LOAD_FAVOR                     = "IDS_FAILD_DELETE_LOAD_FAVOR";
        public static readonly string           IDS_TITLE_LOCAL_NETWORKS                        = "IDS_TITLE_LOCAL_NETWORKS";
        /// <summary>
        /// DOWNLOAD_FILE has no IDS prefix in its name, yet its value is IDS_DOWNLOAD_STATUS;
        /// searching by field name will not find the key text.
        /// </summary>
        public static readonly string           DOWNLOAD_FILE                                   = "IDS_DOWNLOAD_STATUS";
        public static readonly string           IDS_DOWNLOAD_A_FILE                             = "IDS_DOWNLOAD_A_FILE";
        public static readonly string           IDS_DOWNLOAD_A_FILE_FOR_EMAILS                  = "IDS_DOWNLOAD_A_FILE_FOR_EMAILS";
        public static readonly string           IDS_OPEN_FILE                                   = "IDS_OPEN_FILE";
        /// <summary>
        /// Likewise the cancel field's value is IDS_CANCEL_DOWNLOAD_STATUS, not its own name.
        /// </summary>
        public static readonly string           CANCEL_DOWNLOAD_FILE                            = "IDS_CANCEL_DOWNLOAD_STATUS";
        public static readonly string           IDS_BRF_SEARCH                                  = "IDS_BRF_SEARCH";
        public static readonly string           IDS_UNABLE_ACCESS_CLOUD                         = "IDS_UNABLE_ACCESS_CLOUD";

        public static readonly string       IDS_DEFAULTSCAN_TITLE                               = "IDS_DEFAULTSCAN_TITLE";
        /// <summary>
        /// Holds the same value as IDS_TOOLTIP_MYACTION, so changing one key leaves the two fields
        /// pointing at different text.
        /// </summary>
        public static readonly string       MSG_LOGIN_REQUIRED_CONTENT                          = "MSG_LOGIN_REQUIRED_CONTENT";
        public static readonly string       IDS_DEFAULTSCAN_VCARD                               = "IDS_DEFAULTSCAN_VCARD";
        public static readonly string       IDS_DEFAULT_SCANNING                                = "IDS_DEFAULT_SCANNING";
        public static readonly string       IDS_DEFAULT_SCANNING_PAGE                           = "IDS_DEFAULT_SCANNING_PAGE";
        public static readonly string       IDS_DEFAULTSCAN_CANCELLING_JOB                      = "IDS_DEFAULTSCAN_CANCELLING_JOB";
        public static readonly string       IDS_VCARD_UPLOADING                                 = "IDS_VCARD_UPLOADING";
        public static readonly string       IDS_USERINFO_LOGOUT                                 = "IDS_USERINFO_LOGOUT";
        public static readonly string       IDS_LOGINCAPTION                                    = "IDS_LOGINCAPTION";

        public static readonly string       IDS_COL_SIZE                                        = "IDS_COL_SIZE";
        public static readonly string       IDS_COL_MODIFIED                                    = "IDS_COL_MODIFIED";

        /// <summary>
        /// These fields are laid out without column alignment but are declared the same way as
        /// those above: public, static and readonly.
        /// </summary>
        public static readonly string IDS_DEFAUSCAN_BTNSCAN = "IDS_DEFAUSCAN_BTNSCAN";
        public static readonly string IDS_SCAN_ANOTHER_PAGE = "IDS_SCAN_ANOTHER_PAGE";
        public static readonly string IDS_DEFAUSCAN_BTNCANCELSCAN = "IDS_DEFAUSCAN_BTNCANCELSCAN";
        public static readonly string IDS_DEFAUSCAN_BTNSCANAGAIN = "IDS_DEFAUSCAN_BTNSCANAGAIN";
        public static readonly string IDS_WM_BUSSINESS_CARD = "IDS_WM_BUSSINESS_CARD";


        /// <summary>
        /// Login error keys and common dialog button keys; each value equals its field name.
        /// </summary>
        public static readonly string IDS_LOGIN_EMAIL_PASSWORD_INCORRECT = "IDS_LOGIN_EMAIL_PASSWORD_INCORRECT";
        public static readonly string IDS_LOGIN_NETWORK_ERROR = "IDS_LOGIN_NETWORK_ERROR";
        public static readonly string MSG_DONOT_SHOW_MESS_AGAIN = "MSG_DONOT_SHOW_MESS_AGAIN";
        public static readonly string IDS_OK = "IDS_OK";
        public static readonly string IDS_CANCEL = "IDS_CANCEL";
        public static readonly string IDS_RETRY = "IDS_RETRY";
        public static readonly string IDS_DEFAUSCAN_BTNSAVE = "IDS_DEFAUSCAN_BTNSAVE";
        public static readonly string IDS_DISCARD = "IDS_DISCARD";  
        public static readonly string IDS_YES = "IDS_YES";
        public static readonly string IDS_NO = "IDS_NO";
        public static readonly string IDS_PROXY_ID = "IDS_PROXY_ID";
        public static readonly string IDS_LOGIN_PASSWORD = "IDS_LOGIN_PASSWORD";
        public static readonly string IDS_E_OFFLINE = "IDS_E_OFFLINE";
        public static readonly string IDS_NETWORK_MIB = "IDS_NETWORK_MIB";
        /// <summary>
        /// Printer information and connection keys, again identical to their field names.
        /// </summary>
        public static readonly string IDS_PRTINFO_IPADDRES = "IDS_PRTINFO_IPADDRES";
        public static readonly string MSG_USB_PORT = "MSG_USB_PORT";

        #region Software update        
        /// <summary>
        /// Keys used around application update notices, progress and results.
        /// </summary>
        public static readonly string        IDS_ALERTUPDATE_REALESENOTES                   = "IDS_ALERTUPDATE_REALESENOTES";
        public static readonly string        IDS_MODULE_VERSION_DISPLAY                     = "IDS_MODULE_VERSION_DISPLAY"; 
        public static readonly string        IDS_APPSETTING_ENABLE_AUTOUPDATE_NOTIF         = "IDS_APPSETTING_ENABLE_AUTOUPDATE_NOTIF";  
        public static readonly string        IDS_GET_NOTIF_WHEN_NEW_VERSION_AVAILABLE       = "IDS_GET_NOTIF_WHEN_NEW_VERSION_AVAILABLE";
        public static readonly string        IDS_UPDATE_AVAILABLE                           = "IDS_UPDATE_AVAILABLE";
        public static readonly string        IDS_UPDATE_NOW                                 = "IDS_UPDATE_NOW";        
        public static readonly string        IDS_MAJOR_UPDATE                               = "IDS_MAJOR_UPDATE";
        public static readonly string        IDS_FWU_NOUPDATE                               = "IDS_FWU_NOUPDATE";
        public static readonly string        IDS_LAST_CHECK                                 = "IDS_LAST_CHECK";
        public static readonly string        IDS_CHECK_FOR_UPDATE                           = "IDS_CHECK_FOR_UPDATE";
        public static readonly string        IDS_TAKE_FEW_MINUTES                           = "IDS_TAKE_FEW_MINUTES";
        public static readonly string        IDS_INSTALLING_UPDATE                          = "IDS_INSTALLING_UPDATE";
        public static readonly string        IDS_DOWNLOADING_UPDATE                         = "IDS_DOWNLOADING_UPDATE";
        public static readonly string        IDS_UPDATE_SUCCESS                             = "IDS_UPDATE_SUCCESS";
        public static readonly string        IDS_UNKNOW                                     = "IDS_UNKNOW";
        public static readonly string        IDS_N_STANDBY                                  = "IDS_N_STANDBY";
        public static readonly string        IDS_TMP_254                                    = "IDS_TMP_254";
        public static readonly string        IDS_SOFTWARE_UPDATE_AVAILABLE                  = "IDS_SOFTWARE_UPDATE_AVAILABLE";
        /// <summary>
        /// IDS_CURRENT_VERSION_TITLE does not hold its own name: its value is the same key as
        /// IDS_MODULE_VERSION_DISPLAY at the top of this region.
        /// </summary>
        public static readonly string        IDS_CURRENT_VERSION_TITLE                      = "IDS_MODULE_VERSION_DISPLAY";
        public static readonly string        IDS_UPDATE_VERSION_TITLE                       = "IDS_UPDATE_VERSION_TITLE";
        public static readonly string        IDS_HEADER                                     = "IDS_HEADER";
        /// <summary>
        /// The three downloaded-software keys differ only in their last word, UP, DOWN and INSTALL.
        /// </summary>
        public static readonly string        MSG_SOFTWARE_DOWNLOADED_UP                     = "MSG_SOFTWARE_DOWNLOADED_UP";
        public static readonly string        MSG_SOFTWARE_DOWNLOADED_DOWN                   = "MSG_SOFTWARE_DOWNLOADED_DOWN";
        public static readonly string        MSG_SOFTWARE_DOWNLOADED_INSTALL                = "MSG_SOFTWARE_DOWNLOADED_INSTALL";
        public static readonly string        IDS_NOTIFY_TITLE_DPM_STATUS                     = "IDS_NOTIFY_TITLE_DPM_STATUS"; 
        #endregion

        /// <summary>
        /// Keys for help links and printer status: warnings with IDS_W_ and errors with IDS_E_ in
        /// their values.
        /// </summary>
        public static readonly string        IDS_SHOW_ME_HOW                                 = "IDS_SHOW_ME_HOW";
        public static readonly string        IDS_FIND_OUT_MORE                               = "IDS_FIND_OUT_MORE";
        public static readonly string        IDS_W_LOWPAPER                                  = "IDS_W_LOWPAPER";
        public static readonly string        IDS_W_LOWTONER                                  = "IDS_W_LOWTONER";
        public static readonly string        IDS_E_SVCREQ                                    = "IDS_E_SVCREQ";
        public static readonly string        IDS_E_NOPAPER                                   = "IDS_E_NOPAPER";
        public static readonly string        IDS_E_NOTONER                                   = "IDS_E_NOTONER";
        public static readonly string        IDS_E_COVEROPEN                                 = "IDS_E_COVEROPEN";
        public static readonly string        IDS_E_JAMMED                                    = "IDS_E_JAMMED";
        public static readonly string        IDS_E_DOWN                                      = "IDS_E_DOWN";
        /// <summary>
        /// The value keeps its own mixed-case spelling, Toner_Staus, which differs from the field
        /// name; anything that matches keys by exact string has to use the value as written.
        /// </summary>
        public static readonly string        IDS_OVERVIEW_TONER_STATUS_UNKNOWN               = "IDS_OVERVIEW_Toner_Staus_UNKNOWN";
        /// <summary>
        /// Unlike every other value this one ends in an underscore, so on its own it equals the key
        /// above with the UNKNOWN suffix removed.
        /// </summary>
        public static readonly string        IDS_OVERVIEW_TONER_STATUS                       = "IDS_OVERVIEW_Toner_Staus_";

        /// <summary>
        /// These last three fields are static but not readonly, so any code may assign a new key to
        /// them, and every later reader then sees the new value.
        /// </summary>
        public static string IDS_CANNOT_UPDATE_SERVICE_HEADER = "IDS_CANNOT_UPDATE_SERVICE_HEADER";
        public static string IDS_CANNOT_UPDATE_SERVICE_CONTENT = "IDS_CANNOT_UPDATE_SERVICE_CONTENT";
        public static string IDS_SETTING_UPDATE_SW_ERROR = "IDS_SETTING_UPDATE_SW_ERROR";

    }
}
