// Stand-in for the Windows printer extension API (printerextension.dll) with the spooler and the
// printer behind it, which no package serves. It holds only the members that the program calls:
// the manager raises one driver event for the queue described in PrinterQueue.xml beside the
// program, the queue answers each bidi query with status 0, and the request reports its outcome
// on standard output.
namespace Dorvefen.Printing.PSPrinterExtension
{
    using System;
    using System.IO;

    public class PrinterExtensionManager
    {
        public event EventHandler<PrinterExtensionEventArgs> OnDriverEvent;

        /// <summary>
        /// Raises one driver event, as the print system does when the user opens the printing
        /// preferences of the queue.
        /// </summary>
        public void EnableEvents(Guid printerExtensionId)
        {
            PrinterQueue queue = new PrinterQueue(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PrinterQueue.xml"));
            if (OnDriverEvent != null)
            {
                OnDriverEvent(this, new PrinterExtensionEventArgs(queue, new PrintSchemaTicket(queue), new PrinterExtensionRequest(), IntPtr.Zero));
            }
        }
    }

    public class PrinterExtensionEventArgs : EventArgs
    {
        public PrinterExtensionEventArgs(IPrinterQueue queue, IPrintSchemaTicket ticket, PrinterExtensionRequest request, IntPtr windowParent)
        {
            Queue = queue;
            Ticket = ticket;
            Request = request;
            WindowParent = windowParent;
        }

        public IPrinterQueue Queue { get; private set; }

        public IPrintSchemaTicket Ticket { get; private set; }

        public PrinterExtensionRequest Request { get; private set; }

        public IntPtr WindowParent { get; private set; }
    }

    public class PrinterExtensionRequest
    {
        public void Cancel(int hresult, string logMessage)
        {
            Console.WriteLine("Request cancelled ({0}): {1}", hresult, logMessage);
        }

        public void Complete()
        {
            Console.WriteLine("Request completed");
        }
    }

    public interface IPrinterQueue
    {
        string Name { get; }

        event EventHandler<PrinterQueueEventArgs> OnBidiResponseReceived;

        void SendBidiQuery(string bidiQuery);
    }

    public class PrinterQueueEventArgs : EventArgs
    {
        public PrinterQueueEventArgs(int statusHResult)
        {
            StatusHResult = statusHResult;
        }

        public int StatusHResult { get; private set; }
    }
}
