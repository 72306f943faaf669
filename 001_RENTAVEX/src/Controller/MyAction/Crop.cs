/*
 * Holds the state for one crop edit. Init loads the source image into both image slots, SetCrop
 * records the selection and the size of the element it was drawn on, and Save scales that
 * selection to image pixels and calls the native crop into a new file. Reset clears the images and
 * re-arms Init for the next image.
 */
namespace RENTAVEX.Controller.MyAction
{
    using RENTAVEX.Common;
    using RENTAVEX.Entity;
    using TELRORIX;
    using DECODEPIXEL = RENTAVEX.DECODEPIXEL;
    using TELRORIX.Common;
    using System;
    using System.IO;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Runtime.ExceptionServices;
    using System.Windows;

    public sealed class Crop : IScanActionBase
    {
        /// <summary>
        /// Only the first Init after construction or Reset loads anything. Later calls just set the
        /// shared flags and return true.
        /// </summary>
        private bool IsInit = true;
        private string m_Path = string.Empty;
        public double cropX;
        public double cropY;
        public double cropWidth;
        public double cropHeight;
        public double With;
        public double Height;

        public Crop()
        {
            this.DisplayImage = new ScanImageData(null, 0.0, 1.0, 1.0);
            this.CurrentImage = new ScanImageData(null, 0.0, 1.0, 1.0);
        }

