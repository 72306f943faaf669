/*
 * Runs the printer driver install without showing any window and reports the outcome as the
 * process exit code: 0 on success, -1 on failure.
 */
using System;
using System.Windows.Forms;

namespace PrtDrvInst
{
    static class Program
    {
        /// <summary>
        /// アプリケーションのメイン エントリ ポイントです。
        /// </summary>
        [STAThread]
        static void Main()
        {
            int iRet = 0;

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // プリンタドライバインストール機能クラスの呼び出し
            if (!InstallPrinterDriver.InstallDriver())
            {
                iRet = -1;
            }

            Environment.Exit(iRet);
        }
    }
}
