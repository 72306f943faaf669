/*
 * Plain holders for one document URL and a list of them.
 */
using System.Collections.Generic;

namespace RENTAVEX.Entity
{
    public class DocumentUrl
    {
        public string documentUrl;
    }
    public class DocumentUrls
    {
        public List<DocumentUrl> documentUrls;
    }
}
