using System;

namespace PrinterExtensionLibrary.Types
{
    public interface IPrinterQueue
    {
        string Name { get; }
    }

    /// <summary>
    /// How the extension answers the event: Complete hands the edited ticket back, Cancel leaves
    /// the settings as they were.
    /// </summary>
    public interface IPrinterExtensionRequest
    {
        void Complete();
        void Cancel(int hresult, string logMessage);
    }

    /// <summary>
    /// What the host hands over with an event: the queue, its ticket, the request to answer, and
    /// the window the dialog belongs to.
    /// </summary>
    public class PrinterExtensionEventArgs : EventArgs
    {
        public IPrinterQueue Queue { get; set; }
        public IPrintSchemaTicket Ticket { get; set; }
        public IPrinterExtensionRequest Request { get; set; }
        public IntPtr WindowParent { get; set; }
    }
}
