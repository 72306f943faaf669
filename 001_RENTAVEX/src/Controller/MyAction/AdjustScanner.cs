/*
 * Drives a scanner through native calls. It reads the scanner's capabilities (resolutions,
 * brightness or contrast steps, colour modes, sources, bed and feeder sizes), then runs a scan on
 * a worker thread and turns each page reported by the native layer into an entry of the shared
 * ListFileData. Scan stores the options and starts Scanning, which builds a ScanData in
 * SetDataBeforeScan and hands it to the native scan call. Pages and error codes come back through
 * onGetPathImage and onGetErrorCode, which raise ScanCompleted and FirstScanCompleted.
 * GetResolutionFromScanner has to run before a scan, because SetDataBeforeScan needs at least one
 * loaded resolution. Status, m_Path, ListFileData and the two property objects are static and
 * shared by every instance, and a Windows 8.1/2012 test picks between two families of native entry
 * points throughout.
 */
using RENTAVEX.Common;
using RENTAVEX.Entity;
using TELRORIX;
using TELRORIX.Common;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Security;
using System.Text;
using System.Threading;
using System.Windows.Media.Imaging;

namespace RENTAVEX.Controller.MyAction
{
    /// <summary>
    /// Page data, scan status and the working path are static and so shared by every instance.
    /// Options, the scanner and the native callback delegates belong to each instance. Every
    /// construction with a non-null scanner also replaces the two static property objects, so the
    /// newest instance decides what all instances read from them.
    /// </summary>
    public class AdjustScanner
    {
        #region Attributes

        /// <summary>
        /// Danh sách tự sinh để chứa kích thước support lấy từ máy scanner
        /// </summary>
        public List<Resolution> Resolutions = new List<Resolution>();
        /// <summary>
        /// Danh sách tự sinh để chứa màu lấy từ máy scanner
        /// </summary>
        public List<ColorSetting> ColorIds = new List<ColorSetting>();
        /// <summary>
        /// Danh sánh dùng để list ra tuỳ theo loại scanner được support là có những loại nào
        /// </summary>
        public List<SourceScan> KindOfScan = new List<SourceScan>();
        /// <summary>
        /// Đường dẫn ảnh đầu tiên khi scan tách 2 mặt
        /// </summary>
        private String PathImageTheFist = String.Empty;
        #endregion

        /// <summary>
        /// Lưu danh sách độ phân giải lấy từ scanner
        /// </summary>
        private List<int> ResolutionOfScan = new List<int>();

        /// <summary>
        /// Trạng thái scan
        /// </summary>
        private static string Status = String.Empty;
        /// <summary>
        /// Lưu trữ đường dẫn hoạt động
        /// </summary>
        public static string m_Path = String.Empty;
        /// <summary>
        /// Danh sách dữ liệu ảnh đã scan
        /// </summary>
        public static ListScanData ListFileData = new ListScanData();

        #region Handle
        /// <summary>
        /// Event Scan Done
        /// </summary>
        private ScanCompleteDelegate m_ScanCompleted;
        /// <summary>
        /// Delegate Done
        /// </summary>
        public delegate void ScanCompleteDelegate(int code);

        /// <summary>
        /// Event First Image Done
        /// </summary>
        private ScanCompleteDelegate m_FirstScanCompleted;

        /// <summary>
        /// Created empty for each non-null scanner in the constructor.
        /// </summary>
        public RENTAVEX.Entity.RangeOfScan m_RangeSupport;
        /// <summary>
        /// Static, so every instance shares these settings. SetDataBeforeScan reads their Value
        /// members for the scan, and the capability readers parse their key strings to ask the
        /// device for a property.
        /// </summary>
        public static ScannerProperty m_ScannerProperty;
        /// <summary>
        /// Also static. Its document-handling select value chooses the input source in
        /// SetDataBeforeScan. Compared with 2, it also decides when onGetPathImage and
        /// onGetErrorCode treat a page as the end of the scan.
        /// </summary>
        public static DeviceScannerProperty m_DeviceScannerProperty;

        #endregion

        #region Attributes
        /// <summary>
        /// Define when scan press cancel
        /// </summary>
        private bool m_CancelScan;
        /// <summary>
        /// Set from Scan, then cleared by SetDataBeforeScan when a feeder source is chosen. The
        /// cleared value stays on the instance and feeds the end-of-scan checks in both callbacks.
        /// </summary>
        private bool m_iSSegmentation;
        /// <summary>
        /// When set, each page is renamed to the fixed vcard file name and its entry is flagged as
        /// a vcard.
        /// </summary>
        private bool m_iSVcard;
        /// <summary>
        /// When set and pages already exist, new page numbers continue from the number in the last
        /// file name instead of from the list count.
        /// </summary>
        private bool m_iSScanAnother;
        /// <summary>
        /// Copied unchanged into ScanData.lDocumentSize.
        /// </summary>
        private int m_iDocumentSize;
        /// <summary>
        /// Counts pages of a segmented scan only far enough to hold back the first one. It is reset
        /// to 0 at the start of every ScanningDuplex run.
        /// </summary>
        private int m_IndexImage;
        /// <summary>
        /// Built by SetDataBeforeScan for each run and read by the callbacks. They therefore see
        /// the options of the latest run, including a rerun started from onGetErrorCode.
        /// </summary>
        private ScanData m_ScanData;
        private Entity.Scanner m_Scanner;
        /// <summary>
        /// Filled with the flatbed maximum sizes by GetDocumentSizeSupportRangeFromFlatbed.
        /// </summary>
        private double m_MaxDocumentSzieX;
        private double m_MaxDocumentSzieY;
        /// <summary>
        /// Read once in the constructor. ScanningDuplex and the flatbed reader use this cached
        /// value, while Stop asks VersionWindow again.
        /// </summary>
        private OS_SYSTEM m_OsName;
        /// <summary>
        /// These callback delegates are kept in fields so they stay reachable for as long as the
        /// native layer may call them. A delegate held only in a local could be collected while
        /// native code still holds its pointer.
        /// </summary>
        private NativeMethods.dlGetErrorCode_V2 cbGetErrorCode_;
        private NativeMethods.dlGetImagePath_V2 cbImagePath_;
        private NativeMethods.dlGetMessageError cbGetMessageError_;
        private NativeMethods.dlGetImagePath cbImagePath;
        private NativeMethods.dlGetErrorCode cbGetErrorCode;

        /// <summary>
        /// public khởi tạo cho WIA scanner
        /// </summary>
        private NativeMethods.dlGetMessageErrorForWin2003 cbGetMessageError;
        #endregion

        #region Events
        /// <summary>
        /// Subscribers are added with a lock-free compare-and-swap loop. If another thread changed
        /// m_ScanCompleted between the read and the swap, the loop retries with the newer list, so no
        /// subscription is lost. m_ScanCompleted receives -1 when scanning finished, 0 when the scan call failed
        /// or threw, 100 when a page arrived after cancel, and any other value as an error code.
        /// </summary>
        public event ScanCompleteDelegate ScanCompleted
        {
            add
            {
                ScanCompleteDelegate check;
                ScanCompleteDelegate handler = m_ScanCompleted;
                do
                {
                    check = handler;
                    // Delegate.Combine returns a new list. The swap only succeeds if m_ScanCompleted still
                    // holds the list it was built from.
                    ScanCompleteDelegate combine = (ScanCompleteDelegate)System.Delegate.Combine(check,value);
                    handler = System.Threading.Interlocked.CompareExchange<ScanCompleteDelegate>(ref m_ScanCompleted, combine, check);
                }
                while ((object)handler != (object)check);
            }
            // Uses the same retry loop as add, built with Delegate.Remove. Removing a handler that
            // was never added leaves the list unchanged. Removing the last one sets the field to
            // null, which every raise site checks for.
            remove
            {
                ScanCompleteDelegate check;
                ScanCompleteDelegate handler = m_ScanCompleted;
                do
                {
                    check = handler;
                    ScanCompleteDelegate remove = (ScanCompleteDelegate)System.Delegate.Remove(check, value);
                    handler = System.Threading.Interlocked.CompareExchange<ScanCompleteDelegate>(ref m_ScanCompleted, remove, check);
                }
                while ((object)handler != (object)check);
            }
        }

