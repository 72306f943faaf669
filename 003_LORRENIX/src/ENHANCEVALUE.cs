namespace LORRENIX
{
    /// <summary>
    /// The value of enhance color of scan image
    /// RED Brightness value.
    /// BLUE Contrast value
    /// GREEN Sharpen value
    /// </summary>
    public enum ENHANCEVALUE
    {
        /// <summary>
        /// Members are positional, so reordering changes every stored value.
        /// </summary>
        RED,
        BLUE,
        GREEN
    }
}
