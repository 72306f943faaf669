using RENTAVEX.Common;
using RENTAVEX.Entity;
using TELRORIX.Common;
using TELRORIX.Entity;
using TELRORIX.PrinterController;
using MahApps.Metro.Controls;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Threading;
using TELRORIX;
using System.CodeDom.Compiler;
using System.Windows.Documents;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Media.Media3D;
using System.Windows.Shapes;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.Security.AccessControl;
using System.Security.Principal;
using IF;
using DLDPHIF;

namespace RENTAVEX.View
{
    /// <summary>
    /// MyPrinter.xaml 
    /// </summary>
    public partial class MyPrinter : Page, IDash7
    {
        #region Fields

        /// <summary>
        /// Raised with true on the calling thread when a load begins, and with false when it ends,
        /// which can happen on the worker thread; handlers that touch UI have to marshal
        /// themselves.
        /// </summary>
        public static event EventLoadPrinter BeginLoadPrinter;
        /// <summary>
        /// Raised with m_IsPrinter once the default printer has been handled, or from the
        /// no-printer branch of RefreshMyPrinter.
        /// </summary>
        public static event EventLoadPrinter LoadPrinterComplete;
        /// <summary>
        /// Every call in this file passes false; it marks the end of default-printer work: no
        /// printers, no other printers, or the others have been listed.
        /// </summary>
        public static event EventLoadPrinter LoadDefaultPrinterComplete;
        /// <summary>
        /// Raised with true before the change-printer dialog opens and with false after it closes
        /// or when an error occurs, so a host can show or hide its overlay.
        /// </summary>
        public static event ShowOrHideOverLayUI EventShowOrHideOverLayUI;
        /// <summary>
        /// View models of the printers shown so far, including the default; DisplayDefaultPrinter
        /// replaces the entry with the default's name or appends it when there is none.
        /// </summary>
        public List<PrinterView> m_itemsPrinter = new List<PrinterView>();
        /// <summary>
        /// Holds the same views as m_itemsPrinter minus the default; it is passed to the change
        /// dialog and decides whether the change link is visible.
        /// </summary>
        private List<PrinterView> m_itemsPrinterTemp = new List<PrinterView>();
        /// <summary>
        /// Filled by reference in RefreshMyPrinter by LoadPrinterName, then replaced by the list
        /// ordered by device unique ID and sorted by OS name.
        /// </summary>
        public List<PrinterSetting> m_printerList = new List<PrinterSetting>();
        /// <summary>
        /// The getter reads the field each time, so callers always get the current list instance,
        /// not a copy, including after a refresh replaces it.
        /// </summary>
        public List<PrinterSetting> m_Printers
        {
            get {
                return m_printerList;
            }
        } 

        /// <summary>
        /// Holds the boolean returned by LoadPrinterName; DisplayPanelDefault uses it to choose the
        /// printer panel or the no-printer panel, and also rewrites it.
        /// </summary>
        public bool m_IsPrinter;
        /// <summary>
        /// Copy of m_printerList with the default removed; LoadMutilPrinter walks it twice.
        /// </summary>
        private List<PrinterSetting> m_lstMultiPrinters = new List<PrinterSetting>();
        /// <summary>
        /// The entry of m_printerList whose OS name matches the default reported by the controller;
        /// if no name matches, it keeps its earlier value, and it is reset to an empty setting when
        /// no printers are found.
        /// </summary>
        public PrinterSetting m_defaultPrinter = new PrinterSetting();
        /// <summary>
        /// Current item while LoadMutilPrinter runs; the status threads read it through a closure
        /// and GetSettingMyprinter updates it by reference.
        /// </summary>
        private PrinterSetting m_mutilPrinter = new PrinterSetting();
        private MyPrinterCtrl m_myPrinterCtrl = new MyPrinterCtrl();
        
        /// <summary>
        /// Set true by RefreshMainView and false when RefreshMyPrinter ends or fails; while true,
        /// UpdateStatusDefaultPrinter leaves the default panel alone.
        /// </summary>
        public bool m_isRefresh;
        /// <summary>
        /// Set to false, together with clearing m_lstAlertErrorText, when the user picks a new
        /// default.
        /// </summary>
        public bool m_isClosedAlert;
        /// <summary>
        /// Printers are ordered by OS name through BRATEVEXUtility.Compare. The same comparison is used
        /// both for the full list and for the list without the default.
        /// </summary>
        private Comparison<PrinterSetting> comparison = delegate(PrinterSetting printer1, PrinterSetting printer2)
        {
            return BRATEVEXUtility.Compare(printer1.nameOS, printer2.nameOS);
        };
        public List<string> m_lstAlertErrorText = new List<string>();
        #endregion Fields

        #region Constructor

        /// <summary>
        /// Loading starts only when Initialize returns true. The shared m_FilePrinter is cleared
        /// before it is bound to the list so the list starts empty, and any exception is logged,
        /// leaving the page constructed but not loaded.
        /// </summary>
        public MyPrinter()
        {
            try
            {
                InitializeComponent();
                if (Initialize())
                {
                    m_IsPrinter = false;
                    Utility.m_FilePrinter.Clear();
                    Lst_Printer.DataContext = Utility.m_FilePrinter;
                    BRATEVEXUtility.CallLORRENIX();
                    LoadMyPrinter();                    
                }
                
            }
            catch (Exception ex) 
            {
                LogCtrl.WritelogError(ex);
            }
        }
        #endregion Constructor

