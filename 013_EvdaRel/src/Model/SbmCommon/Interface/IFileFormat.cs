namespace EvdaRel.Model.SbmCommon.Interface
{
    /// <summary>
    /// 檔案格式設定項目
    /// </summary>
    public interface IFileFormat
    {
        /// <summary>
        /// 資料庫ID
        /// </summary>
        string FormatId { get; }

        /// <summary>
        /// 檔案類型 一般 or OCR or Presentation
        /// <seealso cref="ScanToRenvelinSettingBase.FILEFORMAT_TYPE_NORMAL"/>
        /// <seealso cref="ScanToRenvelinSettingBase.FILEFORMAT_TYPE_OCR"/>
        /// <seealso cref="ScanToRenvelinSettingBase.FILEFORMAT_TYPE_PRESENTATION"/>
        /// </summary>

        string Type { get; }

        /// <summary>
        /// 在設定UI中所顯示的文字, 由Server提供 已經完成多國語系
        /// </summary>
        string DisplayName { get; }

        /// <summary>
        /// 是否支援分批儲存 是FilePartitionControl顯示與否可一起調整的依據
        /// </summary>
        bool CanSelectBundling { get; }

        /// <summary>
        /// 是否支援設定密碼
        /// </summary>
        bool CanSetPassword { get; }
    }
}
