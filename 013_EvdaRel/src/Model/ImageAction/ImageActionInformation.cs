using System;

namespace EvdaRel.Model.ImageAction
{
    /// <summary>
    /// ImageActionInformationクラス
    /// イメージアクション情報を保持するクラス
    /// </summary>
    public class ImageActionInformation
    {
        /// <summary>
        /// スキャンtoDPHのツールチップメッセージ
        /// </summary>
        public String ScanToRenvelinToolTipMessage
        {
            // Tooltip text for the ScanToRenvelin action. Null until assigned.
            get;
            set;
        }

        /// <summary>
        /// スキャンした原稿の枚数
        /// </summary>
        public int NumOfScannedPage
        {
            // Page count. Defaults to 0 until assigned.
            get;
            set;
        }
    }
}
