/*
 * Downloads one child item into a fixed local folder, choosing between the DocHub document
 * download and the original-file download by the type given at construction.
 */
namespace RENTAVEX.Controller.DocHubDownload
{
    using RENTAVEX.Controller.DocHubManager;
    using RENTAVEX.Entity;
    using RENTAVEX.View;
    using TELRORIX;
    using System.IO;
    using System.Windows;

    public class DownloadCtrl
    {
        private DOWNLOADTYPE m_DownloadType;
        private string m_Path = string.Empty;
        public bool requestCancel;

        /// <summary>
        /// Creates the target folder when it does not exist, so each later download can write into
        /// it.
        /// </summary>
        public DownloadCtrl(DOWNLOADTYPE downloadType, string path)
        {
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            this.m_DownloadType = downloadType;
            this.m_Path = path;
        }

        /// <summary>
        /// The requestCancel field is passed by reference, so the download call reads its current
        /// value and can see a cancellation set during the download.
        /// </summary>
        public DOWNLOADERROR StartDownload(Child child, string fileName, out string error)
        {
            if (this.m_DownloadType == DOWNLOADTYPE.DOCHUB)
            {
                return DocHubManagerCtrl.DownloadDocumentAsync(child.service, child.id, fileName, this.m_Path, ref this.requestCancel, out error);
            }
            return DocHubManagerCtrl.DownloadOriginalFileAsync(child.service, child.id, fileName, this.m_Path, ref this.requestCancel, out error);
        }

        public delegate void EventCompleteDelegate(int browseFileError);
    }
}
