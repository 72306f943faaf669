/*
 * A WPF window that edits a printer extension's print ticket and reports the result back through
 * the event's request. Initialize stores the event data and builds one helper per print schema
 * feature. Each helper pairs the ticket's feature with the matching feature from the printer
 * capabilities. Property-change handlers and ValidateUserInterface keep duplex, pages-per-sheet
 * and poster printing consistent: poster printing forces one page per sheet and turns duplex off.
 * Three menu buttons switch between tab canvases with a sliding animation, tracked in the static
 * CurrentMenu and NextMenu. OK writes the copies count and completes the request; the close button
 * cancels it. Initialize must run before the window loads, because the Loaded handler reads
 * PageMediaSizeFeatureHelper.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using PrinterExtensionLibrary.Types;
using PrinterExtensionLibrary.Helpers;
using System.Printing;

namespace PrinterExtensionLibrary
{
    public partial class PrintPreference
    {
        /// <summary>
        /// Menu buttons in on-screen order; menuBtn_Click walks this order to decide which side the
        /// new tab slides in from, so the order here must match the layout.
        /// </summary>
        private List<Button> MenuList;
        /// <summary>
        /// Maps each menu button to the canvas it shows, and is used by both the click handler and
        /// the animation-completed handler.
        /// </summary>
        private Dictionary<Button, Canvas> Menu_Tab;
        /// <summary>
        /// Maps each menu button to its underline, which is drawn at full button width for the
        /// selected menu and at zero length for the others.
        /// </summary>
        private Dictionary<Button, Line> Menu_UnderLine;

        /// <summary>
        /// Static, so the selected menu is shared by every instance of this window; the Loaded
        /// handler resets it to GeneralMenu.
        /// </summary>
        private static Button CurrentMenu;
        private static Button NextMenu;

        /// <summary>
        /// Direction from which the incoming tab enters during a menu switch.
        /// </summary>
        public enum NextTabSlideInFrom
        {
            Left,
            Right
        }

        /// <summary>
        /// HRESULT codes for the extension request; in this class only S_FALSE is used, when the
        /// user cancels.
        /// </summary>
        private enum HRESULT
        {
            S_OK = 0,
            S_FALSE = 1,
            S_PT_NO_CONFLICT = 262145,
            E_INVALIDARG = -2147024809,
            E_OUTOFMEMORY = -2147024882,
            ERROR_NOT_FOUND = -2147023728
        }

        /// <summary>
        /// The ticket being edited. Every helper creator reads it, so Initialize assigns it before
        /// building any helper.
        /// </summary>
        private IPrintSchemaTicket displayedPrintTicket;
        private PrinterExtensionEventArgs printerExtensionEventArgs;

        /// <summary>
        /// Set from the event's queue in Initialize; its Name is also used to look up the port.
        /// </summary>
        public IPrinterQueue PrinterQueue { get; private set; }

        /// <summary>
        /// Any left-button press on the window starts DragMove, so the window can be dragged from
        /// anywhere that does not handle the click itself.
        /// </summary>
        public PrintPreference()
        {
            InitializeComponent();
            this.MouseLeftButtonDown += new MouseButtonEventHandler(
                PrintePreferenceWindow_MouseLeftButtonDown);
        }

        /// <summary>
        /// Order matters here: the event data and ticket are stored first, then the helpers are
        /// built from the ticket, and ValidateUserInterface runs last because it reads four of the
        /// helpers.
        /// </summary>
        public void Initialize(PrinterExtensionEventArgs eventArgs)
        {
            // Setting DataContext to the window lets XAML bindings reach the helper properties
            // declared below.
            DataContext = this;

            // Set the UI allocated parent
            printerExtensionEventArgs = eventArgs;

            // Set the printer queue
            PrinterQueue = eventArgs.Queue;

            // Set the displayed print ticket
            displayedPrintTicket = eventArgs.Ticket;

            // Setup PageMediaSizeFeatureHelper
            this.PageMediaSizeFeatureHelper = this.PrintSchemaFeatureHelperCreator("PageMediaSize");
            // Changes to the page size enable or disable the duplex toggle, through
            // PageMediaSizePropertyChanged.
            this.PageMediaSizeFeatureHelper.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(PageMediaSizePropertyChanged);

            // Setup PageOrientationFeatureHelper
            this.PageOrientationFeatureHelper = this.PrintSchemaFeatureHelperCreator("PageOrientation");

            // Setup DocumentCollateFeatureHelper
            this.DocumentCollateFeatureHelper = this.DocumentCollateFeatureHelperCreator("DocumentCollate");

            // Setup DocumentDuplexFeatureHelper
            this.DocumentDuplexFeatureHelper = this.DocumentDuplexFeatureHelperCreator("DocumentDuplex");
            // When duplex turns on, poster printing is switched off.
            this.DocumentDuplexFeatureHelper.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(DocumentDuplexPropertyChanged);

            // Setup PageOutputQualityFeatureHelper
            this.PageOutputQualityFeatureHelper = this.PrintSchemaFeatureHelperCreator("PageOutputQuality");
            
            // Setup DocumentNUpFeatureHelper
            this.DocumentNUpFeatureHelper = this.DocumentNUpFeatureHelperCreator("DocumentNUp");
            // Choosing more than one page per sheet switches poster printing off.
            this.DocumentNUpFeatureHelper.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(DocumentNUpPropertyChanged);

            // Setup PageBrPosterFeatureHelper
            this.PageBrPosterFeatureHelper = this.PageBrPosterPrivateFeatureHelperCreator(
                "PageBrPoster", @"http://schemas.brother.info/mfc/printing/2006/11/printschemakeywords");
            // When poster printing turns on, duplex is switched off and pages per sheet is forced
            // to one.
            this.PageBrPosterFeatureHelper.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(PageBrPosterPropertyChanged);
            
            // Setup PageMediaTypeFeatureHelper
            this.PageMediaTypeFeatureHelper = this.PrintSchemaFeatureHelperCreator("PageMediaType");

            // Setup DocumentInputBinFeatureHelper
            this.DocumentInputBinFeatureHelper = this.DocumentInputBinFeatureHelperCreator("DocumentInputBin");

            // Setup JobCopiesAllDocumentsParameterHelper
            this.JobCopiesAllDocumentsParameterHelper = this.PrintSchemaParameterHelperCreator("JobCopiesAllDocuments");

            #region Only for 7100/7360 initialize : Print Queue

            // Looks up the queue by the extension queue's name on the local print server, only to
            // show its port name in txtPort.
            PrintServer ps = new PrintServer();
            PrintQueue queue = new PrintQueue(ps, PrinterQueue.Name);
            txtPort.Text = queue.QueuePort.Name;

            #endregion

            this.ShowInTaskbar = false;

            // Applies the same mutual-exclusion rules to the starting ticket, since the change
            // handlers only react to later changes.
            this.ValidateUserInterface();
        }

        // Create PrintSchemaFeatureHelper objects
        private PrintSchemaFeatureHelper PrintSchemaFeatureHelperCreator(string featureName)
        {
            IPrintSchemaCapabilities printerCapabilities = this.displayedPrintTicket.GetCapabilities();
            IPrintSchemaFeature featureToEdit = this.displayedPrintTicket.GetFeatureByKeyName(featureName);
            IPrintSchemaFeature defaultFeature = printerCapabilities.GetFeatureByKeyName(featureName);

            return new PrintSchemaFeatureHelper(featureToEdit,
                printerCapabilities, defaultFeature);
        }

        private DocumentNUpFeatureHelper DocumentNUpFeatureHelperCreator(string featureName)
        {
            IPrintSchemaCapabilities printerCapabilities = this.displayedPrintTicket.GetCapabilities();
            IPrintSchemaFeature featureToEdit = this.displayedPrintTicket.GetFeatureByKeyName(featureName);
            IPrintSchemaFeature defaultFeature = printerCapabilities.GetFeatureByKeyName(featureName);

            return new DocumentNUpFeatureHelper(featureToEdit,
                printerCapabilities, defaultFeature);
        }

        private DocumentInputBinFeatureHelper DocumentInputBinFeatureHelperCreator(string featureName)
        {
            IPrintSchemaCapabilities printerCapabilities = this.displayedPrintTicket.GetCapabilities();
            IPrintSchemaFeature featureToEdit = this.displayedPrintTicket.GetFeatureByKeyName(featureName);
            IPrintSchemaFeature defaultFeature = printerCapabilities.GetFeatureByKeyName(featureName);

            return new DocumentInputBinFeatureHelper(featureToEdit,
                printerCapabilities, defaultFeature);
        }

        private DocumentCollateFeatureHelper DocumentCollateFeatureHelperCreator(string featureName)
        {
            IPrintSchemaCapabilities printerCapabilities = this.displayedPrintTicket.GetCapabilities();
            IPrintSchemaFeature featureToEdit = this.displayedPrintTicket.GetFeatureByKeyName(featureName);
            IPrintSchemaFeature defaultFeature = printerCapabilities.GetFeatureByKeyName(featureName);

            return new DocumentCollateFeatureHelper(featureToEdit,
                printerCapabilities, defaultFeature);
        }

        /// <summary>
        /// Same lookup as the other creators; the toggle helper also receives the option name
        /// "OneSided", just as the poster helper receives "Normal".
        /// </summary>
        private PrintSchemaToggleUIFeatureHelper DocumentDuplexFeatureHelperCreator(string featureName)
        {
            IPrintSchemaCapabilities printerCapabilities = this.displayedPrintTicket.GetCapabilities();
            IPrintSchemaFeature featureToEdit = this.displayedPrintTicket.GetFeatureByKeyName(featureName);
            IPrintSchemaFeature defaultFeature = printerCapabilities.GetFeatureByKeyName(featureName);

            return new PrintSchemaToggleUIFeatureHelper(featureToEdit,
                printerCapabilities, defaultFeature, "OneSided");
        }

        /// <summary>
        /// The poster feature is a private one, so it is looked up by name plus an explicit
        /// namespace URI instead of by keyword name.
        /// </summary>
        private PrintSchemaToggleUIFeatureHelper PageBrPosterPrivateFeatureHelperCreator(string featureName, string nameSpaceUri)
        {

            IPrintSchemaCapabilities printerCapabilities = this.displayedPrintTicket.GetCapabilities();
            IPrintSchemaFeature featureToEdit = this.displayedPrintTicket.GetFeature(featureName, nameSpaceUri);
            IPrintSchemaFeature defaultFeature = printerCapabilities.GetFeature(featureName, nameSpaceUri);

            return new PrintSchemaToggleUIFeatureHelper(featureToEdit,
                printerCapabilities, defaultFeature, "Normal");
        }

        /// <summary>
        /// Unlike the feature creators, the parameter helper takes the ticket itself rather than a
        /// feature and capabilities.
        /// </summary>
        private PrintSchemaParameterHelper PrintSchemaParameterHelperCreator(string featureName)
        {
            return new PrintSchemaParameterHelper(this.displayedPrintTicket, featureName);
        }

        // PrintSchemaFeatureHelper object declaration
        public PrintSchemaFeatureHelper PageMediaSizeFeatureHelper { get; set; }

        /// <summary>
        /// Its selected option's Name decides whether ChangeCollatePreview shows the portrait or
        /// the landscape image.
        /// </summary>
        public PrintSchemaFeatureHelper PageOrientationFeatureHelper { get; set; }

        public PrintSchemaFeatureHelper PageOutputQualityFeatureHelper { get; set; }

        public PrintSchemaFeatureHelper PageMediaTypeFeatureHelper { get; set; }

        public DocumentInputBinFeatureHelper DocumentInputBinFeatureHelper { get; set; }

        public PrintSchemaToggleUIFeatureHelper DocumentDuplexFeatureHelper { get; set; }

        public PrintSchemaToggleUIFeatureHelper PageBrPosterFeatureHelper { get; set; }

        public DocumentNUpFeatureHelper DocumentNUpFeatureHelper { get; set; }

        public DocumentCollateFeatureHelper DocumentCollateFeatureHelper { get; set; }

        /// <summary>
        /// The copies count; it is written back to the ticket explicitly only in btnOK_Click.
        /// </summary>
        public PrintSchemaParameterHelper JobCopiesAllDocumentsParameterHelper { get; set; }
        
        /// <summary>
        /// Media sizes that allow duplex. The member names are compared as strings with option
        /// names, so each name must exactly match the ticket's option Name.
        /// </summary>
        private enum DuplexAllowedMediaSize
        {
            NorthAmericaLetter,
            NorthAmericaLegal,
            ISOA4,
            OtherMetricFolio
        }

        /// <summary>
        /// Compares the option's Name with each enum member name, exactly and case-sensitively. For
        /// example, "ISOA4" returns true and "ISOA5" returns false.
        /// </summary>
        private bool IsDuplexAllowedMediaSize(IPrintSchemaOption option)
        {
            foreach (DuplexAllowedMediaSize e in Enum.GetValues(typeof(DuplexAllowedMediaSize)))
            {                
                if (((IPrintSchemaElement)option).Name.Equals(e.ToString()))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Checks run in this order so that a poster setting cleared by the N-up rule no longer
        /// blocks duplex. For example, with 2 pages per sheet and poster on, poster is turned off,
        /// the third check then finds it off, and duplex is left alone.
        /// </summary>
        private void ValidateUserInterface()
        {
            // If the page size is not allowed to be duplexed, turn duplex off
            if (!this.IsDuplexAllowedMediaSize(this.PageMediaSizeFeatureHelper.SelectedOption.Option))
            {
                this.DocumentDuplexFeatureHelper.IsToggleOn = false;
            }

            // If the pages per sheet number is not one, turn poster printing off
            if (this.DocumentNUpFeatureHelper.SelectedOption.Option.PagesPerSheet != 1)
            {
                this.PageBrPosterFeatureHelper.IsToggleOn = false;
            }

            // If we are poster printing, turn duplex off
            if (this.PageBrPosterFeatureHelper.IsToggleOn)
            {
                this.DocumentDuplexFeatureHelper.IsToggleOn = false;
            }
        }

        /// <summary>
        /// Reacts only to SelectedOption; notifications for any other property fall through to the
        /// default case and are ignored.
        /// </summary>
        private void PageMediaSizePropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Cast the sender to PrintSchemaFeatureHelper
            PrintSchemaFeatureHelper myPrintSchemaFeatureHelper = (PrintSchemaFeatureHelper)sender;

            switch (e.PropertyName)
            {
                case "SelectedOption":
                    {
                        // to enable or disable DuplexToggleButton
                        if (IsDuplexAllowedMediaSize(myPrintSchemaFeatureHelper.SelectedOption.Option))
                        {
                            DuplexToggleButton.IsEnabled = true;
                        }
                        else
                        {
                            // The button is unchecked before it is disabled, so a disabled duplex
                            // button is never left checked.
                            DuplexToggleButton.IsChecked = false;
                            DuplexToggleButton.IsEnabled = false;
                        }
                        break;
                    }

                default:
                    {
                        break;
                    }
            }
        }

        /// <summary>
        /// Event handler for when the DocumentNUpFeatureHelper's Property Changes
        /// </summary>
        private void DocumentNUpPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Any pages-per-sheet value other than 1 unchecks the poster button; going back to 1
            // does not re-enable poster printing.
            DocumentNUpFeatureHelper myPrintSchemaFeatureHelper = (DocumentNUpFeatureHelper)sender;

            switch (e.PropertyName)
            {
                case "SelectedOption":
                    {
                        if (myPrintSchemaFeatureHelper.SelectedOption.Option.PagesPerSheet != 1)
                        {
                            PosterPrintingToggleButton.IsChecked = false;
                        }
                        break;
                    }

                default:
                    {
                        break;
                    }
            }
        }

        /// <summary>
        /// Event handler for when the PageBrPosterFeatureHelper's Property Changes
        /// </summary>
        private void PageBrPosterPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Reacts only when the toggle turns on; turning poster printing off changes no other
            // settings.
            PrintSchemaToggleUIFeatureHelper myPrintSchemaFeatureHelper = (PrintSchemaToggleUIFeatureHelper)sender;

            switch (e.PropertyName)
            {
                case "IsToggleOn":
                    {
                        // If the feature is on, we need special settings
                        if (myPrintSchemaFeatureHelper.IsToggleOn == true)
                        {
                            // Turn duplex to off
                            if (DuplexToggleButton.IsChecked.Value)
                            {
                                DuplexToggleButton.IsChecked = false;
                            }

                            // Set pages per sheet to one
                            if (DocumentNUpFeatureHelper.SelectedOption.Option.PagesPerSheet != 1)
                            {
                                // Picks the first option with one page per sheet. If no option has
                                // one page per sheet, the current selection is left unchanged.
                                foreach (PrintSchemaNUpUIOption option in DocumentNUpFeatureHelper.Options)
                                {
                                    if (option.Option.PagesPerSheet == 1)
                                    {
                                        DocumentNUpFeatureHelper.SelectedOption = option;
                                        break;
                                    }
                                }
                            }
                        }
                        break;
                    }

                default:
                    {
                        break;
                    }
            }
        }

        /// <summary>
        /// Event handler for when the DocumentDuplex changes
        /// </summary>
        private void DocumentDuplexPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Together with PageBrPosterPropertyChanged, this makes duplex and poster printing
            // exclusive: whichever one turns on clears the other.
            PrintSchemaToggleUIFeatureHelper myPrintSchemaFeatureHelper = (PrintSchemaToggleUIFeatureHelper)sender;

            switch (e.PropertyName)
            {
                case "IsToggleOn":
                    {
                        // If the feature is on, we need special settings
                        if (myPrintSchemaFeatureHelper.IsToggleOn == true)
                        {
                            // Turn poster printing off
                            if (PosterPrintingToggleButton.IsChecked.Value)
                            {
                                PosterPrintingToggleButton.IsChecked = false;
                            }
                        }
                        break;
                    }

                default:
                    {
                        break;
                    }
            }
        }

        private void PrintePreferenceWindow_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }

        /// <summary>
        /// Builds the menu maps here rather than in the constructor, because the named XAML
        /// elements and their ActualWidth values are ready by the time the window loads.
        /// </summary>
        private void printPreferenceWindow_Loaded(object sender, RoutedEventArgs e)
        {
            MenuList = new List<Button>
            {
                GeneralMenu, LayoutMenu, PapertrayMenu
            };

            Menu_Tab = new Dictionary<Button, Canvas>()
            {
                { GeneralMenu, GeneralTab }, { LayoutMenu, LayoutTab }, { PapertrayMenu, PaperTrayTab }
            };

            Menu_UnderLine = new Dictionary<Button, Line>()
            {
                { GeneralMenu, GeneralMenuUL }, { LayoutMenu, LayoutMenuUL }, { PapertrayMenu, PapertrayMenuUL }
            };

            CurrentMenu = GeneralMenu;
            // Opaque blue used to mark the selected menu; the hover and click handlers use the
            // same color.
            CurrentMenu.Foreground = new SolidColorBrush(Color.FromArgb(255, 0, 131, 202));

            foreach (KeyValuePair<Button, Canvas> item in Menu_Tab)
            {
                if (item.Key != CurrentMenu)
                {
                    item.Value.Visibility = Visibility.Hidden;
                }
            }

            foreach (KeyValuePair<Button, Line> item in Menu_UnderLine)
            {
                // Underline length is the button's full ActualWidth for the current menu and zero
                // for the others.
                item.Value.X2 = item.Key != CurrentMenu ? 0 : item.Key.ActualWidth;
            }

            NextMenu = null;

            // Sets the starting enabled state of the duplex button from the current page size,
            // since PageMediaSizePropertyChanged fires only on later changes.
            DuplexToggleButton.IsEnabled = IsDuplexAllowedMediaSize(PageMediaSizeFeatureHelper.SelectedOption.Option);
        }

        /// <summary>
        /// Clicking the menu that is already selected does nothing; buttons are matched by Name.
        /// </summary>
        private void menuBtn_Click(object sender, RoutedEventArgs e)
        {
            if (CurrentMenu.Name == (sender as Button).Name)
                return;

            NextMenu = sender as Button;
            Canvas nextTab = Menu_Tab[NextMenu];
            Canvas currentTab = Menu_Tab[CurrentMenu];
            bool visible = false;
            NextTabSlideInFrom slideFrom = NextTabSlideInFrom.Left;

            // Walks the menus in order: visible becomes true once the clicked menu has been
            // passed. If the current menu comes after the clicked one, the new tab slides in from
            // the left; otherwise from the right. For example, going from Layout to General gives
            // Left, and going from General to Papertray gives Right.
            foreach (Button btn in MenuList)
            {
                btn.Foreground = Brushes.Black;

                if (btn == NextMenu)
                {
                    visible = true;
                    // The incoming tab is made visible before the animation starts, so it is seen
                    // as it slides in; the Completed handler hides the outgoing tab afterwards.
                    Menu_Tab[btn].Visibility = Visibility.Visible;
                    btn.Foreground = new SolidColorBrush(Color.FromArgb(255, 0, 131, 202));
                }
                else if (btn == CurrentMenu)
                {
                    slideFrom = visible ? NextTabSlideInFrom.Left : NextTabSlideInFrom.Right;
                }
            }

            foreach (KeyValuePair<Button, Line> item in Menu_UnderLine)
            {
                item.Value.X2 = item.Key != NextMenu ? 0 : item.Key.ActualWidth;
            }

            Storyboard tabStoryBoard = new Storyboard();
            tabStoryBoard.Completed += new EventHandler(tabStoryBoard_Completed);
            DoubleAnimation nextTabAnimation = new DoubleAnimation();
            DoubleAnimation currentTabAnimation = new DoubleAnimation();
            Duration duration = new Duration(TimeSpan.FromMilliseconds(300));
            // The slide distance is the window's inner width, so each tab moves fully out of view.
            // For example, a width of 800 with borders of 1 gives 798.
            double posValue = this.ActualWidth - this.BorderThickness.Left - this.BorderThickness.Right;

            if (slideFrom == NextTabSlideInFrom.Left)
            {
                Storyboard.SetTarget(nextTabAnimation, nextTab);
                Storyboard.SetTarget(currentTabAnimation, currentTab);
                nextTabAnimation.From = -posValue;
                nextTabAnimation.To = 0;
                nextTabAnimation.Duration = duration;
                currentTabAnimation.From = 0;
                currentTabAnimation.To = posValue;
                currentTabAnimation.Duration = duration;
            }
            else
            {
                // In the Right case the variable names are swapped: nextTabAnimation moves the
                // current tab from 0 to -width, and currentTabAnimation brings the new tab in from
                // +width to 0.
                Storyboard.SetTarget(nextTabAnimation, currentTab);
                Storyboard.SetTarget(currentTabAnimation, nextTab);
                nextTabAnimation.From = 0;
                nextTabAnimation.To = -posValue;
                nextTabAnimation.Duration = duration;
                currentTabAnimation.From = posValue;
                currentTabAnimation.To = 0;
                currentTabAnimation.Duration = duration;
            }

            // Both animations drive Canvas.Left, so they only move the tabs if the tab canvases
            // are placed inside a Canvas.
            Storyboard.SetTargetProperty(nextTabAnimation, new PropertyPath(Canvas.LeftProperty));
            Storyboard.SetTargetProperty(currentTabAnimation, new PropertyPath(Canvas.LeftProperty));

            tabStoryBoard.Children.Add(nextTabAnimation);
            tabStoryBoard.Children.Add(currentTabAnimation);

            tabStoryBoard.Begin();
            // CurrentMenu is updated as soon as the animation starts, so the Completed handler
            // keeps the new tab visible and hides the others.
            CurrentMenu = sender as Button;
        }

        /// <summary>
        /// Hides every tab except the one for CurrentMenu once the slide has finished.
        /// </summary>
        private void tabStoryBoard_Completed(object sender, EventArgs e)
        {
            foreach (Button btn in MenuList)
            {
                if (!btn.Equals(CurrentMenu))
                {
                    Menu_Tab[btn].Visibility = Visibility.Hidden;
                }
            }
        }

        /// <summary>
        /// Highlights the hovered menu and shows a hand cursor through Mouse.OverrideCursor, which
        /// applies to the whole application until it is reset.
        /// </summary>
        private void menuBtn_MouseEnter(object sender, MouseEventArgs e)
        {
            (sender as Button).Foreground = new SolidColorBrush(Color.FromArgb(255, 0, 131, 202));
            Mouse.OverrideCursor = Cursors.Hand;
        }

        private void menuBtn_MouseLeave(object sender, MouseEventArgs e)
        {
            // On leave, the color goes back to black unless the menu is the selected one; setting
            // OverrideCursor to null restores the normal cursor.
            if ((sender as Button) != CurrentMenu)
            {
                (sender as Button).Foreground = Brushes.Black;
            }
            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// The copies value is written into the ticket before Request.Complete, so the completed
        /// request carries it. The window is then closed.
        /// </summary>
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            JobCopiesAllDocumentsParameterHelper.UpdatePrintTicketTParameter();
            printerExtensionEventArgs.Request.Complete();
            this.Close();
        }

        #region Button Mouse Events

        private void ClickableButton_MouseEnter(object sender, MouseEventArgs e)
        {
            Mouse.OverrideCursor = Cursors.Hand;
        }

        private void ClickableButton_MouseLeave(object sender, MouseEventArgs e)
        {
            Mouse.OverrideCursor = null; 
        }

        #endregion

        private void CloseButton_Click(object sender, EventArgs e)
        {
            // Cancels the request with S_FALSE and a message before closing.
            this.printerExtensionEventArgs.Request.Cancel((int)HRESULT.S_FALSE, "User canceled the operation");
            this.Close();
        }

        #region Event Handlers for Copies UI

        /// <summary>
        /// Accepts text only if it is digits with no leading zero and no longer than MaxValue's
        /// digit count; anything else becomes n = 0 and is rejected. For example, with MaxValue
        /// 999, "12" is accepted, while "0", "012" and "1000" make the box revert to the current
        /// value.
        /// </summary>
        private void CopiesTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            string userText = (sender as TextBox).Text;
            int n;

            if (userText.Length <= JobCopiesAllDocumentsParameterHelper.MaxValue.ToString().Length &&
                System.Text.RegularExpressions.Regex.IsMatch(userText, @"^[1-9][0-9]*$"))
            {
                n = Convert.ToInt32(userText);
            }
            else
                n = 0;

            if (n != 0 && n <= JobCopiesAllDocumentsParameterHelper.MaxValue)
            {
                JobCopiesAllDocumentsParameterHelper.CurrentValue = Convert.ToInt32(userText);
            }
            else
            {
                // Setting Text raises TextChanged again, this time with a valid value, and
                // SelectAll lets the next keystroke replace the reverted text.
                CopiesTextBox.Text = (JobCopiesAllDocumentsParameterHelper.CurrentValue).ToString();
                CopiesTextBox.SelectAll();
            }

            // Collation only makes sense for more than one copy, so its checkbox and preview are
            // shown only when copies is greater than 1.
            if (JobCopiesAllDocumentsParameterHelper.CurrentValue <= 1)
            {
                CollateCheckBox.Visibility = Visibility.Hidden;
                CollatePreview.Visibility = Visibility.Hidden;
            }
            else
            {
                CollateCheckBox.Visibility = Visibility.Visible;
                CollatePreview.Visibility = Visibility.Visible;
            }
        }

        private void btnCopiesMinus_Click(object sender, RoutedEventArgs e)
        {
            // Stops at MinValue, which is compared for equality. Setting Text re-enters
            // CopiesTextBox_TextChanged, which updates collate visibility.
            if (JobCopiesAllDocumentsParameterHelper.CurrentValue != JobCopiesAllDocumentsParameterHelper.MinValue)
            {
                JobCopiesAllDocumentsParameterHelper.CurrentValue -= 1;
                CopiesTextBox.Text = JobCopiesAllDocumentsParameterHelper.CurrentValue.ToString();
            }
        }

        private void btnCopiesPlus_Click(object sender, RoutedEventArgs e)
        {
            // Increments only while below MaxValue, then mirrors the value into the text box.
            if (JobCopiesAllDocumentsParameterHelper.CurrentValue < JobCopiesAllDocumentsParameterHelper.MaxValue)
            {
                JobCopiesAllDocumentsParameterHelper.CurrentValue += 1;
                CopiesTextBox.Text = JobCopiesAllDocumentsParameterHelper.CurrentValue.ToString();
            }
        }

        #endregion

        #region Event Handlers for CollatePreview UI

        private void CollateCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            ChangeCollatePreview();
        }

        private void CollateCheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            ChangeCollatePreview();
        }

        private void Orientation_SelectionChanged(object sender, RoutedEventArgs e)
        {
            ChangeCollatePreview();
        }

        /// <summary>
        /// Chooses one of four preview images from the collate checkbox and the orientation; any
        /// orientation not named "Portrait" gets the landscape image.
        /// </summary>
        private void ChangeCollatePreview()
        {
            BitmapImage image;
            if (CollateCheckBox.IsChecked.Value)
            {
                if (((IPrintSchemaElement)PageOrientationFeatureHelper.SelectedOption.Option).Name == "Portrait")
                    image = new BitmapImage(new Uri("Resouces/Image/Collate_On_Portrait.png", UriKind.Relative));
                else
                    image = new BitmapImage(new Uri("Resouces/Image/Collate_On_Landscape.png", UriKind.Relative));
            }
            else
            {
                if (((IPrintSchemaElement)PageOrientationFeatureHelper.SelectedOption.Option).Name == "Portrait")
                    image = new BitmapImage(new Uri("Resouces/Image/Collate_Off_Portrait.png", UriKind.Relative));
                else
                    image = new BitmapImage(new Uri("Resouces/Image/Collate_Off_Landscape.png", UriKind.Relative));
            }

            CollatePreview.Source = image;
        }

        #endregion

        /// <summary>
        /// A maximized window is put back to Normal at once, so the layout below is only sized for
        /// normal windows.
        /// </summary>
        private void printPreferenceWindow_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if(WindowState == System.Windows.WindowState.Maximized)
            {
                WindowState = System.Windows.WindowState.Normal;
            }

            // Sizes panels from the inner window size. For example, an 800×600 window with borders
            // of 1 gives newWidth 798 and newHeight 598, so body is 738 wide and 598 − 450 = 148
            // high.
            double newWidth = this.ActualWidth - this.BorderThickness.Left - this.BorderThickness.Right;
            double newHeight = this.ActualHeight - this.BorderThickness.Top - this.BorderThickness.Bottom;

            spTitle.Width = (newWidth - spIcon.ActualWidth - 40);
            spbtnOK.Width = newWidth - 60;
            body.Width = newWidth - 60;
            body.Height = newHeight - 60 - 110 - 230 - 50;
        }

        /// <summary>
        /// Runs for both OK and close, bringing the extension's parent window back to the
        /// foreground.
        /// </summary>
        private void printPreferenceWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            WindowHelper.SetForegroundWindow(printerExtensionEventArgs.WindowParent);
        }
    }
}
