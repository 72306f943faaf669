/*
 * Two flags, Nowait and CanDownLoad, with no logic of their own.
 */
namespace RENTAVEX.Entity
{
    public class AvailableDownLoad
    {
        public AvailableDownLoad()
        {
        }

        public bool Nowait { get; set; }

        public bool CanDownLoad { get; set; }
    }
}
