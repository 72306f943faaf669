/*
 * Carries a single taskId, exposed as a public field rather than a property.
 */
namespace RENTAVEX.Entity
{
    public class StoreDocumentResult
    {
        public string taskId;
    }
}
