// Stand-in for the Windows print system's printer-extension manager, which tells a printer
// extension of a user's Printing Preferences request. Here each folder under Queues beside the
// program is one print queue, named as the folder, holding PrintTicket.xml (the user's
// preferences) and PrintCapabilities.xml (what the printer offers).
using System;
using System.IO;
using PrinterExtensionLibrary.Types;

namespace PrinterExtensionHost
{
    public class PrinterExtensionManager
    {
        public event EventHandler<PrinterExtensionEventArgs> PrintPreferences;

        /// <summary>Raises PrintPreferences once for each queue folder, as if each one's preferences were opened.</summary>
        public void EnableEvents()
        {
            foreach (string folder in Directory.GetDirectories(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Queues")))
            {
                string ticketPath = Path.Combine(folder, "PrintTicket.xml");
                PrintSchemaCapabilities capabilities = new PrintSchemaCapabilities(File.ReadAllBytes(Path.Combine(folder, "PrintCapabilities.xml")));
                PrintSchemaTicket ticket = new PrintSchemaTicket(File.ReadAllBytes(ticketPath), capabilities);
                PrintPreferences(this, new PrinterExtensionEventArgs
                {
                    Queue = new PrinterQueue { Name = Path.GetFileName(folder) },
                    Ticket = ticket,
                    Request = new PrinterExtensionRequest { Ticket = ticket, TicketPath = ticketPath },
                    WindowParent = IntPtr.Zero
                });
            }
        }

        private class PrinterQueue : IPrinterQueue
        {
            public string Name { get; set; }
        }

        /// <summary>Complete stores the edited ticket as the queue's preferences; Cancel leaves them as they were.</summary>
        private class PrinterExtensionRequest : IPrinterExtensionRequest
        {
            public PrintSchemaTicket Ticket { get; set; }
            public string TicketPath { get; set; }

            public void Complete()
            {
                File.WriteAllBytes(TicketPath, Ticket.Content);
            }

            public void Cancel(int hresult, string logMessage)
            {
            }
        }
    }
}
