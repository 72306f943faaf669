/*
 * Shortens a directory path so it fits a 240-unit display width, dropping leading folders and
 * marking the cut with "...". Convert passes strings to LeftTrimmingWithWordEclipse. That method
 * measures each candidate through CheckWidthSymb, which measures a throwaway TextBlock. When the
 * last folder alone is too wide, it is trimmed character by character through trimmingLastPath.
 * Null, empty or non-string input shows a single separator, and ConvertBack is not supported.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Controls;

namespace EvdaRel.Common.Converter
{
    public sealed class StringToLeftTrimmedStringConverter : IValueConverter
    {
        /// <summary>
        /// 省略テキスト
        /// </summary>
        private static readonly string TRIMMING_WORD = "...";

        /// <summary>
        /// デフォルト設定テキスト
        /// </summary>
        private static readonly string DEFAULT_SCAN_DOUBLE_S = @"\";

        /// <summary>
        /// 有効テキスト最大幅
        /// </summary>
        private static readonly double MAX_TEXT_WIDTH = 240.0;
        /// <summary>
        /// Convert
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is string)
            {
                return LeftTrimmingWithWordEclipse(value as string);
            }
            else
            {
                return Path.DirectorySeparatorChar.ToString();
            }
        }

        /// <summary>
        /// ConvertBack
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        /// <exception cref="System.NotImplementedException"></exception>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new System.NotImplementedException();
        }
        /// <summary>
        /// left-trimming with word-eclipse
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        private string LeftTrimmingWithWordEclipse(string path)
        {
            // 表示ディレクトリパス
            string sendPath = string.Empty;            
            // 表示ディレクトリパス(初期値)
            string setStr = string.Empty;

            // 表示文字の選定
            if (string.IsNullOrEmpty(path))
            {
                // Returning here keeps the Substring at Length - 1 from throwing on an empty
                // string.
                return Path.DirectorySeparatorChar.ToString();
            }

            // Exactly one trailing separator is dropped, e.g. "D:\Scan\" becomes "D:\Scan".
            string lastPath = path.Substring(path.Length - 1, 1);
            if (lastPath.Contains(Path.DirectorySeparatorChar))
            {
                setStr = path.Substring(0, path.Length - 1);
            }
            else
            {
                setStr = path;
            }

            // パスの幅を測定し「\」で分割
            TextBlock objTextBlck = new TextBlock();
            objTextBlck.Text = setStr;
            objTextBlck.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            double tbTxtWdt = System.Math.Round(objTextBlck.DesiredSize.Width, 1);
            // "C:\a\b\c" splits into ["C:", "a", "b", "c"], giving a Count of 4.
            string[] strArray = objTextBlck.Text.Split(Path.DirectorySeparatorChar);
            // This is a fixed reserve: one separator width per segment plus the width of "...". It
            // is based on the total segment count, not on how many segments end up being shown.
            double tgTxtWdt = CheckWidthSymb(DEFAULT_SCAN_DOUBLE_S) * strArray.Count() + CheckWidthSymb(TRIMMING_WORD);

            // 初期値設定
            if (string.IsNullOrEmpty(objTextBlck.Text))
            {
                // Reached when the path was a lone separator, which is empty once the trailing
                // separator is stripped.
                setStr = DEFAULT_SCAN_DOUBLE_S;
                return setStr;
            }
            else
            {
                if (tbTxtWdt > MAX_TEXT_WIDTH)
                {
                    string rev = string.Empty;
                    // Walks from the last segment down to index 1, so segment 0 (for example the
                    // drive "C:") never enters rev.
                    for (int i = strArray.Length - 1; i > 0; i--)
                    {
                        // Each pass examines the last segment, not strArray[i], so this check
                        // gives the same result on every pass.
                        string wdPath = strArray[strArray.Length - 1];
                        // The 50-unit margin leaves room around the last segment. When that
                        // segment alone is too wide, sendPath starts each pass as its
                        // character-trimmed form.
                        if ((System.Math.Round(CheckWidthSymb(wdPath), 1) + 50.0) > MAX_TEXT_WIDTH)
                        {
                            sendPath = trimmingLastPath(wdPath, MAX_TEXT_WIDTH);
                        }
                        if (!string.IsNullOrEmpty(rev))
                        {
                            rev = strArray[i] + @"\" + rev;
                        }
                        else
                        {
                            rev = strArray[i] + rev;
                        }

                        // For "C:\a\b\c", rev grows to "c", then "b\c", then "a\b\c". If "b\c"
                        // plus the reserve stays under 240 but "a\b\c" does not, the result is
                        // "...\b\c".
                        if (System.Math.Round(CheckWidthSymb(rev) + tgTxtWdt, 1) < MAX_TEXT_WIDTH)
                        {
                            sendPath = TRIMMING_WORD + @"\" + rev;
                        }
                    }
                    // The result is whichever assignment ran last. It stays empty if nothing fit
                    // and the last segment was narrow, or if the path had no separator at all.
                    return sendPath;
                }
                else
                {
                    // The stripped path fits within 240 units and is shown whole.
                    return setStr;
                }
            }
        }

        /// <summary>
        /// 文字幅チェック
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        private static double CheckWidthSymb(string str)
        {
            if (!string.IsNullOrEmpty(str))
            {
                TextBlock objTextBlck = new TextBlock();
                objTextBlck.Text = str;
                objTextBlck.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                // The width is returned unrounded. LeftTrimmingWithWordEclipse rounds before
                // comparing, and trimmingLastPath compares the raw width.
                return objTextBlck.DesiredSize.Width;
            }
            else
            {
                return 0.0;
            }
        }

        /// <summary>
        /// 最後尾のパス幅を調整
        /// </summary>
        /// <param name="lastPath"></param>
        /// <param name="maxWidth"></param>
        /// <returns></returns>
        private static string trimmingLastPath(string lastPath, double maxWidth)
        {
            string rev = string.Empty;
            string sendPath = string.Empty;

            if (!string.IsNullOrEmpty(lastPath))
            {
                // Characters are taken from the end down to index 1, so the first character is
                // never kept and a one-character name yields "".
                for (int i = lastPath.Length - 1; i > 0; i--)
                {
                    rev = lastPath[i] + rev;
                    // Uses the same 50-unit margin. The prefix is "..." with no separator, so
                    // "abcdef" gives "...cdef" when that is the widest suffix that fits.
                    if ((CheckWidthSymb(rev) + 50.0) < maxWidth)
                    {
                        sendPath = TRIMMING_WORD + rev;
                    }
                }
                return sendPath;
            }
            else
            {
                return "";
            }
        }
    }
}
