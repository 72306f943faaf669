/*
 * Holds a hyperlink's name and its content as two settable strings.
 */
namespace TELRORIX.Entity
{
     public class HyperlinkPDF
    {
        public string hyperLinkName { get; set; }
        public string hyperLinkContent { get; set; }
    }
}
