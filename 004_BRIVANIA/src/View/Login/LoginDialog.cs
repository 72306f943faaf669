using System;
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

        public void Dispose()
        {
            Content = null;
        }
    }
}
