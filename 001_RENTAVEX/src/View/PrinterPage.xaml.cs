using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using TELRORIX;
using TELRORIX.Common;
using TELRORIX.Entity;
using TELRORIX.PrinterController;
using TELRORIX.UpdateFactory;
using RENTAVEX.Common;

namespace RENTAVEX.View
{
    /// <summary>
    /// Details of a printer (opened from My Printer and the alerts of the main page): the overview
    /// (picture, name, address, model, status and its warning), the trays and toners, and the printer
    /// software with its update message. The community name typed here is the one used to reach
    /// network printers.
    /// </summary>
    public partial class PrinterPage : Page
    {
        public delegate void ShowOrHideOverLayUi(bool show);
        public static event ShowOrHideOverLayUi EventShowOrHideOverLayUi;

        public string m_currentPrinterIpAddress = string.Empty;
        public string m_currentPrinterName = string.Empty;

        private readonly List<PrinterSetting> m_ListPrinterSetting;
        private readonly FirmWareUpdateUtil m_Updater = new FirmWareUpdateUtil();
        private readonly BackgroundWorker m_UpdateWorker = new BackgroundWorker { WorkerReportsProgress = true, WorkerSupportsCancellation = true };
        private PrinterSetting m_Setting;

        public PrinterPage(PrinterView printer, List<PrinterSetting> listPrinterSetting)
        {
            InitializeComponent();
            Utility.MultiLanguage(this);
            m_ListPrinterSetting = listPrinterSetting ?? new List<PrinterSetting>();
            m_currentPrinterName = printer.m_name;
            m_currentPrinterIpAddress = printer.m_ipAddress;
            m_UpdateWorker.DoWork += (sender, e) => e.Result = m_Updater.RunningUpdate(m_UpdateWorker, (PrinterSetting)e.Argument, AutoUpdateFW.CreateUpdateInfor((PrinterSetting)e.Argument));
            m_UpdateWorker.ProgressChanged += (sender, e) => prbUpdate.Value = e.ProgressPercentage;
            m_UpdateWorker.RunWorkerCompleted += UpdateWorker_RunWorkerCompleted;

            tblPrinterName.Text = printer.m_name;
            tblPrinterInfo.Text = string.Join(Environment.NewLine, new[] { printer.m_printerModel, printer.m_ipAddress, printer.m_printerPort, printer.m_printerDriver }.Where(s => !string.IsNullOrEmpty(s)));
            tblStatus.Text = printer.m_status;

            m_Setting = m_ListPrinterSetting.FirstOrDefault(p => PrinterUtil.CompareValue(p.nameOS, printer.m_name));
            txtCommunityName.Text = CommunityName();
            if (m_Setting != null)
            {
                LoadIconPrinter(m_Setting);
                ShowMessageWarning(m_Setting);
                ShowMessageUpdate(m_Setting);
                DisplayPrinterStatus(m_Setting);
                UpdateTrayAndTonerStatus(m_Setting);
            }
        }

        /// <summary>Back to the main page; an update in progress goes on.</summary>
        private void btn_back(object sender, RoutedEventArgs e)
        {
            SaveCommunityName();
            SwitchPage.Current.SwitchMain();
        }

        /// <summary>
        /// Updates the printer's software in the background (FirmWareUpdateUtil.RunningUpdate: download
        /// from the update server, install, wait for the printer's result); closing the dashboard asks
        /// to wait while it runs.
        /// </summary>
        private void btnUpdate_Click(object sender, RoutedEventArgs e)
        {
            if (m_Setting == null || m_UpdateWorker.IsBusy
                || ShowMessage(MessageUtils.MessageType.OKCancel, MessageID.MSG_CONFIRM_UPDATE) != MessageUtils.MessageResult.OK)
            {
                return;
            }
            IDS_UPDATE_NOW.IsEnabled = false;
            prbUpdate.Value = 0;
            prbUpdate.Visibility = Visibility.Visible;
            BRATEVEXUtility.isRunningUpdate = true;
            m_UpdateWorker.RunWorkerAsync(m_Setting);
        }

