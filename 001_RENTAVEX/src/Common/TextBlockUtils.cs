/*
 * Two boolean attached properties keep a TextBlock's tooltip in step with whether its text fits.
 * AutoTooltip turns on character-ellipsis trimming and shows the full text as a tooltip only when
 * the text is wider than the block. AutoTooltip1 expects a BrowseFilePage data context: it sets
 * ShowPath to "...\" plus as many trailing path segments as fit in 180 units, and uses DisplayPath
 * as the tooltip. Both properties re-run their check on every SizeChanged while true, and unhook
 * the handler when set to false.
 */
using System.Windows;
using System.Windows.Controls;
using System;
using RENTAVEX.Entity;

namespace RENTAVEX.Common
{
	public class TextBlockUtils
	{
        /// <summary>
        /// CharacterEllipsis
        /// </summary>
        public static readonly DependencyProperty AutoTooltipProperty =
          DependencyProperty.RegisterAttached("AutoTooltip", typeof(bool), typeof(TextBlockUtils), new PropertyMetadata(false, OnAutoTooltipPropertyChanged));
        public static bool GetAutoTooltip(DependencyObject obj)
        {
            return (bool)obj.GetValue(AutoTooltipProperty);
        }

        public static void SetAutoTooltip(DependencyObject obj, bool value)
        {
            obj.SetValue(AutoTooltipProperty, value);
        }

        /// <summary>
        /// Only TextBlocks are handled. Turning the property on computes the tooltip at once,
        /// because SizeChanged fires only on a later layout change. The handler is a static method,
        /// so removing a new delegate instance matches the one added earlier.
        /// </summary>
        private static void OnAutoTooltipPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs
            e)
        {
            TextBlock textBlock = d as TextBlock;
            if (textBlock == null) return;
            if (e.NewValue.Equals(true))
            {
                textBlock.TextTrimming = TextTrimming.CharacterEllipsis;
                ComputeAutoTooltip(textBlock);
                textBlock.SizeChanged += new SizeChangedEventHandler(TextBlock_SizeChanged);
            }
            else
            {
                textBlock.SizeChanged -= new SizeChangedEventHandler(TextBlock_SizeChanged);
            }
        }

