/*
 * Holds the state of one scanned page for display: the displayed bitmap, its pixel size, its
 * resolution, the names of the page file, its temporary copy and its saved copy, and a
 * delete-button visibility. Three loader methods fill these fields from files on disk through
 * Utility.GetImageInfomation and Utility.BitmapFromUri. Each loader writes the backing fields
 * directly with the base class's SetProperty rather than going through the public setters.
 * SetImageReLoad fills the most fields and reports success or failure. SetNewTemp and SetNewImage
 * update only part of the state, return nothing, and log any exception instead of rethrowing it.
 */
using System;
using System.Windows.Media;
using System.Windows;
using Brush = System.Windows.Media.Brush;
using Brushes = System.Windows.Media.Brushes;
using RENTAVEX.Common;
using TELRORIX;
using TELRORIX.Common;
using TELRORIX.Entity;

namespace RENTAVEX.Entity
{
    /// <summary>
    /// Data of a scanned image
    /// <remarks>This a ViewModel</remarks>
    /// </summary>
    public class FileScanData : PropertyChangeBase
    {
        #region Variable

        /// <summary>
        /// Show or hide delete image on save-prview panel TD_30190611024
        /// </summary>
        private Visibility _visibleDeleteImage = Visibility.Collapsed;

        /// <summary>
        /// Sets the black-and-white flag explicitly; SetImageReLoad is the method that later
        /// recomputes it from the file's pixel format.
        /// </summary>
        public FileScanData()
        {
            EnhanceIsBlackAndWhite = false;
        }

        /// <summary>
        /// check image change convert to blackwhite
        /// </summary>
        public bool EnhanceIsBlackAndWhite { get; set; }
        /// <summary>
        /// check page has vcard png (uploading, failed)
        /// </summary>
        public bool IsVcard { get; set; }
        /// <summary>
        /// Backing field for the displayed bitmap; SetImageReLoad and SetNewImage assign it
        /// directly with SetProperty.
        /// </summary>
        private ImageSource _img;
        /// <summary>
        /// Image is display
        /// </summary>
        public ImageSource Img
        {
            get { return _img; }
            set
            {
                SetProperty(ref _img, value);
            }
        }

        /// <summary>
        /// Stored as a double although the loaders read resolution as an int; of the loaders here,
        /// only SetImageReLoad writes it.
        /// </summary>
        private double _resolution;
        /// <summary>
        /// bit of image
        /// </summary>
        public double Resolution
        {
            get { return _resolution; }
            set
            {
                SetProperty(ref _resolution, value);
            }
        }

        /// <summary>
        /// Holds a bare file name, not a full path: SetImageReLoad joins it to a folder with
        /// Path.Combine, and SetNewImage concatenates a folder in front of it.
        /// </summary>
        private string imageFile;
        /// <summary>
        /// name of image file
        /// </summary>
        public string ImageFile
        {
            get { return imageFile; }
            set
            {
                SetProperty(ref imageFile, value);
            }
        }

        /// <summary>
        /// SetNewTemp stores here only the part after the last backslash of the path it is given,
        /// while SetImageReLoad stores its temp argument as given.
        /// </summary>
        private string tempImageFile;
        /// <summary>
        /// temporary image
        /// </summary>
        /// <remarks>
        /// Use for bulk scan
        /// </remarks>
        public string TempImageFile
        {
            get { return tempImageFile; }
            set { SetProperty(ref tempImageFile, value); }
        }

        /// <summary>
        /// SetImageReLoad sets this to the same name as TempImageFile, so both start out equal
        /// after a reload.
        /// </summary>
        private string tempImageSaveFile;
        /// <summary>
        /// Image is saved when delete/insert/rotate/... on save-print
        /// </summary>
        public string TempImageSaveFile
        {
            get { return tempImageSaveFile; }
            set { SetProperty(ref tempImageSaveFile, value); }
        }


        /// <summary>
        /// Height and Width are written by all three loaders from the pixel size reported by
        /// Utility.GetImageInfomation.
        /// </summary>
        private double height;
        /// <summary>
        /// height of thumbnail
        /// </summary>
        public double Height { get { return height; } set { SetProperty(ref height, value); } }

        private double width;
        /// <summary>
        /// width of thumbnail
        /// </summary>
        public double Width { get { return width; } set { SetProperty(ref width, value); } }

