// Stand-in for the Windows print system's Print Schema objects (print ticket, print capabilities,
// their features and options) that a printer extension is handed. Each document is real XML kept
// as bytes: it is read through GetReadStream and replaced through GetWriteStream, and features
// and options are read from and written into that XML.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using PrinterExtensionLibrary.Types;

namespace PrinterExtensionHost
{
    /// <summary>
    /// Print ticket and print capabilities documents kept as XML bytes. Each read of a feature or
    /// option parses those bytes afresh. A change to a selected option saves the edited XML tree
    /// back into the bytes. For a ticket, whatever is written to its write stream replaces the
    /// bytes once that stream is disposed. Features are matched among the root's direct psf:Feature
    /// children by their name attribute, resolved through the element's namespace prefixes.
    /// </summary>
    public class PrintSchemaDocument
    {
        internal static readonly XNamespace Psf = "http://schemas.microsoft.com/windows/2003/08/printing/printschemaframework";
        internal static readonly XNamespace Psk = "http://schemas.microsoft.com/windows/2003/08/printing/printschemakeywords";

        internal byte[] Content { get; set; }

        protected PrintSchemaDocument(byte[] content)
        {
            Content = content;
        }

        public Stream GetReadStream()
        {
            return new MemoryStream(Content, false);
        }

        public IPrintSchemaFeature GetFeatureByKeyName(string keyName)
        {
            return GetFeature(keyName, Psk.NamespaceName);
        }

        /// <summary>A top-level feature of the document, or null where it has none.</summary>
        public IPrintSchemaFeature GetFeature(string name, string xmlNamespace)
        {
            return FindFeature(Load(), XName.Get(name, xmlNamespace)) == null ? null : new PrintSchemaFeature(this, XName.Get(name, xmlNamespace));
        }

        internal XElement Load()
        {
            using (Stream stream = GetReadStream())
            {
                return XElement.Load(stream);
            }
        }

        internal void Save(XElement root)
        {
            MemoryStream stream = new MemoryStream();
            root.Save(stream);
            Content = stream.ToArray();
        }

        internal static XElement FindFeature(XElement root, XName name)
        {
            return root.Elements(Psf + "Feature").FirstOrDefault(feature => QualifiedName(feature) == name);
        }

        /// <summary>The name attribute ("psk:ISOA4") resolved against the element's prefixes; null where it has none.</summary>
        internal static XName QualifiedName(XElement element)
        {
            string name = (string)element.Attribute("name");
            if (name == null)
            {
                return null;
            }
            int colon = name.IndexOf(':');
            XNamespace ns = colon < 0 ? element.GetDefaultNamespace() : element.GetNamespaceOfPrefix(name.Substring(0, colon));
            return ns + name.Substring(colon + 1);
        }
    }

    public class PrintSchemaCapabilities : PrintSchemaDocument, IPrintSchemaCapabilities
    {
        public PrintSchemaCapabilities(byte[] content) : base(content)
        {
        }

        public IEnumerable<IPrintSchemaOption> GetOptions(IPrintSchemaFeature feature)
        {
            XElement element = FindFeature(Load(), ((PrintSchemaFeature)feature).QualifiedName);
            return element.Elements(Psf + "Option").Select(option => (IPrintSchemaOption)new PrintSchemaOption(option)).ToList();
        }
    }

    public class PrintSchemaTicket : PrintSchemaDocument, IPrintSchemaTicket
    {
        private PrintSchemaCapabilities _capabilities;

        public PrintSchemaTicket(byte[] content, PrintSchemaCapabilities capabilities) : base(content)
        {
            _capabilities = capabilities;
        }

        public IPrintSchemaCapabilities GetCapabilities()
        {
            return _capabilities;
        }

        /// <summary>What is written replaces the ticket when the stream is closed.</summary>
        public Stream GetWriteStream()
        {
            return new TicketWriteStream(this);
        }

        private class TicketWriteStream : MemoryStream
        {
            private PrintSchemaTicket _ticket;

            public TicketWriteStream(PrintSchemaTicket ticket)
            {
                _ticket = ticket;
            }

            protected override void Dispose(bool disposing)
            {
                if (disposing)
                {
                    _ticket.Content = ToArray();
                }
                base.Dispose(disposing);
            }
        }
    }

    internal class PrintSchemaFeature : IPrintSchemaFeature
    {
        private PrintSchemaDocument _document;

        internal XName QualifiedName { get; private set; }

        internal PrintSchemaFeature(PrintSchemaDocument document, XName name)
        {
            _document = document;
            QualifiedName = name;
        }

        /// <summary>
        /// The feature's first option. Setting it puts a copy of the given option, without its
        /// display properties, in place of the feature's options and saves the document.
        /// </summary>
        public IPrintSchemaOption SelectedOption
        {
            get
            {
                XElement option = PrintSchemaDocument.FindFeature(_document.Load(), QualifiedName).Element(PrintSchemaDocument.Psf + "Option");
                return option == null ? null : new PrintSchemaOption(option);
            }
            set
            {
                XElement root = _document.Load();
                XElement feature = PrintSchemaDocument.FindFeature(root, QualifiedName);
                XElement option = new XElement(((PrintSchemaOption)value).Element);
                option.Elements(PrintSchemaDocument.Psf + "Property").Remove();
                feature.Elements(PrintSchemaDocument.Psf + "Option").Remove();
                feature.Add(option);
                _document.Save(root);
            }
        }
    }

    internal class PrintSchemaOption : IPrintSchemaNUpOption
    {
        internal XElement Element { get; private set; }
        public string Name { get; private set; }
        public string XmlNamespace { get; private set; }
        public string DisplayName { get; private set; }
        public uint PagesPerSheet { get; private set; }

        internal PrintSchemaOption(XElement element)
        {
            Element = element;
            XName name = PrintSchemaDocument.QualifiedName(element);
            if (name != null)
            {
                Name = name.LocalName;
                XmlNamespace = name.NamespaceName;
            }
            DisplayName = PropertyValue(element.Elements(PrintSchemaDocument.Psf + "Property"), "DisplayName");
            string pages = PropertyValue(element.Elements(PrintSchemaDocument.Psf + "ScoredProperty"), "PagesPerSheet");
            PagesPerSheet = pages == null ? 0 : uint.Parse(pages);
        }

        private static string PropertyValue(IEnumerable<XElement> properties, string keyName)
        {
            XElement property = properties.FirstOrDefault(p => PrintSchemaDocument.QualifiedName(p) == PrintSchemaDocument.Psk + keyName);
            return property == null ? null : (string)property.Element(PrintSchemaDocument.Psf + "Value");
        }
    }
}
