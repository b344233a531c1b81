namespace Dorvefen.Printing.PSPrinterExtension.Helpers
{
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// The features of a print ticket, one entry per name asked for and in that order, also for a
    /// name the ticket lacks.
    /// </summary>
    public class PrintSchemaHelper
    {
        public PrintSchemaHelper(IPrintSchemaTicket printTicket, string[] featureNames)
        {
            IPrintSchemaCapabilities capabilities = printTicket.GetCapabilities();
            Features = featureNames.Select(name => new PrintSchemaFeatureHelper(printTicket.GetFeature(name), capabilities)).ToList();
        }

        public List<PrintSchemaFeatureHelper> Features { get; private set; }
    }

    /// <summary>
    /// One feature of the ticket with its options from the ticket's capabilities, in order. A
    /// feature the ticket lacks has no options and no selection.
    /// </summary>
    public class PrintSchemaFeatureHelper
    {
        private readonly IPrintSchemaFeature feature;

        public PrintSchemaFeatureHelper(IPrintSchemaFeature feature, IPrintSchemaCapabilities capabilities)
        {
            this.feature = feature;
            Options = feature == null ? new List<IPrintSchemaOption>() : capabilities.GetOptions(feature).ToList();
        }

        public List<IPrintSchemaOption> Options { get; private set; }

        /// <summary>
        /// Gets the element of Options that the ticket selects, found by name, so that a combo's
        /// SelectedItem is an item of its ItemsSource; sets the option in the ticket.
        /// </summary>
        public IPrintSchemaOption SelectedOption
        {
            get
            {
                if (feature == null)
                    return null;
                string selected = feature.SelectedOption.Name;
                return Options.FirstOrDefault(option => option.Name == selected);
            }
            set
            {
                if (feature != null)
                    feature.SelectedOption = value;
            }
        }
    }
}
