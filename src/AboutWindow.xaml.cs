namespace Dorvefen.Printing.PSPrinterExtension
{
    using System.Windows;

    /// <summary>
    /// Shows the queue name and the printer picture of its DataContext, the preferences window.
    /// </summary>
    public partial class AboutWindow : Window
    {
        public AboutWindow()
        {
            InitializeComponent();
        }
    }
}