        private static void TextBlock_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            TextBlock textBlock = sender as TextBlock;
            ComputeAutoTooltip(textBlock);
        }

        public static readonly DependencyProperty AutoTooltipProperty1 =
          DependencyProperty.RegisterAttached("AutoTooltip1", typeof(bool), typeof(TextBlockUtils), new PropertyMetadata(false, OnAutoTooltipPropertyChanged1));
        public static bool GetAutoTooltip1(DependencyObject obj)
        {
            return (bool)obj.GetValue(AutoTooltipProperty1);
        }

        public static void SetAutoTooltip1(DependencyObject obj, bool value)
        {
            obj.SetValue(AutoTooltipProperty1, value);
        }

        private static void OnAutoTooltipPropertyChanged1(DependencyObject d, DependencyPropertyChangedEventArgs
            e)
        {
            TextBlock textBlock = d as TextBlock;
            if (textBlock == null) return;
            if (e.NewValue.Equals(true))
            {
                TextBlockUtils.ShowToolTips(textBlock);
                textBlock.SizeChanged += new SizeChangedEventHandler(TextBlock_SizeChanged1);
            }
            else
            {
                textBlock.SizeChanged -= new SizeChangedEventHandler(TextBlock_SizeChanged1);
            }
        }

        private static void TextBlock_SizeChanged1(object sender, SizeChangedEventArgs e)
        {
            TextBlock textBlock = sender as TextBlock;
            TextBlockUtils.ShowToolTips(textBlock);
        }

        private static void ComputeAutoTooltip(TextBlock textBlock)
        {
            // An unconstrained measure gives the width the whole text needs on one line; if that
            // exceeds ActualWidth, trimming has hidden characters. For example, desired 240
            // against actual 150 sets the full text as the tooltip.
            textBlock.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            double desiredWidth = textBlock.DesiredSize.Width;
            if (textBlock.ActualWidth < desiredWidth)
            {
                ToolTipService.SetToolTip(textBlock, textBlock.Text);
            }
            else
            {
                ToolTipService.SetToolTip(textBlock, null);
            }
        }

        /// <summary>
        /// The shown text is split on backslashes and checked against a fixed 180-unit budget, with
        /// widths rounded to one decimal.
        /// </summary>
        private static void ShowToolTips(TextBlock textBlock)
        {
            double maxWidth = 180;
            BrowseFilePage uItem = textBlock.DataContext as BrowseFilePage;
            string tip = uItem.DisplayPath;
            textBlock.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            double desiredWidth =Math.Round(textBlock.DesiredSize.Width,1);
            string[] strArray = textBlock.Text.Split('\\');
            string strTmp = "...";
            if (textBlock.Text != null)
            {
                // Segments are prepended from the last one backward; index 0 is never added. Each
                // joined tail under 180 is written to ShowPath as "...\" plus the tail, with
                // DisplayPath as the tooltip. The first tail that no longer fits ends the method,
                // so the last tail that fit stays. Example: for "C:\a\b\c", if "c" and "b\c" fit
                // but "a\b\c" does not, ShowPath becomes "...\b\c".
                if (desiredWidth > maxWidth )
                {
                    string strVal = string.Empty;
                    for (int i = strArray.Length - 1; i > 0; i--)
                    {
                        string str = strArray[strArray.Length - 1];
                        // When the final segment alone is too wide, trimmingLastPath cuts it from
                        // its start instead.
                        if (Math.Round(TextBlockUtils.CheckWidthSymb(str), 1) > maxWidth)
                        {
                            uItem.ShowPath = trimmingLastPath(str, maxWidth);
                            ToolTipService.SetToolTip(textBlock, tip);
                        }

                        if (!string.IsNullOrEmpty(strVal))
                        {
                            strVal = strArray[i] + "\\" + strVal;
                        }
                        else
                        {
                            strVal = strArray[i] + strVal;
                        }
                        if (Math.Round(TextBlockUtils.CheckWidthSymb(strVal), 1) < maxWidth)
                        {
                            uItem.ShowPath = strTmp + "\\" + strVal;
                            ToolTipService.SetToolTip(textBlock, tip);
                        }
                        else
                        {
                            return;
                        }
                    }

                }
                else
                {
                    // When the text already fits, a tooltip is kept only if the text starts with
                    // "...", which marks it as shortened by an earlier pass. A lone backslash
                    // leaves the tooltip unchanged, and text shorter than three characters clears
                    // it.
                    if(!string.IsNullOrEmpty(textBlock.Text) && !textBlock.Text.Equals("\\"))
                    {
                        string str = textBlock.Text.ToString();
                        if (str.Length >= 3)
                        {
                            string subStr = str.Substring(0, 3);
                            if (subStr.EndsWith("..."))
                            {
                                ToolTipService.SetToolTip(textBlock, tip);
                            }
                            else
                            {
                                ToolTipService.SetToolTip(textBlock, null);

                            }
                        }
                        else
                        {
                            ToolTipService.SetToolTip(textBlock, null);
                        }
                    }
                }
            }
        }
        //计算字符串长度
        private static double CheckWidthSymb(string str)
        {
            // Width is measured on a new TextBlock that is not in any tree, so its default font
            // settings apply, not those of the target block. A null or empty string measures as 0.
            if (!string.IsNullOrEmpty(str))
            {
                TextBlock txt = new TextBlock();
                txt.Text = str;
                txt.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                return txt.DesiredSize.Width;
            }
            return 0;
        }

        private static string trimmingLastPath(string lastPath, double maxWidth)
        {
            string strLtag = string.Empty;
            string strRes = string.Empty;
            string strTmp = "...";

            if (!string.IsNullOrEmpty(lastPath))
            {

                // Characters are prepended from the end toward the start; index 0 is never
                // reached. Each tail narrower than maxWidth overwrites the result with "..." plus
                // that tail, so the last fitting tail wins. The "..." is not counted in the width.
                // If no tail fits, the empty string is returned; null is returned only for empty
                // input.
                for (int i = lastPath.Length - 1; i > 0; i--)
                {

                    strLtag = lastPath[i] + strLtag;

                    if (CheckWidthSymb(strLtag) < maxWidth)
                    {
                        strRes = strTmp + strLtag;
                    }
                }

                return strRes;
            }
            else
            { return null; }


        }

    }
}
