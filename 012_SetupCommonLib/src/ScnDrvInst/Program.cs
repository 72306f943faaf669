/*
 * Runs the scanner driver installation once and ends the process with exit code 0 on success or -1
 * on failure, so a calling setup program can read the outcome.
 */
namespace ScnDrvInst
{
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// エントリポイントクラス
    /// </summary>
    internal static class Program
    {
        /// <summary>
        /// アプリケーションのメイン エントリ ポイントです。
        /// </summary>
        [STAThread]
        private static void Main()
        {
            int exitCode = 0;
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            if (InstallScannerDriver.InstallDriver() == false)
            {
                // インストール失敗
                exitCode = -1;
            }

            // exeコードを返す
            Environment.Exit(exitCode);
        }
    }
}
