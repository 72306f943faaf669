/*
 * Metro-styled dialog that applies localized text through Utility.MultiLanguage when it is built,
 * sizes itself just under the caller's width, and closes when its left button is clicked.
 */
namespace RENTAVEX.View
{
    using RENTAVEX.Common;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Forms;
    using DLDPHIF;
    using System.ComponentModel.Composition;
    using System.ComponentModel.Composition.Hosting;

    /// <summary>
    /// Interaction logic for DlgCenterButton.xaml
    /// </summary>
    public partial class DlgCenterButton :MahApps.Metro.Controls.MetroWindow
    {
        public DlgCenterButton(double width)
        {
            InitializeComponent();
            Initialize();
            // Two units narrower than the width passed in, so 600 gives 598; the Initialize result
            // is not checked here.
            Width = width - 2;
        }
        private void btnLeft_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        public bool Initialize()
        {
            return Utility.MultiLanguage(this);
        }

    }
}
