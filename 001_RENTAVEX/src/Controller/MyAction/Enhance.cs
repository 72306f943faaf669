/*
 * Builds effect previews of one scanned image on a worker thread, lets the user pick one and
 * adjust its red, green and blue levels, and writes the chosen result to a new file. Init starts
 * InitThread. InitThread walks every ScanImageData property by reflection, runs the native effect
 * whose case label matches the property name at a reduced scale, and loads the output into that
 * property. SwitchContent records the picked preview. EnhanceData value changes reach ChangeRGB
 * through an event. Save repeats the picked effect at full scale and then the RGB step. IsInit is
 * shared between threads: Reset sets it, which both stops a running build and makes the next Init
 * rebuild.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows;
using RENTAVEX.Common;
using RENTAVEX.Entity;
using TELRORIX;
using TELRORIX.Common;

namespace RENTAVEX.Controller.MyAction
{
    public sealed class Enhance : IScanActionBase
    {
        #region Delegate
        public delegate void EnhanceCompleteDelegate();
        #endregion
        #region Event
        /// <summary>
        /// EnhanceCompleted is raised when the previews are ready: at the end of a build that was
        /// not reset, or at once from Init when previews already exist.
        /// </summary>
        public event EnhanceCompleteDelegate EnhanceCompleted;
        /// <summary>
        /// Raised only after ChangeRGB succeeds for a change reported by EnhanceData.
        /// </summary>
        public event EnhanceCompleteDelegate ChangeValueCompleted;
        #endregion

        #region Properties
        public ScanImageData SepiaImage { get; set; }

        public ScanImageData BlackWhiteImage { get; set; }
        
        public ScanImageData NormalImage { get; set; }
        
        public ScanImageData SaturationImage { get; set; }
        
        public ScanImageData TintImage { get; set; }
        
        public ScanImageData ShapenImage { get; set; }
        
        /// <summary>
        /// DisplayImage and CurrentImage are also ScanImageData, so the reflection loops visit them
        /// too. ConvertImageToEnhance has no case for their names, so InitThread fills them with
        /// the unprocessed source image, collapsed.
        /// </summary>
        public ScanImageData DisplayImage { get; set; }

        public ScanImageData CurrentImage { get; set; }

        /// <summary>
        /// True means previews must be built on the next Init. It is false while a build runs and
        /// after it finishes, and the worker thread reads it to stop early.
        /// </summary>
        private bool IsInit = true;

        public bool GetInit()
        {
            return IsInit;
        }

        /// <summary>
        /// Numbers the preview files of one build. It is reset to 1 in InitThread and raised once
        /// per ScanImageData property, so each preview gets a distinct file name.
        /// </summary>
        private int m_Count = 1;
        private string m_Path = string.Empty;
        private static string m_FileName = string.Empty;
        /// <summary>
        /// Path of the preview picked through SwitchContent, before any RGB change.
        /// GetPropertyNameByPathImage matches it against the preview paths to learn which effect
        /// Save must repeat.
        /// </summary>
        private string CurrentPathDisplayNotRBG = string.Empty;
        private Thread m_threadMain;
        private ThreadStart m_threadStart;

        public EnhanceData EnhanceData { get; set; }
        #endregion

        #region Constructor
        /// <summary>
        /// Every ScanImageData property must be non-null, because the reflection loops skip null
        /// values; a null preview would never be built or cleared.
        /// </summary>
        public Enhance()
        {
            DisplayImage = new ScanImageData(null, 0.0, 1.0, 1.0);
            CurrentImage = new ScanImageData(null, 0.0, 1.0, 1.0);
            SepiaImage = new ScanImageData(null, 0.0, 1.0, 1.0);
            BlackWhiteImage = new ScanImageData(null, 0.0, 1.0, 1.0);
            NormalImage = new ScanImageData(null, 0.0, 1.0, 1.0);
            SaturationImage = new ScanImageData(null, 0.0, 1.0, 1.0);
            TintImage = new ScanImageData(null, 0.0, 1.0, 1.0);
            ShapenImage = new ScanImageData(null, 0.0, 1.0, 1.0);
            EnhanceData = new EnhanceData();
            // Value changes in EnhanceData reach ChangeRGB only through this subscription.
            EnhanceData.ChangeValueCompleted += EnhanceData_ChangeValueCompleted;
        }

        /// <summary>
        /// Handles EnhanceData.ChangeValueCompleted by applying the current RGB values. On success,
        /// listeners of ChangeValueCompleted are told. On failure the values go back to zero,
        /// matching DisplayImage, which was not changed.
        /// </summary>
        void EnhanceData_ChangeValueCompleted()
        {
            try
            {
                if (ChangeRGB())
                {
                    if (ChangeValueCompleted!=null)
                    {
                        ChangeValueCompleted();
                    }
                }
                else
                {
                    EnhanceData.ResetColor();
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }

        }
        #endregion
        #region InitValue
        /// <summary>
        /// Returns true once the build has started or the ready event has been raised. It returns
        /// false only when an exception is logged here; errors inside the build itself do not
        /// change this result.
        /// </summary>
        public bool Init(string path, string fileName)
        {
            try
            {
                if (IsInit)
                {
                    // An earlier build still sees the flag set here, so it stops; wait for it
                    // to end before a new build starts.
                    if (m_threadMain != null && m_threadMain.IsAlive)
                    {
                        m_threadMain.Join();
                    }
                    // Cleared before the thread starts so the worker does not stop on its first
                    // check. Reset sets it back to cancel the build.
                    IsInit = false;
                    if (!Directory.Exists(path))
                    {
                        Directory.CreateDirectory(path);
                    }
                    m_Path = path;
                    // The revert, enable and email flags stay off while previews are built; the
                    // finally in InitThread turns them back on.
                    ScanUtils.m_ScanUtilsData.IsRevert = false;
                    ScanUtils.m_ScanUtilsData.SetIsEnable(false);
                    ScanUtils.m_ScanUtilsData.SetIsEmail(false);
                    m_threadStart = delegate
                    {
                        InitThread(path,fileName);
                    };
                    m_threadMain = new Thread(m_threadStart);
                    m_threadMain.Name = "InitEnhance";
                    m_threadMain.Start();
                }
                else
                {
                    // Previews from the last build are kept, so the flags are restored and the
                    // ready event is raised without starting a thread.
                    ScanUtils.m_ScanUtilsData.IsRevert = true;
                    ScanUtils.m_ScanUtilsData.IsEnable = true;
                    ScanUtils.m_ScanUtilsData.IsEmail = true;
                    if (EnhanceCompleted != null)
                    {
                        EnhanceCompleted();
                    }
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Runs on the InitEnhance thread. Errors, a thread abort included, are only logged, and
        /// the finally re-enables the flags even when Reset stopped the build.
        /// </summary>
        public void InitThread(string path, string fileName)
        {
            var fullpathFile = string.Empty;
            var imageFilePath = string.Empty;
            double isZoomOut = 1.0;
            try
            {
                m_Count = 1;
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
                m_Path = path;
                fullpathFile = m_Path + fileName;
                long width=0;
                long height=0;
                PIXELFORMAT pixel = PIXELFORMAT.OTHER;
                int revolution=0;
                Utility.GetImageInfomation(path+ fileName, ref width, ref height, ref pixel, ref revolution);
                // Scale that brings the longer side to about 1000 pixels. For 3000 by 2000,
                // 1000/3000 = 0.333 rounds to 0.3. For 800 by 600, 1.25 rounds to 1.3 and is
                // capped to 1.0, so small images are not enlarged. A zero size gives infinity,
                // which the cap also turns into 1.0.
                if (width <= height)
                {
                    isZoomOut = 1000.0/height;
                }
                else
                {
                    isZoomOut = 1000.0/width;
                }
                isZoomOut = Math.Round(isZoomOut, 1) < 1.0 ? Math.Round(isZoomOut, 1) : 1.0;
                // Images narrower than 116 pixels are loaded without a DECODEPIXEL option.
                bool isDecode = width >= 116 ? true : false;
                // Clears the previous build's preview files before new ones are written.
                ScanUtils.DeleteAllFileScanEhance();
                // When the name fails CheckFileName, a temporary file from
                // CreateImageFileTempEnhance becomes the source. If that returns nothing, the
                // original file is read directly.
                if (!ScanUtils.CheckFileName(fileName))
                {
                    imageFilePath = ScanUtils.CreateImageFileTempEnhance(fullpathFile, fileName);
                    if (string.IsNullOrEmpty(imageFilePath))
                    {
                        imageFilePath = fullpathFile;
                    }
                }
                else
                {
                    imageFilePath = fullpathFile;
                }
                CurrentPathDisplayNotRBG = imageFilePath;
                foreach (var item in GetType().GetProperties())
                {
                    // Reset sets the flag from another thread. Leaving here stops the build early,
                    // and the finally then skips EnhanceCompleted.
                    if (IsInit)
                    {
                        break;
                    }
                    var properties = item.GetValue(this, null);
                    if (properties != null && properties is ScanImageData)
                    {

                        // The preview file name is built from the first dot-separated part of the
                        // created name and the running count.
                        var newFileName = ScanUtils.CreateFileName(fileName);
                        var arrayName = newFileName.Split('.');
                        var fileFileName = string.Format(Constant.TEMP_FILE_NAME_ENHANCE, arrayName[0],m_Count);
                        var imagePath = path + fileFileName;
                        // The property name chooses the effect in ConvertImageToEnhance.
                        CreateBitmapData(imageFilePath, imagePath, item.Name, properties, isZoomOut, isDecode);
                        m_Count++;
                    }
                } 
            }
            catch (ThreadAbortException ex)
            {
                LogCtrl.WritelogError(ex);
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
            finally
            {
                EnhanceData.IsEnable = true;
                ScanUtils.m_ScanUtilsData.IsRevert = true;
                ScanUtils.m_ScanUtilsData.IsEnable = true;
                ScanUtils.m_ScanUtilsData.IsEmail = true;
                // A build stopped by Reset raises no completion event.
                if (EnhanceCompleted!=null&&!IsInit)
                {
                    EnhanceCompleted();
                }
            }
        }
        #endregion
        #region Reset
        /// <summary>
        /// Sets IsInit first, so a running build stops at its next property and the next Init
        /// builds anew. It then empties every preview, resets the RGB values and disables the
        /// adjustment.
        /// </summary>
        public bool Reset()
        {
            try
            {
                IsInit = true;
                CurrentPathDisplayNotRBG = string.Empty;
                foreach (var item in GetType().GetProperties())
                {
                    var properties = item.GetValue(this, null);
                    if (properties != null && properties is ScanImageData)
                    {
                        var scanImageData = (ScanImageData)properties;
                        scanImageData.Img = null;
                        scanImageData.Path = null;
                        scanImageData.VisibleImg = Visibility.Collapsed;
                    }
                }
                EnhanceData.ResetAll(false);
                return true;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return false;
            }
        }
        #endregion

        #region Action
        /// <summary>
        /// Applies the EnhanceData red, green and blue values to CurrentImage and shows the result
        /// in DisplayImage. Returns false only when the native conversion fails; an exception is
        /// logged and the method still returns true.
        /// </summary>
        public bool ChangeRGB()
        {
            try
            {
                if (!Directory.Exists(m_Path))
                {
                    Directory.CreateDirectory(m_Path);
                }

                // The output name comes from the current list file name with ".tiff" removed. Any
                // older file with that name is deleted first.
                var displayFileName = string.Format(Constant.TEMP_FILE_NAME_ENHANCE_RBG, AdjustScanner.ListFileData.Current.ImageFile.Replace(".tiff", ""));
                var imagepath = m_Path + displayFileName;
                if (File.Exists(imagepath))
                {
                    ScanUtils.DeleteFileTemp(imagepath);
                }
                long width=0;
                long height=0;
                PIXELFORMAT pixel = PIXELFORMAT.OTHER;
                int revolution=0;
                Utility.GetImageInfomation(CurrentImage.Path, ref width, ref height, ref pixel, ref revolution);
                bool isDecode = width >= 116 ? true : false;
               
                // All three values at zero means no colour change, so the current image is shown
                // as it is instead of being converted.
                if (EnhanceData.RedValue == 0 && EnhanceData.GreenValue == 0 && EnhanceData.BlueValue == 0)
                {
                    var bitmapImage = isDecode ? Utility.BitmapFromUri(CurrentImage.Path, DECODEPIXEL.DISPLAY) : Utility.BitmapFromUri(CurrentImage.Path);
                    bitmapImage.Freeze();
                    DisplayImage.Img = bitmapImage;
                    DisplayImage.Path = CurrentImage.Path;
                    var arrayPath = CurrentImage.Path.Split('\\');
                    var tempFileName = arrayPath[arrayPath.Length - 1];
                    // Both checks run, because | does not short-circuit. ChangeEnhance gets true
                    // only when the file name matches neither rule.
                    var isNotTemp = ScanUtils.CheckFileName(tempFileName) |
                                    ScanUtils.CheckFileName(tempFileName, Constant.REGEX_RULE_TEMP);
                    ScanUtils.ChangeEnhance(!isNotTemp);
                    return true;
                }
                if (ConvertImageToRGBEnhance(CurrentImage.Path, imagepath, EnhanceData.RedValue, EnhanceData.GreenValue,
                                             EnhanceData.BlueValue))
                {
                    var bitmapImage = isDecode ? Utility.BitmapFromUri(imagepath, DECODEPIXEL.DISPLAY) : Utility.BitmapFromUri(imagepath);
                    bitmapImage.Freeze();
                    DisplayImage.Img = bitmapImage;
                    DisplayImage.Path = imagepath;
                    ScanUtils.ChangeEnhance(true);
                }
                else
                {
                    // On failure the output file is removed and false is returned, which makes the
                    // handler reset the colour values.
                    ScanUtils.DeleteFileTemp(imagepath);
                    ScanUtils.ChangeEnhance(false);
                    return false;
                }

            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
            return true;
        }

       

        /// <summary>
        /// Shows the picked preview and makes it the base for later RGB changes. Its path is kept
        /// so that Save can tell which effect was picked.
        /// </summary>
        public void SwitchContent(ScanImageData imageData)
        {
            try
            {
                DisplayImage.Img = imageData.Img;
                DisplayImage.Path = imageData.Path;
                CurrentPathDisplayNotRBG = imageData.Path;
                CurrentImage.SetImageData(imageData);
                ScanUtils.m_ScanUtilsData.IsRevert = true;
                ScanUtils.m_ScanUtilsData.IsEnable = true;
                ScanUtils.m_ScanUtilsData.IsEmail = true;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }


        #endregion

        #region Save

        /// <summary>
        /// Writes the final image next to the previews and, on success, puts its path in
        /// displayImagePath. The picked effect, if any, is re-run at full scale (1.0) from a
        /// temporary source, and nonzero RGB values are then applied on top. Returns false when
        /// either native step fails or an exception occurs.
        /// </summary>
        public bool Save(ref string displayImagePath,bool isSaveNormal)
        {
            var isCompleted = true;
            var createTempFile = string.Empty;
            var newDisplayImagePath = string.Empty;
            var saveFileName = string.Empty;
            try
            {
                LogCtrl.WritelogInfo(LogMessage.MY_ACTION_ENHANCE_START_SAVE_FILE);
                saveFileName = ScanUtils.CreateFilePathWhenEdit(displayImagePath);
                newDisplayImagePath = m_Path + saveFileName;
                createTempFile = ScanUtils.CreateImageFileTemp(newDisplayImagePath, isSaveNormal);
                // Without isSaveNormal, the output name gets a leading underscore.
                if (!isSaveNormal)
                {
                    newDisplayImagePath = m_Path + "_" + saveFileName;
                }

                // Without a temporary source, the caller's image is read directly. The finally
                // deletes the source only when its name contains FILE_NAME_TEMP, so that image is
                // kept.
                if (string.IsNullOrEmpty(createTempFile))
                {
                    createTempFile = displayImagePath;
                }
                if (File.Exists(m_Path + newDisplayImagePath))
                {

                    ScanUtils.DeleteFileTemp(m_Path + newDisplayImagePath);
                }
                // Empty when no preview path matches the picked path; the RGB step then reads
                // createTempFile with no effect applied.
                var enhance = GetPropertyNameByPathImage();
                if (!string.IsNullOrEmpty(enhance))
                {
                    if (ConvertImageToEnhance(createTempFile, newDisplayImagePath, enhance, 1.0))
                    {
                        isCompleted = true;
                        displayImagePath = newDisplayImagePath;
                        // The RGB step must read the effect output, so a new temporary source is
                        // made from it.
                        if (EnhanceData.CheckChangeRBG())
                        {
                            createTempFile = ScanUtils.CreateImageFileTemp(newDisplayImagePath, true);
                        }
                    }
                    else
                    {
                        isCompleted = false;
                    }
                }

                if (isCompleted)
                {
                    if (EnhanceData.CheckChangeRBG())
                    {

                        if (!isSaveNormal)
                        {
                            Thread.Sleep(500);
                        }
                        // Reads createTempFile and writes over newDisplayImagePath. With no RGB
                        // change, the effect output stays as the result.
                        if (ConvertImageToRGBEnhance(createTempFile, newDisplayImagePath, EnhanceData.RedValue, EnhanceData.GreenValue, EnhanceData.BlueValue))
                        {
                            isCompleted = true;
                            displayImagePath = newDisplayImagePath;
                        }
                        else
                        {
                            isCompleted = false;
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                isCompleted = false;
                LogCtrl.WritelogError(ex);
            }
            finally
            {
                // The temporary source is removed whether or not saving succeeded.
                if (!string.IsNullOrEmpty(createTempFile))
                {
                    if (createTempFile.Contains(Constant.FILE_NAME_TEMP))
                    {
                        ScanUtils.DeleteFileTemp(createTempFile);
                    }
                }
                if (isCompleted)
                {
                    LogCtrl.WritelogInfo(LogMessage.MY_ACTION_ENHANCE_SAVE_FILE_COMPLETED);
                }
                else
                {
                    LogCtrl.WritelogError(LogMessage.MY_ACTION_ENHANCE_SAVE_FILE_ERROR);
                }
            }
            return isCompleted;
        }

        /// <summary>
        /// Returns the name of the first preview property, other than DisplayImage and
        /// CurrentImage, whose path contains the picked path, or an empty string. A null path met
        /// during the search throws; the exception is logged and the result stays empty.
        /// </summary>
        private string GetPropertyNameByPathImage()
        {
            var name = string.Empty;
            try
            {
                foreach (var item in GetType().GetProperties())
                {
                    var properties = item.GetValue(this, null);
                    if (properties != null && properties is ScanImageData)
                    {
                        var scanImageData = (ScanImageData)properties;
                        if (!item.Name.Contains("DisplayImage") && !item.Name.Contains("CurrentImage") &&
                             scanImageData.Path.Contains(CurrentPathDisplayNotRBG))
                        {
                            name = item.Name;
                            break;
                        }
                    }
                }

            }
            catch (ArgumentNullException ex)
            {
                LogCtrl.WritelogError(ex);
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
            return name;
        }
        #endregion

        #region Method
        /// <summary>
        /// Fills one preview. On success it shows the effect output and is made visible; on failure
        /// it holds the source image, collapsed. The bitmap is frozen because it is created on the
        /// worker thread and read by WPF on the UI thread.
        /// </summary>
        public void CreateBitmapData(string fullpathFile, string imagePath, string enhance, object temp, double isZoomOut, bool isDecode)
        {
            try
            {
                
                ScanImageData imageData = (ScanImageData)temp;

                if (ConvertImageToEnhance(fullpathFile, imagePath, enhance, isZoomOut))
                {
                    var bitmapImage = isDecode ? Utility.BitmapFromUri(imagePath,DECODEPIXEL.ORIGINAL) : Utility.BitmapFromUri(imagePath);
                    bitmapImage.Freeze();
                    imageData.Img = bitmapImage;
                    imageData.Path = imagePath;
                    imageData.VisibleImg = Visibility.Visible;
                }
                else
                {
                    var bitmapImage = isDecode ? Utility.BitmapFromUri(fullpathFile, DECODEPIXEL.ORIGINAL) : Utility.BitmapFromUri(fullpathFile);
                    bitmapImage.Freeze();
                    imageData.Img = bitmapImage;
                    imageData.Path = fullpathFile;
                    imageData.VisibleImg = Visibility.Collapsed;
                }
               
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// The attribute lets the AccessViolationException catch below receive memory faults from
        /// the native calls, which would otherwise end the process.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public bool ConvertImageToEnhance(string pathFile, string pathConvert, string enhance, double isZoomOut)
        {
            var error = 0;
            try
            {

                // Case labels must match the property names exactly; a renamed property falls to
                // default and gets no effect.
                switch (enhance)
                {
                    case "BlackWhiteImage":
                        error = NativeMethods.Wrc_CIP_Enhance_Black_White(pathFile, pathConvert, isZoomOut);
                        break;
                    case "NormalImage":
                        error = NativeMethods.Wrc_CIP_Enhance_Normal(pathFile, pathConvert, isZoomOut);
                        break;
                    case "SaturationImage":
                        error = NativeMethods.Wrc_CIP_Enhance_Saturation(pathFile, pathConvert, isZoomOut);
                        break;
                    case "SepiaImage":
                        error = NativeMethods.Wrc_CIP_Enhance_Sepia(pathFile, pathConvert, isZoomOut);
                        break;
                    case "ShapenImage":
                        error = NativeMethods.Wrc_CIP_Enhance_Sharpen(pathFile, pathConvert, isZoomOut);
                        break;
                    case "TintImage":
                        error = NativeMethods.Wrc_CIP_Enhance_Tint(pathFile, pathConvert, isZoomOut);
                        break;
                    default:
                        return false;
                }
                // The native call returns 1 on success. Any other value is kept in
                // ScanUtils.m_ErrorCode, and the output file is deleted.
                if (error != 1)
                {
                    ScanUtils.DeleteFileTemp(pathConvert);
                    LogCtrl.WritelogInfo(LogMessage.MY_ACTION_CIP_CONVERT_IMAGE_FAIL_PATH + pathFile);
                    ScanUtils.m_ErrorCode = error;
                    return false;
                }
            }
            catch (AccessViolationException ex)
            {
                LogCtrl.WritelogError(ex);
                return false;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Same contract as ConvertImageToEnhance, but the output file is not deleted here on
        /// failure; ChangeRGB does that.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        private bool ConvertImageToRGBEnhance(string pathFile, string pathConvert, int red, int green, int blue)
        {
            var error = 0;
            try
            {
                LogCtrl.WritelogInfo(LogMessage.MY_ACTION_CONVERT_IMAGE_PATH + pathFile);
                error = NativeMethods.Wrc_CIP_RGB(pathFile, pathConvert, red, green, blue);
                if (error != 1)
                {
                    ScanUtils.m_ErrorCode = error;
                    LogCtrl.WritelogInfo(LogMessage.MY_ACTION_CONVERT_IMAGE_FAIL_PATH + pathFile);
                    return false;
                }
            }
            catch (AccessViolationException ex)
            {
                LogCtrl.WritelogError(ex);
                return false;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return false;
            }
            return true;
        }
        #endregion
    }
}
