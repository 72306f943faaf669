namespace EvdaRel.Model.ImageAction
{
    /// <summary>
    /// Type of ImageAction.
    /// It's type of nonSmartScan action
    /// </summary>

    public enum ImageActionType
    {
        /// <summary>
        /// Scan to Image.
        /// </summary>
        ScanToImage,

        /// <summary>
        /// Scan to Explorer.
        /// </summary>
        ScanToExplorer ,

        /// <summary>
        /// Scan to Email.
        /// </summary>
        ScanToEmail,

        /// <summary>
        /// Scan to RENVELIN.
        /// </summary>
        ScanToRenvelin ,
    }
}
