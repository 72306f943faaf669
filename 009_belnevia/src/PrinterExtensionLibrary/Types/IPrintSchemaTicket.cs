using System.Collections.Generic;
using System.IO;

namespace PrinterExtensionLibrary.Types
{
    /// <summary>
    /// The printer's capabilities document. Features are looked up by their Print Schema keyword
    /// (GetFeatureByKeyName) or by name and namespace (GetFeature).
    /// </summary>
    public interface IPrintSchemaCapabilities
    {
        IPrintSchemaFeature GetFeatureByKeyName(string keyName);
        IPrintSchemaFeature GetFeature(string name, string xmlNamespace);
        IEnumerable<IPrintSchemaOption> GetOptions(IPrintSchemaFeature feature);
        Stream GetReadStream();
    }

    /// <summary>
    /// The print ticket being edited. What is written to GetWriteStream replaces the ticket when
    /// the stream is closed.
    /// </summary>
    public interface IPrintSchemaTicket
    {
        IPrintSchemaCapabilities GetCapabilities();
        IPrintSchemaFeature GetFeatureByKeyName(string keyName);
        IPrintSchemaFeature GetFeature(string name, string xmlNamespace);
        Stream GetReadStream();
        Stream GetWriteStream();
    }
}
