namespace EvdaRel.View.ScanToRenvelinSetting {
    using EvdaRel.Multilingual;
    using System.Windows.Controls;
    
    
    /// <summary>
    /// Interaction logic for ScanToDPHinfo.xaml
    /// </summary>
    public partial class ScanToRenvelinInfo : UserControl {
        
        /// <summary>
        /// This constructor will be used when the componet is created
        /// </summary>
        public ScanToRenvelinInfo(string toolTipMessage) {
            // RenvelinToolTip is created by InitializeComponent from the XAML, so it must run before
            // the tooltip content is set.
            this.InitializeComponent();
            if (!string.IsNullOrEmpty(toolTipMessage)) {
                this.RenvelinToolTip.Content = toolTipMessage;
            } else { 
                // A null or empty message falls back to the localized default, so the tooltip is
                // never blank.
                this.RenvelinToolTip.Content = EvdaRel.Multilingual.Resources.UID_ACTIONLIST_TIPS_SCANTODPH;
            }
        }
    }
}
