/*
 * An ICommand that can always execute. Running it with a TextBox parameter raises
 * CanExecuteChanged, which subscribers use as a trigger. DisplayButtonData carries two enable
 * flags.
 */
namespace RENTAVEX.Controller.BrowseFile
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    public class TextBoxButtonCommand : ICommand
    {
        #region ICommand Members
        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return true;
        }

        /// <summary>
        /// Any other parameter, including null, does nothing.
        /// </summary>
        public void Execute(object parameter)
        {
            if (parameter is TextBox)
            {
                if (this.CanExecuteChanged != null)
                {
                    this.CanExecuteChanged(this, new EventArgs());
                }
            }
        }
        #endregion
    }

    public class DisplayButtonData
    {
        #region member data

        public bool IsEnable { get; set; }

        public bool IsEnablePrintButton { get; set; }

        #endregion

    }
}
