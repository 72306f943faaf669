/*
 * Wraps print-schema features for a settings UI. Two small classes pair a schema option with the
 * text shown for it. Two helpers built on PrintSchemaFeatureHelper adjust the input-bin and
 * collate features: the input-bin helper relabels its automatic entry once, when it is built, and
 * the collate helper turns the option list into one on/off value and back.
 */
using System;
using PrinterExtensionLibrary.Types;

namespace PrinterExtensionLibrary.Helpers
{
    public class PrintSchemaUIOption
    {
        public IPrintSchemaOption Option { get; set; }
        public string DisplayName { get; set; }
    }

    public class PrintSchemaNUpUIOption
    {
        public IPrintSchemaNUpOption Option { get; set; }
        public string DisplayName { get; set; }
    }

    public class DocumentInputBinFeatureHelper : PrintSchemaFeatureHelper
    {
        internal DocumentInputBinFeatureHelper(IPrintSchemaFeature ticketFeature, IPrintSchemaCapabilities capabilities, IPrintSchemaFeature capabilitiesFeature)
            : base(ticketFeature, capabilities, capabilitiesFeature)
        {
            string prefix = "http://schemas.microsoft.com/windows/2003/08/printing/printschemakeywords";
            // If AutoSelect is included, change the display string.
            foreach (var option in Options)
            {
                // Only the first option in the print schema keyword namespace named exactly
                // AutoSelect (case-sensitive) gets the localized text; the break leaves any later
                // match with its base label.
                if (option.Option.XmlNamespace.Equals(prefix) && option.Option.Name.Equals("AutoSelect"))
                {
                    belnevia.PrinterExtension.ResourceLoader loader = new belnevia.PrinterExtension.ResourceLoader();
                    option.DisplayName = loader.Load("String_Auto");
                    break;
                }
            }
        }
    }

    public class DocumentCollateFeatureHelper : PrintSchemaFeatureHelper
    {
        private bool _isCollate;

        internal DocumentCollateFeatureHelper(IPrintSchemaFeature ticketFeature, IPrintSchemaCapabilities capabilities, IPrintSchemaFeature capabilitiesFeature)
            : base(ticketFeature, capabilities, capabilitiesFeature)
        {
            // Reads the option selected when the helper is built, so any other name, including
            // Uncollated, starts as false.
            _isCollate = SelectedOption.Option.Name.Equals("Collated") ? true : false;
        }

        public bool IsCollate
        {
            get
            {
                return _isCollate;
            }
            set
            {
                _isCollate = value;
                // There is no break, so the last matching option wins; if neither name is offered,
                // SelectedOption keeps its old value while IsCollate reports the new one.
                foreach (var option in Options)
                {
                    if (((_isCollate == true) && (option.Option.Name.Equals("Collated"))) ||
                        ((_isCollate == false) && (option.Option.Name.Equals("Uncollated"))))
                    {
                        SelectedOption = option;
                    }
                }
            }
        }
    }
}
