namespace TELRORIX
{
    /// <summary>
    /// Main window default size is 1024 by 768; cast to int before use.
    /// </summary>
    internal enum WIDTHHEIGHTMAINWINDOW
    {
        /// <summary>
        /// Chieu rong cua khung hinh chinh
        /// </summary>
        WIDTH = 1024,
        /// <summary>
        /// Chieu cao cua khung hinh chinh
        /// </summary>
        HEIGHT = 768
    }
}
