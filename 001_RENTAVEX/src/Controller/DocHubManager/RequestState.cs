/*
 * Mutable holder for one web request's state: the request, its response and response stream, a
 * 1024-byte read buffer and an initially empty StringBuilder, all exposed as public fields.
 */
using System.Text;
using System.Net;
using System.IO;

namespace RENTAVEX.Controller.DocHubManager
{
	public class RequestState
	{
        // This class stores the State of the request.
        const int BUFFER_SIZE = 1024;
        public StringBuilder requestData;
        public byte[] bufferRead;
        public WebRequest request;
        public WebResponse response;
        public Stream responseStream;
        public RequestState()
        {
            bufferRead = new byte[BUFFER_SIZE];
            requestData = new StringBuilder("");
            request = null;
            responseStream = null;
        }
	}
}
