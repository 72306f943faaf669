/*
 * Groups printer settings under one port name with a count and driver and name lists; those lists
 * start empty, while lstPrinter stays null until assigned.
 */
using System;
using System.Collections.Generic;

namespace TELRORIX.Entity
{
    public class PrinterPortName
    {
        public String portName { get; set; }
        public List<PrinterSetting> lstPrinter { get; set; }
        public int count { get; set; }
        public List<String> lstNameOSIgnore = new List<string>();
        public List<String> lstDriverName = new List<string>();
        public string nameOSDisplay { get; set; }
        public List<String> lstNameOSDisplay = new List<string>();
    }
}