        #region Method
        /// <summary>
        /// LoadMyPrinter
        /// </summary>
        public void LoadMyPrinter()
        {
            // Runs on the caller's thread and returns as soon as the worker thread is started, so
            // printers are not yet listed when it returns.
            try
            {
                // Listeners get true before the lists are cleared.
                if (BeginLoadPrinter != null)
                {
                    BeginLoadPrinter(true);
                }
                // Every list is emptied so a reload starts from nothing; m_defaultPrinter is not
                // reset here and keeps the previous default until RefreshMyPrinter replaces it.
                m_printerList.Clear();
                m_itemsPrinter.Clear();
                m_itemsPrinterTemp.Clear();
                m_lstMultiPrinters.Clear();

                Utility.m_FilePrinter.Clear();
                // Hides both panels and the change link until the load decides which panel to
                // show.
                stkNotPrinter.Visibility = Visibility.Collapsed;
                stkPrinter.Visibility = Visibility.Hidden;
                IDS_PRTCHANGE.Visibility = Visibility.Collapsed;

                // A false result only writes a debug log entry; loading goes on.
                if (!PrinterUtil.GetListPrinterUSB())
                {
                    LogCtrl.WritelogDebug(LogMessage.LOAD_MY_PRINTER_LIST_USB_EMPTY);
                }

                // The thread is not marked as background, so it keeps running even if the page is
                // closed; LoadDefaultPrinter and LoadMutilPrinter check Utility.isClosing to stop
                // early.
                ThreadStart delegateThread = new ThreadStart(RefreshMyPrinter);
                Thread Mythread = new Thread(delegateThread);
                Mythread.Name = "RefreshMyPrinter";
                Mythread.Start();
            }
            catch (Exception ex)
            {
                // If the thread could not be started, listeners still get the end-of-load signals
                // so any busy state is cleared.
                if (BeginLoadPrinter != null)
                {
                    BeginLoadPrinter(false);
                }

                if (LoadDefaultPrinterComplete != null)
                {
                    LoadDefaultPrinterComplete(false);
                }

                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// RefreshMyPrinter
        /// </summary>
        private void RefreshMyPrinter()
        {
            try
            {
                LogCtrl.WritelogInfo("RefreshMyPrinter Start");
                // Clears the closing flag that the later load steps check before doing their work.
                Utility.isClosing = false;
                // LoadPrinterName fills m_printerList by reference, and its boolean result becomes
                // m_IsPrinter.
                m_IsPrinter = m_myPrinterCtrl.LoadPrinterName(ref m_printerList, true);

                if (m_printerList.Count > 0)
                {
                    //Save List IP Address
                    string sourcePath = BRATEVEXUtility.CreatePathIPAddressFolder();
                    if (BRATEVEXUtility.CreateIPAddressFolder(sourcePath))
                    {
                        foreach (PrinterSetting printer in m_printerList)
                        {
                            // Each file is named after the printer's OS name, e.g. a printer named
                            // "Office" gets "Office.txt" in the folder from
                            // CreatePathIPAddressFolder, holding only its port address.
                            string fileName = printer.nameOS + ".txt";
                            string destFile = System.IO.Path.Combine(sourcePath, fileName);
                            string ipAddress = string.Empty;

                            // getPortAddress fills ipAddress by reference; if it leaves the string
                            // unchanged, an empty file is written. A failed write is logged and
                            // the loop moves to the next printer.
                            PrinterUtil.getPortAddress(ref ipAddress, printer);

                            // Write the port address, overwriting the file if it already exists.
                            try
                            {
                                File.WriteAllText(destFile, ipAddress);
                            }
                            catch (Exception ex)
                            {
                                LogCtrl.WritelogError(ex);
                            }
                        }
                    }

                    // The OS-name sort runs last and sets the final order that both the default
                    // search and the copy for non-default printers see.
                    m_printerList = PrinterUtil.SortPrinterListWithDeviceUniqueID(m_printerList);
                    m_printerList.Sort(comparison);
                    string defaultPrin = string.Empty;

                    // get printer name default
                    m_myPrinterCtrl.GetDefaultPrinterOnListCtrl(m_printerList, ref defaultPrin);

                    // Picks the first entry whose OS name matches through CompareValue.
                    foreach (var itemPrinters in m_printerList)
                    {
                        if (PrinterUtil.CompareValue(itemPrinters.nameOS, defaultPrin))
                        {
                            m_defaultPrinter = itemPrinters;
                            break;
                        }
                    }
                    
                    // Set ToolTip IDS_PRTGROUP, notify delegate printer group in default item
                    this.Dispatcher.BeginInvoke(new ThreadStart(delegate
                    {
                        string lstPrinterDelegate = string.Empty;                        
                        // The tooltip is set only when the default groups more than one OS name;
                        // names "A" and "B" build "A\nB\n", and Substring drops the final newline
                        // to show "A\nB". With one name or none the tooltip is cleared.
                        if (m_defaultPrinter.lstNameOSIgnore != null && m_defaultPrinter.lstNameOSIgnore.Count > 1)
                        {
                            foreach (var name in m_defaultPrinter.lstNameOSIgnore)
                            {
                                lstPrinterDelegate = lstPrinterDelegate + name.ToString() + "\n";
                            }
                            BD_DefaultItem.ToolTip = lstPrinterDelegate.Substring(0, lstPrinterDelegate.Length - 1);
                        }
                        else 
                        {
                            BD_DefaultItem.ToolTip = null;
                        }                        
                        // The group list is stored in defPrinter.Tag even when it is null or holds
                        // one name.
                        defPrinter.Tag = m_defaultPrinter.lstNameOSIgnore;
                    }));

                    // A new list, so removing the default does not change m_printerList.
                    m_lstMultiPrinters = new List<PrinterSetting>(m_printerList);
                    // remove default printer
                    if (m_lstMultiPrinters.Count > 0)
                    {
                        // When m_defaultPrinter is one of the list's own instances, that entry is
                        // removed; otherwise the copy stays whole.
                        m_lstMultiPrinters.Remove(m_defaultPrinter);
                    }
                    m_lstMultiPrinters.Sort(comparison);

                    // get default printer
                    LoadDefaultPrinter();

                    // get mutil printer
                    if (m_lstMultiPrinters.Count > 0)
                    {
                        // Only non-default printers go through LoadMutilPrinter; when there are
                        // none, LoadDefaultPrinter raises the end-of-load events itself.
                        LoadMutilPrinter();
                    }
                }
                else
                {
                    // No printers: an empty default is saved, the shared default name and port are
                    // cleared, the no-printer panel is shown and all three events are raised so
                    // listeners are not left waiting.
                    m_defaultPrinter = new PrinterSetting();
                    PrinterUtil.SavePrinterDefault(m_defaultPrinter);
                    PrinterUtil.m_defaultPrinterPort = string.Empty;
                    PrinterUtil.m_defaultPrinterName = string.Empty;
                    this.Dispatcher.BeginInvoke(new ThreadStart(delegate
                    {
                        stkNotPrinter.Visibility = Visibility.Visible;
                    }));
                    if (BeginLoadPrinter != null)
                    {
                        BeginLoadPrinter(false);
                    }

                    if (LoadDefaultPrinterComplete != null)
                    {
                        LoadDefaultPrinterComplete(false);
                    }

                    if (LoadPrinterComplete != null)
                    {
                        LoadPrinterComplete(m_IsPrinter);
                    }
                }
                // Cleared on both success and failure so UpdateStatusDefaultPrinter updates the
                // panel again.
                m_isRefresh = false;
                LogCtrl.WritelogInfo("RefreshMyPrinter End");
            }
            catch (Exception ex)
            {
                m_isRefresh = false;
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// Load Default Printer
        /// </summary>
        private void LoadDefaultPrinter()
        {
            try
            {
                // Returns without raising any event while the page is closing.
                if (Utility.isClosing)
                {
                    return;
                }
                // Firmware and vendor DLL data are filled in for every printer before listeners
                // hear that loading is complete.
                LoadAllDLLToGetPrinter();

                // LoadPrinterComplete fires here, before the default printer's status has been
                // read.
                if (LoadPrinterComplete != null)
                {
                    LoadPrinterComplete(m_IsPrinter);
                }

                // Show printer page when NeedShowAlertInPrinterDialog == 1
                if (!String.IsNullOrEmpty(UserSettings.Instance.NeedShowAlertInPrinterDialog) && UserSettings.Instance.NeedShowAlertInPrinterDialog.Equals(Constant.SETTING_VALUE_1))
                {
                    PrinterView itemDefault = new PrinterView();
                    PrinterUtil.CreatePrinterView(ref itemDefault, m_defaultPrinter);
                    this.Dispatcher.BeginInvoke(new Action(delegate
                    {
                        SwitchPage.Current.SwitchPrinterPage(itemDefault, m_printerList);
                    }));
                }

                // The default's status is read here only when there are no other printers;
                // otherwise LoadMutilPrinter reads it after listing the others.
                if (m_lstMultiPrinters.Count == 0)
                {
                    GetSettingMyprinter(ref m_defaultPrinter);
                }

                // Saves the default and makes it the only entry of PrinterUtil.m_printerListUtil;
                // LoadMutilPrinter, which runs next, appends the other printers after it.
                PrinterUtil.SavePrinterDefault(m_defaultPrinter);
                PrinterUtil.m_printerListUtil.Clear();
                PrinterUtil.m_printerListUtil.Add(m_defaultPrinter);
                // With other printers present, LoadMutilPrinter queues this display again once the
                // default's status is known.
                this.Dispatcher.BeginInvoke(new ThreadStart(DisplayDefaultPrinter));
                
                // With no other printers this is the end of the load, so the end signals are
                // raised here.
                if (m_lstMultiPrinters.Count == 0)
                {
                    if (BeginLoadPrinter != null)
                    {
                        BeginLoadPrinter(false);
                    }

                    if (LoadDefaultPrinterComplete != null)
                    {
                        LoadDefaultPrinterComplete(false);
                    }
                    
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// LoadAllDLLToGetPrinter
        /// </summary>
        private void LoadAllDLLToGetPrinter()
        {
            try
            {
                // Releases the DLLs loaded before, then runs HandleDlls on its own thread and
                // joins it, so the INI lookups below start only after it has finished.
                LoadDynamicDLL.ReleaseDlls();
                Thread thread = new Thread(new ThreadStart(() =>
                {
                    LoadDynamicDLL.HandleDlls();
                }));
                thread.Start();
                thread.Join();

                foreach (var printer in m_printerList)
                {
                    // Data is looked up by model name; the firmware list and vendor DLL are
                    // overwritten only when the INI entry exists and holds a value, otherwise the
                    // printer keeps its current values.
                    PrinterInforINI printerInfor = PrinterUtil.GetInforPrinterFromINI(printer.PrinterModelName);
                    if (printerInfor != null)
                    {
                        if (printerInfor.firmwareVersionNameList != null)
                        {
                            printer.firmwareVersionNameList = printerInfor.firmwareVersionNameList;
                        }
                        if (!String.IsNullOrEmpty(printerInfor.vendorDLL))
                        {
                            printer.vendorDLL = printerInfor.vendorDLL;
                        }
                    }
                }
                // BRATEVEXUtility.ListPrinter is cleared once every printer has been updated.
                BRATEVEXUtility.ListPrinter.Clear();
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }
        /// <summary>
        /// LoadMutilPrinter
        /// </summary>
        private void LoadMutilPrinter()
        {
            try
            {
                // First pass: builds a row for each non-default printer from its setting as loaded
                // and adds it to the bound m_FilePrinter and to m_printerListUtil. A failure on
                // one printer is logged and the rest go on; closing returns from the whole method,
                // so no end events are raised.
                foreach (PrinterSetting item in m_lstMultiPrinters)
                {
                    try
                    {
                        if (Utility.isClosing)
                        {
                            return;
                        }
                        m_mutilPrinter = item;

                        PrinterView itemView = new PrinterView();
                        PrinterUtil.CreatePrinterView(ref itemView, m_mutilPrinter);

                        FilePrinterData printerData = new FilePrinterData();
                        printerData.m_name = itemView.m_name;
                        printerData.m_ipAddress = itemView.m_ipAddress;
                        printerData.m_status = itemView.m_status;
                        printerData.m_iconPath = itemView.m_iconPath;
                        printerData.m_connect = itemView.m_connect;
                        printerData.m_printerModel = itemView.m_printerModel;
                        printerData.m_printerDriver = itemView.m_printerDriver;
                        printerData.m_printerPort = itemView.m_printerPort;

                        // A null warning state becomes "Collapsed", which the panel treats as no
                        // warning icon.
                        printerData.m_isWarning = itemView.m_isWarning ?? "Collapsed";

                        printerData.m_lstNameOSIgnore = itemView.m_lstNameOSIgnore;
                        printerData.m_deviceUniqueID = itemView.m_deviceUniqueID;

                        Utility.m_FilePrinter.Add(printerData);
                        PrinterUtil.m_printerListUtil.Add(m_mutilPrinter);

                    }
                    catch (Exception ex)
                    {
                        LogCtrl.WritelogError(ex);
                    }
                }
                // The default's status is read only once all rows exist; then
                // LoadDefaultPrinterComplete fires and the default is saved and shown again with
                // its fresh status.
                GetSettingMyprinter(ref m_defaultPrinter);
                if (LoadDefaultPrinterComplete != null)
                {
                    LoadDefaultPrinterComplete(false);
                }
                PrinterUtil.SavePrinterDefault(m_defaultPrinter);
                this.Dispatcher.BeginInvoke(new ThreadStart(DisplayDefaultPrinter));

                // Second pass: a thread is started and joined at once for every pair of
                // non-default printer and row, so pairs run one after another; e.g. 3 printers and
                // 3 rows start 9 threads. Only a pair whose names match reads the printer's
                // settings, updates the row and adds a view to both view lists.
                foreach (PrinterSetting item in m_lstMultiPrinters)
                {
                    m_mutilPrinter = item;
                    foreach (FilePrinterData printerData in Utility.m_FilePrinter.ListData)
                    {
                        ThreadStart delegateThread = new ThreadStart(delegate
                        {
                            if (PrinterUtil.CompareValue(m_mutilPrinter.nameOS, printerData.m_name))
                            {
                                GetSettingMyprinter(ref m_mutilPrinter);

                                printerData.m_status = m_mutilPrinter.printerStatus;
                                // The error icon is computed from the refreshed setting, and the
                                // same path goes into the row and into the view.
                                String iconError = PrinterUtil.GetIconError(m_mutilPrinter);
                                printerData.m_iconPath = m_mutilPrinter.iconPath;
                                printerData.m_isWarning = m_mutilPrinter.isWarning;
                                printerData.m_iconError = iconError;

                                PrinterView itemView = new PrinterView();
                                itemView.m_name = printerData.m_name;
                                itemView.m_ipAddress = printerData.m_ipAddress;
                                itemView.m_status = printerData.m_status;
                                itemView.m_iconPath = printerData.m_iconPath;
                                itemView.m_connect = printerData.m_connect;
                                itemView.m_printerModel = printerData.m_printerModel;
                                itemView.m_printerDriver = printerData.m_printerDriver;
                                itemView.m_printerPort = printerData.m_printerPort;
                                itemView.m_iconError = iconError;

                                // Same null-to-"Collapsed" rule as in the first pass, applied to
                                // the view.
                                itemView.m_isWarning = printerData.m_isWarning ?? "Collapsed";
                                itemView.m_lstNameOSIgnore = printerData.m_lstNameOSIgnore;
                                itemView.m_deviceUniqueID = printerData.m_deviceUniqueID;

                                m_itemsPrinter.Add(itemView);
                                m_itemsPrinterTemp.Add(itemView);

                            }
                        });
                        Thread thread = new Thread(delegateThread);
                        thread.Start();
                        thread.Join();
                    }
                }

                // End of the load. The change link is shown only when at least one non-default
                // view was added.
                if (BeginLoadPrinter != null)
                {
                    BeginLoadPrinter(false);
                }
                this.Dispatcher.BeginInvoke(new ThreadStart(delegate
                {
                    if (m_itemsPrinterTemp.Count > 0)
                    {
                        IDS_PRTCHANGE.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        IDS_PRTCHANGE.Visibility = Visibility.Hidden;
                    }
                }));
            }
            catch (Exception ex)
            {
                // On an unexpected error only the end-of-load signal is raised;
                // LoadDefaultPrinterComplete is not.
                if (BeginLoadPrinter != null)
                {
                    BeginLoadPrinter(false);
                }
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// DisplayDefaultPrinter
        /// </summary>
        private void DisplayDefaultPrinter()
        {
            // Runs on the UI thread. Builds the view of m_defaultPrinter and publishes it through
            // PrinterUtil's static default fields and the panel, then keeps at most one entry with
            // its name in m_itemsPrinter by replacing a match or appending when there is none.
            try
            {
                PrinterView defaultPrinterView = new PrinterView();

                bool exist = false;

                PrinterUtil.CreatePrinterView(ref defaultPrinterView, m_defaultPrinter);
                PrinterUtil.m_printerViewUtil = defaultPrinterView;
                PrinterUtil.m_defaultPrinterUtil = m_defaultPrinter;
                PrinterUtil.m_defaultPrinterName = m_defaultPrinter.nameOS;
                // The stored default port is the view's m_ipAddress value.
                PrinterUtil.m_defaultPrinterPort = defaultPrinterView.m_ipAddress;
                SetInforDefaultPrinter(defaultPrinterView);

                if (m_itemsPrinter.Count == 0)
                {
                    m_itemsPrinter.Add(defaultPrinterView);
                }
                else
                {
                    for (int i = 0; i < m_itemsPrinter.Count; i++)
                    {
                        if (PrinterUtil.CompareValue(m_itemsPrinter[i].m_name, defaultPrinterView.m_name))
                        {
                            m_itemsPrinter[i] = defaultPrinterView;
                            exist = true;
                            break;
                        }
                    }
                    if (!exist)
                    {
                        m_itemsPrinter.Add(defaultPrinterView);
                    }
                }

                // m_IsPrinter decides which panel ends up visible.
                DisplayPanelDefault(m_IsPrinter);
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// Get printerSetting use sdk 
        /// </summary>
        /// <param name="m_Printer"></param>
        /// <returns>false if status is fail</returns>
        private bool GetSettingMyprinter(ref PrinterSetting m_Printer)
        {
            // Settings are read into the passed object by reference; a failed SDK call or an empty
            // status sets the status to the localized offline text, and the icon is refreshed in
            // both cases. It returns false only when an exception is thrown, and no caller here
            // checks the result.
            try
            {
                if (m_myPrinterCtrl.GetPrinterSettings(ref m_Printer, false) && !String.IsNullOrEmpty(m_Printer.printerStatus))
                { }
               else
                {
                    m_Printer.printerStatus = LocalizeHelper.Content(LocalizeID.IDS_E_OFFLINE);
                }
                PrinterUtil.GetRealIconPrinter(m_Printer);
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Setup default language
        /// </summary>
        public bool Initialize()
        {
            // Its result decides whether the constructor loads printers at all.
            return Utility.MultiLanguage(this);
        }      

        /// <summary>
        /// Disply Panel Default (no Printer || Printer is avaiable)
        /// </summary>
        private void DisplayPanelDefault(bool isLstPrinter)
        {
            // Touches controls, so it must run on the UI thread. It also sets m_IsPrinter to the
            // argument: true shows the printer panel, false shows the no-printer panel.
            if (isLstPrinter)
            {
                m_IsPrinter = true;
                stkNotPrinter.Visibility = Visibility.Hidden;
                stkPrinter.Visibility = Visibility.Visible;

            }
            else
            {
                stkNotPrinter.Visibility = Visibility.Visible;
                stkPrinter.Visibility = Visibility.Hidden;
                m_IsPrinter = false;
            }
        }

        /// <summary>
        /// Refresh View 
        /// </summary>
        public void RefreshMainView()
        {
            // Clears the default panel's text, deletes the IP address folder so RefreshMyPrinter
            // writes fresh files, and reloads. Only argument, thread-state and out-of-memory
            // exceptions are caught here; any other goes to the caller.
            try
            {
                //Clear Data
                defPrinter.Text = string.Empty;
                defIpAdress.Text = string.Empty;
                defStatus.Text = string.Empty;

                // m_isRefresh stays true until the reload finishes, so UpdateStatusDefaultPrinter
                // does not update the page meanwhile.
                m_isRefresh = true;

                //Delete IP address folder
                BRATEVEXUtility.DeleteIPAddressFolder();                

                LoadMyPrinter();
            }
            catch (ArgumentException ex)
            {
                LogCtrl.WritelogError(ex);
            }
            catch (ThreadStateException ex)
            {
                LogCtrl.WritelogError(ex);
            }
            catch (OutOfMemoryException ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// Changed default printer
        /// just refresh default printer
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Printer_Change_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // The dialog is modal and gets the non-default views; the overlay event is raised
                // around ShowDialog.
                if (m_itemsPrinter.Count >= 0)
                {
                    PrinterOrScannerSel ChangeWindows =
                        new PrinterOrScannerSel("IDS_CHANPRT_TITLE");

                    // m_itemsPrinterTemp is passed by reference to
                    // Utility.ConvertFilePrinterDataToListPrinterView before it is handed to the
                    // dialog.
                    Utility.ConvertFilePrinterDataToListPrinterView(ref m_itemsPrinterTemp);

                    ChangeWindows.PrinterList = m_itemsPrinterTemp;
                    SetOverLayUI(true);
                    ChangeWindows.Owner = SwitchPage.Current.mainWindow;
                    ChangeWindows.ShowInTaskbar = false;
                    ChangeWindows.ShowDialog();
                    SetOverLayUI(false);

                    // Only on OK: the alert state is reset and AlertError.ini under the all-users
                    // app data folder is deleted. The chosen printer is found by exact OS name in
                    // m_printerList and by exact view name in m_itemsPrinter, using string Equals
                    // and not CompareValue. The lists are rebuilt around it, and it is saved and
                    // set as the OS default.
                    if (ChangeWindows.DialogResult.Equals(true))
                    {
                        this.m_isClosedAlert = false;
                        this.m_lstAlertErrorText.Clear();
                        string appData_CommonPath = BRATEVEXUtility.GetAppDataFolderName();
                        string ErrorAlertPath = System.IO.Path.Combine(BRATEVEXUtility.GetAllUserPath(appData_CommonPath), "AlertError.ini");
                        if (!String.IsNullOrEmpty(ErrorAlertPath))
                        {
                            BRATEVEXUtility.DeleteFileINI(ErrorAlertPath, true);
                        }
                        PrinterSetting printerSeclected =
                            m_printerList
                            .Where(m => m.nameOS.Equals(ChangeWindows.printerDefaultSelected.m_name))
                            .FirstOrDefault();

                        PrinterView printerView = 
                            m_itemsPrinter
                            .Where(m => m.m_name.Equals(ChangeWindows.printerDefaultSelected.m_name))
                            .FirstOrDefault();

                        BuildItemsPrinterList(printerView.m_name);

                        PrinterUtil.SavePrinterDefault(printerSeclected);                        
                        PrinterUtil.SetDefaultPrinterOnOS(printerView.m_name);
                    }
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                // The overlay is hidden here as well, so an error after the dialog opened does not
                // leave it shown.
                SetOverLayUI(false);
            }
        }

        /// <summary>
        /// SetOverLayUI
        /// </summary>
        /// <param name="value"></param>
        private void SetOverLayUI(bool value) 
        {
            if (EventShowOrHideOverLayUI != null)
            {
                EventShowOrHideOverLayUI(value);
            }
        }

        /// <summary>
        /// SortList
        /// </summary>
        /// <param name="nameDefault"></param>
        private void BuildItemsPrinterList(string nameDefault)
        {
            // Works only on the views already loaded and never asks the OS again. It sorts
            // m_itemsPrinter by name, rebuilds m_itemsPrinterTemp as that list minus the entry
            // named nameDefault, refills the bound m_FilePrinter from it and publishes the new
            // default.
            try
            {
                Comparison<PrinterView> comparison = delegate(PrinterView printer1, PrinterView printer2)
                {
                    return BRATEVEXUtility.Compare(printer1.m_name, printer2.m_name);
                };
                m_itemsPrinter.Sort(comparison);

                if (m_itemsPrinterTemp != null && m_itemsPrinterTemp.Count > 0)
                {
                    m_itemsPrinterTemp.Clear();
                }
                m_itemsPrinterTemp = new List<PrinterView>(m_itemsPrinter);
                // With no views at all it returns before touching the list or the default state.
                if (m_itemsPrinterTemp.Count == 0)
                {
                    return;
                }
                // If no name matches, defaultPrinterView stays a new empty view, and that empty
                // view is what gets published as the default below.
                PrinterView defaultPrinterView = new PrinterView();
                foreach (PrinterView printer in m_itemsPrinter)
                {
                    if (PrinterUtil.CompareValue(printer.m_name, nameDefault))
                    {
                        defaultPrinterView = printer;
                        break;
                    }
                }
                m_itemsPrinterTemp.Remove(defaultPrinterView);

                // Set ToolTip IDS_PRTGROUP, notify delegate printer group in change item
                this.Dispatcher.BeginInvoke(new ThreadStart(delegate
                {
                    // Same tooltip rule as in RefreshMyPrinter, using the view's group list.
                    string lstPrinterDelegate = String.Empty;
                    if (defaultPrinterView.m_lstNameOSIgnore != null && defaultPrinterView.m_lstNameOSIgnore.Count > 1)
                    {
                        foreach (var name in defaultPrinterView.m_lstNameOSIgnore)
                        {
                            lstPrinterDelegate = lstPrinterDelegate + name.ToString() + "\n";
                        }
                        BD_DefaultItem.ToolTip = lstPrinterDelegate.Substring(0, lstPrinterDelegate.Length - 1);
                    }
                    else
                    {
                        BD_DefaultItem.ToolTip = null;
                    }
                    defPrinter.Tag = defaultPrinterView.m_lstNameOSIgnore;
                }));

                // Rows are rebuilt from the non-default views; unlike the first pass in
                // LoadMutilPrinter, they also carry m_iconError.
                Utility.m_FilePrinter.Clear();
                foreach (PrinterView itemView in m_itemsPrinterTemp)
                {
                    FilePrinterData printerData = new FilePrinterData();
                    printerData.m_name = itemView.m_name;
                    printerData.m_ipAddress = itemView.m_ipAddress;
                    printerData.m_status = itemView.m_status;
                    printerData.m_iconPath = itemView.m_iconPath;
                    printerData.m_connect = itemView.m_connect;
                    printerData.m_printerModel = itemView.m_printerModel;
                    printerData.m_printerDriver = itemView.m_printerDriver;
                    printerData.m_printerPort = itemView.m_printerPort;
                    // add param is warning 
                    printerData.m_isWarning = itemView.m_isWarning ?? "Collapsed";
                    printerData.m_iconError = itemView.m_iconError;
                    printerData.m_lstNameOSIgnore = itemView.m_lstNameOSIgnore;
                    printerData.m_deviceUniqueID = itemView.m_deviceUniqueID;
                    
                    Utility.m_FilePrinter.Add(printerData);
                }
                // The matching setting is looked up through PrinterUtil by address and name and
                // becomes the shared default setting.
                PrinterSetting printerSeclected = 
                    PrinterUtil.GetPrinterUtilWithNameAndIP(defaultPrinterView.m_ipAddress, defaultPrinterView.m_name, false);
                PrinterUtil.m_defaultPrinterUtil = printerSeclected;
                PrinterUtil.m_printerViewUtil = defaultPrinterView;
                PrinterUtil.m_defaultPrinterName = defaultPrinterView.m_name;
                PrinterUtil.m_defaultPrinterPort = defaultPrinterView.m_ipAddress;
                SetInforDefaultPrinter(defaultPrinterView);
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// SetInforDefaultPrinter
        /// </summary>
        /// <param name="printer"></param>
        public void SetInforDefaultPrinter(PrinterView printer)
        {
            // The work is queued to the UI thread, so any thread may call this. Icon paths are
            // read as relative or absolute URIs; a null or malformed path throws inside, which is
            // logged and skips the remaining updates. An empty name, address or status leaves the
            // previous text shown, and RefreshMainView clears these fields before a reload.
            this.Dispatcher.BeginInvoke(new ThreadStart(delegate()
            {
                try
                {
                    Uri uriIcon = new Uri(printer.m_iconPath, UriKind.RelativeOrAbsolute);
                    BitmapImage sourceIcon = new BitmapImage(uriIcon);
                    iconPrinter.Source = sourceIcon;

                    if (!String.IsNullOrEmpty(printer.m_name))
                    {
                        defPrinter.Text = printer.m_name;
                    }
                    if (!String.IsNullOrEmpty(printer.m_ipAddress))
                    {
                        defIpAdress.Text = printer.m_ipAddress;
                    }
                    if (!String.IsNullOrEmpty(printer.m_status))
                    {
                        defStatus.Text = printer.m_status;
                    }

                    Uri uriErrorIcon = new Uri(printer.m_iconError, UriKind.RelativeOrAbsolute);
                    BitmapImage tmpErrorImage = new BitmapImage(uriErrorIcon);
                    wr_error_path.Source = tmpErrorImage;
                    // The warning icon is hidden only when m_isWarning compares equal to
                    // "Collapsed"; any other value shows it.
                    if (PrinterUtil.CompareValue(printer.m_isWarning, "Collapsed"))
                    {
                        wr_error.Visibility = Visibility.Collapsed;
                    }
                    else
                    {
                        wr_error.Visibility = Visibility.Visible;
                    }

                }
                catch (Exception ex)
                {
                    LogCtrl.WritelogError(ex);
                }
            }));
        }

        /// <summary>
        /// Update Status Default Printer
        /// </summary>
        /// <param name="defaultPrinter"> out</param>
        /// <returns>true if action 'update' and 'get status printer' is done</returns>
        public bool UpdateStatusDefaultPrinter(ref PrinterSetting defaultPrinter)
        {
            // Name and port come from UserSettings, falling back to the PrinterUtil fields set by
            // DisplayDefaultPrinter or BuildItemsPrinterList. The caller's object gets nameOS,
            // status and icon by reference, with the offline text as status when the query fails.
            // The panel changes only when no refresh is running. It returns true even for an
            // offline printer and false only on an exception.
            try
            {
                string printerPort = UserSettings.Instance.CurrentDefaultPrinterPort;
                if (String.IsNullOrEmpty(printerPort))
                {
                    printerPort = PrinterUtil.m_defaultPrinterPort;
                }

                string printerName = UserSettings.Instance.CurrentDefaultPrinterName;
                if (String.IsNullOrEmpty(printerName))
                {
                    printerName = PrinterUtil.m_defaultPrinterName;
                }

                defaultPrinter.nameOS = printerName;

                if (m_myPrinterCtrl.GetCurrentPrinterCtrl(ref defaultPrinter, printerPort, true) && !String.IsNullOrEmpty(defaultPrinter.printerStatus))
                { }
                else
                {
                    defaultPrinter.printerStatus = LocalizeHelper.Content(LocalizeID.IDS_E_OFFLINE);
                }
                PrinterUtil.GetRealIconPrinter(defaultPrinter);

                PrinterView printerView = new PrinterView();
                PrinterUtil.CreatePrinterView(ref printerView, defaultPrinter);
                if (!m_isRefresh)
                {
                    SetInforDefaultPrinter(printerView);
                    this.Dispatcher.BeginInvoke(new ThreadStart(delegate
                    {
                        // DisplayPanelDefault touches controls, so it is queued to the UI thread.
                        DisplayPanelDefault(m_IsPrinter);

                    }));
                }
                return true;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return false;
            }
        }

        /// <summary>
        /// Click to default printer
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ClickDefaultPrinter(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Opens the detail page with a shallow copy of the view published by
                // DisplayDefaultPrinter or BuildItemsPrinterList; an exception is logged.
                PrinterView defaultPrinterView = PrinterUtil.m_printerViewUtil;
                PrinterView tmpPrinterView = defaultPrinterView.ShallowCopy();
                SwitchPage.Current.SwitchPrinterPage(tmpPrinterView, m_printerList);
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// Do event when mousedown in list printer
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Lst_Printer_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // When nothing is selected, SelectedItem is null and reading its fields throws,
                // which is logged. Otherwise the row is copied back into a view with the same
                // field mapping used to build it, including the null-to-"Collapsed" warning rule.
                FilePrinterData Printer = (FilePrinterData)Lst_Printer.SelectedItem;

                PrinterView PrinterView = new PrinterView();
                PrinterView.m_name = Printer.m_name;
                PrinterView.m_ipAddress = Printer.m_ipAddress;
                PrinterView.m_status = Printer.m_status;
                PrinterView.m_iconPath = Printer.m_iconPath;
                PrinterView.m_connect = Printer.m_connect;
                PrinterView.m_printerModel = Printer.m_printerModel;
                PrinterView.m_printerDriver = Printer.m_printerDriver;
                PrinterView.m_printerPort = Printer.m_printerPort;
                PrinterView.m_isWarning = Printer.m_isWarning ?? "Collapsed";
                PrinterView.m_iconError = Printer.m_iconError;
                PrinterView.m_lstNameOSIgnore = Printer.m_lstNameOSIgnore;
                PrinterView.m_deviceUniqueID = Printer.m_deviceUniqueID;

                PrinterView tmp = PrinterView.ShallowCopy();
                SwitchPage.Current.SwitchPrinterPage(tmp, m_printerList);
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        #endregion Method

        #region UI_Handle
        
        /// <summary>
        /// UI Handle for process select printer
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Scrolls by a share of the viewer's height: offset minus Delta/360 times
            // ActualHeight. One standard notch (Delta 120) on a 300-pixel-high viewer moves the
            // offset up by 100 pixels, and Delta -120 moves it down by 100.
            ScrollViewer scrollviewer = sender as ScrollViewer;

            double val = -1;

            if (e.Delta < 0)
            {
                val = scrollviewer.VerticalOffset - e.Delta / 360.0 * scrollviewer.ActualHeight;
            }
            else
            {
                val = scrollviewer.VerticalOffset - e.Delta / 360.0 * scrollviewer.ActualHeight;
            }
            scrollviewer.ScrollToVerticalOffset(val);
        }
        #endregion UI_Handle

        #region Delegate

        /// <summary>
        /// The bool passed to BeginLoadPrinter marks start (true) or end (false); the other two
        /// load events pass a load result.
        /// </summary>
        public delegate void EventLoadPrinter(bool IsValue);
        public delegate void ShowOrHideOverLayUI(bool showorhide);
        #endregion Delegate 
    }
}
