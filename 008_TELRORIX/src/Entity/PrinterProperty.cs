/*
 * Holds a printer's name, icon path and warning icon as strings.
 */
using System;

namespace TELRORIX.Entity
{
    public class PrinterProperty
    {
        public String printerName { get; set; }
        public String iconPath { get; set; }
        public string iconWarning { get; set; }
    }
}
