/*
 * Holds one software entry's name, current and latest version, download and check fields as
 * strings, plus an updating flag; Instance creates one shared object on first access and returns
 * it afterwards.
 */
namespace TELRORIX.Entity
{
    public class CommonSoftware
    {
        private static CommonSoftware m_instance;
        public static CommonSoftware Instance
        {
            get { return m_instance ?? (m_instance = new CommonSoftware()); }
        }

        public string Name { get; set; }
        public string CurrentVersion { get; set; }
        public string LastedVersion { get; set; }
        public string Http { get; set; }
        public string File { get; set; }
        public string Checked { get; set; }
        public string Verify { get; set; }
        public string Content { get; set; }
        public bool IsUpdating { get; set; }
    }
}