        private void UpdateWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            BRATEVEXUtility.isRunningUpdate = false;
            BRATEVEXUtility.isWaitingGetResult = false;
            prbUpdate.Visibility = Visibility.Collapsed;
            IDS_UPDATE_NOW.IsEnabled = true;
            bool updated = e.Error == null && (bool)e.Result;
            LogCtrl.WritelogInfo("PrinterPage/Update: " + updated + " " + m_Updater.result);
            if (updated)
            {
                ShowMessageUpdate(m_Setting);
                return;
            }
            ShowMessage(MessageUtils.MessageType.OK, m_Updater.result == ERRORUPDATE.DOWNLOAD_ERROR
                ? MessageID.MSG_DOWNLOAD_UPDATE_FILE_ERROR : MessageID.MSG_UPDATE_FIRM_WARE_ERROR);
        }

        private MessageUtils.MessageResult ShowMessage(MessageUtils.MessageType type, string messageId)
        {
            if (EventShowOrHideOverLayUi != null)
            {
                EventShowOrHideOverLayUi(true);
            }
            MessageUtils.MessageResult result = MessageUtils.ShowMessage(type, string.Empty, messageId, this.ActualWidth);
            if (EventShowOrHideOverLayUi != null)
            {
                EventShowOrHideOverLayUi(false);
            }
            return result;
        }

        /// <summary>
        /// Keeps the community name typed on the overview in the printer's last-check data (LASTCHECK.COMMUNITY),
        /// from which the status and update code of 008 reach the network printer.
        /// </summary>
        public void SaveCommunityName()
        {
            try
            {
                string community = txtCommunityName.Text.Trim();
                if (m_Setting != null && !string.IsNullOrEmpty(community) && !community.Equals(CommunityName()))
                {
                    PrinterUtil.SetLastCheck(AutoUpdateFW.CreateUpdateInfor(m_Setting), LASTCHECK.COMMUNITY, community);
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>The printer's own community name, else the one of the settings.</summary>
        private string CommunityName()
        {
            LastCheckInfor lastCheck = new LastCheckInfor();
            if (m_Setting != null && PrinterUtil.GetLastCheck(AutoUpdateFW.CreateUpdateInfor(m_Setting), ref lastCheck)
                && !string.IsNullOrEmpty(lastCheck.communityName))
            {
                return lastCheck.communityName;
            }
            return AppSettings.CreateInstance().CommunityName;
        }

        public void DisplayPrinterStatus(PrinterSetting printer)
        {
            tblStatus.Text = printer.printerStatus;
        }

        public void LoadIconPrinter(PrinterSetting printer)
        {
            try
            {
                if (!string.IsNullOrEmpty(printer.iconPath))
                {
                    imgPrinter.Source = System.IO.File.Exists(printer.iconPath) ? Utility.BitmapFromUri(printer.iconPath) : new System.Windows.Media.Imaging.BitmapImage(new Uri(printer.iconPath));
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>Shows the printer's alerts while its warning badge is on.</summary>
        public void ShowMessageWarning(PrinterSetting printer)
        {
            bool warning = "Visible".Equals(printer.isWarning) && printer.AlertDescription != null;
            tblWarning.Text = warning ? string.Join(Environment.NewLine, printer.AlertDescription.Select(a => a.AlertString)) : string.Empty;
            tblWarning.Visibility = warning ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Shows the new printer software version when the last check of the update server found one
        /// that the printer does not have (FirmWareUpdateUtil.IsNeedToUpdate), with the update button.
        /// </summary>
        public void ShowMessageUpdate(PrinterSetting printer)
        {
            string newVersion = string.Empty, versionName = string.Empty;
            bool update = m_Updater.IsNeedToUpdate(AutoUpdateFW.CreateUpdateInfor(printer), ref newVersion, ref versionName);
            IDS_UPDATE_NOW.Visibility = update ? Visibility.Visible : Visibility.Collapsed;
            tblUpdate.Text = (printer.firmwareVerisonStr ?? string.Empty) + Environment.NewLine
                + (update ? versionName + ":" + newVersion : LocalizeHelper.Content(LocalizeID.IDS_FWU_NOUPDATE));
        }

        public void UpdateTrayAndTonerStatus(PrinterSetting printer)
        {
            lstTrays.ItemsSource = printer.TrayStatus;
            lstToners.ItemsSource = printer.TonerStatus;
        }

    }
}
