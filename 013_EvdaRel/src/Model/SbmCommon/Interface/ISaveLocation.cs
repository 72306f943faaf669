namespace EvdaRel.Model.SbmCommon.Interface
{
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Media.Imaging;

    /// <summary>
    /// 檔案儲存目的地設定項目 是user setting中SaveLocation的基礎
    /// </summary>
    public interface ISaveLocation
    {
        /// <summary>
        /// 資料庫ID
        /// serverside應該是VARCHAR型態的數值
        /// </summary>
        string LocationId { get; }

        /// <summary>
        /// 檔案儲存目的地類型 Folder or Cloud
        /// <seealso cref="ScanToRenvelinSettingBase.SAVELOCATION_TYPE_LOCAL"/>
        /// </summary>
        string Type { get; }

        /// <summary>
        /// 在設定UI中所顯示的文字, 由Server提供 已經完成多國語系
        /// </summary>
        string DisplayName { get; }

        /// <summary>
        /// 在設定UI中所顯示的圖示 
        /// </summary>
        BitmapImage Icon { get; }

        /// <summary>
        /// 完整路徑內容 Server回應到顯示的路徑，要轉成PC主機可顯示的完整路徑 網路芳鄰是 "\\192.168.1.142\test" 雲端是
        /// "local://path"
        /// </summary>
        string DisplayPath { get; }

        /// <summary>
        /// 實際路徑內容  雲端是"/path"
        /// </summary>
        string Path { get; }

        /// <summary>
        /// 是否為可用 True:可將檔案存到此目的地 False:不可存檔到此目的地
        /// </summary>
        bool IsAvailable { get; }

        /// <summary>
        /// 是否為已逾時 只有雲端會有這個Flag
        /// </summary>
        bool IsExpired { get; }

        /// <summary>
        /// Updates the path and returns whether path update succeed.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <param name="token">CancellationToken.</param>
        /// <returns>Boolean value indicating whether path update succeed.</returns>
        Task<bool> UpdatePathAsync(string path, CancellationToken token);

        /// <summary>
        /// 完成更新Path, 此function會由DPH呼叫通知有變更設定 主要是用在登入雲端時 需要設定本機雲端設定路徑 但首次使用只有path
        /// 沒有displayPath時 需要從本機檔案轉換 否則本機軟體顯示會是空白
        /// </summary>
        /// <param name="path">實際路徑 雲端為 "/path"</param>
        /// <param name="dispayPath">要顯示於本機軟體的路徑 雲端為"local://path"</param>
        /// <returns>Boolean value indicating whether path update succeed.</returns>
        bool UpdatePathWithoutVerify(string path, string dispayPath);

        /// <summary>
        /// Shows the browse folder dialog.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="token">CancellationToken.</param>
        /// <returns>Boolean value indicating whether path update succeed.</returns>
        bool ShowBrowseFolderDialog(Window owner, CancellationToken token);
    }
}
