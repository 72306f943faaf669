/*
 * Shared list of PrinterInforINI entries; Instance creates the holder on first access, and
 * m_instance is public, so it can be replaced.
 */
using System.Collections.Generic;

namespace TELRORIX.Entity
{
    public class PrinterUpdate
    {
        public static PrinterUpdate m_instance;
        public static PrinterUpdate Instance
        {
            get { return m_instance ?? (m_instance = new PrinterUpdate()); }
        }
        public List<PrinterInforINI> PrinterModeNames = new List<PrinterInforINI>();
    }
}
