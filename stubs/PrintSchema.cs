// Stand-in for the print schema part of the Windows printer extension API (print tickets, their
// features and options, and their asynchronous validate and commit operations), which no package
// serves. A ticket holds its selections and copies as XML; validation checks each selection
// against the queue's options, and a commit saves the ticket to the queue.
namespace Dorvefen.Printing.PSPrinterExtension
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Xml.Linq;

    public interface IPrintSchemaTicket
    {
        uint JobCopiesAllDocuments { get; set; }

        /// <summary>
        /// The ticket's feature of that name, or null where the ticket lacks it.
        /// </summary>
        IPrintSchemaFeature GetFeature(string name);

        IPrintSchemaCapabilities GetCapabilities();

        IPrintSchemaAsyncOperation ValidateAsync();

        IPrintSchemaAsyncOperation CommitAsync(IPrintSchemaTicket printTicketCommit);

        Stream GetReadStream();

        Stream GetWriteStream();
    }

    public interface IPrintSchemaCapabilities
    {
        IList<IPrintSchemaOption> GetOptions(IPrintSchemaFeature feature);
    }

    public interface IPrintSchemaFeature
    {
        string Name { get; }

        IPrintSchemaOption SelectedOption { get; set; }
    }

    public interface IPrintSchemaOption
    {
        string Name { get; }

        string DisplayName { get; }
    }

    public interface IPrintSchemaAsyncOperation
    {
        event EventHandler<PrintSchemaAsyncOperationEventArgs> Completed;

        void Start();
    }

    public class PrintSchemaAsyncOperationEventArgs : EventArgs
    {
        public PrintSchemaAsyncOperationEventArgs(int statusHResult, IPrintSchemaTicket ticket)
        {
            StatusHResult = statusHResult;
            Ticket = ticket;
        }

        public int StatusHResult { get; private set; }

        public IPrintSchemaTicket Ticket { get; private set; }
    }

    public class PrintSchemaOption : IPrintSchemaOption
    {
        public PrintSchemaOption(string name, string displayName)
        {
            Name = name;
            DisplayName = displayName;
        }

        public string Name { get; private set; }

        public string DisplayName { get; private set; }
    }

    public class PrintSchemaTicket : IPrintSchemaTicket
    {
        private readonly PrinterQueue queue;
        private XElement ticket;

        public PrintSchemaTicket(PrinterQueue queue)
            : this(queue, queue.CreateTicketXml())
        {
        }

        private PrintSchemaTicket(PrinterQueue queue, XElement ticket)
        {
            this.queue = queue;
            this.ticket = ticket;
        }

        public uint JobCopiesAllDocuments
        {
            get { return (uint)ticket.Attribute("Copies"); }
            set { ticket.SetAttributeValue("Copies", value); }
        }

        public IPrintSchemaFeature GetFeature(string name)
        {
            XElement feature = ticket.Elements("Feature").FirstOrDefault(f => (string)f.Attribute("Name") == name);
            return feature == null ? null : new PrintSchemaFeature(feature, queue.GetOptions(name));
        }

        public IPrintSchemaCapabilities GetCapabilities()
        {
            return queue;
        }

        /// <summary>
        /// Completes with 0x00040001 and a copy of the ticket, or, where a selection is not one of
        /// the queue's options for its feature, with 0x00040002 and a copy in which that feature
        /// takes its first option.
        /// </summary>
        public IPrintSchemaAsyncOperation ValidateAsync()
        {
            return new PrintSchemaAsyncOperation(() =>
            {
                XElement validated = new XElement(ticket);
                int status = 0x00040001;
                foreach (XElement feature in validated.Elements("Feature"))
                {
                    IList<IPrintSchemaOption> featureOptions = queue.GetOptions((string)feature.Attribute("Name"));
                    if (featureOptions.Count > 0 && !featureOptions.Any(o => o.Name == (string)feature.Attribute("Option")))
                    {
                        feature.SetAttributeValue("Option", featureOptions[0].Name);
                        status = 0x00040002;
                    }
                }
                return new PrintSchemaAsyncOperationEventArgs(status, new PrintSchemaTicket(queue, validated));
            });
        }

        /// <summary>
        /// Takes the given ticket's selections and copies into this ticket, saves them to the
        /// queue, and completes with 0.
        /// </summary>
        public IPrintSchemaAsyncOperation CommitAsync(IPrintSchemaTicket printTicketCommit)
        {
            return new PrintSchemaAsyncOperation(() =>
            {
                using (Stream stream = printTicketCommit.GetReadStream())
                {
                    ticket = XElement.Load(stream);
                }
                queue.Save(ticket);
                return new PrintSchemaAsyncOperationEventArgs(0, this);
            });
        }

        public Stream GetReadStream()
        {
            MemoryStream stream = new MemoryStream();
            ticket.Save(stream);
            stream.Position = 0;
            return stream;
        }

        public Stream GetWriteStream()
        {
            return new TicketWriteStream(this);
        }

        /// <summary>
        /// What is written replaces the ticket when the stream is closed.
        /// </summary>
        private class TicketWriteStream : MemoryStream
        {
            private readonly PrintSchemaTicket owner;

            public TicketWriteStream(PrintSchemaTicket owner)
            {
                this.owner = owner;
            }

            protected override void Dispose(bool disposing)
            {
                if (disposing && CanRead)
                {
                    Position = 0;
                    owner.ticket = XElement.Load(this);
                }
                base.Dispose(disposing);
            }
        }
    }

    internal class PrintSchemaFeature : IPrintSchemaFeature
    {
        private readonly XElement feature;
        private readonly IList<IPrintSchemaOption> options;

        public PrintSchemaFeature(XElement feature, IList<IPrintSchemaOption> options)
        {
            this.feature = feature;
            this.options = options;
        }

        public string Name
        {
            get { return (string)feature.Attribute("Name"); }
        }

        /// <summary>
        /// The queue's option that the ticket selects, or a new option of that name where the
        /// queue offers none.
        /// </summary>
        public IPrintSchemaOption SelectedOption
        {
            get
            {
                string selected = (string)feature.Attribute("Option");
                return options.FirstOrDefault(o => o.Name == selected) ?? new PrintSchemaOption(selected, selected);
            }
            set { feature.SetAttributeValue("Option", value.Name); }
        }
    }

    /// <summary>
    /// Runs its work on another thread, as the print system does, and raises Completed there.
    /// </summary>
    internal class PrintSchemaAsyncOperation : IPrintSchemaAsyncOperation
    {
        private readonly Func<PrintSchemaAsyncOperationEventArgs> work;

        public PrintSchemaAsyncOperation(Func<PrintSchemaAsyncOperationEventArgs> work)
        {
            this.work = work;
        }

        public event EventHandler<PrintSchemaAsyncOperationEventArgs> Completed;

        public void Start()
        {
            Task.Run(() =>
            {
                PrintSchemaAsyncOperationEventArgs args = work();
                if (Completed != null)
                {
                    Completed(this, args);
                }
            });
        }
    }
}
