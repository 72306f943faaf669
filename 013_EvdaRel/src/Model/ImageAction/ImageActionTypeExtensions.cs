using System;

namespace EvdaRel.Model.ImageAction
{
    /// <summary>
    /// ImageActionType拡張クラス
    /// </summary>
    public static class ImageActionTypeExtensions
    {
        public static bool IsDependsCymerel(this ImageActionType self)
        {
            // Only ScanToRenvelin returns true.
            return (self == ImageActionType.ScanToRenvelin);
        }

        /// <summary>
        /// The array order defines Index: ScanToExplorer 0, ScanToImage 1, ScanToEmail 2, ScanToRenvelin
        /// 3. Unlisted values return -1.
        /// </summary>
        private static ImageActionType[] _index = new ImageActionType[]{
            ImageActionType.ScanToExplorer,
            ImageActionType.ScanToImage,
            ImageActionType.ScanToEmail,
            ImageActionType.ScanToRenvelin,
        };

        public static int Index(this ImageActionType self)
        {
            return Array.IndexOf(_index, self);
        }
    }
}
