using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using BRIVANIA.Entity;

namespace BRIVANIA.View
{
    /// <summary>
    /// Text box that offers the entries given to it (an editable combo box that completes the typed text).
    /// </summary>
    public class AutoCompleteTextBox : ComboBox
    {
        /// <summary>
        /// Set by the owner when the text is wrong; the owner paints the border from it.
        /// </summary>
        public bool isError;

        public AutoCompleteTextBox()
        {
            IsEditable = true;
            IsTextSearchEnabled = true;
        }

        public void AddItem(AutoCompleteEntry entry)
        {
            Items.Add(entry);
        }

        public void Clear()
        {
            Items.Clear();
        }

        public void SetBorderBrush(Brush brush)
        {
            BorderBrush = brush;
        }

        /// <summary>
        /// Puts the keyboard focus into the text part.
        /// </summary>
        public void FocusAC()
        {
            var textBox = Template?.FindName("PART_EditableTextBox", this) as TextBox;
            Keyboard.Focus(textBox ?? (IInputElement)this);
        }
    }
}
