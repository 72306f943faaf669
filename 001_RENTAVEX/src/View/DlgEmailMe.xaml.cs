/*
 * Dialog for editing an email subject that passes the text through the shared static
 * Utility.emailSubjectUtil: the constructor fills the text box from it, the left button writes the
 * edited text back, and the close button clears it to empty.
 */
namespace RENTAVEX.View
{
    using RENTAVEX.Common;
    using System.Windows;
    using System.Windows.Controls;
    using System.Net.NetworkInformation;
    using System.Windows.Threading;
    using System.Windows.Forms;
    using TELRORIX.Common;
    using Microsoft.Win32;
    using TELRORIX;

    /// <summary>
    /// Interaction logic for DlgEmailMe.xaml
    /// </summary>
    public partial class DlgEmailMe : MahApps.Metro.Controls.MetroWindow
    {
        public DlgEmailMe()
        {
            InitializeComponent();
            Initialize();
            tbx_EmailSubject.Text = Utility.emailSubjectUtil;
        }

        public bool Initialize()
        {
            return Utility.MultiLanguage(this);
        }
        private void btnClose_Click_1(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            Utility.emailSubjectUtil = string.Empty;
            this.Close();
        }

        private void btnLeft_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
            // Setting DialogResult on a window opened with ShowDialog closes it, so no Close call
            // is needed; the right button leaves the stored subject as it was.
            Utility.emailSubjectUtil = tbx_EmailSubject.Text;
        }

        private void btnRight_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            
            this.Close();
        }
    }
}
