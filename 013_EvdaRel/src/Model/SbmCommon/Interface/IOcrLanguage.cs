namespace EvdaRel.Model.SbmCommon.Interface
{
    /// <summary>
    /// definition/datatype of ocr language
    /// </summary>
    public interface IOcrLanguage
    {
        /// <summary>
        /// Database ID / resource ID
        /// </summary>
        string OcrLanguageId { get; }

        /// <summary>
        /// 在設定UI中所顯示的文字, 由Server提供 已經完成多國語系
        /// </summary>
        string DisplayName { get; }
    }
}