        /// <summary>
        /// No loader in this class touches DefaultHeight or DefaultWidth; within this class they
        /// change only through their own setters.
        /// </summary>
        private double defaultHeight;
        /// <summary>
        /// original height of data scan
        /// </summary>
        public double DefaultHeight
        {
            get
            {
                return defaultHeight;
            }
            set
            {
                SetProperty(ref defaultHeight, value);
            }
        }

        private double defaultWidth;
        /// <summary>
        /// original width of data scan
        /// </summary>
        public double DefaultWidth
        {
            get
            {
                return defaultWidth;
            }
            set
            {
                SetProperty(ref defaultWidth, value);
            }
        }



        /// <summary>
        /// Show or hide delete image on save-prview panel TD_30190611024
        /// </summary>
        public Visibility VisibleDeleteImage { get { return _visibleDeleteImage; } set { SetProperty(ref _visibleDeleteImage, value); } }


        #endregion
        #region Function

        /// <summary>
        /// Get Infor Image and set current Image and Height-Width
        /// </summary>
        /// <param name="imagePath">File image</param>
        public void SetNewTemp(string imagePath)
        {
            try
            {
                // File.Exists returns false for a null or empty path, so those inputs take the
                // else branch, are logged at debug level, and leave every field unchanged.
                if (System.IO.File.Exists(imagePath))
                {
                    long w = 0;
                    long h = 0;
                    PIXELFORMAT pixelFormat = PIXELFORMAT.OTHER;
                    int resulotion = 0;
                    // The ref arguments start at zero and OTHER. This method reads the pixel
                    // format and resolution but does not store them.
                    Utility.GetImageInfomation(imagePath, ref w, ref h, ref pixelFormat, ref resulotion);
                    // The long sizes pass through an int cast before being stored in the double
                    // fields; for example, h = 2339 becomes 2339.0. Img is left as it was, so the
                    // bitmap and these sizes can come from different files.
                    SetProperty(ref height, (int)h);
                    SetProperty(ref width, (int)w);
                    // Keeps only the file name. For scan\p1.png, LastIndexOf finds the last
                    // backslash and +1 starts just after it, giving p1.png. With no backslash
                    // LastIndexOf returns -1, so the whole string is kept. Forward slashes are not
                    // treated as separators.
                    SetProperty(ref tempImageFile, imagePath.Substring(imagePath.LastIndexOf("\\") + 1));
                }
                else
                {
                    LogCtrl.WritelogDebug(string.Format(LogMessage.SET_NEW_IMAGE_TEMP_ERROR, imagePath));
                }
            }
            catch (ArgumentNullException exArgu)
            {
                LogCtrl.WritelogError(exArgu);
            }
            catch (System.IO.FileNotFoundException exFile)
            {
                LogCtrl.WritelogError(exFile);
            }
            catch (Exception ex)
            {
                // Any other failure is logged as a warning with its message and the throwing line
                // taken from the stack trace; the method never rethrows.
                LogCtrl.WritelogWarning(string.Format(LogMessage.SET_NEW_IMAGE_TEMP_ERROR, ex.Message, RENTAVEX.Common.Utility.GetLineException(new System.Diagnostics.StackTrace(ex, true))));
            }
        }

