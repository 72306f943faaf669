/*
 * Plain data holder for a service item: path, name, subject, id and a sync flag.
 */
namespace RENTAVEX.Entity
{
    public class ItemService
    {
        /// <summary>
        /// Starts as an empty string, so ServiceId reads non-null until a caller assigns null.
        /// </summary>
        private string serviceId = string.Empty;
        private bool isSyn = false;
        public string PathName { get; set; }
        public string PathId { get; set; }
        public string Name { get; set; }
        public string Subject { get; set; }
        public string ServiceId { get { return serviceId; } set { serviceId = value; } }
        public bool GetIsSyn()
        {
            return isSyn;
        }
        public void SetIsSyn(bool value)
        {
            isSyn = value;
        }
    }
}
