/*
 * Holds printer alert data: AlertDescription carries one alert's fields, and ListAlertDescription
 * keeps a list of those alerts plus a Current alert whose values it also copies into its own
 * fields. Every property setter goes through SetProperty from PropertyChangeBase. Add, the Current
 * setter and Clear all take the same lock, so they run one at a time. Add swaps in a new list and
 * leaves the old one unchanged, while Clear empties the old list before it swaps.
 */
using System.Collections.Generic;

namespace TELRORIX.Entity
{
    /// <summary>
    /// lớp phụ vụ việc thông báo lỗi với 1 máy in đã chọn
    /// </summary>
    public class ListAlertDescription : PropertyChangeBase
    {
        /// <summary>
        /// Each public field here is the backing store of the lower-case property after it, and
        /// writing the field directly skips SetProperty.
        /// </summary>
        public string alert_Icon;
        public string alert_icon
        {
            get { return this.alert_Icon; }
            set { this.SetProperty(ref this.alert_Icon, value); }
        }
        public string alert_ModelName;
        public string alert_modelName
        {
            get { return this.alert_ModelName; }
            set { this.SetProperty(ref this.alert_ModelName, value); }
        }
        public string alert_DriverName;
        public string alert_driverName
        {
            get { return this.alert_DriverName; }
            set { this.SetProperty(ref this.alert_DriverName, value); }
        }
        public string alert_Text;
        public string alert_text
        {
            get { return this.alert_Text; }
            set { this.SetProperty(ref this.alert_Text, value); }
        }
        public string alert_Link;
        public string alert_link
        {
            get { return this.alert_Link; }
            set { this.SetProperty(ref this.alert_Link, value); }
        }
        public string alert_Id;
        public string alert_id
        {
            get { return this.alert_Id; }
            set { this.SetProperty(ref this.alert_Id, value); }
        }
        public string alert_Code;
        public string alert_code
        {
            get { return this.alert_Code; }
            set { this.SetProperty(ref this.alert_Code, value); }
        }
        public string alert_Showmehow;
        public string alert_showmehow
        {
            get { return this.alert_Showmehow; }
            set { this.SetProperty(ref this.alert_Showmehow, value); }
        }
        public string alert_Showmehow_id;
        public string alert_showmehow_id
        {
            get { return this.alert_Showmehow_id; }
            set { this.SetProperty(ref this.alert_Showmehow_id, value); }
        }
        public double alert_Width;
        public double alert_width
        {
            get { return this.alert_Width; }
            set { this.SetProperty(ref this.alert_Width, value); }
        }
        public string alert_Address;
        public string alert_address
        {
            get { return this.alert_Address; }
            set { this.SetProperty(ref this.alert_Address, value); }
        }
        public string alert_PortName;
        public string alert_portName
        {
            get { return this.alert_PortName; }
            set { this.SetProperty(ref this.alert_PortName, value); }
        }
        public bool alert_IsWarning;
        public bool alert_isWarning
        {
            get { return this.alert_IsWarning; }
            set { this.SetProperty(ref this.alert_IsWarning, value); }
        }

        /// <summary>
        /// Add replaces this list with a new instance instead of changing it.
        /// </summary>
        public List<AlertDescription> _lstAlertDescription = new List<AlertDescription>();
        /// <summary>
        /// Add, the Current setter and Clear hold this lock, but the ListAlert getter reads without
        /// it.
        /// </summary>
        private readonly object _lockAlertDescription = new object();

        /// <summary>
        /// Returns the list object that is stored at the moment of the call. After a later Add,
        /// that object still holds only the old items, so a caller that needs the new entry must
        /// read ListAlert again.
        /// </summary>
        public List<AlertDescription> ListAlert
        {
            get { return this._lstAlertDescription; }
        }

