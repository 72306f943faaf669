/*
 * Builds the print-preference helpers over the example queue's ticket and capabilities. The tests
 * check that each helper lists its options from the capabilities, reports the ticket's current
 * choice and writes a change back into the ticket. Each write is checked through a new helper over
 * the same ticket, so the value is read from the ticket and not from the helper that set it. Names
 * that depend on the language are loaded inside InCulture, which switches the thread's UI culture
 * only while one load runs.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using belnevia.PrinterExtension;
using PrinterExtensionHost;
using PrinterExtensionLibrary.Helpers;
using PrinterExtensionLibrary.Types;
using Xunit;

namespace belnevia.Tests
{
    /// <summary>
    /// The window's helpers, built as PrintPreference builds them, over the stand-in host's
    /// example queue (ticket and capabilities as XML).
    /// </summary>
    public class PrintPreferenceTests
    {
        private readonly PrintSchemaTicket ticket;
        private readonly IPrintSchemaCapabilities capabilities;

        public PrintPreferenceTests()
        {
            // The files are read from the folder beside the test binary; xUnit builds a new
            // instance for each test, so every test starts from the unedited ticket.
            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Queues", "Example");
            ticket = new PrintSchemaTicket(File.ReadAllBytes(Path.Combine(folder, "PrintTicket.xml")),
                new PrintSchemaCapabilities(File.ReadAllBytes(Path.Combine(folder, "PrintCapabilities.xml"))));
            capabilities = ticket.GetCapabilities();
        }

        private PrintSchemaFeatureHelper Feature(string name)
        {
            // The ticket's feature and the capabilities' feature are looked up by the same key
            // name, pairing the current choice with the options on offer.
            return new PrintSchemaFeatureHelper(ticket.GetFeatureByKeyName(name), capabilities, capabilities.GetFeatureByKeyName(name));
        }

        private DocumentNUpFeatureHelper NUp()
        {
            return new DocumentNUpFeatureHelper(ticket.GetFeatureByKeyName("DocumentNUp"), capabilities, capabilities.GetFeatureByKeyName("DocumentNUp"));
        }

        private static T InCulture<T>(string name, Func<T> load)
        {
            CultureInfo before = Thread.CurrentThread.CurrentUICulture;
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(name);
            try
            {
                return load();
            }
            finally
            {
                // Restoring the culture in finally keeps a failing load from leaving it changed
                // for later tests on the same thread.
                Thread.CurrentThread.CurrentUICulture = before;
            }
        }

        [Fact]
        public void FeatureOffersTheCapabilitiesOptionsAndWritesTheChoiceIntoTheTicket()
        {
            PrintSchemaFeatureHelper size = Feature("PageMediaSize");
            Assert.Equal(new[] { "A4", "Letter", "A5" }, size.Options.Select(o => o.DisplayName));
            // Before any change, the selection is the same object as the first option, A4.
            Assert.Same(size.Options[0], size.SelectedOption);

            string changed = null;
            size.PropertyChanged += (sender, e) => changed = e.PropertyName;
            size.SelectedOption = size.Options[1];

            Assert.Equal("SelectedOption", changed);
            // The option shown as Letter is written into the ticket under the name
            // NorthAmericaLetter.
            Assert.Equal("NorthAmericaLetter", Feature("PageMediaSize").SelectedOption.Option.Name);
        }

        [Fact]
        public void CollateFollowsTheTicketAndWritesCollatedOrUncollated()
        {
            DocumentCollateFeatureHelper collate = new DocumentCollateFeatureHelper(ticket.GetFeatureByKeyName("DocumentCollate"), capabilities, capabilities.GetFeatureByKeyName("DocumentCollate"));
            // The example ticket starts uncollated, so setting the flag must change the ticket.
            Assert.False(collate.IsCollate);

            collate.IsCollate = true;

            Assert.Equal("Collated", Feature("DocumentCollate").SelectedOption.Option.Name);
        }

        [Fact]
        public void InputBinShowsAutoSelectInTheUserInterfaceLanguage()
        {
            DocumentInputBinFeatureHelper bin = InCulture("de-DE", () => new DocumentInputBinFeatureHelper(ticket.GetFeatureByKeyName("DocumentInputBin"), capabilities, capabilities.GetFeatureByKeyName("DocumentInputBin")));

            // Only the automatic option is translated; the other names come from the capabilities
            // as they stand.
            Assert.Equal(new[] { "Automatisch", "Tray 1", "Manual" }, bin.Options.Select(o => o.DisplayName));
        }

        [Fact]
        public void PagesPerSheetIsMatchedByCountAndWrittenIntoTheTicket()
        {
            DocumentNUpFeatureHelper nup = NUp();
            // Options carry their pages-per-sheet count, so index 2 is the 4-up option and index 1
            // the 2-up one.
            Assert.Equal(new uint[] { 1, 2, 4, 16 }, nup.Options.Select(o => o.Option.PagesPerSheet));
            Assert.Same(nup.Options[0], nup.SelectedOption);

            object sender = null;
            nup.PropertyChanged += (s, e) => sender = s;
            nup.SelectedOption = nup.Options[2];

            // PropertyChanged is raised with the helper itself as sender.
            Assert.Same(nup, sender);
            Assert.Equal(4u, NUp().SelectedOption.Option.PagesPerSheet);
        }

        [Fact]
        public void CopiesComeFromTheCapabilitiesAndOkWritesThemBesideTheChosenOptions()
        {
            PrintSchemaParameterHelper copies = new PrintSchemaParameterHelper(ticket, "JobCopiesAllDocuments");
            // The values are compared as current, minimum, maximum and default, in that order.
            Assert.Equal(new[] { 1, 1, 999, 1 }, new[] { copies.CurrentValue, copies.MinValue, copies.MaxValue, copies.DefaultValue });
            Assert.Equal("Copies", copies.DisplayName);

            DocumentNUpFeatureHelper nup = NUp();
            nup.SelectedOption = nup.Options[1];
            copies.CurrentValue = 7;
            // After this write the copies read back as 7, and the 2-up choice made on the other
            // helper is still in the ticket.
            copies.UpdatePrintTicketTParameter();

            Assert.Equal(7, new PrintSchemaParameterHelper(ticket, "JobCopiesAllDocuments").CurrentValue);
            Assert.Equal(2u, NUp().SelectedOption.Option.PagesPerSheet);
        }

        [Theory]
        [InlineData("da-DK", "På")]
        [InlineData("de-DE", "Ein")]
        [InlineData("es-ES", "Activar")]
        [InlineData("fr-FR", "On")]
        [InlineData("it-IT", "Att.")]
        [InlineData("nl-NL", "Aan")]
        [InlineData("nb-NO", "På")]
        [InlineData("sv-SE", "På")]
        [InlineData("en-US", "On")]
        [InlineData("de-AT", "On")]
        public void StringsComeFromTheUserInterfaceCultureOrTheDefault(string culture, string on)
        {
            // de-AT has no strings of its own and gets the default On rather than the German Ein.
            Assert.Equal(on, InCulture(culture, () => new ResourceLoader().Load("String_On")));
        }
    }
}
