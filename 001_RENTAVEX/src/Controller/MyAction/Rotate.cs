/*
 * Prepares an image for rotate and flip previews and writes the chosen transform to a new file
 * through native calls. Init loads the source on a background thread, which puts one shared frozen
 * bitmap into all six ScanImageData properties and then raises RotateCompleted. Four of those
 * properties carry fixed presets: angle -90, angle 90, ScaleX -1 and ScaleY -1. Reset sets IsInit
 * again, which stops a running load and arms the next Init. SwitchContent copies a preset onto
 * DisplayImage and CurrentImage, and Save flips and then rotates according to them.
 */
namespace RENTAVEX.Controller.MyAction
{
using System;
using System.Runtime.ExceptionServices;
using System.Security;
using System.IO;
using System.Threading;
using System.Windows;
using RENTAVEX.Common;
using RENTAVEX.Entity;

using TELRORIX;

using DECODEPIXEL = RENTAVEX.DECODEPIXEL;
using TELRORIX.Common;

public sealed class Rotate : IScanActionBase
{
    #region Properties

    public ScanImageData DisplayImage { get; set; }
    public ScanImageData CurrentImage { get; set; }
    public ScanImageData LeftRotate { get; set; }
    public ScanImageData RightRotate { get; set; }
    public ScanImageData PhoriRotate { get; set; }
    public ScanImageData VerRotate { get; set; }

    /// <summary>
    /// Raised on the loader thread when a load finishes, or on the calling thread when Init finds
    /// the image already loaded; handlers run on that thread.
    /// </summary>
    public event RotateCompleteDelegate RotateCompleted = null;
    /// <summary>
    /// True after construction and Reset. The loader checks it and stops if Reset runs meanwhile.
    /// </summary>
    private bool IsInit = true;
    private String m_Path = String.Empty;
    #endregion

    #region Method
    public delegate void RotateCompleteDelegate();
    public Rotate()
    {
        DisplayImage = new ScanImageData(null, 0, 1, 1);
        CurrentImage = new ScanImageData(null, 0, 1, 1);
        LeftRotate = new ScanImageData(null, -90, 1, 1);
        RightRotate = new ScanImageData(null, 90, 1, 1);
        PhoriRotate = new ScanImageData(null, 0, -1, 1);
        VerRotate = new ScanImageData(null, 0, 1, -1);
    }

    private Thread m_threadMain;
    private ThreadStart m_threadStart;

