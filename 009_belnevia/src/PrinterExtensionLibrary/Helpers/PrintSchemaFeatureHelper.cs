/*
 * Builds option lists for one print ticket feature from the printer's capabilities and keeps the
 * ticket in step with the choice. PrintSchemaFeatureHelper wraps each capability option for
 * display and marks the one that matches the ticket's current option. Setting its SelectedOption
 * writes that option into the ticket feature and raises PropertyChanged. DocumentNUpFeatureHelper
 * builds an inner PrintSchemaFeatureHelper over the same feature and wraps its options again, in
 * the same order, as NUp options. It matches the ticket by PagesPerSheet and sends each new choice
 * through the inner helper, so only the inner helper writes to the ticket.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using PrinterExtensionLibrary.Types;

namespace PrinterExtensionLibrary.Helpers
{
    /// <summary>
    /// Offers the options that the capabilities list for a feature, with the one the ticket holds
    /// selected. Choosing another option writes it into the ticket at once.
    /// </summary>
    public class PrintSchemaFeatureHelper : INotifyPropertyChanged
    {
        private IPrintSchemaFeature _ticketFeature;
        private PrintSchemaUIOption _selectedOption;

        public event PropertyChangedEventHandler PropertyChanged;

        public List<PrintSchemaUIOption> Options { get; private set; }

        internal PrintSchemaFeatureHelper(IPrintSchemaFeature ticketFeature, IPrintSchemaCapabilities capabilities, IPrintSchemaFeature capabilitiesFeature)
        {
            _ticketFeature = ticketFeature;
            // The ticket's choice is read once, before the loop, and every capability option is
            // compared against this value.
            IPrintSchemaOption ticketOption = ticketFeature.SelectedOption;
            Options = new List<PrintSchemaUIOption>();
            foreach (IPrintSchemaOption option in capabilities.GetOptions(capabilitiesFeature))
            {
                PrintSchemaUIOption uiOption = new PrintSchemaUIOption { Option = option, DisplayName = option.DisplayName };
                Options.Add(uiOption);
                // The ticket's option is matched by name and namespace.
                if (option.Name == ticketOption.Name && option.XmlNamespace == ticketOption.XmlNamespace)
                {
                    // If no capability option matches, _selectedOption stays null. If several
                    // match, the last one in capability order is kept.
                    _selectedOption = uiOption;
                }
            }
        }

        public PrintSchemaUIOption SelectedOption
        {
            get
            {
                return _selectedOption;
            }
            set
            {
                _selectedOption = value;
                // The ticket is written before the event is raised, so a listener that reads the
                // ticket already sees the new option.
                _ticketFeature.SelectedOption = value.Option;
                OnPropertyChanged("SelectedOption");
            }
        }

        protected void OnPropertyChanged(string propertyName)
        {
            // The delegate is copied to a local first, so a handler removed between the null check
            // and the call cannot leave it null.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    /// <summary>
    /// Pages per sheet. Its options carry no name, so the ticket's choice is matched by
    /// PagesPerSheet; the rest is done by a PrintSchemaFeatureHelper over the same feature.
    /// </summary>
    public class DocumentNUpFeatureHelper : INotifyPropertyChanged
    {
        private PrintSchemaFeatureHelper _feature;
        private PrintSchemaNUpUIOption _selectedOption;

        public event PropertyChangedEventHandler PropertyChanged;

        public List<PrintSchemaNUpUIOption> Options { get; private set; }

        internal DocumentNUpFeatureHelper(IPrintSchemaFeature ticketFeature, IPrintSchemaCapabilities capabilities, IPrintSchemaFeature capabilitiesFeature)
        {
            _feature = new PrintSchemaFeatureHelper(ticketFeature, capabilities, capabilitiesFeature);
            uint ticketPages = ((IPrintSchemaNUpOption)ticketFeature.SelectedOption).PagesPerSheet;
            Options = new List<PrintSchemaNUpUIOption>();
            // Both Options lists are filled in the same order, so an index in one names the same
            // capability option in the other. SelectedOption depends on this.
            foreach (PrintSchemaUIOption option in _feature.Options)
            {
                PrintSchemaNUpUIOption nupOption = new PrintSchemaNUpUIOption { Option = (IPrintSchemaNUpOption)option.Option, DisplayName = option.DisplayName };
                Options.Add(nupOption);
                if (nupOption.Option.PagesPerSheet == ticketPages)
                {
                    _selectedOption = nupOption;
                }
            }
        }

        public PrintSchemaNUpUIOption SelectedOption
        {
            get
            {
                return _selectedOption;
            }
            set
            {
                _selectedOption = value;
                // The choice is mapped by list position. For example, picking the third NUp option
                // selects the inner helper's third option, which writes it into the ticket and
                // raises the inner helper's own PropertyChanged.
                _feature.SelectedOption = _feature.Options[Options.IndexOf(value)];
                PropertyChangedEventHandler handler = PropertyChanged;
                if (handler != null)
                {
                    handler(this, new PropertyChangedEventArgs("SelectedOption"));
                }
            }
        }
    }
}
