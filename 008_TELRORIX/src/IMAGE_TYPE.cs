namespace TELRORIX
{
    /// <summary>
    /// enum mo ta dinh dang Anh su dung trong SaveScan form "TELRORIX.DocHub.DocHub2" va 
    /// "TELRORIX.ViewModelEx.DocHubViewModelFile"
    /// </summary>
    internal enum IMAGE_TYPE
    {
        /// <summary>
        /// DEFAULT is 0 and PDF is 1; the remaining formats follow in declaration order.
        /// </summary>
        DEFAULT = 0,            // dung 1 lan quy dinh cai "curImageFileType" ban dau
        PDF,
        BMP,
        TIFF,
        GIF,
        PNG,
        JPG
    }
}
