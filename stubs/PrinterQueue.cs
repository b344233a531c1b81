// Stand-in for a printer queue of the Windows print system, which no package serves. It reads the
// queue's name, copies and, for each feature, its options and selection from an XML file
// (PrinterQueue.xml beside the program), answers each bidi query with status 0, and saves a
// committed ticket back to the same file.
namespace Dorvefen.Printing.PSPrinterExtension
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Xml.Linq;

    public class PrinterQueue : IPrinterQueue, IPrintSchemaCapabilities
    {
        private readonly string path;
        private readonly XDocument document;
        private readonly Dictionary<string, List<IPrintSchemaOption>> options = new Dictionary<string, List<IPrintSchemaOption>>();

        public PrinterQueue(string path)
        {
            this.path = path;
            document = XDocument.Load(path);
            foreach (XElement feature in document.Root.Elements("Feature"))
            {
                // A From/To range stands for one option per whole number, named and shown as that
                // number.
                if (feature.Attribute("From") != null)
                {
                    int from = (int)feature.Attribute("From");
                    options[(string)feature.Attribute("Name")] = Enumerable.Range(from, (int)feature.Attribute("To") - from + 1)
                        .Select(n => (IPrintSchemaOption)new PrintSchemaOption(n.ToString(CultureInfo.InvariantCulture), n.ToString(CultureInfo.InvariantCulture))).ToList();
                }
                else
                {
                    options[(string)feature.Attribute("Name")] = feature.Elements("Option")
                        .Select(o => (IPrintSchemaOption)new PrintSchemaOption((string)o.Attribute("Name"), (string)o.Attribute("DisplayName"))).ToList();
                }
            }
        }

        public string Name
        {
            get { return (string)document.Root.Attribute("Name"); }
        }

        public event EventHandler<PrinterQueueEventArgs> OnBidiResponseReceived;

        public void SendBidiQuery(string bidiQuery)
        {
            if (OnBidiResponseReceived != null)
            {
                OnBidiResponseReceived(this, new PrinterQueueEventArgs(0));
            }
        }

        /// <summary>
        /// The queue's options for the feature, in the file's order; none for a feature the queue
        /// does not know.
        /// </summary>
        public IList<IPrintSchemaOption> GetOptions(IPrintSchemaFeature feature)
        {
            return GetOptions(feature.Name);
        }

        internal IList<IPrintSchemaOption> GetOptions(string featureName)
        {
            List<IPrintSchemaOption> featureOptions;
            return options.TryGetValue(featureName, out featureOptions) ? featureOptions : new List<IPrintSchemaOption>();
        }

        /// <summary>
        /// The ticket that the queue's saved selections and copies make.
        /// </summary>
        internal XElement CreateTicketXml()
        {
            return new XElement("PrintTicket", new XAttribute("Copies", (uint)document.Root.Attribute("Copies")),
                document.Root.Elements("Feature").Select(f => new XElement("Feature", new XAttribute("Name", (string)f.Attribute("Name")), new XAttribute("Option", (string)f.Attribute("Selected")))));
        }

        /// <summary>
        /// Makes the ticket's selections and copies the queue's and writes them to the file, so the
        /// next start shows them.
        /// </summary>
        internal void Save(XElement ticket)
        {
            document.Root.SetAttributeValue("Copies", (uint)ticket.Attribute("Copies"));
            foreach (XElement feature in ticket.Elements("Feature"))
            {
                XElement saved = document.Root.Elements("Feature").FirstOrDefault(f => (string)f.Attribute("Name") == (string)feature.Attribute("Name"));
                if (saved != null)
                {
                    saved.SetAttributeValue("Selected", (string)feature.Attribute("Option"));
                }
            }
            document.Save(path);
        }
    }
}
