/*
 * Two view-model helpers that sit between print ticket data and a settings UI.
 * PrintSchemaToggleUIFeatureHelper splits a feature's options into one option that means off and
 * the rest, which are offered in a combo box; the toggle and the combo box together decide the
 * selected option, and property changes are raised for binding. PrintSchemaParameterHelper reads a
 * numeric parameter's default, range and display name from the capabilities XML and its current
 * value from the ticket XML at construction, and UpdatePrintTicketTParameter writes CurrentValue
 * back into the ticket.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Printing;
using System.Xml.Linq;
using System.ComponentModel;
using System.Windows;
using belnevia.PrinterExtension;
using PrinterExtensionLibrary.Types;
using System.IO;


namespace PrinterExtensionLibrary.Helpers
{
    public class PrintSchemaToggleUIFeatureHelper : PrintSchemaFeatureHelper
    {
        /// <summary>
        /// The option whose name equals the name passed to the constructor; the loop does not stop
        /// at a match, so with duplicates the last one wins, and with none this stays null.
        /// </summary>
        private PrintSchemaUIOption optionCorrenspondToOff;
        /// <summary>
        /// Remembers the combo box choice while the toggle is off, so turning the toggle back on
        /// restores it.
        /// </summary>
        private PrintSchemaUIOption _comboBoxSelectedOption;
        private bool _isToggleOn;
        /// <summary>
        /// Static, so every construction reloads both strings for the current UI culture and all
        /// instances share the latest pair.
        /// </summary>
        private static string statusOn;
        private static string statusOff;
        private string _toggleDisplay;
        private Visibility _comboBoxVisibility;

        public List<PrintSchemaUIOption> ComboBoxOptions { get; private set; }
        public PrintSchemaUIOption ComboBoxSelectedOption
        {
            get
            {
                return _comboBoxSelectedOption;
            }

            set
            {
                _comboBoxSelectedOption = value;
                // The choice is pushed into SelectedOption as soon as it is made.
                SelectedOption = _comboBoxSelectedOption;
            }
        }

        private void SetToggleStatusString()
        {
            ToggleDisplay = this._isToggleOn ? statusOn : statusOff;
        }

        private void SetComboBoxVisibility()
        {
            // Hidden keeps the combo box's layout space reserved, unlike Collapsed, so the
            // surrounding UI does not shift when the toggle changes.
            this.ComboBoxVisibility = this._isToggleOn ? Visibility.Visible : Visibility.Hidden;
        }

        internal PrintSchemaToggleUIFeatureHelper(IPrintSchemaFeature ticketFeature, IPrintSchemaCapabilities capabilities, IPrintSchemaFeature capabilitiesFeature, string optionNameCorrespondToOff) :
            base(ticketFeature, capabilities, capabilitiesFeature)
        {
            belnevia.PrinterExtension.ResourceLoader resourceLoader = new ResourceLoader();
            statusOn = resourceLoader.Load("String_On");
            statusOff = resourceLoader.Load("String_Off");

            foreach (var option in this.Options)
            {
                if (option.Option.Name.Equals(optionNameCorrespondToOff))
                {
                    this.optionCorrenspondToOff = option;
                }
            }

            // The toggle starts on unless the ticket's current selection is the off option.
            this._isToggleOn = SelectedOption.Equals(optionCorrenspondToOff) ? false : true;
            this.SetToggleStatusString();
            this.SetComboBoxVisibility();
           
            // The combo box lists every option except the off option, in the order of Options.
            this.ComboBoxOptions = new List<PrintSchemaUIOption>();
            foreach (var option in this.Options)
            {
                if (!option.Equals(this.optionCorrenspondToOff))
                {
                    this.ComboBoxOptions.Add(option);
                }
            }
            // When the ticket is currently off, the combo box starts on the first non-off option,
            // so turning the toggle on always has an option to select; this needs at least one
            // non-off option or the indexer throws. For example, with options Off, A and B and Off
            // selected, the combo box starts on A.
            this._comboBoxSelectedOption = this.SelectedOption;
            if (this.SelectedOption.Equals(optionCorrenspondToOff))
            {
                this._comboBoxSelectedOption = this.ComboBoxOptions[0];
            }            
        }

        public bool IsToggleOn
        {
            get
            {
                return _isToggleOn;
            }

            set
            {
                // The display string and visibility are refreshed before SelectedOption changes,
                // and the notification for IsToggleOn is raised last.
                _isToggleOn = value;
                this.SetToggleStatusString();
                this.SetComboBoxVisibility();
                if (this._isToggleOn)
                {
                    this.SelectedOption = this._comboBoxSelectedOption;
                }
                else
                {
                    this.SelectedOption = this.optionCorrenspondToOff;
                }
                
                OnPropertyChanged("IsToggleOn");
            }
        }

        public string ToggleDisplay
        {
            get
            {
                return _toggleDisplay;
            }
            private set
            {
                _toggleDisplay = value;
                OnPropertyChanged("ToggleDisplay");
            }
        }

        public Visibility ComboBoxVisibility
        {
            get
            {
                return _comboBoxVisibility;
            }
            set
            {
                _comboBoxVisibility = value;
                OnPropertyChanged("ComboBoxVisibility");
            }
        }
  }

    /// <summary>
    /// Holds one integer print schema parameter. The constructor fills every value, and the ticket
    /// stays untouched until UpdatePrintTicketTParameter is called.
    /// </summary>
    public class PrintSchemaParameterHelper
    {
        IPrintSchemaTicket _printTicket;
        string _parameterName;
        int _currentValue;
        int _defaultValue;
        int _minValue;
        int _maxValue;

        /// <summary>
        /// The setter only stores the value. It is not checked against MinValue or MaxValue, and
        /// the ticket changes only when UpdatePrintTicketTParameter runs.
        /// </summary>
        public int CurrentValue
        {
            get
            {
                return _currentValue;
            }
            set
            {
                _currentValue = value;
            }
        }

        /// <summary>
        /// Loads the whole ticket XML and sets the first Value child of the first ParameterInit
        /// whose name ends with ":" plus the parameter name. It then saves the entire document
        /// through the ticket's write stream. If nothing matches, the document is written back
        /// unchanged.
        /// </summary>
        public void UpdatePrintTicketTParameter()
        {
            XNamespace psf = "http://schemas.microsoft.com/windows/2003/08/printing/printschemaframework";
            XElement printTicketXElement;
            using (Stream printTicketStream = _printTicket.GetReadStream())
            {
                printTicketXElement = XElement.Load(printTicketStream);
                // Matching on the suffix after the colon ignores the namespace prefix, so a name
                // such as "p:Width" matches the parameter name "Width".
                var printTicketSetting = from parameterinit in printTicketXElement.Elements(psf + "ParameterInit")
                                          where parameterinit.Attribute("name").Value.EndsWith(":" + _parameterName)
                                          from setting in parameterinit.Elements(psf + "Value")
                                          select setting;  
                foreach (XElement elem in printTicketSetting)
                {
                    elem.SetValue(_currentValue);
                    // Only the first match is updated.
                    break;    
                }  
            }
            // The write happens after the read stream is disposed. The element tree was already
            // loaded in memory, so it no longer depends on that stream.
            using (Stream writeStream = _printTicket.GetWriteStream())
            {
                printTicketXElement.Save(writeStream);
            }       
        }

        public int DefaultValue
        {
            get
            {
                return _defaultValue;
            }
        }

        public int MinValue
        {
            get
            {
                return _minValue;
            }
        }

        public int MaxValue
        {
            get
            {
                return _maxValue;
            }
        }

        public string DisplayName { get; private set; }

        internal PrintSchemaParameterHelper(IPrintSchemaTicket ticket, string parameterName)
        {
            XNamespace psf = "http://schemas.microsoft.com/windows/2003/08/printing/printschemaframework";

            // Each of the four queries below takes only the first matching Property of the
            // matching ParameterDef. A property that is absent leaves its int at 0 and DisplayName
            // at null, and text that is not an integer makes int.Parse throw.
            using (Stream capabilitiesStream = ticket.GetCapabilities().GetReadStream())
            {
                var capabilitiesXElement = XElement.Load(capabilitiesStream);
                //Get the DefaultValue
                var settingElements = from parameterdef in capabilitiesXElement.Elements(psf + "ParameterDef")
										  where ((string)parameterdef.Attribute("name")).EndsWith(":" + parameterName)
											from prop in parameterdef.Elements(psf + "Property")
										  where ((string)prop.Attribute("name")).EndsWith(":DefaultValue")
										  select prop;
                foreach (var setting in settingElements)
                {
                    this._defaultValue = int.Parse(setting.Value);
                    break;
                }
                //Get the MinValue
                settingElements = from parameterdef in capabilitiesXElement.Elements(psf + "ParameterDef")
										  where ((string)parameterdef.Attribute("name")).EndsWith(":" + parameterName)
										  from prop in parameterdef.Elements(psf + "Property")
										  where ((string)prop.Attribute("name")).EndsWith(":MinValue")
										  select prop;
                foreach (var setting in settingElements)
                {
                    this._minValue = int.Parse(setting.Value);
                    break;
                }
                //Get the MaxValue
                settingElements = from parameterdef in capabilitiesXElement.Elements(psf + "ParameterDef")
										  where ((string)parameterdef.Attribute("name")).EndsWith(":" + parameterName)
										  from prop in parameterdef.Elements(psf + "Property")
										  where ((string)prop.Attribute("name")).EndsWith(":MaxValue")
										  select prop;
                foreach (var setting in settingElements)
                {
                    this._maxValue = int.Parse(setting.Value);
                    break;
                }
                //Get the DisplayName Value
                settingElements = from parameterdef in capabilitiesXElement.Elements(psf + "ParameterDef")
										  where ((string)parameterdef.Attribute("name")).EndsWith(":" + parameterName)
										  from prop in parameterdef.Elements(psf + "Property")
										  where ((string)prop.Attribute("name")).EndsWith(":DisplayName")
										  select prop;
                foreach (var setting in settingElements)
                {
                    this.DisplayName = setting.Value;
                    break;
                }
            }
            using (Stream ticketStream = ticket.GetReadStream())
            {
                var ticketXElement = XElement.Load(ticketStream);
                // The Value of ParameterInit is the concatenated text of its contents, which is
                // the text of its Value child, and only the first match is parsed.
                var settingElements = from parameterinit in ticketXElement.Elements(psf + "ParameterInit")
                                          where parameterinit.Attribute("name").Value.EndsWith(":" + parameterName)
                                          select parameterinit.Value;
                foreach (var setting in settingElements)
                {
                    this._currentValue = int.Parse(setting);
                    break;
                }
            }
            // These fields are stored last and are used later by UpdatePrintTicketTParameter to
            // find and rewrite the same parameter.
            _parameterName = parameterName;
            _printTicket = ticket;
        }
    }
}
