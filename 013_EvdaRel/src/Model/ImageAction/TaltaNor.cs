namespace EvdaRel.Model.ImageAction
{
    /// <summary>
    /// Type of SmartScan Action
    /// Action是SmartScan根據OCR的文字結果而判斷決定的
    /// 與ImageActionType不同概念
    /// </summary>

    public enum TaltaNor
    {
        /// <summary>
        /// Scan to image.
        /// </summary>
        ScanToImage ,

        /// <summary>
        /// Scan to file.
        /// </summary>
        ScanToFile ,

        /// <summary>
        /// Scan to e-mail.
        /// </summary>
        ScanToEmail,

        /// <summary>
        /// Scan to ocr.
        /// </summary>
        ScanToOcr ,
    }
}
