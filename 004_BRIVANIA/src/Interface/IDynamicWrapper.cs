/*
 * Declares the read-only shapes the plugin sees for file formats, save locations and OCR
 * languages. The DynamicWrapper classes implement them over objects passed in from outside.
 */
using System.Windows.Media.Imaging;

namespace BRIVANIA.Interface
{
    #region IFileformat
    public interface IFileFormat
    {
        string FormatId { get; }
        string Type { get; }
        string DisplayName { get; }
        bool CanSelectBundling { get; }
        bool CanSetPassword { get; }
    }
    #endregion

    #region ISaveLocation
    public interface ISaveLocation
    {
        string LocationId { get; }
        string Type { get; }
        string DisplayName { get; }
        BitmapImage Icon { get; }
        string DisplayPath { get; }
        string Path { get; }
        bool IsAvailable { get; }
        bool IsExpired { get; }
        /// <summary>
        /// UpdatePathAsync changes the path only after an access check on it, while
        /// UpdatePathWithoutVerify writes both path and display path directly. In the wrapper, both
        /// calls re-read every cached member afterwards.
        /// </summary>
        System.Threading.Tasks.Task<bool> UpdatePathAsync(
            string path, System.Threading.CancellationToken token);
        bool UpdatePathWithoutVerify(string path, string dispayPath);
        bool ShowBrowseFolderDialog(System.Windows.Window owner, System.Threading.CancellationToken token);
    }
    #endregion

    public interface IOcrLanguage
    {
        string OcrLanguageId { get; }        
        string DisplayName { get; }
    }
}
