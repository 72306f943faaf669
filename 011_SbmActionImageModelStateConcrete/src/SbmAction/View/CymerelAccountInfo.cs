using System.Windows;

namespace SbmAction.View
{
    /// <summary>
    /// 設定ダイアログに表示するログイン中のアカウント
    /// </summary>
    public class CymerelAccountInfo
    {
        public string AccountName { get; set; }

        public RoutedEventHandler OnLogoutButtonClicked { get; set; }
    }
}
