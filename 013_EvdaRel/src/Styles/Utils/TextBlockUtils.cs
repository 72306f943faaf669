/*
 * Attached properties that give a TextBlock a tooltip holding its full text only while that text
 * is wider than the block. AutoTooltip measures the TextBlock itself and also turns on character
 * ellipsis. AutoTooltip1 measures the text in a separate default TextBlock and leaves trimming as
 * it is. Each property subscribes to SizeChanged when set true and unsubscribes when set false, so
 * the tooltip is re-evaluated whenever layout resizes the block.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace EvdaRel.Styles.Utils
{
    public partial class TextBlockUtils
    {
        /// <summary>
        /// Defaults to false. The callback runs only when the value actually changes, so setting
        /// true twice does not add a second SizeChanged handler.
        /// </summary>
        public static readonly DependencyProperty AutoTooltipProperty =
                                                  DependencyProperty.RegisterAttached("AutoTooltip",
                                                                                      typeof (bool),
                                                                                      typeof (TextBlockUtils),
                                                                                      new PropertyMetadata(false,
                                                                                                           OnAutoTooltipPropertyChanged));

        public static bool GetAutoTooltip(DependencyObject obj)
        {
            return (bool) obj.GetValue(AutoTooltipProperty);
        }

        public static void SetAutoTooltip(DependencyObject obj, bool value)
        {
            obj.SetValue(AutoTooltipProperty, value);
        }

        private static void OnAutoTooltipPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Setting the property on any element that is not a TextBlock has no effect.
            var textBlock = d as TextBlock;
            if (textBlock == null)
            {
                return;
            }

            // The boxed new value is compared with true. Any other value detaches the handler.
            if (e.NewValue.Equals(true))
            {
                // Overflowing text is cut with an ellipsis, and the tooltip then carries the
                // hidden remainder.
                textBlock.TextTrimming = TextTrimming.CharacterEllipsis;
                // Evaluates right away rather than waiting for the first SizeChanged.
                ComputeAutoTooltip(textBlock);
                textBlock.SizeChanged += TextBlock_SizeChanged;
            }
            else
            {
                textBlock.SizeChanged -= TextBlock_SizeChanged;
            }
        }

        /// <summary>
        /// Recomputes after each layout resize of a block that has AutoTooltip enabled.
        /// </summary>
        private static void TextBlock_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            var textBlock = sender as TextBlock;
            ComputeAutoTooltip(textBlock);
        }

        // Using a DependencyProperty as the backing store for AutoTooltip.This enables animation, styling, binding, etc...
        public static readonly DependencyProperty AutoTooltipProperty1 =
                                                  DependencyProperty.RegisterAttached("AutoTooltip1",
                                                                                      typeof (bool),
                                                                                      typeof (TextBlockUtils),
                                                                                      new PropertyMetadata(false,
                                                                                                           OnAutoTooltipPropertyChanged1));


        public static bool GetAutoTooltip1(DependencyObject obj)
        {
            return (bool) obj.GetValue(AutoTooltipProperty1);
        }

        public static void SetAutoTooltip1(DependencyObject obj, bool value)
        {
            obj.SetValue(AutoTooltipProperty1, value);
        }

        /// <summary>
        /// Follows the same attach/detach pattern as AutoTooltip but leaves TextTrimming untouched.
        /// </summary>
        private static void OnAutoTooltipPropertyChanged1(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var textBlock = d as TextBlock;
            if (textBlock == null)
            {
                return;
            }

            if (e.NewValue.Equals(true))
            {
                ShowToolTips(textBlock);
                textBlock.SizeChanged += TextBlock_SizeChanged1;
            }
            else
            {
                textBlock.SizeChanged -= TextBlock_SizeChanged1;
            }
        }

        /// <summary>
        /// ShowToolTips itself returns early when the sender is not a TextBlock.
        /// </summary>
        private static void TextBlock_SizeChanged1(object sender, SizeChangedEventArgs e)
        {
            var textBlock = sender as TextBlock;
            ShowToolTips(textBlock);
        }

        /// <summary>
        /// Measuring against infinite space gives the unwrapped, untrimmed width the text needs.
        /// For a need of 120 against an ActualWidth of 80, the full Text becomes the tooltip; at an
        /// ActualWidth of 120 or more it is cleared.
        /// </summary>
        private static void ComputeAutoTooltip(TextBlock textBlock)
        {
            textBlock.Measure(new Size(Double.PositiveInfinity, Double.PositiveInfinity));
            double needWidth = textBlock.DesiredSize.Width;
            if (textBlock.ActualWidth < needWidth)
            {
                ToolTipService.SetToolTip(textBlock, textBlock.Text);
            }
            else
            {
                ToolTipService.SetToolTip(textBlock, null);
            }
        }

        //desirewidth 测量字幕的宽度 
        private static double CheckWidthSymb(string str)
        {
            // Null or empty text measures as width 0.
            double result = 0;
            if (!string.IsNullOrEmpty(str))
            {
                // This temporary TextBlock is outside the visual tree and carries none of the
                // target's font settings, so the width reflects default text properties.
                var t = new TextBlock();
                t.Text = str;
                t.Measure(new Size(Double.PositiveInfinity, Double.PositiveInfinity));

                result = t.DesiredSize.Width;
            }
            return result;
        }

        //能够显示最后那段
        private static string trimmingLastPath(string lastPath, double maxWidth)
        {
            string checkResult = string.Empty;
            string prePath = string.Empty;
            string split = "...";
            if (!string.IsNullOrEmpty(lastPath))
            {
                for (int i = lastPath.Length - 1; i > 0; i--)
                {
                    checkResult = lastPath[i] + checkResult;
                    if (CheckWidthSymb(checkResult) < maxWidth)
                    {
                        prePath = split + checkResult;
                    }
                }
                return prePath;
            }
            return null;
        }

        /// <summary>
        /// Shows the whole text as a tooltip only while it is wider than the block.
        /// </summary>
        private static void ShowToolTips(TextBlock textBlock)
        {
            if (textBlock == null)
            {
                return;
            }

            // The test is strictly greater, so equal widths clear the tooltip. Empty text measures
            // 0 and likewise clears it.
            if (CheckWidthSymb(textBlock.Text) > textBlock.ActualWidth)
            {
                ToolTipService.SetToolTip(textBlock, textBlock.Text);
            }
            else
            {
                ToolTipService.SetToolTip(textBlock, null);
            }
        }
    }
}
