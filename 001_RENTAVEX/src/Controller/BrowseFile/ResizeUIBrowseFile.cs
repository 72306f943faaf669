/*
 * Holds the column widths of the browse-file list as bindable properties whose backing values are
 * static, so every instance reads and writes the same widths. The setters for type, name,
 * modified, size and location clamp the value to the MinWitdh floor before storing it. Each of
 * these setters passes its own property name to SetProperty.
 */
using System.Windows;
using System.Windows.Controls;
using TELRORIX.Common;
using TELRORIX.Entity;
using TELRORIX;
using Microsoft.Win32;
using RENTAVEX.Common;

namespace RENTAVEX.Controller.BrowseFile
{
    public class ResizeUIBrowseFile : PropertyChangeBase
    {
        public double WitdhIsCheck
        {
            get
            {
                return ResizeUIBrowseFile.witdhIsCheck;
            }
            set
            {
                SetProperty<double>(ref ResizeUIBrowseFile.witdhIsCheck, 27d, null);
            }
        }
        public double WitdhIsType
        {
            get
            {
                return ResizeUIBrowseFile.witdhIsType; ;
            }
            set
            {
                // A change made through any instance updates the shared static field, so every
                // other instance returns the new width on its next read.
                SetProperty<double>(ref ResizeUIBrowseFile.witdhIsType, value < MinWitdh ? MinWitdh : value, "WitdhIsType");
            }
        }
        public double WitdhIsName
        {
            get
            {
                return ResizeUIBrowseFile.witdhIsName; ;
            }
            set
            {
                SetProperty<double>(ref ResizeUIBrowseFile.witdhIsName, value < MinWitdh ? MinWitdh : value, "WitdhIsName");
            }
        }
        public double WitdhIsModified
        {
            get
            {
                return ResizeUIBrowseFile.witdhIsModified; ;
            }
            set
            {
                SetProperty<double>(ref ResizeUIBrowseFile.witdhIsModified, value < MinWitdh ? MinWitdh : value, "WitdhIsModified");
            }
        }
        public double WitdhIsSize
        {
            get
            {
                return ResizeUIBrowseFile.witdhIsSize; ;
            }
            set
            {
                SetProperty<double>(ref ResizeUIBrowseFile.witdhIsSize, value < MinWitdh ? MinWitdh : value, "WitdhIsSize");
            }
        }
        public double WitdhIsLocation
        {
            get
            {
                return ResizeUIBrowseFile.witdhIsLocation; ;
            }
            set
            {
                SetProperty<double>(ref ResizeUIBrowseFile.witdhIsLocation, value < MinWitdh ? MinWitdh : value, "WitdhIsLocation");
            }
        }
        /// <summary>
        /// Floor used by the clamping setters: a requested width of 25 is stored as 40, while 120
        /// is stored unchanged.
        /// </summary>
        private double MinWitdh = 40d;
        /// <summary>
        /// Starting width of the check column, held in a static field shared across instances.
        /// </summary>
        public static double witdhIsCheck = 27d;
        /// <summary>
        /// These widths start at 0 and stay at 0 until first assigned, because the getters return
        /// the static field directly without clamping.
        /// </summary>
        public static double witdhIsType;
        public static double witdhIsName;
        public static double witdhIsModified;
        public static double witdhIsSize;
        public static double witdhIsLocation;
    }
}
