/*
 * Message window that shows a caller-supplied header and message, with null shown as empty text,
 * and closes when OK is clicked.
 */
using System;
using System.Windows.Controls;

namespace QUAVIVIA.View
{
    using System.Windows;
    using MahApps.Metro.Controls;

    /// <summary>
    /// Interaction logic for StripMessageBoxView.xaml
    /// </summary>
    public partial class StripMessageBoxView : MetroWindow
    {
        public StripMessageBoxView(string header, string message, Window owner)
        {
            this.InitializeComponent();
            this.Header.Text = (string.IsNullOrEmpty(header)) ? "" : header;
            this.Message.Text = (string.IsNullOrEmpty(message)) ? "" : message;
            // owner must not be null; its width is read once here and is not followed afterwards.
            this.Width = owner.Width;
            this.Owner = owner;
        }

        private void OkButton_Click(System.Object sender, System.Windows.RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
