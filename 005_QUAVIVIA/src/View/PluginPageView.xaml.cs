using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using QUAVIVIA.Model.Kvs.Concrete;
using EvdaRel.Common.Log;
using EvdaRel.Model.ImageAction;
using EvdaRel.Model.Wia.Device;
using EvdaRel.View;


namespace QUAVIVIA.View
{
    /// <summary>
    /// PluginPageView.xaml の相互作用ロジック
    /// </summary>
    public partial class PluginPageView : UserControl
    {
        public PluginPageView()
        {
            InitializeComponent();
            txtTitle.Text = EvdaRel.Multilingual.Resources.UID_PLUGIN_TEXT_TITLE_SELECTACTION;
            txtParameterSetting.Text = EvdaRel.Multilingual.Resources.UID_TEXT_PARAMETER_SETTING;
            cbxShowAction.Content = EvdaRel.Multilingual.Resources.UID_PLUGIN_TEXT_SKIP_ACTIONSETTING;

            Logger.WriteInfo("PluginPageView.Start Initialize");
            string driverVersion = string.Empty;
            try
            {
                // If KvsIsSupported.Device is not a ShWiaDevice, the cast gives null and the
                // member access throws; the catch logs it and driverVersion stays empty, which
                // selects the full layout below.
                ShWiaDevice device = KvsIsSupported.Device as ShWiaDevice;
                driverVersion = device.DriverVersion;
                device.AssignEvent();
            }
            catch (Exception ex)
            {
                Logger.WriteError(ex, "PluginPageView");
            }
            Logger.WriteInfo("PluginPageView.Version ScrDriver: {0}", driverVersion);

            if (!string.IsNullOrEmpty(driverVersion))
            {
                Version version = new Version(driverVersion);
                Version driverver = new Version("1.0.6.6");
                if (version.CompareTo(driverver) < 0)
                {
                    cbxShowAction.Visibility = System.Windows.Visibility.Collapsed;
                    txtParameterSetting.Visibility = System.Windows.Visibility.Visible;                    
                    txtTitle.Visibility = System.Windows.Visibility.Collapsed;
                }
                else
                {
                    cbxShowAction.Visibility = System.Windows.Visibility.Visible;
                    txtParameterSetting.Visibility = System.Windows.Visibility.Collapsed;                    
                    txtTitle.Visibility = System.Windows.Visibility.Visible;
                    // The action list is created only in the newer-driver and unknown-version
                    // layouts; the older-driver layout leaves ActionListControl.Content unset
                    // here.
                    ActionListControl.Content = new ActionListView(true);
                }
            }
            else
            {
                cbxShowAction.Visibility = System.Windows.Visibility.Visible;
                txtParameterSetting.Visibility = System.Windows.Visibility.Collapsed;                
                txtTitle.Visibility = System.Windows.Visibility.Visible;
                ActionListControl.Content = new ActionListView(true);
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void window_Closed(object sender, EventArgs e)
        {
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
        }

        private void SaveSetting()
        {
        }

        private void txtParameterSetting_MouseLeftButtonDown_1(object sender, MouseButtonEventArgs e)
        {
            try
            {
                ShWiaDevice device = KvsIsSupported.Device as ShWiaDevice;
                // Failures are only logged, so the user sees no message when the device cannot be
                // configured.
                device.ConfigParam();
            }
            catch (Exception ex)
            {
                Logger.WriteError(ex, "PluginPageView.txtParameterSetting_MouseLeftButtonDown_1:");
            }
           
        }
    }
}
