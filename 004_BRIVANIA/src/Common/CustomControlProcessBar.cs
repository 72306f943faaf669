using System.Windows.Controls;

namespace BRIVANIA.Common
{
    /// <summary>
    /// Running progress bar shown while the upload works.
    /// </summary>
    public class CustomControlProcessBar : ProgressBar
    {
        public CustomControlProcessBar()
        {
            IsIndeterminate = true;
            Height = 8;
        }
    }
}
