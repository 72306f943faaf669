/*
 * Carries a single task id as a public field.
 */
namespace BRIVANIA.Entity
{
	public class StoreDocumentResult
	{
		public string taskId;
	}
}
