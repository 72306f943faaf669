/*
 * Groups printer settings under one device unique ID with a count; the two name lists start empty,
 * but lstPrinter stays null until assigned.
 */
using System;
using System.Collections.Generic;

namespace TELRORIX.Entity
{
    public class PrinterDeviceUID
    {
        public String deviceUniqueID { get; set; }
        public List<PrinterSetting> lstPrinter { get; set; }
        public int count { get; set; }
        public List<String> lstNameOSIgnore = new List<string>();
        public string nameOSDisplay { get; set; }
        public List<String> lstNameOSDisplay = new List<string>();
    }
}
