using System.Windows;
using System.Windows.Controls;

namespace RENTAVEX.Common
{
    /// <summary>
    /// Icon view of the file list (BrowseFileListItem.xaml key "iconView"), shown as a plain list box;
    /// the page keeps the width of the list's parent in it.
    /// </summary>
    public class BrowseFileItemUtils : ViewBase
    {
        public static readonly DependencyProperty ParentWidthProperty =
            DependencyProperty.Register("ParentWidth", typeof(double), typeof(BrowseFileItemUtils), new PropertyMetadata(double.NaN));

        public double ParentWidth
        {
            get { return (double)GetValue(ParentWidthProperty); }
            set { SetValue(ParentWidthProperty, value); }
        }

    }
}
