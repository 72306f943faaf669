namespace LORRENIX
{
    /// <summary>
	/// Tag of scan action.
	/// ROTATE rotation.
	/// CROP execute cut.
	/// ENHANCE action of enhance.
	/// RESIZE execute resize.
	/// SETTINGS settings after complete.
    /// </summary>
    public enum SCANTAG
    {
        /// <summary>
        /// Values are implicit from zero, so new tags belong at the end.
        /// </summary>
        ROTATE,
        CROP,
        ENHANCE,
        RESIZE,
        SETTINGS
    };
}
