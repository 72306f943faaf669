/*
 * Formats log messages into timestamped lines tagged Info, Warn or Error and hands them to the
 * pluggable Base sink. Nothing is output until Base is assigned. The public Write* methods build
 * the message and pass it to WriteLog, which adds the time, the level and indented continuation
 * lines, and then to Write, which forwards the text to Base. Every public entry point except Write
 * swallows its own exceptions, so a logging failure never reaches the caller.
 */
using System;
using System.Collections.Generic;
using EvdaRel.Common.Log.Entity;

namespace EvdaRel.Common.Log
{
    public class Logger
    {
        private static readonly string SYMBOL_INFO = "Info";
        private static readonly string SYMBOL_WARNING = "Warn";
        private static readonly string SYMBOL_ERROR = "Error";

        private static readonly string LOG_SPACE = "    ";

        public static ILogger Base { get; set; }

        /// <summary>
        /// str is a composite format string. If its placeholders do not match args, string.Format
        /// throws a FormatException, which the catch below swallows, so that message is silently
        /// dropped.
        /// </summary>
        public static void WriteInfo(string str, params object[] args)
        {
            try
            {
                WriteLog(SYMBOL_INFO, string.Format(str, args));
            }
            catch
            {
                // こちらでスローされた例外は握りつぶす
                // アプリケーションに伝播しちゃダメ
            }
        }

        public static void WriteWarning(string str, params object[] args)
        {
            try
            {
                WriteLog(SYMBOL_WARNING, string.Format(str, args));
            }
            catch
            {
                // こちらでスローされた例外は握りつぶす
                // アプリケーションに伝播しちゃダメ
            }
        }

        public static void WriteError(string str, params object[] args)
        {
            try
            {
                WriteLog(SYMBOL_ERROR, string.Format(str, args));
            }
            catch
            {
                // こちらでスローされた例外は握りつぶす
                // アプリケーションに伝播しちゃダメ
            }
        }

        /// <summary>
        /// Walks the InnerException chain starting with ex, numbering levels from 0 for ex itself,
        /// and adds four detail lines per level. Each level also emits a separator line at Info
        /// before the single Error entry is written. str is not passed through string.Format, so
        /// braces in it are harmless.
        /// </summary>
        public static void WriteError(Exception ex, string str)
        {
            try
            {
                // 例外の詳細を格納するリスト
                List<string> args = new List<string>();
                int level = 0;
                for (Exception curEx = ex; curEx != null; curEx = curEx.InnerException)
                {
                    args.Add(string.Format("----Exception info (level = {0})----", level++));
                    args.Add("Message: " + curEx.Message);
                    args.Add("Source: " + curEx.Source);
                    args.Add("StackTrace: " + curEx.StackTrace);

                    // 疑似的にINFOで出力する区切り文字
                    WriteInfo("------------------------------------------");
                }
                WriteLog(SYMBOL_ERROR, str, args.ToArray());
            }
            catch
            {
                // こちらでスローされた例外は握りつぶす
                // アプリケーションに伝播しちゃダメ
            }
        }

        private static void WriteLog(string symbol, string str, params string[] strOption)
        {
            string dateTimeStr = DateTime.Now.ToString("yyyy/MM/dd/ HH:mm:sss:fff");

            // {0, 5} right-aligns the level in five characters, so " Info", " Warn" and "Error"
            // take the same width.
            string outputStr = dateTimeStr + LOG_SPACE + string.Format("{0, 5}: ", symbol) + str;

            // ログフォーマットを意識し、2行目以後のメッセージ表示位置を調整
            int outputOptionIndex = dateTimeStr.Length + LOG_SPACE.Length ;
            foreach (string option in strOption)
            {
                outputStr += Environment.NewLine + new string(' ', outputOptionIndex) + option;
            }
            //出力
            Write(outputStr);
        }

        /// <summary>
        /// Writes raw text with no timestamp or level. It does nothing until Base is set, and
        /// unlike the other methods it does not catch exceptions thrown by Base.
        /// </summary>
        public static void Write(string str)
        {
            if (Base != null)
            {
                Base.Write(str);
            }
        }
    }
}
