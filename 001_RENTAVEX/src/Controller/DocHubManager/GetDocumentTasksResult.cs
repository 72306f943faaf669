/*
 * Plain holder for one string, taskId; DataContractJsonSerializer fills it from a JSON key of the
 * same name.
 */
namespace RENTAVEX.Controller.DocHubManager
{
	public class GetDocumentTasksResult
	{
        public string taskId { get; set; }
	}
}
