namespace EvdaRel.Model.ImageAction.Actions
{
    /// <summary>
    /// ActionParameterキー
    /// </summary>
    public static class ActionParameterKey
    {
        /// <summary>
        /// 他Viewに処理を引き渡したい一般Viewを渡す。
        /// </summary>
        public static readonly string ACTIONKEY_WINDOW = "Window";
        /// <summary>
        /// スキャン結果のリスト
        /// </summary>
        public static readonly string ACTIONKEY_IMAGEPATH_LIST = "ImagePathList";
        /// <summary>
        /// 主にスキャン結果の画像ファイルパスが必要
        /// </summary>
        public static readonly string ACTIONKEY_FOLDER = "Folder";
        /// <summary>
        /// 主にベースファイル名が必要
        /// </summary>
        public static readonly string ACTIONKEY_BASE_FILENAME = "BaseFilename";
        /// <summary>
        /// 主にカラーモードが必要
        /// </summary>
        public static readonly string ACTIONKEY_BASE_COLORTYPE = "BaseColorType";
        /// <summary>
        /// 主に基底ファイルフォーマットが必要
        /// </summary>
        public static readonly string ACTIONKEY_BASE_FILE_FORMAT = "BaseFileFormat";
        /// <summary>
        /// 主に変換ファイルフォーマットが必要
        /// </summary>
        public static readonly string ACTIONKEY_FILE_FORMAT = "FileFormat";
        /// <summary>
        /// ファイルにパスワードが必要な時
        /// </summary>
        public static readonly string ACTIONKEY_FILE_PASSWORD = "FilePassword";
        /// <summary>
        /// 複数枚のビットマップファイルを1つのファイルに纏めるファイルフォーマットが必要
        /// </summary>
        public static readonly string ACTIONKEY_BUNDLE_PAGE = "BundlePage";
        /// <summary>
        /// 保存場所情報が必要
        /// </summary>
        public static readonly string ACTIONKEY_SAVE_LOCATIONS = "SaveLocations";
        /// <summary>
        /// OCR言語が必要
        /// </summary>
        public static readonly string ACTIONKEY_OCR_LANGUAGE = "OcrLanguage";
        /// <summary>
        /// OCR空白ページ除去時のしきい値が必要
        /// </summary>
        public static readonly string ACTIONKEY_OCR_REMOVE_BLANK_PAGE = "OcrRemoveBlankPage";
        /// <summary>
        /// OCR補正処理有無が必要
        /// </summary>
        public static readonly string ACTIONKEY_OCR_IMAGE_ENHANCEMENT = "OcrImageEnhancement";
    }
}
