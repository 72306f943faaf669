/*
 * Plain holder for one string, faultstring; DataContractJsonSerializer maps a JSON key of that
 * exact name to it.
 */
namespace RENTAVEX.Controller.DocHubManager
{
	public class DocHubError
	{
        public string faultstring { get; set; }
	}
}
