/*
 * Checks PrintSchemaHelper against a ticket read from a temporary queue file that is written
 * before each test. xUnit creates a new instance for every test, so each test gets its own file
 * and ticket, and Dispose deletes the file afterwards.
 */
namespace Dorvefen.Printing.PSPrinterExtension.Tests
{
    using System;
    using System.IO;
    using Dorvefen.Printing.PSPrinterExtension.Helpers;
    using Xunit;

    /// <summary>
    /// The window reads and writes every setting through PrintSchemaHelper, by position in its
    /// feature name list, over the ticket that the print system hands it.
    /// </summary>
    public class PrintSchemaHelperTests : IDisposable
    {
        /// <summary>
        /// Tests index Features by position. Index 0 is JobJCLIntensity, index 1 is PageMediaSize,
        /// which the queue file lacks, and index 2 is PageOrientation.
        /// </summary>
        private static readonly string[] featureNames = { "JobJCLIntensity", "PageMediaSize", "PageOrientation" };

        private readonly string queueFile = Path.GetTempFileName();
        private readonly IPrintSchemaTicket ticket;

        public PrintSchemaHelperTests()
        {
            // The file lists PageOrientation before JobJCLIntensity and omits PageMediaSize, so
            // the tests show that order comes from the names and not from the ticket.
            File.WriteAllText(queueFile,
                "<Queue Name='Test queue' Copies='1'>" +
                "<Feature Name='PageOrientation' Selected='Landscape'>" +
                "<Option Name='Portrait' DisplayName='Portrait' /><Option Name='Landscape' DisplayName='Landscape' />" +
                "</Feature>" +
                "<Feature Name='JobJCLIntensity' Selected='0' From='-15' To='15' />" +
                "</Queue>");
            ticket = new PrintSchemaTicket(new PrinterQueue(queueFile));
        }

        public void Dispose()
        {
            File.Delete(queueFile);
        }

        [Fact]
        public void FeaturesKeepTheOrderOfTheNamesWithASlotForANameTheTicketLacks()
        {
            PrintSchemaHelper helper = new PrintSchemaHelper(ticket, featureNames);

            Assert.Equal(3, helper.Features.Count);
            // A ranged feature from -15 to 15 yields one option per integer: 15 - (-15) + 1 = 31,
            // with -15 first.
            Assert.Equal(31, helper.Features[0].Options.Count);
            Assert.Equal("-15", helper.Features[0].Options[0].DisplayName);
            Assert.Empty(helper.Features[1].Options);
            Assert.Null(helper.Features[1].SelectedOption);
            Assert.Equal("Landscape", helper.Features[2].SelectedOption.Name);
        }

        [Fact]
        public void SelectedOptionIsTheVeryElementOfOptions()
        {
            PrintSchemaFeatureHelper orientation = new PrintSchemaHelper(ticket, featureNames).Features[2];

            // Assert.Same demands the same object and not just equal values, so code that looks up
            // the selection in Options by reference finds it.
            Assert.Same(orientation.Options[1], orientation.SelectedOption);
        }

        [Fact]
        public void AnOptionSetThroughOneHelperIsWhatANewHelperOverTheTicketReads()
        {
            PrintSchemaFeatureHelper intensity = new PrintSchemaHelper(ticket, featureNames).Features[0];
            // Index 30 is the last of the 31 options, the value 15 at the top of the range.
            intensity.SelectedOption = intensity.Options[30];

            // A second helper over the same ticket sees the change, which shows that setting
            // SelectedOption writes through to the ticket.
            Assert.Equal("15", new PrintSchemaHelper(ticket, featureNames).Features[0].SelectedOption.DisplayName);
        }
    }
}
