/*
 * Handles application startup: when command-line arguments are given, up to six positional values
 * are copied into static Common.Utility settings, and then document hub proxy information is
 * saved. Missing or empty arguments become empty strings, and quotation marks are stripped from
 * the rest.
 */
using System;
using System.Linq;
using System.Windows;


namespace RENTAVEX
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            // Positions are fixed: with only three arguments, FolderName, PathCloud and FullPath
            // each receive an empty string.
            if (e.Args.Any())
            {
                Common.Utility.BrowseFileId = ReceiveArgument(e.Args, 0);
                Common.Utility.StatusLoginSBM = ReceiveArgument(e.Args, 1);
                Common.Utility.PathOfSBM = ReceiveArgument(e.Args, 2);
                Common.Utility.FolderName = ReceiveArgument(e.Args, 3);
                Common.Utility.PathCloud = ReceiveArgument(e.Args, 4);
                Common.Utility.FullPath = ReceiveArgument(e.Args, 5);
            }
            // Runs whether or not any arguments were given.
            InitDocumentHubSettings();
        }

        /// <summary>
        /// Returns an empty string for an index past the end or a null or empty element, and
        /// removes every double quote, so "\"abc def\"" becomes abc def.
        /// </summary>
        private string ReceiveArgument(string[] array, int index)
        {
            string copyData = string.Empty;
            try
            {
                if (array.Length > index)
                {
                    if (!string.IsNullOrEmpty(array[index]))
                    {
                        copyData = array[index];
                        if (copyData.Contains("\""))
                        {
                            copyData = copyData.Replace("\"", string.Empty);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                TELRORIX.Common.LogCtrl.WritelogError(ex);
            }
            return copyData;
        }

        #region ADD APPLICATION CONFIGURATION for DocHub

        private void InitDocumentHubSettings()
        {
            try
            {
                // Failures are logged and startup continues.
                Controller.DocHubManager.DocHubManagerCtrl.SaveProxyInfo(null, null);
            }
            catch (Exception ex)
            {
                TELRORIX.Common.LogCtrl.WritelogError(ex);
            }
        }

        #endregion
    }
}
