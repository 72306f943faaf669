/*
 * Represents one file or folder item in a browse listing. Its name, update time and size are not
 * stored; each read looks them up in the attributes list through GetAttributeValue. Every instance
 * starts with its own frozen default folder image.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media.Imaging;

namespace BRIVANIA.Entity
{
    public class Child : PropertyChangeBase
    {
		public delegate void CompleteDelegate();	

        #region Variables
        public bool callevent = true;
        public bool isLocal;
        private bool _check;
        private BitmapImage imagefolder;
        private string _extension = string.Empty;
        #endregion

        #region Properties
        /// <summary>
        /// Every write, even one that keeps the same value, sets callevent back to true after
        /// SetProperty runs.
        /// </summary>
        public bool check
        {
            get { return _check; }
            set
            {
                SetProperty(ref _check, value);
                callevent = true;
            }
        }

        public bool intImage = true;

        public string service { get; set; }
        public string location { get; set; }
        public string ToolTipInfo { get; set; }

        public string type { get; set; }

        public string extension
        {
            get
            {
                return _extension;
            }
        }

        /// <summary>
        /// Hidden when type equals Constants.BROWSE_FILE_CONTAINER, and Visible for any other type,
        /// including null.
        /// </summary>
        public Visibility VisibilityFolder
        {
            get
            {
                if (type == Constants.BROWSE_FILE_CONTAINER)
                {
                    return Visibility.Hidden;
                }
                else
                {
                    return Visibility.Visible;
                }
            }
        }

        public string id { get; set; }

        public string name
        {
            get { return GetAttributeValue("NAME"); }
        }

        /// <summary>
        /// Returns null when the UPDATED attribute is missing or empty, or when the lookup or
        /// DateTime.Parse throws; parsing uses the current culture.
        /// </summary>
        public DateTime? update
        {
            get
            {
                var strUpdate = string.Empty;
                try
                {
                    strUpdate = GetAttributeValue("UPDATED");
                    if (!string.IsNullOrEmpty(strUpdate))
                        return DateTime.Parse(strUpdate);
                    else
                        return null;
                }
                catch { return null; }
            }
        }

        /// <summary>
        /// Reports kilobytes by integer division, so "2048" gives 2 and "1023" gives 0. Non-empty
        /// text that long.TryParse rejects leaves sizes at 0, so the result is 0, not null.
        /// </summary>
        public long? size
        {
            get
            {
                var strSize = string.Empty;
                long sizes = 0;
                try
                {
                    strSize = GetAttributeValue("SIZE");
                    if (!string.IsNullOrEmpty(strSize))
                    {
                        long.TryParse(strSize, out sizes);
                        return sizes/1024;
                    }
                    else
                    {
                        return null;
                    }
                }

                catch { return null; }
            }
        }

        public List<Attribute> attributes { get; set; }
        public List<object> tags { get; set; }

        /// <summary>
        /// Matches on the third colon-separated part of each attribute name, so "a:b:SIZE" matches
        /// "SIZE". The first match wins and a null value becomes an empty string; no attributes or
        /// no match also give an empty string.
        /// </summary>
        public string GetAttributeValue(string name)
        {
            if (attributes != null)
                foreach (Attribute item in attributes)
                {
                    string itemName = item.name.Split(':')[2];
                    if (itemName == name)
                        return item.value == null ? string.Empty : item.value;
                }
            return String.Empty;
        }


        public BitmapImage imageFolder { get { return imagefolder; } set { imagefolder = value; } } 

        #endregion

        /// <summary>
        /// Freezing makes the image read-only, so it can be used from threads other than the one
        /// that created it.
        /// </summary>
        public Child()
        {
            imagefolder = new BitmapImage(new Uri(Constants.IMG_DEFAULT_FOLDER_CYMEREL));
            imagefolder.Freeze();
        }

    }
}
