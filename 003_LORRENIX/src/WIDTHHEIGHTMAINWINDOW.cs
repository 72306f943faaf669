namespace LORRENIX
{
    /// <summary>
	/// Width and height of scan window.
    /// </summary>
    enum WIDTHHEIGHTMAINWINDOW
    {
        /// <summary>
        /// Both sizes are in pixels, and casting yields 1024 by 768.
        /// </summary>
        WIDTH = 1024,
        HEIGHT = 768,
    };
}
