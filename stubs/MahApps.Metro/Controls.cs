// Stand-in for MahApps.Metro (not served here): plain WPF controls under the names, XAML namespace
// and members that 001 and 005 use. The overlay is a dimmed, disabled window while it is shown.
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://metro.mahapps.com/winfx/xaml/controls", "MahApps.Metro.Controls")]

namespace MahApps.Metro.Controls
{
    public class MetroWindow : Window
    {
        public bool ShowTitleBar { get; set; } = true;

        public Task ShowOverlayAsync()
        {
            Opacity = 0.6;
            IsEnabled = false;
            return Task.FromResult(0);
        }

        public Task HideOverlayAsync()
        {
            Opacity = 1;
            IsEnabled = true;
            return Task.FromResult(0);
        }
    }

    public class ProgressRing : ProgressBar
    {
        public bool IsActive
        {
            get { return IsIndeterminate; }
            set { IsIndeterminate = value; }
        }
    }

    public class MetroTabControl : TabControl
    {
    }

    public class MetroProgressBar : ProgressBar
    {
    }

    /// <summary>A check box whose text follows its state: OnLabel when checked, OffLabel when not.</summary>
    public class ToggleSwitch : CheckBox
    {
        private string m_OnLabel;
        private string m_OffLabel;

        public string OnLabel
        {
            get { return m_OnLabel; }
            set { m_OnLabel = value; ShowLabel(); }
        }

        public string OffLabel
        {
            get { return m_OffLabel; }
            set { m_OffLabel = value; ShowLabel(); }
        }

        protected override void OnChecked(RoutedEventArgs e)
        {
            ShowLabel();
            base.OnChecked(e);
        }

        protected override void OnUnchecked(RoutedEventArgs e)
        {
            ShowLabel();
            base.OnUnchecked(e);
        }

        private void ShowLabel()
        {
            Content = IsChecked == true ? m_OnLabel : m_OffLabel;
        }
    }
}
