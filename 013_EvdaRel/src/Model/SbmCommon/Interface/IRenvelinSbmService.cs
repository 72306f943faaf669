namespace EvdaRel.Model.SbmCommon.Interface
{
    #region ReferencedNamespaces

    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows;

    #endregion ReferencedNamespaces

    /// <summary>
    /// Command Renvelin.
    /// </summary>
    public interface IRenvelinSbmService
    {
        /// <summary>
        /// Set language for SBM web.
        /// </summary>
        /// <param name="lang">Language.</param>
        /// <returns>True for succeed, false for fail.</returns>
        bool SetLanguage(string lang);

        /// <summary>
        /// Get Sbm account.
        /// </summary>
        string CymerelAccountName { get; }

        /// <summary>
        /// is Sbm service logined.
        /// </summary>
        bool IsLogined { get; }

        /// <summary>
        /// Login to Sbm.
        /// </summary>
        /// <returns>A value indicating whether login is succeed.</returns>
        Task<bool> LoginAsync(string loginFrom, CancellationToken token);

        /// <summary>
        /// Logout Sbm.
        /// </summary>
        Task LogoutAsync(CancellationToken token);

        /// <summary>
        /// Show login dialog.
        /// </summary>
        /// <param name="window">Parent window.</param>
        /// <param name="token">CancellationToken.</param>
        /// <returns>True for login succeed, False for fail.</returns>
        bool ShowLoginDialog(Window window, CancellationToken token);

        /// <summary>
        /// Access to RENVELIN page.
        /// </summary>
        /// <param name="pageType">Page Type.</param>
        /// <returns></returns>
        bool AccessToDdhPage(string pageType);

        /// <summary>
        /// Get FileFormats asynchronous.
        /// </summary>
        /// <param name="type">Type of response fileFormat.</param>
        /// <param name="token">CancellationToken.</param>
        /// <returns>Success: IList of FileFormat; Fail: return null.</returns>
        Task<IList<IFileFormat>> GetFileFormatsAsync(string type,CancellationToken token);

        /// <summary>
        /// Get SaveLocationsAsync.
        /// </summary>
        /// <param name="type">Type of response SaveLocation.</param>
        /// <param name="token">CancellationToken.</param>
        /// <returns>Success: IList of SaveLocation; Fail: return null.</returns>
        Task<IList<ISaveLocation>> GetSaveLocationsAsync(string type,CancellationToken token);

        /// <summary>
        /// Get ScanActions.
        /// </summary>
        /// <returns>IList of type IScanAction.</returns>
        IList<IScanAction> GetActions();

        /// <summary>
        /// Get OcrLanguages.
        /// </summary>
        /// <returns>IList of OcrLanguage.</returns>
        IList<IOcrLanguage> GetOcrLanguages();
    }
}
