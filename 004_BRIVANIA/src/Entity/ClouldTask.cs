/*
 * Describes one cloud task by its id, type, status and number of subtasks.
 */
using System.Runtime.Serialization.Json;

namespace BRIVANIA.Entity
{
	public class ClouldTask
	{
        public string id { get; set; }
        public string type { get; set; }
        public string status { get; set; }
        public int numOfSubTask { get; set; }
	}
}
