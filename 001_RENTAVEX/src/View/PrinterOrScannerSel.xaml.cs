/*
 * A MahApps Metro window that lets the user pick one printer or one scanner from a list and hands
 * the choice back through DialogResult and a property. The caller fills PrinterList or ScannerList
 * before the window loads; OnLoaded sorts whichever list is set by name, picks a matching
 * DataTemplate from application resources, binds the list box and records the kind in
 * IsScannerList. If both lists are set, the scanner list wins because it is handled second. OK is
 * enabled only while an item is selected and stores that item in printerDefaultSelected or
 * scanerDefaultSelected before closing with true; Cancel and the minimize button close with false.
 * Most handlers catch and log exceptions through LogCtrl instead of letting them propagate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using RENTAVEX.Common;
using RENTAVEX.Entity;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using TELRORIX.Common;
using TELRORIX.Entity;
using TELRORIX;
using DLDPHIF;
using System.ComponentModel.Design;
using Microsoft.Win32;
using MahApps.Metro.Controls;
using TELRORIX.PrinterController;
using System.Timers;
using RENTAVEX.Controller;

namespace RENTAVEX.View
{
    /// <summary>
    /// Interaction logic for PrinterOrScannerSel.xaml
    /// </summary>
    public partial class PrinterOrScannerSel : MahApps.Metro.Controls.MetroWindow, IDash7
    {
        public List<PrinterView> PrinterList { get; set; }
        public List<Scanner> ScannerList { get; set; }
        /// <summary>
        /// Set only by the OK handler when a scanner is chosen; it is left as it was when the
        /// dialog is cancelled.
        /// </summary>
        public Scanner scanerDefaultSelected { get; set; }
        public PrinterView printerDefaultSelected { get; set; }
        public Boolean IsScannerList { get; set; }
        /// <summary>
        /// UidKey becomes the title block's Uid before Initialize runs Utility.MultiLanguage over
        /// the window.
        /// </summary>
        public PrinterOrScannerSel(string UidKey)
        {
            InitializeComponent();
            this.IDS_FOLLOW_OS_DEFAULT.Visibility = Visibility.Collapsed;
            // The follow-OS-default checkbox starts collapsed, with its checked state read from
            // the stored PrinterUtil setting.
            this.IDS_FOLLOW_OS_DEFAULT.IsChecked = PrinterUtil.GetFollowOSDefault();
            this.IDS_CHANGE_DEFAULT.Visibility = Visibility.Collapsed;
            this.tblTitleName.Uid = UidKey;
            Initialize();
            // OK stays disabled until the selection handler sees a selected item.
            btnOK.IsEnabled = false;
            // The list binding waits for Loaded, so lists the caller assigns after construction
            // are still picked up.
            this.Loaded += OnLoaded;
        }
        #region Event Action in Pannel loaded Setting Icon image 
        /// <summary>
        /// Hides the overlay, makes this window SwitchPage's current metroWindow, looks up the
        /// scanner whose Id equals text (FirstOrDefault gives null when none matches) and shows the
        /// overlay again; on an exception it shows the overlay before logging.
        /// </summary>
        private void AppOnEventCLickIconSetting(string text)
        {
            try
            {
                this.HideOverlayAsync();
                SwitchPage.Current.mainPage.metroWindow = this;
                Scanner scannerSetting = ScannerList.FirstOrDefault(x => x.Id.Equals(text));
                this.ShowOverlayAsync();
            }
            catch (Exception ex)
            {
                this.ShowOverlayAsync();
                LogCtrl.WritelogError(ex);
            }
        }
        #endregion
        public bool Initialize()
        {
            RENTAVEX.Common.Utility.MultiLanguage(this);
            return true;
        }
        #region OnLoaded
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (PrinterList != null)
                {
                    // The change-default control is made visible only for printer lists; the
                    // scanner branch collapses it again.
                    this.IDS_CHANGE_DEFAULT.Visibility = Visibility.Visible;
                    SetResourceTemplateforListBox("PrinterDataTemple");
                    // Sort works in place, so the caller's own PrinterList is reordered too.
                    PrinterList.Sort((PrinterView p1, PrinterView p2) => (BRATEVEXUtility.Compare(p1.m_name, p2.m_name)));
                    lstSelectScaner.ItemsSource = PrinterList;
                    IsScannerList = false;
                }
                if (ScannerList != null)
                {
                    this.IDS_CHANGE_DEFAULT.Visibility = Visibility.Collapsed;
                    SetResourceTemplateforListBox("ScanerDataTemple");
                    ScannerList.Sort((Scanner p1, Scanner p2) => (BRATEVEXUtility.Compare(p1.Name, p2.Name)));
                    // Changes the caller's Scanner objects directly: each one gets TagId copied
                    // from Id and VisibleSettingIcon set to the string "Visible".
                    foreach (Scanner scanner in ScannerList)
                    {
                        scanner.TagId = scanner.Id;
                        scanner.VisibleSettingIcon = "Visible";
                    }
                    lstSelectScaner.ItemsSource = ScannerList;
                    IsScannerList = true;
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }
        #endregion
        #region SetDataTempleteforListBox
        private void SetResourceTemplateforListBox(String strTemplate)
        {
            try
            {
                // FindResource throws when the key is missing, so that case reaches the catch and
                // is logged, leaving the current ItemTemplate unchanged.
                DataTemplate temp = (DataTemplate)Application.Current.FindResource(strTemplate);
                if (temp != null)
                {
                    this.lstSelectScaner.ItemTemplate = temp;
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }
        #endregion
        #region SelectionChanged
        private void lstSelectScaner_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // SelectedIndex is -1 when nothing is selected, including after the selection is
                // cleared.
                if (lstSelectScaner.SelectedIndex != -1)
                {
                    btnOK.IsEnabled = true;
                }
                else
                {
                    btnOK.IsEnabled = false;
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }
        /// <summary>
        /// Depth-first search in child order: each child is tested before its own subtree is
        /// searched, and the first match found is returned. It gives null for a null root, when
        /// nothing matches, or on an exception.
        /// </summary>
        private childItem FindVisualChild<childItem>(DependencyObject obj)
        where childItem : DependencyObject
        {
            try
            {
                if (obj != null)
                {
                    for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
                    {
                        DependencyObject child = VisualTreeHelper.GetChild(obj, i);
                        if (child != null && child is childItem)
                            return (childItem)child;
                        else
                        {
                            childItem childOfChild = FindVisualChild<childItem>(child);
                            if (childOfChild != null)
                                return childOfChild;
                        }
                    }
                }
                return null;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return null;
            }
        }
        Image FindImageControlinListBox()
        {
            Image imageControl = null;
            try
            {
                // If nothing is selected or the item's container has not been generated,
                // ContainerFromIndex gives null; the lookups below then throw, the exception is
                // logged, and null is returned.
                ListBoxItem listBoxItem = (ListBoxItem)lstSelectScaner.ItemContainerGenerator.ContainerFromIndex(lstSelectScaner.SelectedIndex);
                ContentPresenter contentPresenter = FindVisualChild<ContentPresenter>(listBoxItem);

                DataTemplate myDataTemplate = contentPresenter.ContentTemplate;
                imageControl = (Image)myDataTemplate.FindName("imgSelectionChanged", contentPresenter);
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
            return imageControl;
        }

        public static Visual GetDescendantByType(Visual element, Type type)
        {
            Visual visual = null;
            try
            {

                if (element == null) return null;
                // Exact type comparison, so instances of a subclass of type do not match.
                if (element.GetType() == type) return element;
                // ApplyTemplate builds templated children first, so the walk can reach elements
                // that would otherwise not exist yet.
                if (element is FrameworkElement) (element as FrameworkElement).ApplyTemplate();

                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(element); i++)
                {
                    Visual child = VisualTreeHelper.GetChild(element, i) as Visual;
                    visual = GetDescendantByType(child, type);
                    if (visual != null)
                        break;
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return null;
            }
            return visual;
        }
        #endregion
        #region Cancel Clicked
        private void btnCancel_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                // Setting DialogResult works only on a window shown with ShowDialog; otherwise WPF
                // throws InvalidOperationException, which is caught and logged here.
                this.DialogResult = false;
                this.Close();
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }
        #endregion
        #region OK CLicked
        private void btnOK_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                // IsScannerList, set in OnLoaded, decides which type SelectedItem is cast to.
                if (IsScannerList)
                {
                    Scanner selectedScannerInfo = (Scanner)lstSelectScaner.SelectedItem;
                    // The null check covers a click with no selected item; the window then stays
                    // open.
                    if (selectedScannerInfo != null)
                    {
                        this.DialogResult = true;
                        scanerDefaultSelected = selectedScannerInfo;
                        this.Close();
                    }
                }
                else
                {
                    PrinterView selectedScannerInfo = (PrinterView)lstSelectScaner.SelectedItem;
                    if (selectedScannerInfo != null)
                    {
                        this.DialogResult = true;
                        printerDefaultSelected = selectedScannerInfo;
                        this.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }
        #endregion
        #region Mouse Wheel 
        private void ScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            try
            {
                var scrollViewer = sender as ScrollViewer;
                double dOffset;
                if (e.Delta < 0)
                {
                    // The offset moves by Delta divided by MYACTION_SCROLL_VIEWER_HEIGHT, times
                    // the viewport height. A wheel step down gives a negative Delta, such as -120,
                    // so the subtraction increases the offset and the list scrolls down.
                    dOffset = scrollViewer.VerticalOffset - (double)e.Delta / TELRORIX.Constant.MYACTION_SCROLL_VIEWER_HEIGHT * scrollViewer.ActualHeight;
                }
                else
                {
                    dOffset = scrollViewer.VerticalOffset - (double)e.Delta / TELRORIX.Constant.MYACTION_SCROLL_VIEWER_HEIGHT * scrollViewer.ActualHeight;
                }
                // e.Handled is not set, so the wheel event still continues on to other handlers
                // after this scroll.
                scrollViewer.ScrollToVerticalOffset(dOffset);
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }
        #endregion
        #region MinimizeButton_Click
        private void MinimizeButton_Click(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                // Clicking the minimize button closes the dialog with false, the same as Cancel.
                this.DialogResult = false;
                this.Close();
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }
        #endregion
        #region FOLLOW_OS_DEFAULT_CLICK
        private void IDS_FOLLOW_OS_DEFAULT_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // IsChecked is a nullable bool; comparing it with true treats an indeterminate
                // state as unchecked, so "0" is stored.
                if (IDS_FOLLOW_OS_DEFAULT.IsChecked == true)
                {
                    PrinterUtil.SetFollowOSDefault("1");
                }
                else
                {
                    PrinterUtil.SetFollowOSDefault("0");
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }
        #endregion
    }
}
