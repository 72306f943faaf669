using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using TELRORIX.Common;
using TELRORIX.Entity;
using TELRORIX.PrinterController;
using TELRORIX.XmlHelper;

namespace TELRORIX.UpdateFactory
{
    /// <summary>
    /// Automatic check of the printers' software (the dashboard's main page starts it once the update
    /// interval has passed): in the background each known printer is compared with the update list of the
    /// server; a printer with a newer version joins BRATEVEXUtility.ListPrinter, and the time of the
    /// check is kept as General.UpdateServiceLastCheck (Firmware.ini), where the main page reads it.
    /// </summary>
    public class AutoUpdateFW
    {
        private readonly BackgroundWorker m_Worker = new BackgroundWorker { WorkerSupportsCancellation = true };
        private readonly FirmWareUpdateUtil m_Updater = new FirmWareUpdateUtil();

        public AutoUpdateFW()
        {
            m_Worker.DoWork += Worker_DoWork;
        }

        /// <summary>Starts the check with the server's update list; nothing happens while one runs.</summary>
        public void Start(List<XmlServer.File> files)
        {
            if (!m_Worker.IsBusy)
            {
                m_Worker.RunWorkerAsync(files);
            }
        }

        /// <summary>The update data of a printer (also for the printer page's own update).</summary>
        public static UpdateFWInfomation CreateUpdateInfor(PrinterSetting printer)
        {
            return new UpdateFWInfomation
            {
                nameOS = printer.nameOS,
                PrinterModelName = printer.PrinterModelName,
                portName = printer.portName,
                driverName = printer.driverName,
                modeConnect = printer.modeConnect,
                vendorDLL = printer.vendorDLL,
                usbPortAddress = printer.usbPortAddress,
                ipv4Address = printer.ipv4Address,
                ipv6Address = printer.ipv6Address
            };
        }

        private void Worker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                List<XmlServer.File> files = (List<XmlServer.File>)e.Argument;
                foreach (PrinterSetting printer in PrinterUtil.m_printerListUtil.ToList())
                {
                    if (m_Worker.CancellationPending)
                    {
                        return;
                    }
                    LogCtrl.WritelogInfo(string.Format(LogMessage.AUTO_UPDATE_CHECK_UPDATE, printer.nameOS, DateTime.Now));
                    m_Updater.CheckForUpdate(m_Worker, printer, CreateUpdateInfor(printer), files, true);
                }
                General.Instance.UpdateServiceLastCheck = DateTime.Now.ToString(CultureInfo.CurrentCulture);
                Firmware.WriteGeneral();
                LogCtrl.WritelogInfo(LogMessage.AUTO_UPDATE_COMPLETE + General.Instance.UpdateServiceLastCheck);
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }
    }
}
