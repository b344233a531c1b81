namespace Dorvefen.Printing.PSPrinterExtension.Helpers
{
    using System.Xml.Linq;

    /// <summary>
    /// Holds bidi data from the printer, an XML document.
    /// </summary>
    public class BidiHelper
    {
        private readonly XDocument bidiData;

        public BidiHelper(string bidiData)
        {
            this.bidiData = XDocument.Parse(bidiData);
        }
    }
}