        ///<summary>
        /// First image, event
        ///</summary>
        public event ScanCompleteDelegate FirstScanCompleted
        {
            // Raised only from ApplyImageAfterScan, with -1, for the page stored under index 1.
            // Subscription uses the same compare-and-swap loop as ScanCompleted.
            add
            {
                ScanCompleteDelegate check;
                ScanCompleteDelegate handler = m_FirstScanCompleted;
                do
                {
                    check = handler;
                    ScanCompleteDelegate combine = (ScanCompleteDelegate)System.Delegate.Combine(check, value);
                    handler = System.Threading.Interlocked.CompareExchange<ScanCompleteDelegate>(ref m_FirstScanCompleted, combine, check);
                }
                while ((object)handler != (object)check);
            }
            remove
            {
                ScanCompleteDelegate check;
                ScanCompleteDelegate handler = m_FirstScanCompleted;
                do
                {
                    check = handler;
                    ScanCompleteDelegate remove = (ScanCompleteDelegate)System.Delegate.Remove(check, value);
                    handler = System.Threading.Interlocked.CompareExchange<ScanCompleteDelegate>(ref m_FirstScanCompleted, remove, check);
                }
                while ((object)handler != (object)check);
            }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Khởi tạo với scanner được chọn
        /// </summary>
        /// <param name="scanner"></param>
        public AdjustScanner(Entity.Scanner scanner)
        {
            // Exceptions here are only logged, so the caller still gets an instance. Fields after
            // the failing step keep their defaults.
            try
            {
                // With a null scanner no callback is registered and no field is set, so m_Scanner
                // stays null.
                if (scanner != null)
                {
                    m_OsName = VersionWindow.NameOS;
                    // The OS decides which native message-error registration is used. The same
                    // test later picks the matching scan and stop entry points.
                    if (m_OsName == OS_SYSTEM.WINDOW_8_1_WINDOW_2012_2012R2)
                    {
                        cbGetMessageError = new NativeMethods.dlGetMessageErrorForWin2003(onGetMessageError);
                        NativeMethods.GetMessageErrorForWin2003(cbGetMessageError);
                    }
                    else
                    {
                        cbGetMessageError_ = new NativeMethods.dlGetMessageError(onGetMessageError);
                        NativeMethods.GetMessageError(cbGetMessageError_);
                    }
                    // bizhubscan410 scan nhiều hơn xaỹ  ra serious catch systemexception trên win10
                    // Lỗi này là do cbGetMessageError_ bị garbage collection ở lỗi DataMissAlign mà scanner 410 bị lỗi này.
                    // Đưa cbGetMessageError_ vào in class như điều kiện thì vấn đề sẽ được resole.
                    m_IndexImage = 0;
                    // The static property objects are replaced here, discarding whatever settings
                    // another instance had put in them.
                    m_Scanner = scanner;
                    m_ScannerProperty = new ScannerProperty();
                    m_DeviceScannerProperty = new DeviceScannerProperty();
                    m_RangeSupport = new Entity.RangeOfScan();
                }
            }
            catch (Exception exception)
            {
                LogCtrl.WritelogError(exception);
            }
        }
        #endregion

        #region Methods Private
        /// <summary>
        /// Kiểm tra nếu không có folder temp script
        /// </summary>
        private void CheckFolderTemp()
        {
            // Built by plain concatenation, so the result is exactly m_Path followed by the temp
            // folder name. SetDataBeforeScan and ApplyImageAfterScan rebuild the same expression,
            // and all three must agree.
            string folderScanTemp = m_Path + Utility.GetFolderTemp(Constant.FOLDER_TEMP_SCAN);
            // CreateDirectory also creates missing parent folders. When the folder already exists
            // nothing is done.
            if (!Directory.Exists(folderScanTemp))
            {
                Directory.CreateDirectory(folderScanTemp);
            }
        }

        /// <summary>
        /// Kiem tra ket noi Scanner
        /// </summary>
        /// <returns></returns>
        [HandleProcessCorruptedStateExceptions]
        public bool IsConnectDevice()
        {
            // Returns true only when the native check reports the code named SCANERRORCODE.WIA.
            // Any other code, an empty Id or a caught exception gives false.
            bool result = false;
            // The HandleProcessCorruptedStateExceptions attribute is what lets the
            // AccessViolationException catch run on .NET Framework. Without it, such an exception
            // from native code would bypass the catch.
            try
            {
                if (!String.IsNullOrEmpty(m_Scanner.Id))
                {
                    int iRes = NativeMethods.CreateDeviceAndCheckConnect(m_Scanner.Id);
                    SCANERRORCODE terrorCode = (SCANERRORCODE)iRes;
                    if (terrorCode == SCANERRORCODE.WIA)
                        result = true;
                }
            }
            catch (AccessViolationException e)
            {
                // Đây là lỗi Program bị gián đoạn và scanner còn bận => thất bại
                result = false;
                LogCtrl.WritelogError(e);
            }
            catch (COMException e)
            {
                // Đây là lỗi kết nối thất bại => thất bại
                result = false;
                LogCtrl.WritelogError(e);
            }
            finally
            {
                // Release runs on every false outcome, including an empty Id where the device was
                // never asked.
                if (!result)
                {
                    NativeMethods.Release();
                }
            }
            return result;
        }
 
        /// <summary>
        /// Scan Document
        /// </summary>
        private void Scanning()
        {
            // Runs on the worker thread started by Scan. The temp folder is ensured first because
            // ScanData.OutPutPath points into it; then a fresh, non-repeat run starts.
            try
            {
                CheckFolderTemp();
                ScanningDuplex(false);
            }
            catch (FormatException fe)
            {
                LogCtrl.WritelogError(fe);
            }
            catch (InvalidCastException ie)
            {
                LogCtrl.WritelogError(ie);
            }
            catch (OverflowException oe)
            {
                LogCtrl.WritelogError(oe);
            }
        }


        /// <summary>
        /// Bắt đầu scan
        /// </summary>
        /// <param name="isScanningAgain"></param>
        [HandleProcessCorruptedStateExceptions]
        private void ScanningDuplex(bool isScanningAgain)
        {
            // Per-run state is reset first, so a cancel flag, a held first page or an image count
            // from an earlier run cannot carry into this one. A rerun from onGetErrorCode resets
            // them the same way.
            m_CancelScan = false;

            // errorcode only marks how far set-up got and appears in the warning log. It is never
            // returned or raised.
            string errorcode = "000";
            m_IndexImage = 0;
            PathImageTheFist = String.Empty;
            try
            {
                //Init
                if (m_OsName == OS_SYSTEM.WINDOW_8_1_WINDOW_2012_2012R2)
                {
                    string logInfo = LogMessage.WIA_MESSAGE_SCAN_DUPLEX + m_OsName;
                    LogCtrl.WritelogInfo(logInfo);
                    errorcode = "001";
                    // Callbacks are registered before SetDataBeforeScan and the scan call, so the
                    // native layer can report errors and pages from the start of the run.
                    // Registering on each run replaces the delegate stored in the field.
                    cbGetErrorCode = new NativeMethods.dlGetErrorCode(onGetErrorCode);
                    NativeMethods.GetErrorCode(cbGetErrorCode);
                    errorcode = "002";
                    cbImagePath = new NativeMethods.dlGetImagePath(onGetPathImage);
                    NativeMethods.GetImagePath(cbImagePath);
                    errorcode = "003";

                    // SetDataBeforeScan throws when no resolutions were loaded, because it reads
                    // index 0 of an empty list. The outer catch then raises m_ScanCompleted(0).
                    m_ScanData = SetDataBeforeScan();

                    errorcode = "004";
                    // Status is set to scanning before the native call. This lets onGetErrorCode
                    // accept error code 3, arriving during the scan after pages were stored, as a
                    // normal end.
                    Status = Constant.DEFAULT_SCAN_STATUS_SCANNING;
                    try
                    {
                        // A false result or an access violation from this call ends the run with
                        // Status complete and ScanCompleted(0). On success, pages arrive through
                        // onGetPathImage.
                        bool result = NativeMethods.ScanDocument(m_ScanData);

                        if (!result)
                        {
                            errorcode = "005";
                            LogCtrl.WritelogWarning(String.Format(LogMessage.DEFAULT_SCAN_SET_DATA_ERROR, errorcode));
                            // A false return ends the scan and subscribers receive 0.
                            Status = Constant.DEFAULT_SCAN_STATUS_SCAN_COMPLETE;
                            if (m_ScanCompleted != null)
                            {
                                m_ScanCompleted(0);
                            }
                            return;
                        }
                    }
                    catch (AccessViolationException e)
                    {
                        LogCtrl.WritelogError(e);
                        Status = Constant.DEFAULT_SCAN_STATUS_SCAN_COMPLETE;
                        if (m_ScanCompleted != null)
                        {
                            m_ScanCompleted(0);
                        }
                        return;
                    }
                }
                else
                {
                    errorcode = "010";
                    cbGetErrorCode_ = new NativeMethods.dlGetErrorCode_V2(onGetErrorCode);
                    NativeMethods.GetErrorCode_V2(cbGetErrorCode_);
                    cbImagePath_ = new NativeMethods.dlGetImagePath_V2(onGetPathImage);
                    NativeMethods.GetImagePath_V2(cbImagePath_);
                    errorcode = "012";
                    m_ScanData = SetDataBeforeScan();
                    // Only this branch honours isScanningAgain: segmentation is switched off and
                    // the again flag on, for the rerun started after an unpaired first page. The
                    // Windows 8.1/2012 branch ignores the argument.
                    if (isScanningAgain)
                    {
                        m_ScanData.iSSegmentation = false;
                        m_ScanData.iSSegmentationAgain = true;
                    }
                    errorcode = "013";
                    Status = Constant.DEFAULT_SCAN_STATUS_SCANNING;
                    try
                    {
                        // Failure handling matches the other branch: a false return logs stage
                        // 014, marks the scan complete and raises 0.
                        bool result = NativeMethods.ScanDocument_V2(m_ScanData);
                        if (!result)
                        {
                            errorcode = "014";
                            LogCtrl.WritelogWarning(String.Format(LogMessage.DEFAULT_SCAN_SET_DATA_ERROR, errorcode));
                            Status = Constant.DEFAULT_SCAN_STATUS_SCAN_COMPLETE;
                            if (m_ScanCompleted != null)
                            {
                                m_ScanCompleted(0);
                            }
                            return;
                        }
                    }
                    catch (AccessViolationException e)
                    {
                        LogCtrl.WritelogError(e);
                        Status = Constant.DEFAULT_SCAN_STATUS_SCAN_COMPLETE;
                        if (m_ScanCompleted != null)
                        {
                            m_ScanCompleted(0);
                        }
                        return;
                    }
                }
            }
            catch (AccessViolationException ave)
            {
                // Any access violation or other exception from set-up ends up in these two catches
                // and is reported as 0. This includes a last page name that Convert.ToInt32 cannot
                // parse.
                LogCtrl.WritelogError(ave);
                Status = Constant.DEFAULT_SCAN_STATUS_SCAN_COMPLETE;
                if (m_ScanCompleted != null)
                {
                    m_ScanCompleted(0);
                }
            }
            catch (Exception exception)
            {
                LogCtrl.WritelogError(exception);
                Status = Constant.DEFAULT_SCAN_STATUS_SCAN_COMPLETE;
                if (m_ScanCompleted != null)
                {
                    m_ScanCompleted(0);
                }
            }
        }

        /// <summary>
        /// Lấy thông tin lỗi get error
        /// </summary>
        /// <param name="szMessageError"></param>
        /// <param name="iLineCode"></param>
        private void onGetMessageError(String szMessageError, int iLineCode)
        {
            // Native messages containing the exact uppercase text ERROR are logged as errors, with
            // the line code after a separator. Other messages are logged as info with the code
            // appended directly. Null or empty messages are ignored.
            string errors = "ERROR";
            string iLineCodeStr = Convert.ToString(iLineCode);
            if (!String.IsNullOrEmpty(szMessageError))
            {
                if (szMessageError.IndexOf(errors) != -1)
                {
                    LogCtrl.WritelogError(szMessageError + LogMessage.MY_ACTION_LINE_ERROR + iLineCodeStr);
                }
                else
                {
                    LogCtrl.WritelogInfo(szMessageError + iLineCodeStr);
                }
            }
        }

        /// <summary>
        /// Thu được đường dẫn để đưa lên UI
        /// </summary>
        /// <param name="fileName">Đường dẫn lấy được</param>
        private void onGetPathImage(String fileName)
        {
            // Called by native code for each page file. The steps run in this order: handle a
            // cancel, hold back a segmented first page, rename, add the entry, then decide the end
            // of the scan.
            string errorcode = "000";
            SCANERRORCODE code = SCANERRORCODE.WIA;
            // Đã nhận lệnh dừng scan từ người dùng
            if (m_CancelScan && File.Exists(fileName))
            {
                ScanUtils.DeleteFileTemp(fileName);
                LogCtrl.WritelogInfo(LogMessage.WIA_MESSAGE_GET_PATH_IMAGE);
                if (m_ScanCompleted != null)
                {
                    m_ScanCompleted((int)SCANERRORCODE.WIA_STOP_SCANNING);
                }
                return;
            }

            if (!String.IsNullOrEmpty(fileName))
            {
                if (File.Exists(fileName))
                {
                    errorcode = "001";
                    // With segmentation, the first file of a run is kept aside and not shown.
                    // onGetErrorCode uses it to detect a pair that never got its second page.
                    if (m_ScanData.iSSegmentation)
                    {
                        if (m_IndexImage == 0)
                        {
                            PathImageTheFist = fileName;
                            m_IndexImage++;
                            return;
                        }
                        else
                        {
                            // The next page number is the list count, or with scan-another the
                            // number in the last file name. Example: 2 entries give 3.tiff, and
                            // scan-another after 5.tiff gives 6.tiff. A last name that is not a
                            // number falls back to the count.
                            int countFirst = ListFileData.ListData.Count;
                            int lastIndex;
                            if (m_ScanData.iSScanAnother && countFirst > 0
                                && int.TryParse(ListFileData.ListData[countFirst - 1].ImageFile.Replace(".tiff", ""), out lastIndex))
                            {
                                countFirst = lastIndex;
                            }
                            string newFileNameFirst = Path.Combine(m_ScanData.OutPutPath, (countFirst+1).ToString() + ".tiff");
                            // The page is rewritten at the scan's horizontal resolution and colour
                            // setting under the numbered name. Only when that succeeds is the
                            // native file deleted and replaced; otherwise the original path is
                            // used from here on.
                            if (Utility.ChangeResolutionOfImage(fileName, newFileNameFirst, m_ScanData.lXres, m_ScanData.lColor))
                            {
                                File.Delete(fileName);
                                fileName = newFileNameFirst;
                            }
                        }

                        // Once a later page is handled, the held first page is deleted, so it
                        // never reaches the list.
                        if (!String.IsNullOrEmpty(PathImageTheFist) && File.Exists(PathImageTheFist))
                        {
                            File.Delete(PathImageTheFist);
                            LogCtrl.WritelogInfo(String.Format(LogMessage.WIA_MESSAGE_GET_PATH_IMAGE_FIRST, PathImageTheFist));
                            PathImageTheFist = String.Empty;
                        }
                    }

                    if (m_iSVcard)
                    {
                        // A vcard page takes the same fixed file name in the output folder on
                        // every scan.
                        string newFileName = Path.Combine(m_ScanData.OutPutPath, Constant.VCARD_FILE);
                        File.Move(fileName, newFileName);
                        File.Delete(fileName);
                        fileName = newFileName;
                    }
                    // A code other than WIA, such as a failed preview or a full disk, is raised to
                    // subscribers as its numeric value.
                    code = ApplyImageAfterScan(fileName);
                    if (code != SCANERRORCODE.WIA)
                    {
                        errorcode = "002";
                        LogCtrl.WritelogInfo(String.Format(LogMessage.ERROR_CODE, code.ToString(), errorcode));
                        if (m_ScanCompleted != null)
                        {
                            m_ScanCompleted((int)code);
                        }
                    }
                    else
                    {
                        // When the document-handling select value equals 2 and segmentation is
                        // off, every successfully stored page marks the scan complete and raises
                        // -1, not only the last one.
                        if (m_DeviceScannerProperty.WIA_SCAN_DOCUMENT_HANDLING_SELECT.Value.Equals(2)
                            && !m_iSSegmentation)
                        {
                            errorcode = "003";
                            Status = Constant.DEFAULT_SCAN_STATUS_SCAN_COMPLETE;
                            LogCtrl.WritelogInfo(String.Format(LogMessage.ERROR_CODE, code.ToString(), errorcode));
                            if (m_ScanCompleted != null)
                            {
                                m_ScanCompleted(-1); //Event Scan done
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Thu về mã lỗi
        /// </summary>
        /// <param name="iErrorCode"></param>
        private void onGetErrorCode(int iErrorCode)
        {
            // Hết giấy khi trang đầu tiên của scan tách 2 mặt chưa được xử lý thì scan lại
            if (!String.IsNullOrEmpty(PathImageTheFist)
                && File.Exists(PathImageTheFist)
                && m_ScanData.iSSegmentation
                && iErrorCode != 120 /*SH_CANCEL*/ && iErrorCode == 121 /*NO_MORE_DOC*/)
            {
                // The feed ran out while a segmented first page still waits for its partner. The
                // waiting page is dropped and the scan restarts with ScanningDuplex(true).
                LogCtrl.WritelogInfo(LogMessage.WIA_MESSAGE_SCANNING_AGAIN);
                File.Delete(PathImageTheFist);
                PathImageTheFist = String.Empty;
                // The rerun executes synchronously inside this callback and registers fresh
                // callbacks before scanning again.
                ScanningDuplex(true);
                return;
            }

            // Code 121 with no page waiting ends the scan normally with -1.
            if (iErrorCode == 121)
            {
                if (m_ScanCompleted != null)
                {
                    m_ScanCompleted(-1); //Event Scan done
                }
                return;
            }

            if (iErrorCode == 120)
            {
                // For 120, ScanningName becomes the next page number as text; for example, 2
                // stored pages give 3. This is skipped when no page is stored yet or when the
                // single-side condition below holds. No event is raised.
                int cScanning = ListFileData.ListData.Count + 1;
                bool isScanDocumentCondition = m_DeviceScannerProperty.WIA_SCAN_DOCUMENT_HANDLING_SELECT.Value.Equals(2);
                // True only when the select value equals 2 and segmentation is off. With
                // segmentation on it is forced to false.
                isScanDocumentCondition = isScanDocumentCondition ? !(m_iSSegmentation) : isScanDocumentCondition;
                if (cScanning > 1 && !isScanDocumentCondition)
                {
                    ListFileData.ScanningName = cScanning.ToString();
                }
                return;
            }
            else if (Status.Equals(Constant.DEFAULT_SCAN_STATUS_SCANNING) && iErrorCode == 3 && ListFileData.ListData.Count > 0)
            {
                // Scan done if status error failed
                Status = Constant.DEFAULT_SCAN_STATUS_SCAN_COMPLETE;
                // Code 3 counts as a normal end only while Status is still scanning and at least
                // one page was stored. Otherwise it falls to the else branch and is forwarded as
                // an error.
                if (m_ScanCompleted != null)
                {
                    m_ScanCompleted(-1); //Event Scan done
                }
                return;
            }
            else
            {
                // Any other code is passed unchanged to subscribers. Only this path reaches the
                // log line below, because every other branch returns first.
                if (m_ScanCompleted != null)
                {
                    m_ScanCompleted(iErrorCode);
                }
            }

            LogCtrl.WritelogInfo(LogMessage.WIA_MESSAGE_SCANNING_ERROR_CODE + Utility.ConvertErrorCodeToString(iErrorCode) + "]===========");

        }

        /// <summary>
        /// Update Image to interface and add to list image in class
        /// </summary>
        /// <param name="PathFileScan"></param>
        private SCANERRORCODE ApplyImageAfterScan(String PathFileScan)
        {
            // Returns SCANERRORCODE.WIA for a stored page and also for a zero-length file, which
            // is skipped without an entry or an error.
            SCANERRORCODE code = SCANERRORCODE.WIA;
            try
            {
                // Numbering matches onGetPathImage, but Convert.ToInt32 throws on a last name that
                // is not a number; the general catch turns that into MSG_WIA_ERROR_OTHER. Example:
                // 3 entries without scan-another give index 4.
                int index = 0;
                int count = ListFileData.ListData.Count();
                if (m_ScanData.iSScanAnother && count > 0)
                {
                    index = Convert.ToInt32(ListFileData.ListData[count - 1].ImageFile.Replace(".tiff", "")) + 1;
                }
                else
                {
                    index = count + 1;
                }

                FileInfo fi = new FileInfo(PathFileScan);
                string logInfo = string.Format("PathName: {0}  - Length: {1}", PathFileScan, fi.Length);
                LogCtrl.WritelogInfo(logInfo);
                if (fi.Length > 0)
                {
                    // The entry name is only derived here, so the file on disk must already carry
                    // it. The preview below is loaded from the temp folder under this name, not
                    // from PathFileScan.
                    String imageFile = (m_iSVcard) ? Constant.VCARD_FILE : index + ".tiff";
                    long Widht = 0;
                    long Height = 0;
                    PIXELFORMAT pixel = PIXELFORMAT.OTHER;
                    int Resolution = 0;
                    Utility.GetImageInfomation(PathFileScan, ref Widht, ref Height, ref pixel, ref Resolution);

                    FileScanData fileData = new FileScanData();
                    fileData.ImageFile = imageFile; 
                    fileData.TempImageFile = imageFile;
                    fileData.TempImageSaveFile = imageFile;
                    // Monochrome and grayscale settings flag the entry as black and white; any
                    // other colour setting does not.
                    if ((int)m_ScannerProperty.WIA_COLOR_SCAN_SETTING.Value == Constant.DEFAULT_SCAN_PROPER_MONOCHROME
                        || (int)m_ScannerProperty.WIA_COLOR_SCAN_SETTING.Value == Constant.DEFAULT_SCAN_PROPER_GRAYSCALE)
                    {
                        fileData.EnhanceIsBlackAndWhite = true;
                    }
                    else
                    {
                        fileData.EnhanceIsBlackAndWhite = false;
                    }

                    fileData.IsVcard = m_iSVcard;
                    fileData.Height = (int)Height;
                    fileData.Width = (int)Widht;
                    fileData.Resolution = Resolution;

                    BitmapImage temp = new BitmapImage();
                    if (Utility.BitmapFromUri(m_Path + Utility.GetFolderTemp(Constant.FOLDER_TEMP_SCAN) +
                        imageFile, DECODEPIXEL.BROWSE_FILE, ref temp))
                    {
                        // Freeze makes the image read-only, so it can be used from the UI thread
                        // even though this runs on the scanning or native callback thread.
                        temp.Freeze();
                        fileData.Img = temp;
                        // Adding to the shared static list also changes the numbering of every
                        // later page and of the next scan-another run.
                        ListFileData.Add(fileData);
                        // Event nofitify after Tab created ContentImageView in ScanView
                        if (m_FirstScanCompleted != null && index == 1)
                        {
                            // Raised after the page is already in the list, so subscribers can
                            // read it.
                            m_FirstScanCompleted(-1);
                        }
                    }
                    else
                    {
                        LogCtrl.WritelogDebug(LogMessage.WIA_MESSAGE_VIEW_IMAGE + imageFile);
                        LogCtrl.WritelogDebug(LogMessage.WIA_MESSAGE_CALL_STOP_SCANNER + imageFile);
                        // A page that cannot be decoded stops the scanner and its temp file is
                        // removed. The returned error code makes onGetPathImage raise it.
                        Stop();
                        Utility.DeleteFile(m_Path + Utility.GetFolderTemp(Constant.FOLDER_TEMP_SCAN) + imageFile);
                        code = SCANERRORCODE.MSG_WIA_ERROR_OTHER;
                    }
                }
            }
            catch (System.IO.IOException e)
            {
                LogCtrl.WritelogError(e);
                // The HRESULT of a Win32 failure carries the Win32 code in its low 16 bits.
                // Example: 0x80070070 masked with 0xFFFF gives 112.
                long result = Marshal.GetHRForException(e) & 0xFFFF;
                // ERROR_HANDLE_DISK_FULL, ERROR_DISK_FULL
                if (result == 39 || result == 112)
                {
                    code = SCANERRORCODE.IDS_CONTENT_INSUFFICIENT;
                }
                else
                {
                    code = SCANERRORCODE.MSG_WIA_ERROR_OTHER;
                }
            }
            catch (Exception exception)
            {
                LogCtrl.WritelogError(exception);
                code = SCANERRORCODE.MSG_WIA_ERROR_OTHER;
            }
            return code;
        }

        /// <summary>
        /// Thiết lập dữ liệu cho scanner trước khi scan
        /// </summary>
        /// <returns></returns>
        private ScanData SetDataBeforeScan()
        {
            // Sorting in place leaves ResolutionOfScan ascending for later calls. Index 0 is then
            // the smallest supported value; for example, 300,150,600 gives 150.
            ResolutionOfScan.Sort();
            int minResolution = ResolutionOfScan[0];
            ScanData data = new ScanData();
            // The device select value is translated into 0, 1 or 2 for flatbed, one-page feeder
            // and two-page feeder; any other value passes through unchanged. Both feeder choices
            // switch segmentation off on the instance field, not only in this ScanData.
            int inputSource = Convert.ToInt32(m_DeviceScannerProperty.WIA_SCAN_DOCUMENT_HANDLING_SELECT.Value);
            if (inputSource == SCAN_PROPERTY.KIND.FLATBED.VALUE)
            {
                inputSource = 0;
            }
            if (inputSource == SCAN_PROPERTY.KIND.FEEDER_ONE_PAGE.VALUE)
            {
                inputSource = 1;
                m_iSSegmentation = false;
            }
            if (inputSource == SCAN_PROPERTY.KIND.FEEDER_TWO_PAGE.VALUE)
            {
                inputSource = 2;
                m_iSSegmentation = false;
            }
            data.iModeInputSource = inputSource;
            // Position starts at 0,0, and orientation and page size are fixed. Extent and page
            // width or height both take the pixel sizes from the scanner property object.
            data.lXpos = 0;
            data.lYpos = 0;
            data.lOrientation = 1;
            data.lPageSize = 2;
            data.lXextent = Convert.ToInt32(m_ScannerProperty.WIA_HORIZONTAL_SCAN_SIZE_PIXELS.Value);
            data.lYextent = Convert.ToInt32(m_ScannerProperty.WIA_VERTICAL_SCAN_SIZE_PIXELS.Value);
            data.lBrightness = Convert.ToInt32(m_ScannerProperty.WIA_SCAN_BRIGHTNESS_PERCENTS.Value);
            data.lContrast = Convert.ToInt32(m_ScannerProperty.WIA_SCAN_CONTRAST_PERCENTS.Value);
            data.lColor = Convert.ToInt32(m_ScannerProperty.WIA_COLOR_SCAN_SETTING.Value);
            data.lXres = Convert.ToInt32(m_ScannerProperty.WIA_HORIZONTAL_SCAN_RESOLUTION_DPI.Value);
            data.lYres = Convert.ToInt32(m_ScannerProperty.WIA_VERTICAL_SCAN_RESOLUTION_DPI.Value);
            data.lPageWidth = Convert.ToInt32(m_ScannerProperty.WIA_HORIZONTAL_SCAN_SIZE_PIXELS.Value);
            data.lPageHeight = Convert.ToInt32(m_ScannerProperty.WIA_VERTICAL_SCAN_SIZE_PIXELS.Value);
            // The smallest supported resolution goes into both minimum fields, whatever resolution
            // is chosen.
            data.lXresMin = minResolution;
            data.lYresMin = minResolution;
            data.lDocumentSize = m_iDocumentSize;
            data.iSSegmentation = m_iSSegmentation;
            data.iSSegmentationAgain = false;
            data.DeviceID = m_Scanner.Id;
            data.OutPutPath = m_Path + Utility.GetFolderTemp(Constant.FOLDER_TEMP_SCAN);
            data.iSScanAnother = m_iSScanAnother;
            // First page number for the run: with scan-another, one past the number in the last
            // file name (7.tiff gives 8); otherwise 1. It is also published on
            // ListFileData.AnotherIndex.
            int count = ListFileData.ListData.Count();
            if (m_iSScanAnother && count > 0)
            {
                data.lScanAnotherIndex = Convert.ToInt32(ListFileData.ListData[count - 1].ImageFile.Replace(".tiff", "")) + 1;
            }
            else
            {
                data.lScanAnotherIndex = 1;
            }
            ListFileData.AnotherIndex = data.lScanAnotherIndex;
            LogCtrl.WritelogInfo(data.OutPutPath);
            LogCtrl.WritelogInfo(LogMessage.SCAN_MIN_RESOLUTION + minResolution.ToString());
            return data;
        }

        /// <summary>
        /// Thead Scan
        /// </summary>
        /// <returns></returns>
        [HandleProcessCorruptedStateExceptions]
        public bool Scan(bool isSegmentation, bool isVcard, bool iScanAnother, int iDocumentSize)
        {
            // Only stores the options and starts a named worker thread. True means the thread
            // started, not that the scan succeeded; the outcome arrives through the events.
            try
            {
                // These fields are read by SetDataBeforeScan on the worker thread. Calling Scan
                // again before that read changes the options of the pending run.
                m_iSSegmentation = isSegmentation;
                m_iSVcard = isVcard;
                // Scan Another
                m_iSScanAnother = iScanAnother;
                m_iDocumentSize = iDocumentSize;

                // The thread is not marked as background, so it keeps the process alive until
                // Scanning returns.
                Thread scanningThread = new Thread(() => Scanning()) { Name = "Scanning" };
                scanningThread.Start();
                return true;
            }
            catch (AccessViolationException e)
            {
                LogCtrl.WritelogError(e);
                return false;
            }
            catch (ArgumentNullException e)
            {
                LogCtrl.WritelogError(e);
                return false;
            }
            catch (ThreadStartException e)
            {
                LogCtrl.WritelogError(e);
                return false;
            }
            catch (OutOfMemoryException ex)
            {
                LogCtrl.WritelogError(ex);
                return false;
            }
        }


        /// <summary>
        /// Huỷ scan
        /// </summary>
        /// <returns></returns>
        [HandleProcessCorruptedStateExceptions]
        public bool CancelScan()
        {
            // Stop runs first. The cancel flag and stopped status are set only if Stop did not
            // throw, and the method returns Stop's own result.
            bool tmp = false;
            try
            {
                tmp = Stop();
                // From here on, pages the native layer still delivers are deleted in
                // onGetPathImage and reported as a stop.
                m_CancelScan = true;
                // The stopped status also keeps code 3 from being read as a normal end, because
                // that check needs the scanning status.
                Status = Constant.DEFAULT_SCAN_STATUS_STOPPED;
            }
            catch (Win32Exception w32ex)
            {
                LogCtrl.WritelogError(w32ex);
                return false;
            }
            catch (AccessViolationException AVex)
            {
                LogCtrl.WritelogError(AVex);
                return false;
            }
            catch (Exception exception)
            {
                LogCtrl.WritelogError(exception);
                return false;
            }
            return tmp;
        }

        /// <summary>
        /// Dừng scan
        /// </summary>
        /// <returns></returns>
        private bool Stop()
        {
            // The OS is queried again instead of reusing m_OsName. It picks the stop call from the
            // same family used to start the scan.
            OS_SYSTEM nameOS = VersionWindow.NameOS;
            if (nameOS == OS_SYSTEM.WINDOW_8_1_WINDOW_2012_2012R2)
            {
                return NativeMethods.StopScanning(true);
            }

            return NativeMethods.StopScanning_V2(true);
        }
        #endregion

        #region Method GetKindOfScan Source
        /// <summary>
        /// Lấy kích thước tài liệu hỗ trợ của flatbed và feeder
        /// </summary>
        /// <param name="flatbed"></param>
        /// <param name="feeder"></param>
        /// <returns></returns>
        public bool GetDocumentSizeSupport(ref RangeOfScan flatbed, ref RangeOfScan feeder)
        {
            // Both readers always run, because the | operator does not short-circuit. The result
            // is true if either succeeded; for example, flatbed true and feeder false give true.
            bool bFlatbedSuccessfull = false;
            bool bFeederSuccessfull = false;

            bFlatbedSuccessfull = GetDocumentSizeSupportRangeFromFlatbed(ref flatbed);
            bFeederSuccessfull = GetDocumentSizeSupportRangeFromFeeder(ref feeder);

            return (bFlatbedSuccessfull | bFeederSuccessfull);
        }

        /// <summary>
        /// Lấy thiết lập DocumentSize nếu có kết qua= true, nếu không là false sẽ áp dụng từ lần sau
        /// </summary>
        /// <param name="rangeOfScan"></param>
        /// <returns></returns>
        [HandleProcessCorruptedStateExceptions]
        public bool GetDocumentSizeSupportRangeFromFlatbed(ref RangeOfScan rangeOfScan)
        {
            try
            {
                // Each property is read as text into a new buffer with a capacity of 128
                // characters.
                System.Text.StringBuilder strProper = new System.Text.StringBuilder(128);
                // The property key is a numeric string parsed with int.Parse. A non-numeric key
                // throws FormatException, which the catch below turns into false.
                bool tmp = NativeMethods.GetProperty(int.Parse(m_ScannerProperty.WIA_HORIZONTAL_MAX_BED_SIZE), strProper);
                string logInfo = LogMessage.WIA_MESSAGE_SCAN_HORIZONTAL_MAX_BED_SIZE + strProper.ToString();
                LogCtrl.WritelogInfo(logInfo);
                // If this first read fails, nothing is changed and the result flag the caller
                // passed in is returned as it was.
                if (tmp)
                {
                    if (strProper.Length > 0)
                    {
                        rangeOfScan.maxHorizontal = Convert.ToDouble(strProper.ToString());
                        m_MaxDocumentSzieX = Convert.ToDouble(strProper.ToString());
                        rangeOfScan.result = true;
                    }
                    else
                    {
                        // Each later read overwrites result, so the returned flag reflects only
                        // the last read. For example, an empty maximum width followed by readable
                        // later values still ends true.
                        rangeOfScan.result = false;
                    }

                    strProper = new System.Text.StringBuilder(128);
                    // The return value of this read is ignored; only the buffer length decides.
                    NativeMethods.GetProperty(int.Parse(m_ScannerProperty.WIA_VERTICAL_MAX_BED_SIZE), strProper);
                    logInfo = LogMessage.WIA_MESSAGE_SCAN_VERTICAL_MAX_BED_SIZE + strProper.ToString();
                    LogCtrl.WritelogInfo(logInfo);

                    if (strProper.Length > 0)
                    {
                        rangeOfScan.maxVertical = Convert.ToDouble(strProper.ToString());
                        m_MaxDocumentSzieY = Convert.ToDouble(strProper.ToString());
                        rangeOfScan.result = true;
                    }
                    else
                    {
                        rangeOfScan.result = false;
                    }

                    // Outside Windows 8.1/2012 the minimum sizes are read as well. On that OS they
                    // are set to 0 without asking the device.
                    if (m_OsName != OS_SYSTEM.WINDOW_8_1_WINDOW_2012_2012R2)
                    {
                        strProper = new System.Text.StringBuilder(128);
                        NativeMethods.GetProperty(int.Parse(m_ScannerProperty.WIA_HORIZONTAL_MIN_BED_SIZE), strProper);
                        logInfo = LogMessage.WIA_MESSAGE_SCAN_HORIZONTAL_MIN_BED_SIZE + strProper.ToString();
                        LogCtrl.WritelogInfo(logInfo);
                        if (strProper.Length > 0)
                        {
                            rangeOfScan.minHorizontal = Convert.ToDouble(strProper.ToString());
                            rangeOfScan.result = true;
                        }
                        else
                        {
                            rangeOfScan.result = false;
                        }

                        strProper = new System.Text.StringBuilder(128);
                        NativeMethods.GetProperty(int.Parse(m_ScannerProperty.WIA_VERTICAL_MIN_BED_SIZE), strProper);
                        logInfo = LogMessage.WIA_MESSAGE_SCAN_VERTICAL_MIN_BED_SIZE + strProper.ToString();
                        LogCtrl.WritelogInfo(logInfo);
                        if (strProper.Length > 0)
                        {
                            rangeOfScan.minVertical = Convert.ToDouble(strProper.ToString());
                            rangeOfScan.result = true;
                        }
                        else
                        {
                            rangeOfScan.result = false;
                        }
                    }
                    else
                    {
                        rangeOfScan.minVertical = 0;
                        rangeOfScan.minHorizontal = 0;
                    }
                }
                
                return rangeOfScan.result;
            }
            catch (AccessViolationException e)
            {
                LogCtrl.WritelogError(e);
                return false;
            }
            catch (Exception exception)
            {
                LogCtrl.WritelogError(exception);
                return false;
            }
        }

        [HandleProcessCorruptedStateExceptions]
        public bool GetDocumentSizeSupportRangeFromFeeder(ref RangeOfScan rangeOfScan)
        {
            try
            {
                // Feeder sizes are read in this order: maximum width, minimum width, minimum
                // height, maximum height.
                System.Text.StringBuilder strProper = new System.Text.StringBuilder(128);
                bool tmp = NativeMethods.GetProperty(int.Parse(m_ScannerProperty.WIA_HORIZONTAL_MAX_SHEET_FEED_SIZE), strProper);
                string logInfo = LogMessage.WIA_MESSAGE_SCAN_HORIZONTAL_MAX_SHEET_FEED_SIZE + strProper.ToString();
                LogCtrl.WritelogInfo(logInfo);
                if (tmp)
                {
                    if (strProper.Length > 0)
                    {
                        // Parsed with Convert.ToInt32, so a decimal value throws and the method
                        // returns false.
                        rangeOfScan.maxHorizontal = Convert.ToInt32(strProper.ToString());
                        rangeOfScan.result = true;
                    }
                    else
                    {
                        rangeOfScan.result = false;
                    }

                    strProper = new System.Text.StringBuilder(128);
                    tmp = NativeMethods.GetProperty(int.Parse(m_ScannerProperty.WIA_HORIZONTAL_MIN_SHEET_FEED_SIZE), strProper);
                    logInfo = LogMessage.WIA_MESSAGE_SCAN_HORIZONTAL_MIN_SHEET_FEED_SIZE + strProper.ToString();
                    LogCtrl.WritelogInfo(logInfo);
                    // Each later value is taken only if every earlier one succeeded. After one
                    // failure the rest are skipped and left unchanged, and result stays false.
                    if (rangeOfScan.result && tmp != false && strProper.Length > 0)
                    {
                        rangeOfScan.minHorizontal = Convert.ToInt32(strProper.ToString());
                        rangeOfScan.result = true;
                    }
                    else
                    {
                        rangeOfScan.result = false;
                    }

                    strProper = new System.Text.StringBuilder(128);
                    tmp = NativeMethods.GetProperty(int.Parse(m_ScannerProperty.WIA_VERTICAL_MIN_SHEET_FEED_SIZE), strProper);
                    logInfo = LogMessage.WIA_MESSAGE_SCAN_VERTICAL_MIN_SHEET_FEED_SIZE + strProper.ToString();
                    LogCtrl.WritelogInfo(logInfo);
                    if (rangeOfScan.result && tmp != false && strProper.Length > 0)
                    {
                        rangeOfScan.minVertical = Convert.ToInt32(strProper.ToString());
                        rangeOfScan.result = true;
                    }
                    else
                    {
                        rangeOfScan.result = false;
                    }

                    strProper = new System.Text.StringBuilder(128);
                    tmp = NativeMethods.GetProperty(int.Parse(m_ScannerProperty.WIA_VERTICAL_MAX_SHEET_FEED_SIZE), strProper);
                    logInfo = LogMessage.WIA_MESSAGE_SCAN_VERTICAL_MAX_SHEET_FEED_SIZE + strProper.ToString();
                    LogCtrl.WritelogInfo(logInfo);
                    if (rangeOfScan.result && tmp != false && strProper.Length > 0)
                    {
                        rangeOfScan.maxVertical = Convert.ToInt32(strProper.ToString());
                        rangeOfScan.result = true;
                    }
                    else
                    {
                        rangeOfScan.result = false;
                    }
                }
                // As in the flatbed reader, a failed first read returns the caller's result flag
                // untouched.
                return rangeOfScan.result;
            }
            catch (AccessViolationException e)
            {
                LogCtrl.WritelogError(e);
                return false;
            }
            catch (Exception exception)
            {
                LogCtrl.WritelogError(exception);
                return false;
            }
        }
        #endregion

        #region Get Capability
        /// <summary>
        /// Add Value supported để hiển thị trên menu
        /// </summary>
        /// <param name="Res"></param>
        /// <param name="Id"></param>
        private void AddItemResolution(int Res, int Id)
        {
            try
            {
                // Adds one entry to the public Resolutions list, with Id stored as text and no
                // duplicate check.
                Resolution child = new Resolution();
                child.ResolutionName = Res;
                child.Id = Id.ToString();
                Resolutions.Add(child);
            }
            catch (Exception exception)
            {
                LogCtrl.WritelogError(exception);
            }
        }

        /// <summary>
        /// Lấy toàn bộ resolution hỗ trợ
        /// </summary>
        /// <returns></returns>
        [HandleProcessCorruptedStateExceptions]
        public bool GetResolutionFromScanner(ref List<Resolution> resolution)
        {
            // Every parsed value goes into ResolutionOfScan for SetDataBeforeScan, but only 200,
            // 300, 400 and 600 are offered to the caller, with Id set to the value's position in
            // the device list. Example: 150,200,300,1200 adds all four to ResolutionOfScan, and
            // 200 with Id 1 and 300 with Id 2 to resolution.
            bool result = false;
            try
            {
                System.Text.StringBuilder strResolution = new System.Text.StringBuilder(128);
                result = NativeMethods.GetProperty(int.Parse(m_ScannerProperty.WIA_IPS_XRES), strResolution);
                string logInfo = LogMessage.WIA_MESSAGE_XRES + strResolution.ToString();
                LogCtrl.WritelogInfo(logInfo);
                // A successful read with empty text returns true without adding anything.
                if (result)
                {
                    if (strResolution.Length > 0)
                    {
                        string[] Resolutions = strResolution.ToString().Split(',');
                        int cLength = Resolutions.Length;
                        for (int i = 0; i < cLength; i++)
                        {
                            string sItem = Resolutions[i];
                            if (!String.IsNullOrEmpty(sItem))
                            {
                                // A non-numeric item throws. Items before it stay in both lists,
                                // and the method returns false.
                                int intSitem = Convert.ToInt32(sItem);
                                // ResolutionOfScan is not cleared here, so calling again appends
                                // the same values once more.
                                ResolutionOfScan.Add(intSitem);
                                switch (intSitem)
                                {
                                    case 200:
                                    case 300:
                                    case 400:
                                    case 600:
                                        Resolution options = new Resolution();
                                        options.ResolutionName = intSitem;
                                        options.DisplayName = MapResolution(intSitem);
                                        options.Id = i.ToString();
                                        resolution.Add(options);
                                        break;
                                }
                            }
                        }
                        result = true;
                    } 
                }
            }
            catch (AccessViolationException e)
            {
                LogCtrl.WritelogError(e);
                return false;
            }
            catch (Exception exception)
            {
                LogCtrl.WritelogError(exception);
                result = false;
            }
            return result;
        }


        /// <summary>
        /// Lấy danh sách giá trị Brightness hoặc Contrast hỗ trợ
        /// </summary>
        /// <param name="isBrightness"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        [HandleProcessCorruptedStateExceptions]
        public bool GetBrightnessOrContrastFromScanner(bool isBrightness, ref List<double> data)
        {
            // The flag only picks which property key is read; both value lists are parsed the same
            // way.
            bool result = false;
            try
            {
                System.Text.StringBuilder strBrightness = new System.Text.StringBuilder(128);
                if (isBrightness)
                {
                    result = NativeMethods.GetProperty(int.Parse(m_ScannerProperty.WIA_SCAN_BRIGHTNESS_PERCENTS.Key), strBrightness);
                    string logInfo = LogMessage.WIA_MESSAGE_BRIGHTNESS_PERCENTS + strBrightness.ToString();
                    LogCtrl.WritelogInfo(logInfo);
                }
                else
                {
                    result = NativeMethods.GetProperty(int.Parse(m_ScannerProperty.WIA_SCAN_CONTRAST_PERCENTS.Key), strBrightness);
                    string logInfo = LogMessage.WIA_MESSAGE_CONTRAST_PERCENTS + strBrightness.ToString();
                    LogCtrl.WritelogInfo(logInfo);
                }
                if (result)
                {
                    if (strBrightness.Length > 0)
                    {
                        string[] Resolutions = strBrightness.ToString().Split(',');
                        int cLength = Resolutions.Length;
                        for (int i = 0; i < cLength; i++)
                        {
                            string sItem = Resolutions[i];
                            if (!String.IsNullOrEmpty(sItem))
                            {
                                // Each comma-separated item is parsed as an int and stored as a
                                // double; for example, 0,50,100 gives 0.0, 50.0 and 100.0. Empty
                                // items from doubled commas are skipped.
                                int intSitem = Convert.ToInt32(sItem);
                                data.Add(intSitem);
                            }
                        }
                        // As with resolutions, a successful read with empty text returns true and
                        // leaves data unchanged.
                        result = true;
                    }                    
                }
            }
            catch (AccessViolationException e)
            {
                LogCtrl.WritelogError(e);
                return false;
            }
            catch (Exception exception)
            {
                LogCtrl.WritelogError(exception);
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Map Resolution DPI For Device
        /// </summary>
        /// <param name="res"></param>
        /// <returns></returns>
        private String MapResolution(int res)
        {
            // Only the four resolutions offered to the menu have localised names; any other value
            // gives an empty string.
            String name = String.Empty;
            switch (res)
            {
                case 200:
                    name = LocalizeHelper.Content(LocalizeID.IDS_DPI200);
                    break;
                case 300:
                    name = LocalizeHelper.Content(LocalizeID.IDS_DPI300);
                    break;
                case 400:
                    name = LocalizeHelper.Content(LocalizeID.IDS_DPI400);
                    break;
                case 600:
                    name = LocalizeHelper.Content(LocalizeID.IDS_DPI600);
                    break;
            }
            return name;
        }

        /// <summary>
        /// Phat hien loai mau co trong mua scanner
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public bool GetColorSupportScanner(ref List<ColorSetting> colorSettingData)
        {
            bool result = false;
            try
            {
                System.Text.StringBuilder strIntent = new System.Text.StringBuilder(128);
                // The device answers with a comma-separated list of colour mode strings, each
                // matched exactly against three constants.
                result = NativeMethods.GetProperty(int.Parse(m_ScannerProperty.WIA_CURRENT_INTENT), strIntent);
                string logInfo = LogMessage.WIA_CURRENT_INTENT + strIntent.ToString();
                LogCtrl.WritelogInfo(logInfo);
                if (result)
                {
                    if (strIntent.Length > 0)
                    {
                        string[] tmpIntent = strIntent.ToString().Split(',');

                        foreach (string tmp in tmpIntent)
                        {
                            ColorSetting colorSetting = new ColorSetting();
                            if (Constant.DEFAULT_SCAN_PROPER_STRING_COLOR.Equals(tmp))
                            {
                                colorSetting.Value = 1;
                                colorSetting.Id = 1;
                            }
                            else if (Constant.DEFAULT_SCAN_PROPER_STRING_MONOCHROME.Equals(tmp))
                            {
                                colorSetting.Value = 4;
                                colorSetting.Id = 2;
                            }
                            else if (Constant.DEFAULT_SCAN_PROPER_STRING_GRAYSCALE.Equals(tmp))
                            {
                                colorSetting.Value = 2;
                                colorSetting.Id = 3;
                            }
                            // A token matching none of the three strings is still added, carrying
                            // ColorSetting's default Value and Id.
                            colorSettingData.Add(colorSetting);
                            // At most three entries are kept, counting any the caller's list
                            // already held before the call.
                            if (colorSettingData.Count >= 3)
                                break;
                        }
                    }
                }
            }
            catch (AccessViolationException e)
            {
                LogCtrl.WritelogError(e);
                return false;
            }
            catch (Exception exception)
            {
                LogCtrl.WritelogError(exception);
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Kiểm tra Device có hỗ trợ Segmentation Filter
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public bool CheckSegmentFilter()
        {
            bool result = false;
            try
            {
                // Only the device Id is real; every size, colour and resolution field is fixed.
                // The answer therefore depends on the device alone.
                result = NativeMethods.CheckSegFilter(new ScanData() { iModeInputSource = 0, lXpos = 0, lYpos = 0, lOrientation = 1, lPageSize = 2, lXextent = 0, lYextent = 0, lBrightness = 0, lContrast = 0, lColor = 0, lXres = 0, lYres = 0, lPageWidth = 0, lPageHeight = 0, iSSegmentation = false, DeviceID = m_Scanner.Id });
            }
            catch (AccessViolationException e)
            {
                LogCtrl.WritelogError(e);
                return false;
            }
            catch (Exception exception)
            {
                LogCtrl.WritelogError(exception);
                return false;
            }
            return result;
        }

        /// <summary>
        /// Lấy danh sách nguồn scan hỗ trợ
        /// </summary>
        /// <param name="sourceScan"></param>
        /// <returns></returns>
        [HandleProcessCorruptedStateExceptions]
        public bool GetKindOfScanSupported(ref List<SourceScan> sourceScan)
        {
            bool result = false;
            try
            {
                // Tokens are matched exactly, case and spaces included, against these three; any
                // other token is ignored.
                string[] types = { "FEED", "FLAT", "DUP" };
                string key = m_DeviceScannerProperty.WIA_SCAN_DOCUMENT_HANDLING_CAPABILITES.Key;

                System.Text.StringBuilder documentHandling = new System.Text.StringBuilder(128);
                result = NativeMethods.GetProperty(int.Parse(key), documentHandling);
                string logInfo = LogMessage.WIA_MESSAGE_SCAN_DOCUMENT_HANDLING + documentHandling.ToString();
                LogCtrl.WritelogInfo(logInfo);
                // A failed or empty read returns false and leaves sourceScan untouched.
                if (result && documentHandling.Length > 0)
                {
                    string[] documentHandlings = documentHandling.ToString().Split(',');

                    foreach (String item in documentHandlings)
                    {
                        if (types.Contains(item))
                        {
                            if (item.Equals("FLAT"))
                            {
                                // FLAT goes to the front, while FEED and DUP are appended in
                                // reading order. Example: FEED,DUP,FLAT gives flatbed, one-page
                                // feeder, two-page feeder.
                                sourceScan.Insert(0, new SourceScan
                                {
                                    Source = SCAN_PROPERTY.KIND.FLATBED.NAME,
                                    Value = SCAN_PROPERTY.KIND.FLATBED.VALUE,
                                    DisplayName = LocalizeHelper.Content(LocalizeID.IDS_DEFAULT_SCAN_SOURCE_FLAT)
                                });
                            }
                            if (item.Equals("FEED"))
                            {
                                sourceScan.Add(new SourceScan
                                {
                                    Source = SCAN_PROPERTY.KIND.FEEDER_ONE_PAGE.NAME,
                                    Value = SCAN_PROPERTY.KIND.FEEDER_ONE_PAGE.VALUE,
                                    DisplayName = LocalizeHelper.Content(LocalizeID.IDS_DEFAULT_SCAN_SOURCE_FEED_ONE)
                                });
                            }

                            if (item.Equals("DUP"))
                            {
                                // Inserting at Count is the same as appending.
                                sourceScan.Insert(sourceScan.Count(), new SourceScan
                                {
                                    Source = SCAN_PROPERTY.KIND.FEEDER_TWO_PAGE.NAME,
                                    Value = SCAN_PROPERTY.KIND.FEEDER_TWO_PAGE.VALUE,
                                    DisplayName = LocalizeHelper.Content(LocalizeID.IDS_DEFAULT_SCAN_SOURCE_FEED_TWO)
                                });
                            }
                        }
                    }
                    // Repeated tokens add repeated entries, and the list is not cleared first.
                    result = true;
                }
                else
                {
                    result = false;
                }
            }
            catch (AccessViolationException e)
            {
                LogCtrl.WritelogError(e);
                return false;
            }
            catch (FormatException fe)
            {
                LogCtrl.WritelogError(fe);
                result = false;
            }
            catch (OverflowException oe)
            {
                LogCtrl.WritelogError(oe);
                result = false;
            }
            return result;
        }
        #endregion

        public static void ClearData()
        {
            // Clears the shared page list. The next page is then numbered 1 again, with or without
            // scan-another, since both need a non-empty list to continue numbering.
            ListFileData.ListData.Clear();
        }

        public static String AdjStatusScan()
        {
            // Status is static, so this reports the last state set by any instance: scanning,
            // complete or stopped.
            return Status;
        }
    }
}