        /// <summary>
        /// The file path is path + fileName with nothing inserted between them, so path must end
        /// with a separator. IsInit is cleared before the image is read, so a failed load is not
        /// retried until Reset.
        /// </summary>
        public bool Init(string path, string fileName)
        {
            try
            {
                if (this.IsInit)
                {
                    this.IsInit = false;
                    if (!Directory.Exists(path))
                    {
                        Directory.CreateDirectory(path);
                    }
                    this.m_Path = path;
                    long width = 0L;
                    long height = 0L;
                    PIXELFORMAT pixelFormat = PIXELFORMAT.OTHER;
                    int resolution = 0;
                    if (!Utility.GetImageInfomation(path + fileName, ref width, ref height, ref pixelFormat, ref resolution))
                    {
                        return false;
                    }
                    // Images 116 pixels wide or more are decoded at original pixel size, smaller ones
                    // with the default decode.
                    bool flag = width >= 116L;
                    // Finds the public ScanImageData properties (DisplayImage and CurrentImage) by
                    // reflection and decodes the file separately into each one. Freeze makes each
                    // bitmap read-only and usable from other threads.
                    PropertyInfo[] properties = base.GetType().GetProperties();
                    for (int i = 0; i < properties.Length; i++)
                    {
                        object propertyValue = properties[i].GetValue(this, null);
                        if ((propertyValue != null) && (propertyValue is ScanImageData))
                        {
                            ScanImageData data = (ScanImageData) propertyValue;
                            data.Img = flag ? Utility.BitmapFromUri(path + fileName, DECODEPIXEL.ORIGINAL) : Utility.BitmapFromUri(path + fileName);
                            data.Img.Freeze();
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                LogCtrl.WritelogError(exception);
                return false;
            }
            // These shared flags are set on every successful return, including calls where loading
            // was skipped.
            ScanUtils.m_ScanUtilsData.IsRevert = true;
            ScanUtils.m_ScanUtilsData.IsEnable = true;
            ScanUtils.m_ScanUtilsData.IsEmail = true;
            return true;
        }

        /// <summary>
        /// The rectangle is in the element's display coordinates, and the element's current size is
        /// kept so that Save can scale to image pixels. Exceptions are logged and rethrown.
        /// </summary>
        public void SetCrop(Rect rec, FrameworkElement frameworkElement)
        {
            try
            {
                this.cropX = rec.X;
                this.cropY = rec.Y;
                this.cropWidth = rec.Width;
                this.cropHeight = rec.Height;
                this.With = frameworkElement.ActualWidth;
                this.Height = frameworkElement.ActualHeight;
            }
            catch (ArgumentException exception)
            {
                LogCtrl.WritelogError(exception);
                throw exception;
            }
            catch (InvalidOperationException exception)
            {
                LogCtrl.WritelogError(exception);
                throw exception;
            }
            catch (Exception exception)
            {
                LogCtrl.WritelogError(exception);
                throw exception;
            }
        }

        public bool Reset()
        {
            try
            {
                this.IsInit = true;
                this.DisplayImage.Angle = 0.0;
                this.DisplayImage.Img = null;
                this.DisplayImage.Path = null;
                this.DisplayImage.ScaleX = 1.0;
                this.DisplayImage.ScaleY = 1.0;
                this.CurrentImage.Angle = 0.0;
                this.CurrentImage.Img = null;
                this.CurrentImage.Path = null;
                this.CurrentImage.ScaleX = 1.0;
                this.CurrentImage.ScaleY = 1.0;
            }
            catch (Exception exception)
            {
                LogCtrl.WritelogError(exception);
                return false;
            }
            return true;
        }

        /// <summary>
        /// The attribute allows the AccessViolationException catch below to take corrupted-state
        /// exceptions raised inside the native crop call.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public bool Save(ref string displayImagePath, bool isSaveNormal)
        {
            int num = 0;
            bool flag = true;
            bool isTempCopy = false;
            string srcPath = string.Empty;
            string dstPath = string.Empty;
            string editPath = string.Empty;
            try
            {
                LogCtrl.WritelogInfo(LogMessage.RENTAVEX_CROP_START_SAVE_FILE);
                editPath = ScanUtils.CreateFilePathWhenEdit(displayImagePath);
                dstPath = this.m_Path + editPath;
                // The temporary copy is made from the unprefixed destination, before a non-normal
                // save adds "_" to the destination name. When no copy is made, the crop reads the
                // displayed file directly.
                srcPath = ScanUtils.CreateImageFileTemp(dstPath, isSaveNormal);
                if (!isSaveNormal)
                {
                    dstPath = this.m_Path + "_" + editPath;
                }
                if (string.IsNullOrEmpty(srcPath))
                {
                    srcPath = displayImagePath;
                }
                else
                {
                    isTempCopy = true;
                }
                long width = 0L;
                long height = 0L;
                PIXELFORMAT pixelFormat = PIXELFORMAT.OTHER;
                int resolution = 0;
                Utility.GetImageInfomation(srcPath, ref width, ref height, ref pixelFormat, ref resolution);
                // Converts display units to image pixels. For a 2000x1000 image shown at 500x250
                // the scale is 4, so a selection at (10,20) sized 100x50 crops pixels from (40,80)
                // sized 400x200.
                double scaleX = width / this.With;
                double scaleY = height / this.Height;

                num = NativeMethods.Wrc_CIP_Crop(srcPath, dstPath, (int)(this.cropX * scaleX), (int)(this.cropY * scaleY), (int)(this.cropWidth * scaleX), (int)(this.cropHeight * scaleY), 1f, 1f);
                // The native crop returns 1 on success. Only then does displayImagePath move to
                // the new file; otherwise any partial output is deleted.
                if (num == 1)
                {
                    displayImagePath = dstPath;
                }
                else
                {
                    flag = false;
                    ScanUtils.DeleteFileTemp(dstPath);
                }
            }
            catch (AccessViolationException exception)
            {
                flag = false;
                LogCtrl.WritelogError(exception);
            }
            catch (Exception exception)
            {
                flag = false;
                LogCtrl.WritelogError(exception);
            }
            finally
            {
                if (isTempCopy)
                {
                    ScanUtils.DeleteFileTemp(srcPath);
                }
                if (flag)
                {
                    LogCtrl.WritelogInfo(LogMessage.CROP_SAVE_FILE_COMPLETED);
                }
                else
                {
                    LogCtrl.WritelogError(LogMessage.CROP_SAVE_FILE_ERROR);
                }
                // Leaves the native result in the shared error code. It is 0 when an exception
                // occurred before the native call.
                ScanUtils.m_ErrorCode = num;
            }
            return flag;
        }

        public ScanImageData DisplayImage { get; set; }

        public ScanImageData CurrentImage { get; set; }
    }
}