        public void Add(AlertDescription temp)
        {
            // Taking the lock before copying stops two Add calls at the same time from copying the
            // same old list, which would lose one of the new entries.
            lock (_lockAlertDescription)
            {

                // Copy-on-write: with two alerts stored, the new list gets those two plus temp,
                // three in all, and only then replaces the field, so the old two-item list is
                // untouched. A null field counts as an empty list, and temp is added even if it is
                // null or already present.
                List<AlertDescription> newList = new List<AlertDescription>();
                //tao 1 instance moi
                if (this._lstAlertDescription != null)
                {
                    newList.AddRange(this._lstAlertDescription);
                }
                newList.Add(temp);

                this.SetProperty(ref this._lstAlertDescription, newList);
            }
        }
        /// <summary>
        /// The Current setter copies values into this one instance and never replaces it, so
        /// anything holding a reference to Current sees the new values on the same object.
        /// </summary>
        public AlertDescription current = new AlertDescription();
        public AlertDescription Current
        {
            get { return this.current; }
            set
            {
                lock (_lockAlertDescription)
                {
                    List<AlertDescription> temp = new List<AlertDescription>();
                    //tao 1 instance moi
                    if (this._lstAlertDescription != null)
                    {
                        temp.AddRange(this._lstAlertDescription);
                    }
                    // value must not be null, since each of its fields is read here. The fields
                    // are copied one at a time, so current and value stay separate objects.
                    current.alert_code = value.alert_code;
                    current.alert_icon = value.alert_icon;
                    current.alert_id = value.alert_id;
                    current.alert_link = value.alert_link;
                    current.alert_showmehow = value.alert_showmehow;
                    current.alert_showmehow_id = value.alert_showmehow_id;
                    current.alert_text = value.alert_text;
                    current.alert_width = value.alert_width;

                    current.alert_address = value.alert_address;
                    current.alert_modelName = value.alert_modelName;
                    current.alert_driverName = value.alert_driverName;
                    current.alert_portName = value.alert_portName;
                    current.alert_isWarning = value.alert_isWarning;

                    // Copies the same thirteen values into this object's own fields through
                    // SetProperty, so after a set the list object's alert_* properties match
                    // Current.
                    this.SetProperty(ref this.alert_Code, value.alert_code);
                    this.SetProperty(ref this.alert_Icon, value.alert_icon);
                    this.SetProperty(ref this.alert_Id, value.alert_id);
                    this.SetProperty(ref this.alert_Link, value.alert_link);
                    this.SetProperty(ref this.alert_Showmehow, value.alert_showmehow);
                    this.SetProperty(ref this.alert_Showmehow_id, value.alert_showmehow_id);
                    this.SetProperty(ref this.alert_Text, value.alert_text);
                    this.SetProperty(ref this.alert_Width, value.alert_width);

                    this.SetProperty(ref this.alert_Address, value.alert_address);
                    this.SetProperty(ref this.alert_ModelName, value.alert_modelName);
                    this.SetProperty(ref this.alert_DriverName, value.alert_driverName);
                    this.SetProperty(ref this.alert_PortName, value.alert_portName);
                    this.SetProperty(ref this.alert_IsWarning, value.alert_isWarning);
                }
            }
        }
        /// <summary>
        /// Remove alert
        /// </summary>
        public void Clear()
        {
            // Only Current and the list are reset. This object's own alert_* fields keep the
            // values the Current setter last copied into them.
            lock (_lockAlertDescription)
            {
                //khoi tao
                current.alert_code = null;
                current.alert_icon = null;
                current.alert_id = null;
                current.alert_link = null;
                current.alert_showmehow = null;
                current.alert_showmehow_id = null;
                current.alert_text = null;
                current.alert_width = 0;

                current.alert_address = null;
                // Model, driver and port names reset to an empty string while the other text
                // fields reset to null, so code reading Current after Clear must handle both.
                current.alert_modelName = string.Empty;
                current.alert_driverName = string.Empty;
                current.alert_portName = string.Empty;
                current.alert_isWarning = false;

                List<AlertDescription> temp = new List<AlertDescription>();
                // Empties the existing list object in place before the swap, so anyone still
                // holding an earlier ListAlert reference also sees it emptied, unlike after Add.
                this._lstAlertDescription.Clear();

                this.SetProperty(ref this._lstAlertDescription, temp);
            }
        }
    }


    /// <summary>
    /// One alert's values, which ListAlertDescription copies field by field into its Current
    /// instance and into its own matching fields.
    /// </summary>
    public class AlertDescription : PropertyChangeBase
    {
        public string alert_Icon;
        public string alert_icon
        {
            get { return this.alert_Icon; }
            set { this.SetProperty(ref this.alert_Icon, value); }
        }

        public string alert_Text;
        public string alert_text
        {
            get { return this.alert_Text; }
            set { this.SetProperty(ref this.alert_Text, value); }
        }
        public string alert_Link;
        public string alert_link
        {
            get { return this.alert_Link; }
            set { this.SetProperty(ref this.alert_Link, value); }
        }
        public string alert_Id;
        public string alert_id
        {
            get { return this.alert_Id; }
            set { this.SetProperty(ref this.alert_Id, value); }
        }
        public string alert_Code;
        public string alert_code
        {
            get { return this.alert_Code; }
            set { this.SetProperty(ref this.alert_Code, value); }
        }
        public string alert_Showmehow;
        public string alert_showmehow
        {
            get { return this.alert_Showmehow; }
            set { this.SetProperty(ref this.alert_Showmehow, value); }
        }
        public string alert_Showmehow_id;
        public string alert_showmehow_id
        {
            get { return this.alert_Showmehow_id; }
            set { this.SetProperty(ref this.alert_Showmehow_id, value); }
        }
        public double alert_Width;
        public double alert_width
        {
            get { return this.alert_Width; }
            set { this.SetProperty(ref this.alert_Width, value); }
        }
        #region "Add ModelName to Alert triggering reset"
        public string alert_Address;
        public string alert_address
        {
            get { return this.alert_Address; }
            set { this.SetProperty(ref this.alert_Address, value); }
        }
        public string alert_ModelName;
        public string alert_modelName
        {
            get { return this.alert_ModelName; }
            set { this.SetProperty(ref this.alert_ModelName, value); }
        }
        #endregion
        public string alert_DriverName;
        public string alert_driverName
        {
            get { return this.alert_DriverName; }
            set { this.SetProperty(ref this.alert_DriverName, value); }
        }

        #region "Support multi SNMP"
        public string alert_PortName;
        public string alert_portName
        {
            get { return this.alert_PortName; }
            set { this.SetProperty(ref this.alert_PortName, value); }
        }
        #endregion

        public bool alert_IsWarning;
        public bool alert_isWarning
        {
            get { return this.alert_IsWarning; }
            set { this.SetProperty(ref this.alert_IsWarning, value); }
        }
    }
}
