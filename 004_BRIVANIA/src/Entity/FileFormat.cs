/*
 * Plain IFileFormat implementation whose id, type, display name and bundling and password flags
 * can all be set directly.
 */
using BRIVANIA.Interface;

namespace BRIVANIA.Entity
{
    public class FileFormat: IFileFormat
    {
        public string FormatId { get; set; }
        public string Type { get; set; }
        public string DisplayName { get; set; }
        public bool CanSelectBundling { get; set; }
        public bool CanSetPassword { get; set; }
    }
}
