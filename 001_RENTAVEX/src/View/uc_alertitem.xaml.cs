/*
 * Builds one alert entry: an expander whose header shows the alert text, a text block for the
 * alert code, and a show-me-how text and button. When the alert code carries hyperlink start and
 * end markers, the code is broken into plain runs and clickable runs, and each clickable run's
 * name and target are also appended to the list held at PrinterUtil.lstHyperLink. Clicking a run
 * looks that list up by the run's text and either opens a PDF through OpenPDF or hands the target
 * to Process.Start. The show-me-how button keeps its ID in its tooltip and opens the matching PDF
 * on a separate thread.
 */
using RENTAVEX.Controller;
using TELRORIX;
using TELRORIX.Common;
using TELRORIX.Entity;
using TELRORIX.PrinterController;
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;

namespace RENTAVEX.View
{
    /// <summary>
    /// Interaction logic for UC_AlertItem.xaml
    /// </summary>
    public partial class UC_AlertItem : UserControl
    {
        /// <summary>
        /// The template key is resolved with TryFindResource; if no resource has that key, or it is
        /// not a ControlTemplate, the as cast gives null and null is assigned to the expander's
        /// Template.
        /// </summary>
        public UC_AlertItem(AlertString alert, String template)
        {
            // Must run first, because it creates exp_alrtlist and the text blocks that the next
            // two lines use.
            InitializeComponent();
            exp_alrtlist.Template = TryFindResource(template) as ControlTemplate;
            BinddingExpander(alert);
        }

        public void BinddingExpander(AlertString alert)
        {
            try
            {
                if (alert == null)
                {
                    return;
                }
                // The markup path is taken only when both the start and end markers occur
                // somewhere in the code; otherwise the whole code goes in unchanged as plain text
                // further down.
                if (!string.IsNullOrEmpty(alert.alert_code) && alert.alert_code.IndexOf(TELRORIX.Constant.HYPERLINK_START) > -1 && alert.alert_code.IndexOf(TELRORIX.Constant.HYPERLINK_END) > -1)
                {
                    // With markers written as S and E, "Intro S name...E tail" splits into "Intro
                    // " and "name...E tail": the first piece has no E and becomes a plain run, and
                    // the second is split again on E into the link part and the trailing text.
                    var listAlertCode = alert.alert_code.Split(new string[] { TELRORIX.Constant.HYPERLINK_START }, StringSplitOptions.None);
                    for (int i = 0; i < listAlertCode.Length; i++)
                    {
                        if (listAlertCode[i].Contains(TELRORIX.Constant.HYPERLINK_END))
                        {
                            var listTempAlertCode = listAlertCode[i].Split(new string[] { TELRORIX.Constant.HYPERLINK_END }, StringSplitOptions.None);

                            // Text before the URL start marker becomes the display name, and
                            // everything after it, with both URL markers removed, becomes the
                            // target; if the piece has neither URL nor PDF markers, no link is
                            // made and only the text after E is shown.
                            if (listTempAlertCode[0].Contains(TELRORIX.Constant.URL_START) && listTempAlertCode[0].Contains(TELRORIX.Constant.URL_END))
                            {
                                var nameLnk = listTempAlertCode[0].Substring(0, listTempAlertCode[0].IndexOf(TELRORIX.Constant.URL_START));
                                var lnkContent = listTempAlertCode[0].Substring(nameLnk.Length).Replace(TELRORIX.Constant.URL_START, "").Replace(TELRORIX.Constant.URL_END, "");
                                //Thay thế các kí tự trong link
                                lnkContent = lnkContent.Replace(TELRORIX.Constant.BACKSLASH_1, "")
                                    .Replace(TELRORIX.Constant.BACKSLASH_2, "")
                                    .Replace(TELRORIX.Constant.BACKSLASH_3, "");
                                Run run2 = new Run(nameLnk);
                                run2.MouseLeftButtonDown += run2_MouseLeftButtonDown;
                                Hyperlink link2 = new Hyperlink(run2);
                                txt_alertCode.Inlines.Add(link2);
                                HyperlinkPDF hyperlinkPdf = new HyperlinkPDF();
                                hyperlinkPdf.hyperLinkName = nameLnk;
                                hyperlinkPdf.hyperLinkContent = lnkContent;
                                // This code only appends to the list, so binding the same alert
                                // again adds another entry with the same name; the click handler
                                // uses the first match.
                                PrinterUtil.lstHyperLink.Add(hyperlinkPdf);
                            }
                            else if (listTempAlertCode[0].Contains(TELRORIX.Constant.PDF_START) && listTempAlertCode[0].Contains(TELRORIX.Constant.PDF_END))
                            {
                                // Same split as the URL branch but using the PDF markers, and
                                // without the character replacement applied to URL targets.
                                var nameLnk = listTempAlertCode[0].Substring(0, listTempAlertCode[0].IndexOf(TELRORIX.Constant.PDF_START));
                                var lnkContent = listTempAlertCode[0].Substring(nameLnk.Length).Replace(TELRORIX.Constant.PDF_START, "").Replace(TELRORIX.Constant.PDF_END, "");
                                Run run2 = new Run(nameLnk);
                                run2.MouseLeftButtonDown += run2_MouseLeftButtonDown;
                                Hyperlink link2 = new Hyperlink(run2);
                                txt_alertCode.Inlines.Add(link2);
                                HyperlinkPDF hyperlinkPdf = new HyperlinkPDF();
                                hyperlinkPdf.hyperLinkName = nameLnk;
                                hyperlinkPdf.hyperLinkContent = lnkContent;
                                PrinterUtil.lstHyperLink.Add(hyperlinkPdf);
                            }

                            if (listTempAlertCode.Length > 1)
                            {
                                Run runText = new Run(listTempAlertCode[1]);
                                txt_alertCode.Inlines.Add(runText);
                            }
                        }
                        else
                        {
                            Run runText = new Run(listAlertCode[i]);
                            txt_alertCode.Inlines.Add(runText);
                        }
                    }
                    txt_alertCode.ToolTip = "";
                }
                else
                {
                    txt_alertCode.Text = alert.alert_code;
                }
                txt_alertShowMeHow.Text = alert.alert_showmehow;
                Exp_Header.Content = alert.alert_text;
                // The tooltip is where Button_ShowMeHow_OnClick reads the ID back from.
                btn_showmehow.ToolTip = alert.alert_showmehow_id;
            }
            catch (Exception Ex)
            {
                // An exception stops the remaining steps, so inlines already added stay in place
                // and any fields not yet set keep their XAML values.
                LogCtrl.WritelogError(Ex);
            }
        }

