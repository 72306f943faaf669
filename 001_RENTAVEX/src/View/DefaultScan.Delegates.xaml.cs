/*
 * Declares the delegate types nested in the DefaultScan page for its callbacks: reloading content
 * height, toggling an overlay, checking login credentials, logging out, loading the document hub
 * and reporting that a favorite was added. The types carry no behavior of their own.
 */
using System.Drawing;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Threading;
using RENTAVEX.Common;
using DLDPHIF;
using TELRORIX;
using TELRORIX.Common;
using TELRORIX.Entity;
using IF;
using MahApps.Metro.Controls;
using MessageBox = System.Windows.MessageBox;
using Point = System.Windows.Point;

namespace RENTAVEX.View
{
    /// <summary>
    /// Interaction logic for DefaultScan.xaml
    /// </summary>
    public partial class DefaultScan : Page, IDash7
    {
        #region Parameter
        public delegate void ReloadHeightContent();
        public delegate void ShowOverlay(bool show);

        /// <summary>
        /// Carries a user name and password, plus whether the login should be kept.
        /// </summary>
        public delegate void EventCheckProxy(string user, string pass, bool keepLogin);

        public delegate void LogOut();

        public delegate void EventLoadDocumentHub();
        
        public delegate void AddNewFavoriteComplete();
        #endregion
    }
}
