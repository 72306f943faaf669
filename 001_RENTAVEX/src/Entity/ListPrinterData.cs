/*
 * Keeps the fields of a selected printer together with a list of FilePrinterData entries, with
 * list changes guarded by one lock. Add copies the existing entries into a new list, appends the
 * new entry, and swaps the new list in, so each Add produces a new ListData reference. The Current
 * setter copies every printer field from the given entry into the held current object and also
 * writes the same values into this object's own fields. Clear nulls the current object's fields,
 * empties the old list in place and swaps in a new empty list, but it leaves this object's own
 * printer fields as they were.
 */
using System.Collections.Generic;
using System.Windows.Media;
using System.Windows;
using Brush = System.Windows.Media.Brush;
using Brushes = System.Windows.Media.Brushes;
using TELRORIX.Common;
using TELRORIX.Entity;
using RENTAVEX.Entity;
using System.Linq.Expressions;
using MahApps.Metro.Controls;

namespace RENTAVEX.Entity
{
    public class ListPrinterData : PropertyChangeBase
    {
        /// <summary>
        /// Private backing fields; the public members with the lowercase m_ names below wrap them
        /// and write them through SetProperty.
        /// </summary>
        private string m_Name;
        private string m_IpAddress;
        private string m_Status;
        private string m_IconPath;
        private string m_Connect;
        private string m_PrinterModel;
        private string m_PrinterDriver;
        private string m_PrinterPort;
        private string m_IsWarning;
        private string m_IconError;
        private string m_DeviceUniqueID;
        private List<string> m_LstNameOSIgnore;
        public string m_name { get { return m_Name; } set { SetProperty(ref m_Name, value); } }
        public string m_ipAddress { get { return m_IpAddress; } set { SetProperty(ref m_IpAddress, value); } }
        public string m_status { get { return m_Status; } set { SetProperty(ref m_Status, value); } }
        public string m_iconPath { get { return m_IconPath; } set { SetProperty(ref m_IconPath, value); } }
        public string m_connect { get { return m_Connect; } set { SetProperty(ref m_Connect, value); } }
        public string m_printerModel { get { return m_PrinterModel; } set { SetProperty(ref m_PrinterModel, value); } }
        public string m_printerDriver { get { return m_PrinterDriver; } set { SetProperty(ref m_PrinterDriver, value); } }
        public string m_printerPort { get { return m_PrinterPort; } set { SetProperty(ref m_PrinterPort, value); } }
        public string m_isWarning { get { return m_IsWarning; } set { SetProperty(ref m_IsWarning, value); } }
        public string m_iconError { get { return m_IconError; } set { SetProperty(ref m_IconError, value); } }
        public string m_deviceUniqueID { get { return m_DeviceUniqueID; } set { SetProperty(ref m_DeviceUniqueID, value); } }
        public List<string> m_lstNameOSIgnore { get { return m_LstNameOSIgnore; } set { SetProperty(ref m_LstNameOSIgnore, value); } }
        /// <summary>
        /// Replaced rather than extended on each Add and Clear, so a reader holding an earlier
        /// ListData reference after Add still sees the old list object.
        /// </summary>
        private List<FilePrinterData> _listData = new List<FilePrinterData>();
        /// <summary>
        /// Serialises Add, the Current setter and Clear on one instance; the ListData getter and
        /// the single-field properties do not take this lock.
        /// </summary>
        private readonly object _listLock = new object();
        /// <summary>
        /// Returns the list object itself rather than a copy.
        /// </summary>
        public List<FilePrinterData> ListData { get { return _listData; } }

        public void Add(FilePrinterData temp)
        {
            List<FilePrinterData> l;
            // Copy-on-write: the existing entries are copied into a fresh list, the new entry is
            // appended, and the fresh list is swapped in. With entries A and B, adding C leaves
            // the old list as [A, B] and publishes [A, B, C]. Duplicate and null entries are
            // accepted.
            lock (_listLock)
            {
                l = new List<FilePrinterData>();
                if(_listData != null)
                {
                    l.AddRange(_listData);
                }
                l.Add(temp);

                SetProperty(ref _listData, l);
            }
        }
        /// <summary>
        /// Created once and kept: the Current setter copies values into this object instead of
        /// replacing it, so references taken from Current stay attached to the same object.
        /// </summary>
        private FilePrinterData current = new FilePrinterData();
        public FilePrinterData Current
        {
            get { return current; }
            set
            {
                List<FilePrinterData> l;
                // value must not be null, because every field read on it would throw
                // NullReferenceException.
                lock (_listLock)
                {
                    l = new List<FilePrinterData>();
                    if (_listData != null)
                    {
                        l.AddRange(_listData);
                    }
                    // Copies field by field into the held object through that object's own
                    // property setters.
                    current.m_name = value.m_name;
                    current.m_ipAddress = value.m_ipAddress;
                    current.m_status = value.m_status;
                    current.m_iconPath = value.m_iconPath;
                    current.m_connect = value.m_connect;
                    current.m_printerModel = value.m_printerModel;
                    current.m_printerDriver = value.m_printerDriver;
                    current.m_printerPort = value.m_printerPort;
                    current.m_isWarning = value.m_isWarning;
                    current.m_iconError = value.m_iconError;
                    current.m_lstNameOSIgnore = value.m_lstNameOSIgnore;
                    current.m_deviceUniqueID = value.m_deviceUniqueID;

                    // Writes the same values into this object's own backing fields, so that, for
                    // example, m_name here and Current.m_name agree after the setter runs.
                    SetProperty(ref m_Name, value.m_name);
                    SetProperty(ref m_IpAddress, value.m_ipAddress);
                    SetProperty(ref m_Status, value.m_status);
                    SetProperty(ref m_IconPath, value.m_iconPath);
                    SetProperty(ref m_Connect, value.m_connect);
                    SetProperty(ref m_PrinterModel, value.m_printerModel);
                    SetProperty(ref m_PrinterDriver, value.m_printerDriver);
                    SetProperty(ref m_PrinterPort, value.m_printerPort);
                    SetProperty(ref m_IsWarning, value.m_isWarning);
                    SetProperty(ref m_IconError, value.m_iconError);
                    SetProperty(ref m_LstNameOSIgnore, value.m_lstNameOSIgnore);
                    SetProperty(ref m_DeviceUniqueID, value.m_deviceUniqueID);
                }
            }
        }


        public void Clear()
        {
            List<FilePrinterData> l;
            lock (_listLock)
            {
                // Nulls the held current object's fields but not this object's own fields, which
                // keep the last selection.
                current.m_name = null;
                current.m_ipAddress = null;
                current.m_status = null;
                current.m_iconPath = null;
                current.m_connect = null;
                current.m_printerModel = null;
                current.m_printerDriver = null;
                current.m_printerPort = null;
                current.m_isWarning = null;
                current.m_iconError = null;
                current.m_lstNameOSIgnore = null;
                current.m_deviceUniqueID = null;
                l = new List<FilePrinterData>();
                // The old list is emptied in place before the new empty one is swapped in. Unlike
                // after Add, a caller still holding the previous ListData reference therefore sees
                // that list empty.
                _listData.Clear();
                SetProperty(ref _listData, l);
            }
        }
    }
}
