/*
 * Holds display strings for one printer plus a list of ignored OS names.
 */
using System;
using System.Collections.Generic;

namespace TELRORIX.Entity
{
    public class PrinterView
    {
        public String m_name { get; set; }
        public String m_ipAddress { get; set; }
        public String m_status { get; set; }
        public String m_iconPath { get; set; }
        public String m_connect { get; set; }
        public String m_printerModel { get; set; }
        public String m_printerDriver { get; set; }
        public String m_printerPort { get; set; }
        public String m_isWarning { get; set; }
        public string m_iconError { get; set; }
        public string m_deviceUniqueID { get; set; }
        private List<String> _m_lstNameOSIgnore = new List<string>();
        /// <summary>
        /// The list starts empty, but the setter takes any value, so assigning null makes the
        /// getter return null.
        /// </summary>
        public List<String> m_lstNameOSIgnore
        {
            get
            {
                return _m_lstNameOSIgnore;
            }
            set
            {
                _m_lstNameOSIgnore = value;
            }
        }
        /// <summary>
        /// The copy shares the same ignore list instance with the original, so edits to its
        /// contents show on both.
        /// </summary>
        public PrinterView ShallowCopy()
        {
            return (PrinterView)this.MemberwiseClone();
        }
    }
}
