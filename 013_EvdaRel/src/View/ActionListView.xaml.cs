/*
 * Code-behind for a list of image actions shown as radio buttons, where each item template also
 * holds a configuration host. When configuration display is enabled, checking an action finds that
 * item's host, fills it once with the action's SettingUi and shows it. Unchecking hides the host.
 * Loaded replays the checked logic for a button that is already checked when it appears.
 */
using System.Windows;
using System.Windows.Controls;
using EvdaRel.Model.ImageAction;

namespace EvdaRel.View
{
    /// <summary>
    /// ActionListView.xaml の相互作用ロジック
    /// </summary>
    public partial class ActionListView : UserControl
    {
        /// <summary>
        /// Names looked up inside each item's template: the radio button and its configuration
        /// host.
        /// </summary>
        private static readonly string RADIOBUTTON_ACTION_NAME = "Action";
        private static readonly string UICONTENT_ACTION_CONFIGURATION_NAME = "ActionConfiguration";

        /// <summary>
        /// Set once in the constructor. When false, all three handlers return without touching the
        /// UI.
        /// </summary>
        private bool _showActionConfiguration;

        public ActionListView(bool showActionConfiguration)
        {
            InitializeComponent();
            _showActionConfiguration = showActionConfiguration;
        }

        private void Action_Checked(object sender, RoutedEventArgs e)
        {
            if (!_showActionConfiguration)
                return;

            UserControl uiActionConfiguration = GetControlInItemControl<UserControl>(ActionItemsControl,
                sender as FrameworkElement, RADIOBUTTON_ACTION_NAME, UICONTENT_ACTION_CONFIGURATION_NAME);

            // Only a host whose DataContext implements IConfiguratableImageAction gets content and
            // becomes visible.
            if (uiActionConfiguration != null
                && uiActionConfiguration.DataContext is IConfiguratableImageAction)
            {
                // SettingUi is fetched only the first time; later checks reuse the content already
                // set.
                if (uiActionConfiguration.Content == null)
                {
                    IConfiguratableImageAction action
                        = uiActionConfiguration.DataContext as IConfiguratableImageAction;
                    uiActionConfiguration.Content = action.SettingUi;
                }

                uiActionConfiguration.Visibility = Visibility.Visible;
            }
        }

        private void Action_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!_showActionConfiguration)
                return;

            UserControl uiActionConfiguration = GetControlInItemControl<UserControl>(ActionItemsControl,
                sender as FrameworkElement, RADIOBUTTON_ACTION_NAME, UICONTENT_ACTION_CONFIGURATION_NAME);

            // Hidden rather than Collapsed, so the host keeps its layout space.
            if (uiActionConfiguration != null && uiActionConfiguration.Visibility == Visibility.Visible)
                uiActionConfiguration.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Searches the generated item containers for the one whose template part named elementName
        /// is the given element, then returns that container's part named targetName as T. Returns
        /// null on any empty argument or when nothing matches.
        /// </summary>
        private T GetControlInItemControl<T>(ItemsControl itemsControl,
            FrameworkElement element, string elementName, string targetName) where T : class
        {
            if (itemsControl == null || element == null
                || string.IsNullOrEmpty(elementName) || string.IsNullOrEmpty(targetName))
            {
                return null;
            }

            T ret = null;

            foreach (var item in itemsControl.Items)
            {
                // An item whose container has not been generated gives null here and is skipped.
                var fe = itemsControl.ItemContainerGenerator.ContainerFromItem(item) as FrameworkElement;
                if (fe == null)
                {
                    continue;
                }

                var elem = itemsControl.ItemTemplate.FindName(elementName, fe);
                // Reference comparison picks out the item whose radio button raised the event.
                if (elem == null || element != elem)
                {
                    continue;
                }

                var target = itemsControl.ItemTemplate.FindName(targetName, fe);
                // A part found with a different type does not end the search.
                if (target != null && target is T)
                {
                    ret = target as T;
                    break;
                }
            }

            return ret;
        }

        /// <summary>
        /// Handles a radio button that is already checked when it loads, so its configuration shows
        /// without a new click.
        /// </summary>
        private void Action_Loaded(object sender, RoutedEventArgs e)
        {
            if (!_showActionConfiguration)
                return;

            RadioButton radioButton = sender as RadioButton;
            if (radioButton != null)
            {
                if (radioButton.IsChecked == true)
                {
                    Action_Checked(sender, e);
                }
            }
        }
    }
}
