/*
 * Fits a scanned image to a document size through a native resize call, and keeps the image loaded
 * in its ScanImageData properties for display. Init loads the file once per cycle and turns on the
 * shared ScanUtils flags, and Reset starts a new cycle. SetDocument must give the size and
 * resolution before Save runs. Save then works out target pixel sizes and the uncovered margins,
 * and writes the result under the working folder.
 */
namespace RENTAVEX.Controller.MyAction
{
using System;
using System.Runtime.ExceptionServices;
using System.Security;
using System.IO;
using System.Windows;

using RENTAVEX.Common;
using RENTAVEX.Entity;

using TELRORIX;

using DECODEPIXEL = RENTAVEX.DECODEPIXEL;
using TELRORIX.Common;



public sealed class Resize : IScanActionBase
{
    #region Properties

    public ScanImageData DisplayImage { get; set; }

    public ScanImageData CurrentImage { get; set; }

    public ScanImageData OriginalImage { get; set; }

    /// <summary>
    /// Set by Reset and cleared by Init, so only the first Init of a cycle loads the image.
    /// </summary>
    private bool IsInit = true;

    private String m_Path = String.Empty;

    private DocumentSize documentSize = new DocumentSize();

    private double reSolution;

    #endregion

    #region Method

    public Resize()
    {
        DisplayImage = new ScanImageData(null, 0, 1, 1);
        CurrentImage = new ScanImageData(null, 0, 1, 1);
        OriginalImage = new ScanImageData(null, 0, 1, 1);
    }
   
    public bool Init(string path, string fileName)
    {
        try
        {
            // IsInit is cleared before loading, so after an exception here later calls skip
            // loading until Reset.
            if (IsInit)
            {
                IsInit = false;
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }

                m_Path = path;

                long ww = 0;
                long hh = 0;
                PIXELFORMAT pixFmt = PIXELFORMAT.OTHER;
                int xRes = 0;

                // The first size value picks the decoder: 116 or more loads with
                // DECODEPIXEL.ORIGINAL, and anything less uses the plain overload.
                Utility.GetImageInfomation(path + fileName, ref ww, ref hh, ref pixFmt, ref xRes);
                bool IsDecodePixel = ww >= 116;

                // Every public ScanImageData property gets its own bitmap, frozen so it is
                // read-only and can be used from other threads.
                foreach (var item in this.GetType().GetProperties())
                {
                    object o = item.GetValue(this, null);
                    if (o != null && o is ScanImageData)
                    {
                        ScanImageData data = ((ScanImageData)o);
                        data.Img = (IsDecodePixel) ? Utility.BitmapFromUri(path + fileName, DECODEPIXEL.ORIGINAL) : Utility.BitmapFromUri(path + fileName);
                        data.Img.Freeze();
                    }
                }

            }
        }
        catch (Exception ex)
        {
            LogCtrl.WritelogError(ex);

            return false;
        }

        ScanUtils.m_ScanUtilsData.IsRevert = true;
        ScanUtils.m_ScanUtilsData.IsEnable = true;
        ScanUtils.m_ScanUtilsData.IsEmail = true;

        return true;
    }

    public bool Reset()
    {
        try
        {
            // OriginalImage keeps its angle and scale.
            IsInit = true;

            DisplayImage.Angle = 0;
            DisplayImage.Img = null;
            DisplayImage.Path = null;
            DisplayImage.ScaleX = 1;
            DisplayImage.ScaleY = 1;

            CurrentImage.Angle = 0;
            CurrentImage.Img = null;
            CurrentImage.Path = null;
            CurrentImage.ScaleX = 1;
            CurrentImage.ScaleY = 1;

            OriginalImage.Img = null;
            OriginalImage.Path = null;
        }
        catch (Exception ex)
        {
            LogCtrl.WritelogError(ex);

            return false;
        }

        return true;
    }

    public void SetDocument(DocumentSize documentSize, double resolution)
    {
        this.documentSize = documentSize;
        this.reSolution = resolution;
    }


    /// <summary>
    /// Lets the catch below receive an AccessViolationException raised in the native resize.
    /// </summary>
    [HandleProcessCorruptedStateExceptions]
    public bool Save(ref String displayImagePath, bool isSaveNormal)
    {
        bool retError = true;
        bool isImageFileTemp = false;
        String displayPathTemp = String.Empty;
        String newName = String.Empty;
        String fileName = String.Empty;

        try
        {
            double doc_width;
            double doc_heigth;
            double doc_x = 0;
            double doc_y = 0;

            double cutX = 0;
            double cutY = 0;

            // When isSaveNormal is false, the output name gains a "_" prefix after the temp copy
            // was made. An empty temp path makes the native call read displayImagePath itself.
            fileName = ScanUtils.CreateFilePathWhenEdit(displayImagePath);
            newName = m_Path + fileName;
            displayPathTemp = ScanUtils.CreateImageFileTemp(newName, isSaveNormal);
            if (!isSaveNormal)
            {
                newName = m_Path + "_" + fileName;
            }
            if (String.IsNullOrEmpty(displayPathTemp))
            {
                displayPathTemp = displayImagePath;
            }
            else
            {
                isImageFileTemp = true;
            }
            
            long width = 0;
            long height = 0;
            PIXELFORMAT pixelFormat = PIXELFORMAT.OTHER;
            int resolutionPixel = 0;

            Utility.GetImageInfomation(displayPathTemp, ref width, ref height, ref pixelFormat, ref resolutionPixel);

            // Example: 8.5 by 11 at resolution 100 gives 850 by 1100. If both truncate to 0, the
            // method returns true and leaves displayImagePath unchanged.
            doc_width = documentSize.Width * reSolution;
            doc_heigth = documentSize.Height * reSolution;

            if ((int) doc_width == 0 && (int) doc_heigth == 0)
            {
                return true;
            }

            // A portrait image keeps the order, and a square or landscape one swaps the sides. The
            // native call still gets the unswapped doc_width and doc_heigth.
            if (width < height)
            {
                doc_x = doc_width;
                doc_y = doc_heigth;
            }
            else
            {
                doc_x = doc_heigth;
                doc_y = doc_width;
            }

            // If scaling the width to doc_x overflows doc_y, the height decides. Example: 1000 by
            // 2000 into 850 by 1100 gives 0.85, so height 1700 > 1100 and the ratio becomes 0.55;
            // cutX = 300, cutY = 0.
            double doc_ratio = doc_x/ width;
            double newHeight = height*doc_ratio;

            if (newHeight > doc_y)
            {
                doc_ratio = doc_y/height;
            }

            cutX = Math.Abs(doc_x - doc_ratio*width);
            cutY = Math.Abs(doc_y - doc_ratio * height);

            // Returns 0 on success. Otherwise the partial output is deleted and the code is kept
            // in ScanUtils.m_ErrorCode.
            int result = NativeMethods.Wrc_CIP_Resize(displayPathTemp, newName, (float)doc_width, (float)doc_heigth, (float)cutX, (float)cutY);
        
            if (result == 0)
            {
                displayImagePath = newName;
            }
            else
            {
                retError = false;
                ScanUtils.DeleteFileTemp(newName);
                ScanUtils.m_ErrorCode = result;

            }

        }
        catch (AccessViolationException ex)
        {
            LogCtrl.WritelogError(ex);
            retError = false;
        }
        catch (Exception ex)
        {
            LogCtrl.WritelogError(ex);
            retError = false;
        }
        finally
        {
            if (isImageFileTemp)
            {
                ScanUtils.DeleteFileTemp(displayPathTemp);
            }
        }

        return retError;
    }
    #endregion

}
}
