/*
 * Settings window that shows one tab for each registered plugin. Register can be called from any
 * thread, because it queues the tab's construction on the window's dispatcher. The tab caption
 * comes from the first item the plugin returns for "Name", and the tab body comes from the first
 * "View" item, which must be a UserControl. The constructor sets the shared
 * Utility.isDisplaySetting flag once localization succeeds.
 */
namespace RENTAVEX.View
{
    using RENTAVEX.Common;
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using DLDPHIF;
    using System.ComponentModel.Composition;
    using TELRORIX;
    using System.ComponentModel.Composition.Hosting;
    using System.Threading;
    using TELRORIX.Common;
    using Forms = System.Windows.Forms;



    /// <summary>
    /// Interaction logic for SettingSBM.xaml
    /// </summary>
    public partial class SettingSBM : MahApps.Metro.Controls.MetroWindow
    {       
        public void Register(IPlugin plugin)
        {
            try
            {
                // The outer catch covers only the queuing; errors raised while the tab is being
                // built happen later on the dispatcher and are caught inside the lambda.
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        var TabitemSetting = new TabItem()
                        {
                            Tag = plugin,
                            Style = this.FindResource("Tab-Item") as Style
                        };

                        StackPanel tabitemheader = new StackPanel() { Orientation = System.Windows.Controls.Orientation.Vertical };
                        // An empty list, a result that is not a List, or a null first item throws
                        // here; the inner catch logs it and this plugin gets no tab.
                        tabitemheader.Children.Add(new System.Windows.Controls.TextBlock() { Style = this.FindResource("Text_tabitem_header") as Style, Text = ((List<object>)plugin.GetObjectsFromPlugin("Name"))[0].ToString() });
                        TabitemSetting.Header = tabitemheader;
                        UserControl ctr = (UserControl)((List<object>)plugin.GetObjectsFromPlugin("View"))[0];
                        TabitemSetting.Content = ctr;

                        MetroTab_SBM.Items.Add(TabitemSetting);
                        // The selection goes back to the first tab after each registration, so the
                        // first plugin's tab is the one shown.
                        MetroTab_SBM.SelectedIndex = 0;
                    }
                    catch (Exception ex)
                    {
                        LogCtrl.WritelogInfo(ex);
                    }
                }));

            }
            catch (Exception ex)
            {
                LogCtrl.WritelogInfo("PrinterPage\\Register plugin :" + ex.Message);
            }
        }

        public SettingSBM()
        {
            try
            {
                InitializeComponent();
                if (!Initialize())
                {
                    LogCtrl.WritelogError(LogMessage.SET_LANGUAGE_FAIL);
                    return;
                }
                this.SizeToContent = SizeToContent.Manual;
                // Set only when Initialize succeeds, because a failed localization returns before
                // this line.
                Utility.isDisplaySetting = true;
              
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }

        }
        private void btnClose_Click_1(object sender, RoutedEventArgs e)
        {
            try
            {
                // Close is queued on the dispatcher instead of running inside the click handler.
                this.Dispatcher.BeginInvoke(new ThreadStart(() =>
                {
                    this.Close();
                }));
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        public bool Initialize()
        {
            return Utility.MultiLanguage(this);
        }
    }


}
