using System.Windows.Media.Imaging;

namespace RENTAVEX.Entity
{
    /// <summary>
    /// Plain holder for a scanner found on the network. It raises no change notifications, so bound
    /// views do not see later edits. VisibleSettingIcon is a string, not a Visibility.
    /// </summary>
    public class Scanner
    {
        /// <summary>
        /// Địa chỉ IP của máy Scan
        /// </summary>
        public string IpAddress { get; set; }
        /// <summary>
        /// Tên máy Scanner
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Tên hệ điều hành
        /// </summary>
        public string SysOName { get; set; }
        /// <summary>
        /// Description máy Scan
        /// </summary>
        public string Description { get; set; }
        /// <summary>
        /// Id máy Scan
        /// </summary>
        public string Id { get; set; }
        /// <summary>
        /// Thông tin máy scan
        /// </summary>
        public DeviceInfo DeviceInfor { get; set; }
        /// <summary>
        /// Icon máy Scan
        /// </summary>
        public BitmapImage Icon { get; set; }
        /// <summary>
        /// tagId
        /// </summary>
        public string TagId { get; set; }
        /// <summary>
        /// VisibleSettingIcon
        /// </summary>
        public string VisibleSettingIcon { get; set; }
    }
}
