using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using TELRORIX;
using TELRORIX.Common;
using TELRORIX.Entity;
using TELRORIX.PrinterController;

namespace RENTAVEX.View
{
    /// <summary>
    /// Details of a printer (opened from My Printer and the alerts of the main page): the overview
    /// (picture, name, address, model, status and its warning), the trays and toners, and the printer
    /// software with its update message. The community name typed here is the one used to reach
    /// network printers.
    /// </summary>
    public class PrinterPage : Page
    {
        public delegate void ShowOrHideOverLayUi(bool show);
        public static event ShowOrHideOverLayUi EventShowOrHideOverLayUi;

        public string m_currentPrinterIpAddress = string.Empty;
        public string m_currentPrinterName = string.Empty;

        public TabControl tabControl = new TabControl();
        public TabItem IDS_OVERVIEW_TAB = new TabItem();
        private readonly TabItem IDS_SUPPLIES_TAB = new TabItem();
        private readonly TabItem IDS_SOFTWARE_TAB = new TabItem();

        private readonly Image imgPrinter = new Image { Width = 160, Height = 160 };
        private readonly TextBlock tblPrinterName = new TextBlock();
        private readonly TextBlock tblPrinterInfo = new TextBlock();
        private readonly TextBlock tblStatus = new TextBlock();
        private readonly TextBlock tblWarning = new TextBlock();
        private readonly TextBox txtCommunityName = new TextBox();
        private readonly ItemsControl lstTrays = new ItemsControl { DisplayMemberPath = "TrayName" };
        private readonly ItemsControl lstToners = new ItemsControl { DisplayMemberPath = "TonerColor" };
        private readonly TextBlock tblUpdate = new TextBlock();
        private readonly List<PrinterSetting> m_ListPrinterSetting;

        public PrinterPage(PrinterView printer, List<PrinterSetting> listPrinterSetting)
        {
            m_ListPrinterSetting = listPrinterSetting ?? new List<PrinterSetting>();
            m_currentPrinterName = printer.m_name;
            m_currentPrinterIpAddress = printer.m_ipAddress;

            StackPanel overview = new StackPanel { Margin = new Thickness(10) };
            overview.Children.Add(imgPrinter);
            overview.Children.Add(tblPrinterName);
            overview.Children.Add(tblPrinterInfo);
            overview.Children.Add(tblStatus);
            overview.Children.Add(tblWarning);
            overview.Children.Add(new TextBlock { Text = LocalizeHelper.Content("IDS_COMMUNITY_NAME") });
            overview.Children.Add(txtCommunityName);
            IDS_OVERVIEW_TAB.Content = overview;
            StackPanel supplies = new StackPanel { Margin = new Thickness(10) };
            supplies.Children.Add(lstTrays);
            supplies.Children.Add(lstToners);
            IDS_SUPPLIES_TAB.Content = supplies;
            IDS_SOFTWARE_TAB.Content = tblUpdate;
            IDS_OVERVIEW_TAB.Header = LocalizeHelper.Content("IDS_OVERVIEW_TAB");
            IDS_SUPPLIES_TAB.Header = LocalizeHelper.Content("IDS_SUPPLIES_TAB");
            IDS_SOFTWARE_TAB.Header = LocalizeHelper.Content("IDS_SOFTWARE_TAB");
            tabControl.Items.Add(IDS_OVERVIEW_TAB);
            tabControl.Items.Add(IDS_SUPPLIES_TAB);
            tabControl.Items.Add(IDS_SOFTWARE_TAB);
            Content = tabControl;

            txtCommunityName.Text = AppSettings.CreateInstance().CommunityName;
            tblPrinterName.Text = printer.m_name;
            tblPrinterInfo.Text = string.Join(Environment.NewLine, new[] { printer.m_printerModel, printer.m_ipAddress, printer.m_printerPort, printer.m_printerDriver }.Where(s => !string.IsNullOrEmpty(s)));
            tblStatus.Text = printer.m_status;

            PrinterSetting setting = m_ListPrinterSetting.FirstOrDefault(p => PrinterUtil.CompareValue(p.nameOS, printer.m_name));
            if (setting != null)
            {
                LoadIconPrinter(setting);
                ShowMessageWarning(setting);
                ShowMessageUpdate(setting);
                DisplayPrinterStatus(setting);
                UpdateTrayAndTonerStatus(setting);
            }
        }

        /// <summary>Keeps the community name typed on the overview as the one used for network printers.</summary>
        public void SaveCommunityName()
        {
            try
            {
                string community = txtCommunityName.Text.Trim();
                if (!string.IsNullOrEmpty(community))
                {
                    AppSettings.CreateInstance().CommunityName = community;
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        public void DisplayPrinterStatus(PrinterSetting printer)
        {
            tblStatus.Text = printer.printerStatus;
        }

        public void LoadIconPrinter(PrinterSetting printer)
        {
            try
            {
                if (!string.IsNullOrEmpty(printer.iconPath) && System.IO.File.Exists(printer.iconPath))
                {
                    imgPrinter.Source = RENTAVEX.Common.Utility.BitmapFromUri(printer.iconPath);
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
            tblWarning.Text = warning ? string.Join(Environment.NewLine, printer.AlertDescription.Select(a => a.ToString())) : string.Empty;
            tblWarning.Visibility = warning ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>Shows the new printer software version when the printer needs the update.</summary>
        public void ShowMessageUpdate(PrinterSetting printer)
        {
            bool update = "1".Equals(printer.isNeedToUpdateFW) || bool.TrueString.Equals(printer.isNeedToUpdateFW, StringComparison.OrdinalIgnoreCase);
            tblUpdate.Text = (printer.firmwareVerisonStr ?? string.Empty)
                + (update ? Environment.NewLine + LocalizeHelper.Content("IDS_FW_UPDATE_AVAILABLE") + " " + printer.firmwareNewVesisonStr : string.Empty);
        }

        public void UpdateTrayAndTonerStatus(PrinterSetting printer)
        {
            lstTrays.ItemsSource = printer.TrayStatus;
            lstToners.ItemsSource = printer.TonerStatus;
        }

    }
}
