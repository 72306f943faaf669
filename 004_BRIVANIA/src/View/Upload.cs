/*
 * A WPF user control that starts a save through UploadCtrl on a background thread once it is
 * loaded, shows progress and per-document status text, then reports the outcome. When the save
 * finishes, the control either closes its owner window itself or shows a result with an OK button.
 * Before closing, it may call Utility.CallRenvelin with the first entry of UploadCtrl's success
 * list. The flags m_WaitSaveFile, m_SaveComplate, m_CloseApp and m_SaveError, together with
 * lstError and UploadCtrl's success and error lists, are shared by the completion handler, the OK
 * button and the owner window's Closing handler. Those three use the shared state to decide
 * whether to prompt, cancel the close or let it through.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using BRIVANIA.Controller.Upload;
using System.Threading;
using BRIVANIA.Entity;
using BRIVANIA.Common;
using BRIVANIA.Interface;
using System.IO;

namespace BRIVANIA.View
{
    /// <summary>
    /// Interaction logic for Upload.xaml
    /// </summary>
    public partial class Upload : UserControl
    {
        /// <summary>
        /// Created in the constructor from the same UploadData; after completion its
        /// m_lstServiceSuccess and m_lstServiceError lists drive every decision in this control.
        /// </summary>
        private UploadCtrl m_UploadCtrl;
        private UploadData m_Data = new UploadData();
        private Thread m_threadMain;
        /// <summary>
        /// True from OnLoaded until the dispatched part of OnSaveFileComplete runs; m_Result is set
        /// to its negation on close, so closing while the save is still running yields false.
        /// </summary>
        private bool m_WaitSaveFile;
        private DataCommon dataCommon = DataCommon.CreateInstance();
        public bool m_Result;
        /// <summary>
        /// Set just before the control closes the window itself, so WindowOwner_Closing skips both
        /// the confirmation prompt and its post-save handling.
        /// </summary>
        public bool m_CloseApp = false;
        public bool m_SaveComplate = false;
        /// <summary>
        /// Stays OTHER until OnSaveFileComplete stores the reported status; WindowOwner_Closing
        /// acts only on SAVE_SCAN_SUCCESS.
        /// </summary>
        private SAVE_SCAN_STATUS m_SaveError = SAVE_SCAN_STATUS.OTHER;

        /// <summary>
        /// Filled only when the save status is not success, with the save locations shown as
        /// failed; a non-empty list counts as an outstanding error, the same as a non-empty
        /// m_lstServiceError.
        /// </summary>
        List<string> lstError = new List<string>();

        public Upload(UploadData data)
        {
            InitializeComponent();
            Initialize();
            m_Data = data;
            m_CloseApp = false;
            m_SaveComplate = false;
            IDS_NOTE_UPLOADING.Visibility = Visibility.Visible;

            // Subscribing to the owner's Closing event lets a user close during or after the save
            // be confirmed, cancelled or turned into a last step.
            data.WindowOwner.Closing += WindowOwner_Closing;
            m_UploadCtrl = new UploadCtrl(data);
            m_UploadCtrl.SaveFileComplete += OnSaveFileComplete;
            m_UploadCtrl.SaveComplete += m_UploadCtrl_SaveComplete;
            // The save is started from Loaded rather than here, so the visual tree and txtUser
            // exist before the worker thread begins.
            this.Loaded += OnLoaded;
        }

        /// <summary>
        /// Picks the OCR or plain-save resource and appends the name, e.g. OCR true gives the
        /// IDS_UPLOADING_DOCUMENT text followed by DisplayName; the update is queued on the
        /// Dispatcher because the event may arrive off the UI thread.
        /// </summary>
        void m_UploadCtrl_SaveComplete(string DisplayName, bool OCR)
        {
            LogCtrl.WritelogInfo("m_UploadCtrl_SaveComplete DisplayName = " + DisplayName);
            string documentUpload;
            if (OCR)
            {
                documentUpload = LocalizeHelper.Content(LocalizeID.IDS_UPLOADING_DOCUMENT);
            }
            else
            {
                documentUpload = LocalizeHelper.Content(LocalizeID.IDS_SBM_SAVE_DOCUMENT);
            }
            Dispatcher.BeginInvoke(new ThreadStart(() =>
                        {
                            IDS_UPLOADING.Text = documentUpload + DisplayName;
                        }));
        }

        void WindowOwner_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                // The save has not completed and the control did not start the close, so the user
                // is asked to confirm; any result but OK cancels the close and reactivates the
                // window.
                if (!m_CloseApp && !m_SaveComplate)
                {
                    var result = MessageUtils.ShowMessageWindow(m_Data.WindowOwner);
                    switch (result)
                    {
                        case MessageUtils.MessageResult.OK:
                            {
                                m_Result = !m_WaitSaveFile;
                                dataCommon.CloseApp = true;
                                break;
                            }
                        default:
                            {
                                e.Cancel = true;
                                m_Data.WindowOwner.Activate();
                                dataCommon.CloseApp = false;
                                break;
                            }
                    }
                }
                else
                {
                    // This path is a user close after completion.
                    if (!m_CloseApp && m_SaveComplate)
                    {
                        m_Result = !m_WaitSaveFile;
                        dataCommon.CloseApp = true;

                        if (m_SaveError == SAVE_SCAN_STATUS.SAVE_SCAN_SUCCESS)
                        {
                            // When errors are listed and Utility.IsRENVELINRunning is true, the
                            // first close only switches to the completed view, clears both error
                            // lists and cancels. A second close then finds the lists empty and
                            // goes through.
                            if (m_UploadCtrl.m_lstServiceError.Count > 0 || lstError.Count > 0)
                            {
                                if (Utility.IsRENVELINRunning())
                                {
                                    IDS_UPLOADING.Text = LocalizeHelper.Content(LocalizeID.IDS_SBM_SAVE_COMPLETED);
                                    btn_OK.Visibility = System.Windows.Visibility.Visible;
                                    lstServiceError.Visibility = System.Windows.Visibility.Collapsed;
                                    m_UploadCtrl.m_lstServiceError.Clear();
                                    lstError.Clear();
                                    e.Cancel = true;
                                    m_Data.WindowOwner.Activate();
                                    return;
                                }
                            }

                            // Otherwise the first success entry is passed to Utility.CallRenvelin
                            // before the window is allowed to close.
                            if (!Utility.IsRENVELINRunning() && m_UploadCtrl.m_lstServiceSuccess.Count > 0)
                            {
                                Utility.CallRenvelin(m_UploadCtrl.m_lstServiceSuccess[0].ToString());
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and not rethrown, so the close proceeds unless e.Cancel
                // was already set.
                LogCtrl.WritelogError(ex);
            }
        }

        private void OnSaveFileComplete(SAVE_SCAN_STATUS saveError)
        {
            // Both flags are set on the calling thread before the UI work is queued, so a Closing
            // event handled in between already sees the save as complete.
            m_SaveError = saveError;
            m_SaveComplate = true;
            Dispatcher.BeginInvoke(new ThreadStart(() =>
            {
                m_WaitSaveFile = false;
                IDS_NOTE_UPLOADING.Visibility = System.Windows.Visibility.Collapsed;
                pr_processbar.Visibility = System.Windows.Visibility.Collapsed;

                if (saveError == SAVE_SCAN_STATUS.SAVE_SCAN_SUCCESS)
                {
                    LogCtrl.WritelogInfo("OnSaveFileComplete with save status = SAVE_SCAN_STATUS.SAVE_SCAN_SUCCESS");
                    bool isRENVELINRunning = Utility.IsRENVELINRunning();
                    // Success with no service errors, at least one success entry and
                    // IsRENVELINRunning false: the control calls CallRenvelin and closes the
                    // window itself. If IsRENVELINRunning is true, it instead shows OK and waits.
                    if (!isRENVELINRunning && m_UploadCtrl.m_lstServiceError.Count == 0 && m_UploadCtrl.m_lstServiceSuccess.Count > 0)
                    {
                        IDS_UPLOADING.Text = LocalizeHelper.Content(LocalizeID.IDS_SBM_SAVE_COMPLETED);

                        Utility.CallRenvelin(m_UploadCtrl.m_lstServiceSuccess[0].ToString());                        

                        if (m_UploadCtrl.m_lstServiceError.Count == 0)
                        {
                            m_CloseApp = true;
                            m_Data.WindowOwner.Close();
                        }
                    }
                    else if (isRENVELINRunning && m_UploadCtrl.m_lstServiceError.Count == 0 && m_UploadCtrl.m_lstServiceSuccess.Count > 0)
                    {
                        IDS_UPLOADING.Text = LocalizeHelper.Content(LocalizeID.IDS_SBM_SAVE_COMPLETED);
                        btn_OK.Visibility = System.Windows.Visibility.Visible;
                        return;
                    }
                }

                // Service errors take priority over the status code: the failure text is shown and
                // the list is bound to m_lstServiceError.
                if (m_UploadCtrl.m_lstServiceError.Count > 0)
                {
                    IDS_UPLOADING.Text = LocalizeHelper.Content(LocalizeID.IDS_SBM_FAILED_TO_SAVE_DOCUMENT);
                    btn_OK.Visibility = System.Windows.Visibility.Visible;
                    lstServiceError.ItemsSource = m_UploadCtrl.m_lstServiceError;
                    btn_OK.Visibility = System.Windows.Visibility.Visible;
                    return;
                }

                // A failed status with no service errors lists every configured location as
                // failed: the first local one by Path and all others by DisplayName. For example,
                // one local and two cloud locations give three entries.
                if (saveError != SAVE_SCAN_STATUS.SAVE_SCAN_SUCCESS)
                {
                    var local = m_Data.SaveLocations.Where(m => m.Type.Equals(Constants.STR_LOCAL)).FirstOrDefault();
                    var cloud = m_Data.SaveLocations.Where(m => !m.Type.Equals(Constants.STR_LOCAL)).ToList();
                    // A new list is assigned, so the OK button and Closing handler see this list,
                    // not the one created at field initialization.
                    lstError = new List<string>();
                    if (local != null)
                    {
                        lstError.Add(local.Path);
                    }
                    if (cloud != null && cloud.Count > 0)
                    {
                        foreach (var item in cloud)
                        {
                            lstError.Add(item.DisplayName);
                        }
                    }

                    IDS_UPLOADING.Text = LocalizeHelper.Content(LocalizeID.IDS_SBM_FAILED_TO_SAVE_DOCUMENT);
                    btn_OK.Visibility = System.Windows.Visibility.Visible;
                    lstServiceError.ItemsSource = lstError;
                    btn_OK.Visibility = System.Windows.Visibility.Visible;
                }

            }));
        }

        /// <summary>
        /// Resets dataCommon.CloseApp, shows the current user and sets m_WaitSaveFile before
        /// starting the named thread. Completion comes back only through the SaveFileComplete
        /// event.
        /// </summary>
        public void OnLoaded(object sender, RoutedEventArgs e)
        {
            try
            {
                dataCommon.CloseApp = false;
                txtUser.Text = ClouldContext.Current.UserName;
                m_WaitSaveFile = true;
                m_threadMain = new Thread(() =>
                {
                    m_UploadCtrl.SaveImageToLocalAndCYMEREL();
                });
                m_threadMain.Name = "SBM Module Common call save file";
                m_threadMain.Start();
            }
            catch (Exception ex)
            {
                // If creating or starting the thread throws, the wait flag is cleared, so a later
                // close reports m_Result as true.
                m_WaitSaveFile = false;
                LogCtrl.WritelogError(ex);
            }
        }

        public bool Initialize()
        {
            // Applies localized text to this control; the constructor ignores the returned flag.
            return Utility.MultiLanguage(this);
        }

        private void btn_OK_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // With successes and outstanding errors while IsRENVELINRunning is true, the first
            // press switches to the completed view, clears the lists and keeps the window open;
            // the next press falls through and closes.
            if (m_UploadCtrl.m_lstServiceSuccess.Count > 0)
            {
                if (m_UploadCtrl.m_lstServiceError.Count > 0 || lstError.Count > 0)
                {
                    bool isRENVELINRunning = Utility.IsRENVELINRunning();
                    if (isRENVELINRunning)
                    {
                        IDS_UPLOADING.Text = LocalizeHelper.Content(LocalizeID.IDS_SBM_SAVE_COMPLETED);
                        btn_OK.Visibility = System.Windows.Visibility.Visible;
                        lstServiceError.Visibility = System.Windows.Visibility.Collapsed;
                        m_UploadCtrl.m_lstServiceError.Clear();
                        lstError.Clear();
                        return;                       
                    }
                }
            }

            // When IsRENVELINRunning is false and both errors and successes exist, the lists are
            // cleared and the first success entry is passed to CallRenvelin before closing.
            var OK = !Utility.IsRENVELINRunning();
            if (OK)
            {
                if (m_UploadCtrl.m_lstServiceError.Count > 0 || lstError.Count > 0)
                {
                    if (m_UploadCtrl.m_lstServiceSuccess.Count > 0)
                    {
                        m_UploadCtrl.m_lstServiceError.Clear();
                        lstError.Clear();
                        Utility.CallRenvelin(m_UploadCtrl.m_lstServiceSuccess[0].ToString());
                    }
                }
            }
            // Setting m_CloseApp before Close makes WindowOwner_Closing skip its prompt and its
            // own CallRenvelin step, so that call is not made twice.
            m_CloseApp = true;
            m_Data.WindowOwner.Close();
        }
    }
}
