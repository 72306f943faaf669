/*
 * Per-printer data: name, vendor DLL name, modules, alert entries and firmware version names;
 * CreateInstance makes one shared instance on its first call and returns it afterwards.
 */
using System.Collections.Generic;

namespace TELRORIX.Entity
{
    public class PrinterInforINI
    {
        /// <summary>
        /// This field is public, so code outside CreateInstance can replace or reset the shared
        /// instance.
        /// </summary>
        public static PrinterInforINI m_instanceprinter;
        public string Name { get; set; }
        public string vendorDLL { get; set; }
        public List<ModuleIni> Modules { get; set; }
        public List<Alert> AlertINI { get; set; }
        public List<string> firmwareVersionNameList = new List<string>();
        /// <summary>
        /// PrinterInforINI
        /// </summary>
        public static PrinterInforINI CreateInstance()
        {
            if (m_instanceprinter == null)
            {
                m_instanceprinter = new PrinterInforINI();
            }

            return m_instanceprinter;
        }
    }

    public class Alert
    {
        public string ShowMeHowMsgID { get; set; }
        public string ShowMeHowPDFFile { get; set; }
        public List<string> AlertCode = new List<string>();
    }
}