        /// <summary>
        /// Set Infor to data
        /// </summary>
        /// <param name="imagePath">Path image file</param>
        /// <param name="image">Name image file</param>
        /// <param name="temp">Name image file temporary</param>
        /// <returns></returns>
        public bool SetImageReLoad(string imagePath, string image, string temp)
        {
            try
            {                
                // Logs both names first, so the log shows which pair was being loaded even if a
                // read below fails.
                LogCtrl.WritelogInfo(string.Format(LogMessage.FILE_SCAN_DATA_IMAGE_INFO, image, temp));
                long w = 0;
                long h = 0;
                PIXELFORMAT pixelFormat = PIXELFORMAT.OTHER;
                int resolution = 0;
                // Size, pixel format and resolution are read from the temporary file in imagePath,
                // while the bitmap below is decoded from the image file in the same folder. No
                // existence check is made first, so only an exception thrown by these calls makes
                // the method return false.
                Utility.GetImageInfomation(System.IO.Path.Combine(imagePath, temp), ref w, ref h, ref pixelFormat, ref resolution);
                // Every format other than COLOR marks the page as black and white, including
                // OTHER, which is the initial value passed in.
                if (pixelFormat != PIXELFORMAT.COLOR)
                {
                    EnhanceIsBlackAndWhite = true;
                }
                else
                {
                    EnhanceIsBlackAndWhite = false;
                }

                // Writes the backing fields directly, so Height and Width here hold the temporary
                // file's size after an int cast.
                SetProperty(ref height, (int)h);
                SetProperty(ref width, (int)w);
                SetProperty(ref tempImageFile, temp);
                // TempImageSaveFile is reset to the temporary name as well, so any earlier
                // saved-edit file name is dropped on reload.
                SetProperty(ref tempImageSaveFile, temp);
                SetProperty(ref imageFile, image);
                SetProperty(ref _resolution, resolution);

                // Images narrower than 90 pixels are decoded with the BROWSE_FILE option, and all
                // others with the default: w = 80 takes the first branch and w = 1700 the second.
                // The width tested belongs to the temporary file, although the bitmap comes from
                // the image file.
                SetProperty(ref _img, w < 90 ? Utility.BitmapFromUri(System.IO.Path.Combine(imagePath, image), DECODEPIXEL.BROWSE_FILE) : Utility.BitmapFromUri(System.IO.Path.Combine(imagePath, image)));
            }
            catch (ArgumentNullException exArgu)
            {
                LogCtrl.WritelogError(exArgu);
                return false;
            }
            catch (System.IO.FileNotFoundException exFile)
            {
                LogCtrl.WritelogWarning(string.Format(LogMessage.SET_NEW_IMAGE_TEMP_ERROR, exFile.Message, RENTAVEX.Common.Utility.GetLineException(new System.Diagnostics.StackTrace(exFile, true))));
                return false;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogWarning(string.Format(LogMessage.SET_NEW_IMAGE_TEMP_ERROR, ex.Message, RENTAVEX.Common.Utility.GetLineException(new System.Diagnostics.StackTrace(ex, true))));
                return false;
            }
            // Reached only when no exception was thrown in the try block.
            return true;
        }


        /// <summary>
        /// Set new image to data
        /// </summary>
        /// <param name="path">Path file image</param>
        /// <param name="image">Name file image</param>
        public void SetNewImage(string path, string image)
        {
            try
            {
                // Plain concatenation adds no separator, so path must end with one. "scan\" +
                // "a.png" gives scan\a.png, while "scan" + "a.png" gives scana.png, which then
                // fails the existence check.
                string filePath = path + image;
                if (System.IO.File.Exists(filePath))
                {
                    long w = 0;
                    long h = 0;
                    PIXELFORMAT pixelFormat = PIXELFORMAT.OTHER;
                    int resolution = 0;
                    Utility.GetImageInfomation(filePath, ref w, ref h, ref pixelFormat, ref resolution);
                    // Unlike the other loaders, this one assigns the long sizes without an int
                    // cast. The temporary names, the resolution and the black-and-white flag are
                    // left unchanged.
                    SetProperty(ref height, h);
                    SetProperty(ref width, w);
                    SetProperty(ref imageFile, image);
                    // Uses the same 90-pixel width rule as SetImageReLoad, but here the width is
                    // tested on the same file that is decoded.
                    SetProperty(ref _img, w < 90 ? Utility.BitmapFromUri(path + image, DECODEPIXEL.BROWSE_FILE) : Utility.BitmapFromUri(path + image));
                }
                else
                {
                    // A missing file is only logged; the page keeps its previous image and size.
                    LogCtrl.WritelogDebug(string.Format(LogMessage.SET_NEW_IMAGE_ERROR, filePath));
                }
            }
            catch (ArgumentNullException exArgu)
            {
                LogCtrl.WritelogError(exArgu);
            }
            catch (System.IO.FileNotFoundException exFile)
            {
                LogCtrl.WritelogWarning(string.Format(LogMessage.SET_NEW_IMAGE_ERROR, exFile.Message, RENTAVEX.Common.Utility.GetLineException(new System.Diagnostics.StackTrace(exFile, true))));
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogWarning(string.Format(LogMessage.SET_NEW_IMAGE_ERROR, ex.Message, RENTAVEX.Common.Utility.GetLineException(new System.Diagnostics.StackTrace(ex, true))));
            }
            #endregion
        }

    }
}
