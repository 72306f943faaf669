namespace RENTAVEX.Entity
{
    /// <summary>
    /// Interface for the view model of the right panel, the thumbnail panel and the image panel
    /// </summary>
    public interface IScanActionBase
    {
        /// <summary>
        /// Property for the current image in the display.
        /// </summary>
        ScanImageData DisplayImage { get; set; }

        /// <summary>
        /// Property for the current image to be stored.
        /// </summary>
        ScanImageData CurrentImage { get; set; }

        /// <summary>
        /// Initialise RightViewModel, ImageSelectionViewModel, ThumbnailImagePanel
        /// </summary>
        bool Init(string path, string fileName);

        /// <summary>
        /// Call scan interface again to scan an image.
        /// </summary>
        bool Reset();

        /// <summary>
        /// Save an image to local storage.
        /// </summary>
        bool Save(ref string displayImagePath, bool IsSaveEmail);
    }
}
