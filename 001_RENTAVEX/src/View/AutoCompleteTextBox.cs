/*
 * Each text change rebuilds the drop-down from the entries added through AddItem, keeping those
 * with a keyword that starts with the text, ignoring case; the popup opens only when something
 * matches and the box has keyboard focus. Down arrow moves focus into the list, where Enter or a
 * left click inserts the selected entry's DisplayName and Escape closes it without choosing. The
 * m_InsertText flag stops the inserted text from starting a new match pass.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using RENTAVEX.Entity;

namespace RENTAVEX.View
{
    /// <summary>
    /// Text box that drops down the entries (remembered e-mails, favourite names) whose keywords start
    /// with the typed text; choosing one puts it into the box.
    /// </summary>
    public class AutoCompleteTextBox : TextBox
    {
        private readonly List<AutoCompleteEntry> m_Entries = new List<AutoCompleteEntry>();
        private readonly Popup m_Popup = new Popup();
        private readonly ListBox m_List = new ListBox();
        /// <summary>
        /// True only while Choose writes the chosen name into Text.
        /// </summary>
        private bool m_InsertText;

        /// <summary>True while the box shows an error (red border).</summary>
        public bool isError;

        public AutoCompleteTextBox()
        {
            m_List.MouseLeftButtonUp += (s, e) => Choose();
            m_List.KeyDown += (s, e) => { if (e.Key == Key.Enter) Choose(); else if (e.Key == Key.Escape) DropdownHide(false); };
            m_Popup.Child = m_List;
            m_Popup.PlacementTarget = this;
            m_Popup.Placement = PlacementMode.Bottom;
            // With StaysOpen false, a click outside the popup closes it.
            m_Popup.StaysOpen = false;
            TextChanged += (s, e) => ShowMatches();
            PreviewKeyDown += (s, e) =>
            {
                if (e.Key == Key.Down && m_Popup.IsOpen)
                {
                    // Selecting the first match lets Enter right after Down choose it.
                    m_List.SelectedIndex = 0;
                    m_List.Focus();
                }
            };
        }

        public void AddItem(AutoCompleteEntry entry)
        {
            m_Entries.Add(entry);
        }

        /// <summary>Closes the drop-down; with true the box gets the focus back.</summary>
        public void DropdownHide(bool focus)
        {
            m_Popup.IsOpen = false;
            if (focus)
            {
                FocusAC();
            }
        }

        /// <summary>Focuses the box with the caret after the text.</summary>
        public void FocusAC()
        {
            Focus();
            CaretIndex = Text.Length;
        }

        public void SetBorderBrush(Brush brush)
        {
            BorderBrush = brush;
            SolidColorBrush solid = brush as SolidColorBrush;
            // Only a solid brush whose colour is exactly red counts as an error, so any other
            // brush type clears the flag.
            isError = solid != null && solid.Color == Colors.Red;
        }

        private void ShowMatches()
        {
            if (m_InsertText)
            {
                return;
            }
            string text = Text ?? string.Empty;
            // Empty text gives no matches and closes the list; null keywords are skipped. For
            // example, "jo" matches the keyword "John".
            List<AutoCompleteEntry> matches = text.Length == 0 ? new List<AutoCompleteEntry>()
                : m_Entries.Where(entry => entry.KeywordStrings.Any(k => k != null && k.StartsWith(text, StringComparison.OrdinalIgnoreCase))).ToList();
            m_List.ItemsSource = matches;
            // Keeps the popup at least as wide as the box.
            m_Popup.MinWidth = ActualWidth;
            m_Popup.IsOpen = matches.Count > 0 && IsKeyboardFocusWithin;
        }

        private void Choose()
        {
            AutoCompleteEntry entry = m_List.SelectedItem as AutoCompleteEntry;
            if (entry != null)
            {
                // Setting Text raises TextChanged at once, so the flag makes ShowMatches return
                // without reopening the list.
                m_InsertText = true;
                Text = entry.DisplayName;
                m_InsertText = false;
            }
            // With nothing selected, the popup still closes and the box takes back the focus.
            DropdownHide(true);
        }
    }
}
