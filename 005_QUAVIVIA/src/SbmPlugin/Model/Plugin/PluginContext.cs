/*
 * Process-wide shared state for the plugin, created once by the static initializer and reached
 * through Current. KvsIsSupported sets Device, and KvsView reads Device and replaces Cts for each
 * new page. ActionInfo stays the same instance for the whole run.
 */
using EvdaRel.Model.ImageAction;
using EvdaRel.Model.Wia;
using EvdaRel.Multilingual;
using System.Threading;

namespace SbmPlugin.Model.Plugin
{
    /// <summary>
    /// プラグイン動作に必要な情報を保持する
    /// </summary>
    class PluginContext
    {
        /// <summary>
        /// プラグイン動作に使用する情報を初期化する。
        /// </summary>
        private PluginContext()
        {
            // Cts has a value from the start, so the first View request finds an uncancelled
            // source to cancel.
            Cts = new CancellationTokenSource();
            ActionInfo = new ImageActionInformation();

            ActionInfo.NumOfScannedPage = 2; //!< スキャンページは2ページ固定          
            ActionInfo.ScanToRenvelinToolTipMessage = Resources.UID_PLUGIN_TIPS_SCANTODPH; //!< ツールチップメッセージを設定
        }

        public static PluginContext Current
        {
            get
            {
                return _current;
            }
        }

        private static PluginContext _current = new PluginContext();

        public IWiaDevice Device
        {
            get;
            set;
        }

        /// <summary>
        /// アクション取消用のキャンセルトークン
        /// </summary>
        public CancellationTokenSource Cts
        {
            get;
            set;
        }

        /// <summary>
        /// アクション情報格納用
        /// </summary>
        public ImageActionInformation ActionInfo
        {
            get;
            private set;
        }
    }
}
