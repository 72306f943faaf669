/*
 * Plain IOcrLanguage implementation that pairs an OCR language id with its display name.
 */
using BRIVANIA.Interface;

namespace BRIVANIA.Entity
{
    public class OcrLanguage : IOcrLanguage
    {
        public string OcrLanguageId { get; set; }
        public string DisplayName { get; set; }
    }
}
