/*
 * Pairs a list of DocumentResource items with one task id string.
 */
using System.Collections.Generic;

namespace RENTAVEX.Entity
{
    public class GetAttributeDocumentResult
    {
        public List<DocumentResource> documents { set; get; }
        public string taskId { set; get; }
    }
}
