/*
 * Bindable record describing one printer for display, with text fields for its identity,
 * connection, status, icons and an ignore list. Each public property reads a private backing field
 * and writes through the inherited SetProperty, passing that field by reference so the base class
 * updates it. The public names begin with a lowercase m_ and the backing fields with m_ plus an
 * uppercase letter, so each pair differs only by letter case.
 */
using TELRORIX.Entity;
using System.Collections.Generic;

namespace RENTAVEX.Entity
{
    public class FilePrinterData : PropertyChangeBase
    {
        /// <summary>
        /// This is a backing field. Assign through m_name instead, because writing the field
        /// directly skips SetProperty.
        /// </summary>
        private string m_Name;
        public string m_name
        {
            get { return m_Name; }
            set { SetProperty(ref m_Name, value); }
        }

        private string m_IpAddress;
        public string m_ipAddress
        {
            get { return m_IpAddress; }
            set { SetProperty(ref m_IpAddress, value); }
        }

        private string m_Status;
        public string m_status
        {
            get { return m_Status; }
            set { SetProperty(ref m_Status, value); }
        }

        private string m_IconPath;
        public string m_iconPath
        {
            get { return m_IconPath; }
            set { SetProperty(ref m_IconPath, value); }
        }

        private string m_Connect;
        public string m_connect
        {
            get { return m_Connect; }
            set { SetProperty(ref m_Connect, value); }
        }
        /// <summary>
        /// Model may in
        /// </summary>
        private string m_PrinterModel;
        public string m_printerModel
        {
            get { return m_PrinterModel; }
            set { SetProperty(ref m_PrinterModel, value); }
        }
        /// <summary>
        /// Driver cua may in
        /// </summary>
        private string m_PrinterDriver;
        public string m_printerDriver
        {
            get { return m_PrinterDriver; }
            set { SetProperty(ref m_PrinterDriver, value); }
        }
        /// <summary>
        /// Port of printer
        /// </summary>
        private string m_PrinterPort;
        public string m_printerPort
        {
            get { return m_PrinterPort; }
            set { SetProperty(ref m_PrinterPort, value); }
        }

        /// <summary>
        /// The warning state is kept as a string rather than a bool, like every other scalar here.
        /// </summary>
        private string m_IsWarning;
        public string m_isWarning
        {
            get { return m_IsWarning; }
            set { SetProperty(ref m_IsWarning, value); }
        }

        /// <summary>
        /// Anh bao loi
        /// </summary>
        private string m_IconError;
        public string m_iconError
        {
            get { return m_IconError; }
            set { SetProperty(ref m_IconError, value); }
        }

        private string m_DeviceUniqueID;
        public string m_deviceUniqueID
        {
            get { return m_DeviceUniqueID; }
            set { SetProperty(ref m_DeviceUniqueID, value); }
        }

        private System.Collections.Generic.List<string> m_LstNameOSIgnore;

        /// <summary>
        /// Only replacing the whole list goes through SetProperty. Adding or removing items in
        /// place never calls this setter.
        /// </summary>
        public List<string> m_lstNameOSIgnore
        {
            get { return m_LstNameOSIgnore; }
            set { SetProperty(ref m_LstNameOSIgnore, value); }
        }
    }
}
