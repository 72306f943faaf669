/*
 * Holds one public contentType string field and nothing else.
 */
namespace RENTAVEX.Entity
{
    public class CreateInputDocumentUri
    {
        public string contentType;

    }
}
