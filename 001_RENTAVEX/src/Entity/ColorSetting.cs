/*
 * Pairs an integer Id and Value with a preview image for a setting.
 */
using System.Windows.Media.Imaging;
using TELRORIX.Common;

namespace RENTAVEX.Entity
{
    public class ColorSetting
    {
        public BitmapImage imageSource { get; set; }

        public int Value { get; set; }

        public int Id { get; set; }
    }
}