    public bool Init(string path, string fileName) 
    {
        try
        {
            if (IsInit)
            {
                // An earlier load still sees the flag set here, so it stops; wait for it to end
                // before a new load starts.
                if (m_threadMain != null && m_threadMain.IsAlive)
                {
                    m_threadMain.Join();
                }
                // Cleared before the thread starts; otherwise the loader would stop at its first
                // check.
                IsInit = false;
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }

                m_Path = path;

                // Init returns true as soon as the thread is started, before the image is loaded.
                m_threadStart = () =>
                        {
                            InitThread(path, fileName);
                        };

                m_threadMain = new Thread(m_threadStart);
                m_threadMain.Name = "InitRotate";
                m_threadMain.Start();
            }
            else
            {
                // The image is already loaded, so the flags are turned on and RotateCompleted is
                // raised right away.
                ScanUtils.m_ScanUtilsData.IsRevert = true;
                ScanUtils.m_ScanUtilsData.IsEnable = true;
                ScanUtils.m_ScanUtilsData.IsEmail = true;

                if (RotateCompleted != null)
                {
                    RotateCompleted();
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

    public bool InitThread(string path, string fileName)
    {
        try
        {
            // IsRevert stays off during the load and is turned back on only after success.
            ScanUtils.m_ScanUtilsData.IsRevert = false;
            long ww = 0;
            long hh = 0;
            PIXELFORMAT pixFmt = PIXELFORMAT.OTHER;
            int xRes = 0;

            Utility.GetImageInfomation(path + fileName, ref ww, ref hh, ref pixFmt, ref xRes);
            // 116 or more in the first size value selects DECODEPIXEL.CHILD, and smaller images
            // use the plain overload. A single bitmap is loaded and shared by every property.
            bool IsDecodePixel = ww >= 116;

            var imgBit = (IsDecodePixel) ? Utility.BitmapFromUri(path + fileName, DECODEPIXEL.CHILD) : Utility.BitmapFromUri(path + fileName);
            imgBit.Freeze();

            foreach (var item in this.GetType().GetProperties())
            {
                // When Reset runs mid-load, the loop stops, later properties stay without the
                // image, and RotateCompleted is not raised.
                if (this.IsInit)
                {
                    break;
                }

                object o = item.GetValue(this, null);
                if (o != null && o is ScanImageData)
                {
                    ScanImageData data = ((ScanImageData)o);
                    data.Img = imgBit;
                    // Each ScanImageData property, the four presets included, gets the same bitmap
                    // and is made visible.
                    data.VisibleImg = Visibility.Visible;
                }
            }
        }
        catch (ThreadAbortException ex)
        {
            LogCtrl.WritelogError(ex);
            return false;
        }
        catch (Exception ex)
        {
            LogCtrl.WritelogError(ex);

            return false;
        }

        ScanUtils.m_ScanUtilsData.IsRevert = true;
        ScanUtils.m_ScanUtilsData.IsEnable = true;
        ScanUtils.m_ScanUtilsData.IsEmail = true;

        if (RotateCompleted != null && !this.IsInit)
        {
            RotateCompleted();
        }
        

        return true;
    }

    public bool Reset()
    {
        try
        {
            // Preset properties keep their angle and scale for the next load; only image, path and
            // visibility are cleared.
            IsInit = true;

            DisplayImage.Angle = 0;
            DisplayImage.Img = null;
            DisplayImage.Path = null;
            DisplayImage.ScaleX = 1;
            DisplayImage.ScaleY = 1;
            DisplayImage.VisibleImg = Visibility.Collapsed;

            CurrentImage.Angle = 0;
            CurrentImage.Img = null;
            CurrentImage.Path = null;
            CurrentImage.ScaleX = 1;
            CurrentImage.ScaleY = 1;
            CurrentImage.VisibleImg = Visibility.Collapsed;

            LeftRotate.Img = null;
            LeftRotate.Path = null;
            LeftRotate.VisibleImg = Visibility.Collapsed;

            RightRotate.Img = null;
            RightRotate.Path = null;
            RightRotate.VisibleImg = Visibility.Collapsed;

            PhoriRotate.Img = null;
            PhoriRotate.Path = null;
            PhoriRotate.VisibleImg = Visibility.Collapsed;

            VerRotate.Img = null;
            VerRotate.Path = null;
            VerRotate.VisibleImg = Visibility.Collapsed;
        }
        catch (Exception ex)
        {
            LogCtrl.WritelogError(ex);

            return false;
        }

        return true;
    }

    /// <summary>
    /// Save later reads CurrentImage.ScaleX and ScaleY to choose the flip.
    /// </summary>
    public void SwitchContent(ScanImageData imageData)
    {
        DisplayImage.ScaleX = imageData.ScaleX;
        DisplayImage.ScaleY = imageData.ScaleY;
        DisplayImage.Angle = imageData.Angle;

        CurrentImage.ScaleX = imageData.ScaleX;
        CurrentImage.ScaleY = imageData.ScaleY;
        CurrentImage.Angle = imageData.Angle;

        ScanUtils.m_ScanUtilsData.IsRevert = true;
        ScanUtils.m_ScanUtilsData.IsEnable = true;
        ScanUtils.m_ScanUtilsData.IsEmail = true;
    }


    /// <summary>
    /// Lets the catches receive an AccessViolationException from the native calls.
    /// </summary>
    [HandleProcessCorruptedStateExceptions]
    public bool Save(ref String displayImagePath, bool isSaveNormal)
    {
        bool retError = true;
        int errorCode = 0;
        String displayPathTemp = String.Empty;
        String newName = String.Empty;
        // Records the last step attempted, which is logged on failure: "000" before any call,
        // "001" the flip with true, "002" the flip with false, "003" the rotation.
        String action = "000";
        String FileNamePath = String.Empty;

        try
        {
            // The angle comes from ScanUtils.DisplayImage, not from this class's DisplayImage.
            float angle = (float)ScanUtils.DisplayImage.Angle;
            FileNamePath = ScanUtils.CreateFilePathWhenEdit(displayImagePath);
            newName = m_Path + FileNamePath;
            // The "_" prefix is added after the temp copy was made from the plain name. With no
            // temp, the source is displayImagePath itself.
            displayPathTemp = ScanUtils.CreateImageFileTemp(newName, isSaveNormal);
            if (!isSaveNormal)
            {
                newName = m_Path + "_" + FileNamePath;
            }
            if (String.IsNullOrEmpty(displayPathTemp))
            {
                displayPathTemp = displayImagePath;
            }

            // At most one flip runs, and ScaleX is checked first. After a flip the angle is
            // negated, and a temp made from newName becomes the rotation's source. Example: ScaleX
            // -1 with angle 90 flips with true, then rotates by -90.
            if (CurrentImage.ScaleX == -1)
            {
                angle = 0 - angle;
                action = "001";
                errorCode = NativeMethods.Wrc_CIP_RotateFlip(displayPathTemp, newName, true);
                // These native calls return 1 on success; on failure their output is deleted.
                if (errorCode == 1)
                {
                    displayImagePath = newName;
                    displayPathTemp = ScanUtils.CreateImageFileTemp(newName, true);
                }
                else
                {
                    retError = false;
                    ScanUtils.DeleteFileTemp(newName);
                }

            }
            else if (CurrentImage.ScaleY == -1)
            {
                if (retError)
                {
                    angle = 0 - angle;
                    action = "002";
                    errorCode = NativeMethods.Wrc_CIP_RotateFlip(displayPathTemp, newName, false);
                    if (errorCode == 1)
                    {
                        displayImagePath = newName;
                        displayPathTemp = ScanUtils.CreateImageFileTemp(newName, true);
                    }
                    else
                    {
                        retError = false;
                        ScanUtils.DeleteFileTemp(newName);
                    }
                }
            }


            // Runs only for a nonzero angle, and only if any flip before it succeeded.
            if (retError && ScanUtils.DisplayImage.Angle != 0)
            {
                action = "003";
                errorCode = NativeMethods.Wrc_CIP_RotateLR(displayPathTemp, newName, angle);
                if (errorCode == 1)
                {
                    displayImagePath = newName;
                }
                else
                {
                    retError = false;
                    ScanUtils.DeleteFileTemp(newName);
                }
            }
        }
        catch (AccessViolationException ex)
        {
            retError = false;
            LogCtrl.WritelogError(ex);
        }
        catch (Exception ex)
        {
            retError = false;
            LogCtrl.WritelogError(ex);
        }
        finally
        {
            // A path containing Constant.FILE_NAME_TEMP is a temp copy. If newName does not exist,
            // it receives a copy of the temp before the temp is deleted.
            if (!String.IsNullOrEmpty(displayPathTemp) && displayPathTemp.Contains(Constant.FILE_NAME_TEMP))
            {
                if (!File.Exists(newName))
                {
                    File.Copy(displayPathTemp, newName);
                }
                ScanUtils.DeleteFileTemp(displayPathTemp);
            }
            if (!retError)
            {
                LogCtrl.WritelogInfo(LogMessage.MY_ACTION_SPORT_CODE + action);
            }
            // The last native result, or 0 if no native call ran, goes to ScanUtils.m_ErrorCode on
            // every exit.
            ScanUtils.m_ErrorCode = errorCode;
        }
        return retError;

    }
    #endregion

}

}