        /// <summary>
        /// Links are matched by their visible text through PrinterUtil.CompareValue, so two links
        /// with the same name resolve to whichever entry was added to the list first.
        /// </summary>
        private void run2_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                var run = sender as Run;
                foreach (var itemHyper in PrinterUtil.lstHyperLink)
                {
                    if (PrinterUtil.CompareValue(run.Text, itemHyper.hyperLinkName) && !string.IsNullOrEmpty(itemHyper.hyperLinkContent))
                    {
                        // Targets containing the PDF type marker go through OpenPDF on the UI
                        // thread; any other target is passed as-is to Process.Start.
                        if (itemHyper.hyperLinkContent.Contains(TELRORIX.Constant.MYACTION_TYFILE_PDF))
                        {
                            OpenPDF(itemHyper.hyperLinkContent.Trim());
                        }
                        else
                        {
                            Process.Start(itemHyper.hyperLinkContent.Trim());
                        }
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        private void Button_ShowMeHow_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                var btnShowMeHow = sender as Button;
                if (btnShowMeHow == null) return;
                // If the tooltip is null, ToString throws and the catch below logs it.
                string errorID = btnShowMeHow.ToolTip.ToString();
                if (string.IsNullOrEmpty(errorID))
                {
                    return;
                }

                // OpenPDF runs on a new, named thread so the click handler returns at once; the
                // thread is not joined, and exceptions thrown on it are outside this try block.
                var thread = new Thread(() =>
                {
                    OpenPDF(errorID);
                }) { Name = TELRORIX.Constant.THREAD_OPEN_PDF };
                thread.Start();

            }
            catch (Exception exx)
            {
                LogCtrl.WritelogError(exx);
            }
        }

        /// <summary>
        /// Replaces the literal "{language}" placeholder with LocalizeHelper.CurrentLanguages,
        /// formats the result into FORMART_PATH_PDF, resolves it against the application's path and
        /// runs it through PrinterUtil.RunExe; for example "help/{language}/guide" with language
        /// "en" becomes "help/en/guide" before formatting.
        /// </summary>
        private void OpenPDF(string errorID)
        {
            if (string.IsNullOrEmpty(errorID))
            {
                return;
            }

            string linkPath = string.Empty;
            LogCtrl.WritelogInfo(LogMessage.UC_ALERT_OPEN_ERROR_ID + errorID);
            if (errorID.Contains("{language}"))
            {
                string language = LocalizeHelper.CurrentLanguages;
                linkPath = errorID.Replace("{language}", language);
            }
            else
            {
                linkPath = errorID;
            }

            var pathErrorID = TELRORIX.Common.BRATEVEXUtility.GetCurrentPathApp(String.Format(TELRORIX.Constant.FORMART_PATH_PDF, linkPath));
            LogCtrl.WritelogInfo(LogMessage.UC_ALERT_OPEN_PDF_PATH + pathErrorID);
            // An empty resolved path ends the call after logging, so nothing is run.
            if (string.IsNullOrEmpty(pathErrorID)) return;
            PrinterUtil.RunExe(pathErrorID);
        }
    }
}
