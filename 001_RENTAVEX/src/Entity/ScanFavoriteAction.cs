using System.Windows;
using System.Windows.Media;
using RENTAVEX.Common;
using TELRORIX.Entity;

namespace RENTAVEX.Entity
{
    /// <summary>
    /// Class ScanFavoriteAction
    /// </summary>
    public class ScanFavoriteAction: PropertyChangeBase
    {
        /// <summary>
        /// Get or set ScanSettingName
        /// </summary>
        public string ScanSettingName
        {
            // All observable members below go through SetProperty so bound item templates refresh
            // on change.
            get { return _scanSettingName; }
            set { SetProperty(ref _scanSettingName, value); }
        }

        private string _scanSettingName;

        /// <summary>
        /// Get or set Property
        /// </summary>
        public string Property
        {
            // Raises change notification through SetProperty like the other observable members.
            get { return _property; }
            set { SetProperty(ref _property, value); }
        }

        private string _property;

        /// <summary>
        /// Get or set TypeFile
        /// </summary>
        public ImageSource TypeFile { get; set; }

        /// <summary>
        /// Get or set DisplayName
        /// </summary>
        public string DisplayName { get { return _displayName; } set { SetProperty(ref _displayName, value); } }

        private string _displayName;

        /// <summary>
        /// Get or set Type
        /// </summary>
        public string Type { get { return _type; } set { SetProperty(ref _type, value); } }

        private string _type;

        /// <summary>
        /// Get or set IsOCR
        /// </summary>
        public bool IsOCR { get { return _isOCR; } set { SetProperty(ref _isOCR, value); } }

        private bool _isOCR;

        /// <summary>
        /// Get or set DisplayCYMEREL
        /// </summary>
        public Visibility DisplayCYMEREL { get { return _displayCYMEREL; } set { SetProperty(ref _displayCYMEREL, value); } }

        /// <summary>
        /// Defaults to Visibility.Visible, the enum's zero value, until assigned.
        /// </summary>
        private Visibility _displayCYMEREL;

        /// <summary>
        /// Get or set IsEnable
        /// </summary>
        public bool IsEnable { get { return _isEnable; } set { SetProperty(ref _isEnable, value); } }

        /// <summary>
        /// Defaults to false, so a new action stays disabled until IsEnable is set.
        /// </summary>
        private bool _isEnable;

        /// <summary>
        /// Get or set csc_ToolTip
        /// </summary>
        public string csc_ToolTip { get { return _csc_ToolTip; } set { SetProperty(ref _csc_ToolTip, value); } }

        private string _csc_ToolTip;

        /// <summary>
        /// Get or set csc_Opacity
        /// </summary>
        public string csc_Opacity { get { return _csc_Opacity; } set { SetProperty(ref _csc_Opacity, value); } }

        /// <summary>
        /// Stored as a string rather than a number, so it is passed to bindings as text.
        /// </summary>
        private string _csc_Opacity;

        /// <summary>
        /// Get or set ScanFavortiteData
        /// </summary>
        public RENTAVEX.Common.ScanFavortiteItem ScanFavortiteData { get { return scanFavortiteData; } set { SetProperty(ref scanFavortiteData, value); } }

        /// <summary>
        /// Holds the saved favourite entry behind this action; null until assigned.
        /// </summary>
        private ScanFavortiteItem scanFavortiteData;
    }
}
