namespace Dorvefen.Printing.PSPrinterExtension
{
    using System;
    using System.Windows;

    public partial class App : Application
    {
        // This printer extension's Guid, under which the driver raises its events.
        private static readonly Guid PrinterExtensionGuid = new Guid("47cae114-350c-4c03-8348-05051a15b322");

        private PrinterExtensionManager printerExtensionManager;

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            printerExtensionManager = new PrinterExtensionManager();
            printerExtensionManager.OnDriverEvent += OnDriverEvent;
            printerExtensionManager.EnableEvents(PrinterExtensionGuid);
        }

        // Driver events may come from another thread, so each window is made on the UI thread.
        private void OnDriverEvent(object sender, PrinterExtensionEventArgs eventArgs)
        {
            Dispatcher.BeginInvoke((Action)(() =>
            {
                PrintPreferenceWindow window = new PrintPreferenceWindow();
                window.Initialize(eventArgs);
                window.Show();
            }));
        }
    }
}
