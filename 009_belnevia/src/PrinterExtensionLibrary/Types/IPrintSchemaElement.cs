namespace PrinterExtensionLibrary.Types
{
    /// <summary>
    /// A named element of a print ticket or capabilities document: Name is the local part of its
    /// name attribute, XmlNamespace the namespace its prefix stands for.
    /// </summary>
    public interface IPrintSchemaElement
    {
        string Name { get; }
        string XmlNamespace { get; }
    }

    /// <summary>
    /// One choice of a feature, with the text the capabilities give for it.
    /// </summary>
    public interface IPrintSchemaOption : IPrintSchemaElement
    {
        string DisplayName { get; }
    }

    /// <summary>
    /// An option of DocumentNUp: how many pages go on one sheet.
    /// </summary>
    public interface IPrintSchemaNUpOption : IPrintSchemaOption
    {
        uint PagesPerSheet { get; }
    }

    /// <summary>
    /// A feature of a ticket or capabilities document. Setting SelectedOption on a ticket feature
    /// writes that option into the ticket.
    /// </summary>
    public interface IPrintSchemaFeature
    {
        IPrintSchemaOption SelectedOption { get; set; }
    }
}
