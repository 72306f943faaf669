/*
 * Small data holders with public fields: a content type, a document URL and a list of such URLs, a
 * data reference paired with a DocumentProcess, and a pair of download flags.
 */
using System.Collections.Generic;

namespace BRIVANIA.Entity
{
    public class CreateInputDocumentUri
    {
        public string contentType;
    }

    public class DocumentUrl
    {
        public string documentUrl;
    }
    
    public class ProcessDocument
    {
        public string dataReference;
        public DocumentProcess documentProcess;
    }
    
    public class AvailableDownLoad
    {
        public bool Nowait { get; set; }
        public bool CanDownLoad { get; set; }
    }

    public class DocumentUrls
    {
        public List<DocumentUrl> documentUrls;
    }
}
