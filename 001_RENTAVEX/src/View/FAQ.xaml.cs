/*
 * Loads a language-specific FAQ page into the WB_FAQ control, inside a window owned by the main
 * window and sized from the shared MainInfo instance. showFAQ builds the page path for the current
 * language and falls back to the US culture path if that file does not exist. When a network is
 * available, it rewrites the path into a file URL on the loopback host.
 */
using RENTAVEX.Common;
using RENTAVEX.Entity;
using TELRORIX;
using TELRORIX.Common;
using MahApps.Metro.Controls;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace RENTAVEX.View
{
    /// <summary>
    /// Interaction logic for FAQ.xaml
    /// </summary>
    public partial class FAQ : MetroWindow
    {
        #region Variable
        readonly MainInfo m_MainInfo = MainInfo.CreateInstance();
        #endregion
        #region Constructor
        /// <summary>
        /// Contructor default
        /// </summary>
        public FAQ()
        {
            InitializeComponent();
            Owner = SwitchPage.Current.mainWindow;
            Width = m_MainInfo.widthWin;
            Height = m_MainInfo.heightWin;
            // The page source is set before Initialize applies the language texts, and the boolean
            // result is not checked.
            showFAQ();
            this.Initialize();
        }
        #endregion
        #region Method

        /// <summary>
        /// multi language for FAQ
        /// </summary>
        /// <returns></returns>
        public bool Initialize()
        {
            return this.MultiLanguage();
        }

        public bool showFAQ()
        {
            bool bResult = false;
            try
            {
                String strLanguageLocation = BRATEVEXUtility.m_currentLanguageAndLocation;
                String strURI = Utility.GetCurrentPathApp(string.Format(Constant.FORMART_RESOURCE_PATH, strLanguageLocation));
                if (!System.IO.File.Exists(strURI))
                {
                    // The fallback path is not itself checked for existence.
                    strURI = Utility.GetCurrentPathApp(string.Format(Constant.FORMART_RESOURCE_PATH, Constant.CULTRURE_US));
                }
                if (System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable())
                {
                    if (strURI.Contains(":"))
                    {
                        strURI = strURI.Replace(":", "$");
                        strURI = "file://127.0.0.1/" + strURI;
                    }
                    strURI = strURI.Replace("\\", "/");
                }
                Uri uri = new Uri(strURI);

                WB_FAQ.Source = uri;
                bResult = true;
            }
            catch (System.Security.SecurityException ex)
            {
                // Only SecurityException is caught, so other exceptions from building the path or
                // the Uri reach the caller.
                LogCtrl.WritelogError(ex);
                bResult = false;
            }
            return bResult;
        }
        #endregion
        #region UI Event
        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void MetroWindow_SizeChanged_1(object sender, SizeChangedEventArgs e)
        {
            // Keeps the page 70 units shorter than the window, so a height of 600 gives 530.
            WB_FAQ.Height = Height - 70;
        }
        #endregion

    }
}
