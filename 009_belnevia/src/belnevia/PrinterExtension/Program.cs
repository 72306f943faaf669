using System;
using System.Windows;
using PrinterExtensionHost;
using PrinterExtensionLibrary;

namespace belnevia.PrinterExtension
{
    /// <summary>
    /// The print system starts this program for the printer's extension. It connects to the host
    /// and answers each Printing Preferences request with a PrintPreference window on that
    /// request's ticket and queue; the program ends when the last window closes.
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            Application app = new Application();
            PrinterExtensionManager manager = new PrinterExtensionManager();
            manager.PrintPreferences += (sender, e) =>
            {
                PrintPreference window = new PrintPreference();
                window.Initialize(e);
                window.Show();
            };
            manager.EnableEvents();
            app.Run();
        }
    }
}
