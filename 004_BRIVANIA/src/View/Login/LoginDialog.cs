using System;
using System.ComponentModel;
using System.Threading;
using System.Windows;

namespace BRIVANIA.View.Login
{
    /// <summary>
    /// Window that holds the login view; it closes itself when the login succeeds.
    /// </summary>
    public class LoginDialog : Window, IDisposable
    {
        private readonly DialogLogin m_login;

        public LoginDialog()
        {
            SizeToContent = SizeToContent.WidthAndHeight;
            ResizeMode = ResizeMode.NoResize;
            m_login = new DialogLogin(this, CancellationToken.None);
            Content = m_login;
        }

        /// <summary>
        /// The login view closes this window after a successful login; that close gives
        /// ShowDialog true.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            if (m_login.Result)
            {
                DialogResult = true;
            }
            base.OnClosing(e);
        }

        public void Dispose()
        {
            Content = null;
        }
    }
}
