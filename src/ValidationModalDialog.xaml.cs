namespace Dorvefen.Printing.PSPrinterExtension
{
    using System;
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Covers the window while a print ticket operation runs, and raises Completed with the
    /// operation's result when it ends.
    /// </summary>
    public partial class ValidationModalDialog : UserControl
    {
        public event EventHandler<PrintSchemaAsyncOperationEventArgs> Completed;

        public ValidationModalDialog()
        {
            InitializeComponent();
        }

        public void StartAsyncOperation(IPrintSchemaAsyncOperation operation)
        {
            Visibility = Visibility.Visible;
            operation.Completed += OperationCompleted;
            operation.Start();
        }

        private void OperationCompleted(object sender, PrintSchemaAsyncOperationEventArgs e)
        {
            // The operation may complete on another thread; the dialog is hidden on its own.
            Dispatcher.Invoke((Action)(() => Visibility = Visibility.Collapsed));
            if (Completed != null)
            {
                Completed(this, e);
            }
        }
    }
}
