/*
 * Describes a cloud task by id, type, status and subtask count.
 */
namespace RENTAVEX.Entity
{
    public class ClouldTask
    {
        public string id { get; set; }
        public string type { get; set; }
        public string status { get; set; }
        public int numOfSubTask { get; set; }
    }
}
