/*
 * Picks a preview picture for the print-preferences dialog from six bound settings and returns it
 * as a bitmap. Convert reads the values by position and reduces orientation and duplex type to two
 * flags. It then walks a decision tree: double-sided printing chooses by pages per sheet;
 * otherwise poster mode chooses by tile grid; otherwise pages per sheet alone picks the
 * single-sided picture. Each leaf appends one file name to a shared relative folder path, and the
 * result is loaded as a BitmapImage. ConvertBack throws, so the converter only works one way.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using System.Globalization;

namespace PrinterExtensionLibrary

{
    /// <summary>
    /// Convert reads its inputs by index, so the multi-binding must supply them in this fixed
    /// order: orientation, duplex flag, duplex type, pages per sheet, poster flag, poster type.
    /// </summary>
    public class PreviewConverter : IMultiValueConverter
    {
        /// <summary>
        /// A value of the wrong type or an unset binding value falls back to a default (null, false,
        /// or one page per sheet) so that a default picture is chosen.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // values needs at least six entries; with fewer, an IndexOutOfRangeException is thrown
            // before any fallback applies.
            string orientation = values[0] as string;
            bool duplex = values[1] as bool? ?? false;
            string duplexType = values[2] as string;
            // The layout must be boxed as uint. A boxed int fails the 'as uint?' cast and falls
            // back to 1, which shows the one-page picture.
            uint layout = values[3] as uint? ?? 1;
            bool isPoster = values[4] as bool? ?? false;
            string posterType = values[5] as string;
            // Both tests are exact, case-sensitive comparisons. Anything but "Portrait" (null,
            // "Landscape" or any other value) counts as landscape, and anything but
            // "TwoSidedLongEdge" counts as short edge.
            bool isPortrait = orientation == "Portrait" ? true : false;
            bool isLongEdge = duplexType == "TwoSidedLongEdge" ? true : false;

            // Every branch appends a file name to this folder prefix, and the combined string
            // becomes the relative URI for the image, so renaming the folder or an image file
            // means changing these strings too.
            string uriPath = "Resouces/Image/PrintPreferencePreview/";
            // Duplex is checked before poster. When both flags are set, the double-sided picture
            // is shown and the poster settings are ignored.
            if (duplex)
            {
                // Example: duplex on, layout 4, orientation "Landscape" and duplex type
                // "TwoSidedShortEdge" give isPortrait false and isLongEdge false, so the path ends
                // in 4up_Grey_RD_DoubleSided_ShortEdge_Landscape.png.
                switch (layout)
                {
                    case 1:
                        if (isPortrait)
                        {
                            if (isLongEdge)
                            {
                                uriPath += "Normal_Grey_DoubleSided_LongEdge_Portrait.png";
                            }
                            else
                            {
                                uriPath += "Normal_Grey_DoubleSided_ShortEdge_Portrait.png";
                            }
                        }
                        else
                        {
                            if (isLongEdge)
                            {
                                uriPath += "Normal_Grey_DoubleSided_LongEdge_Landscape.png";
                            }
                            else
                            {
                                uriPath += "Normal_Grey_DoubleSided_ShortEdge_Landscape.png";
                            }
                        }
                        break;
                    case 2:
                        if (isPortrait)
                        {
                            if (isLongEdge)
                            {
                                uriPath += "2up_Grey_RD_DoubleSided_LongEdge_Portrait.png";
                            }
                            else
                            {
                                uriPath += "2up_Grey_RD_DoubleSided_ShortEdge_Portrait.png";
                            }
                        }
                        else
                        {
                            if (isLongEdge)
                            {
                                uriPath += "2up_Grey_RD_DoubleSided_LongEdge_Landscape.png";
                            }
                            else
                            {
                                uriPath += "2up_Grey_RD_DoubleSided_ShortEdge_Landscape.png";
                            }
                        }
                        break;
                    case 4:
                        if (isPortrait)
                        {
                            if (isLongEdge)
                            {
                                uriPath += "4up_Grey_RD_DoubleSided_LongEdge_Portrait.png";
                            }
                            else
                            {
                                uriPath += "4up_Grey_RD_DoubleSided_ShortEdge_Portrait.png";
                            }
                        }
                        else
                        {
                            if (isLongEdge)
                            {
                                uriPath += "4up_Grey_RD_DoubleSided_LongEdge_Landscape.png";
                            }
                            else
                            {
                                uriPath += "4up_Grey_RD_DoubleSided_ShortEdge_Landscape.png";
                            }
                        }
                        break;
                    // Sixteen pages per sheet is the largest layout here; values such as 6 or 9
                    // have no case of their own.
                    case 16:
                        if (isPortrait)
                        {
                            if (isLongEdge)
                            {
                                uriPath += "16up_Grey_RD_DoubleSided_LongEdge_Portrait.png";
                            }
                            else
                            {
                                uriPath += "16up_Grey_RD_DoubleSided_ShortEdge_Portrait.png";
                            }
                        }
                        else
                        {
                            if (isLongEdge)
                            {
                                uriPath += "16up_Grey_RD_DoubleSided_LongEdge_Landscape.png";
                            }
                            else
                            {
                                uriPath += "16up_Grey_RD_DoubleSided_ShortEdge_Landscape.png";
                            }
                        }
                        break;
                    // Pages-per-sheet values other than 1, 2, 4 and 16 append nothing, so the URI
                    // is only the folder prefix.
                    default:
                        break;
                }
            }
            else
            {
                // In single-sided mode the poster flag takes precedence over pages per sheet.
                if (isPoster)
                {
                    // Only the three exact grid names match. Any other poster type, including
                    // null, has no case and leaves the path at the folder prefix.
                    switch (posterType)
                    {
                        // Example: single-sided, poster on, "Poster3x3" and orientation "Portrait"
                        // append Poster_Grey_3x3_Portrait.png.
                        case "Poster2x2":
                            if (isPortrait)
                            {
                                uriPath += "Poster_Grey_2x2_Portrait.png";
                            }
                            else
                            {
                                uriPath += "Poster_Grey_2x2_Landscape.png";
                            }
                            break;
                        case "Poster3x3":
                            if (isPortrait)
                            {
                                uriPath += "Poster_Grey_3x3_Portrait.png";
                            }
                            else
                            {
                                uriPath += "Poster_Grey_3x3_Landscape.png";
                            }
                            break;
                        case "Poster4x4":
                            if (isPortrait)
                            {
                                uriPath += "Poster_Grey_4x4_Portrait.png";
                            }
                            else
                            {
                                uriPath += "Poster_Grey_4x4_Landscape.png";
                            }
                            break;
                    }
                }
                else
                {
                    // Single-sided pictures depend only on layout and orientation; in every case
                    // below, both edge branches append the same file name.
                    switch (layout)
                    {
                        case 1:
                            if (isPortrait)
                            {
                                if (isLongEdge)
                                {
                                    uriPath += "Normal_Grey_Portrait.png";
                                }
                                else
                                {
                                    uriPath += "Normal_Grey_Portrait.png";
                                }
                            }
                            else
                            {
                                if (isLongEdge)
                                {
                                    uriPath += "Normal_Grey_Landscape.png";
                                }
                                else
                                {
                                    uriPath += "Normal_Grey_Landscape.png";
                                }
                            }
                            break;
                        case 2:
                            if (isPortrait)
                            {
                                if (isLongEdge)
                                {
                                    uriPath += "2up_Grey_RD_Portrait.png";
                                }
                                else
                                {
                                    uriPath += "2up_Grey_RD_Portrait.png";
                                }
                            }
                            else
                            {
                                if (isLongEdge)
                                {
                                    uriPath += "2up_Grey_RD_Landscape.png";
                                }
                                else
                                {
                                    uriPath += "2up_Grey_RD_Landscape.png";
                                }
                            }
                            break;
                        case 4:
                            if (isPortrait)
                            {
                                if (isLongEdge)
                                {
                                    uriPath += "4up_Grey_RD_Portrait.png";
                                }
                                else
                                {
                                    uriPath += "4up_Grey_RD_Portrait.png";
                                }
                            }
                            else
                            {
                                if (isLongEdge)
                                {
                                    uriPath += "4up_Grey_RD_Landscape.png";
                                }
                                else
                                {
                                    uriPath += "4up_Grey_RD_Landscape.png";
                                }
                            }
                            break;
                        case 16:
                            if (isPortrait)
                            {
                                if (isLongEdge)
                                {
                                    uriPath += "16up_Grey_RD_Portrait.png";
                                }
                                else
                                {
                                    uriPath += "16up_Grey_RD_Portrait.png";
                                }
                            }
                            else
                            {
                                if (isLongEdge)
                                {
                                    uriPath += "16up_Grey_RD_Landscape.png";
                                }
                                else
                                {
                                    uriPath += "16up_Grey_RD_Landscape.png";
                                }
                            }
                            break;
                        default:
                            break;
                    }
                }
            }
            // A new BitmapImage is built on every call from whatever path was assembled above.
            // UriKind.Relative makes the Uri constructor reject an absolute string.
            return new BitmapImage(new Uri(uriPath, UriKind.Relative));
        }

        /// <summary>
        /// The preview is display-only, so the binding must be one-way; a two-way binding would
        /// reach this exception.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
