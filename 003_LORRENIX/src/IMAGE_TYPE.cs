namespace LORRENIX
{
    /// <summary>
    /// The type of extend file when scan. Default mean the native file.
    /// </summary>
    enum IMAGE_TYPE
    {
        /// <summary>
        /// Values are positional with DEFAULT as zero, so append new types at the end.
        /// </summary>
        DEFAULT,
        PDF,
        BMP,
        TIFF,
        GIF,
        PNG,
        JPG
    }
}
