/*
 * Acts as the static hub of the scan editing screen: four flags record which edits (crop, rotate,
 * enhance, resize) are pending, and the DisplayImage, CurrentImage and OriginalImage records hold
 * what is shown, what is being worked on and what was loaded. Init stores the working folder and
 * Reset loads the current item's temp image into all three records. SwitchTag commits pending
 * edits through SaveImageProcess, which chains enhance, rotate, crop and resize by passing one
 * path along. It then deletes intermediate files, clears and reloads, and prepares the tool for
 * the chosen tab. A crop adorner on a WPF element maps rectangles between element pixels and image
 * pixels through width and height ratios. Every object is static and created on first access,
 * which also hooks its handlers, and most methods log exceptions instead of throwing.
 */
namespace RENTAVEX.Controller.MyAction
{
	using RENTAVEX.Common;
	using RENTAVEX.Controller.MyAction;
	using RENTAVEX.Entity;
	using TELRORIX;
	using DECODEPIXEL = RENTAVEX.DECODEPIXEL;
	using SCANTAG = RENTAVEX.SCANTAG;
	using TELRORIX.Common;
	using TELRORIX.Entity;
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Linq;
	using System.Text.RegularExpressions;
	using System.Windows;
	using System.Windows.Documents;
	using System.Windows.Media;
	using System.Windows.Media.Imaging;

	/// <summary>
	/// The instance exists only to carry the three events below; every other member is static, so
	/// all state is shared by the whole process.
	/// </summary>
	public class ScanUtils : PropertyChangeBase
	{
		// Methods
		public ScanUtils()
		{
		}

		/// <summary>
		/// Rebuilds the crop adorner from the stored crop when a crop is pending; with no pending
		/// crop it only attaches a fresh full-element adorner, and only when lockCrop is true and
		/// an element is known.
		/// </summary>
		public static void ChangeCrop(bool lockCrop)
		{
			try
			{
				// No crop pending: AddCropLayout is used instead because it starts from the whole
				// element rather than the stored crop rectangle.
				if (!isCrop)
				{
					if (lockCrop && (m_FrameworkElement != null))
					{
						AddCropLayout(m_FrameworkElement);
					}
					return;
				}
				if (m_FrameworkElement != null)
				{
					RemoveCropLayout();
				}
				// While a save is waiting, ratios are taken against the item's default size
				// instead of its current size, matching the branch that CreateCrop uses.
				double width = 0.0;
				double height = 0.0;
				if (m_ScanUtilsData.WaitSave)
				{
					width = AdjustScanner.ListFileData.Current.DefaultWidth;
					height = AdjustScanner.ListFileData.Current.DefaultHeight;
				}
				else
				{
					width = AdjustScanner.ListFileData.Current.Width;
					height = AdjustScanner.ListFileData.Current.Height;
				}
				// The ratios are static on ScanCroping and shared with it; for example, an element
				// 600 wide showing an image 3000 wide gives xRatio 0.2.
				ScanCroping.xRatio = m_FrameworkElement.ActualWidth / width;
				ScanCroping.yRatio = m_FrameworkElement.ActualHeight / height;
				// CreateCrop must run before SetCropImageSize: it reads the Default values and
				// clears the one-shot IsSetCropToDefault flag, while SetCropImageSize then
				// overwrites the crop size from those defaults.
				Rect clippingRect = CreateCrop();
				SetCropImageSize();
				// When the element has no adorner layer, no new adorner is created and
				// m_ScanCropping keeps whatever instance it held before.
				AdornerLayer adornerLayer = AdornerLayer.GetAdornerLayer(m_FrameworkElement);
				if (adornerLayer != null)
				{
					m_ScanCropping = new ScanCroping(m_FrameworkElement, clippingRect, CropImageSize.MinCropWidth, CropImageSize.MinCropHeight);
					m_ScanCropping.CropChanged += new RoutedEventHandler(m_ScanCropping_CropChanged);
					m_ScanCropping.BuildCornerCenterChanged += new RoutedEventHandler(m_ScanCropping_BuildCornerCenterChanged);
					// lockCrop decides whether the crop handles start visible or hidden; the
					// cropImageSize_ValueComplate path builds its adorner without this call.
					m_ScanCropping.IsEnable(lockCrop ? System.Windows.Visibility.Visible : System.Windows.Visibility.Hidden);
					adornerLayer.Add(m_ScanCropping);
					SetClipColorGrey();
				}
			}
			catch (Exception exception)
			{
				LogCtrl.WritelogError(exception);
			}
		}

		/// <summary>
		/// Created on first access; the ValueComplate handler is attached once here, and other
		/// methods detach and reattach it around their own writes.
		/// </summary>
		public static CropImageSize CropImageSize
		{
			get
			{
				if (cropImageSize == null)
				{
					cropImageSize = new CropImageSize();
					cropImageSize.ValueComplate += new CropImageSize.ChangeValueComplate(cropImageSize_ValueComplate);
				}
				return cropImageSize;
			}
		}

    /// <summary>
    /// Sets the crop to the document size at the given resolution; a document side equal to 1 takes
    /// the image side instead. Example: image 3000x2000 (landscape), document width 2 and height 1
    /// at resolution 300 give defaultHeight 3000 and defaultWith 600, passed on as width 3000 and
    /// height 600.
    /// </summary>
    public static void SetCropToDefault(DocumentSize documentSize, double resolution)
    {
        try
        {
            bool isLandscape = false;

            // Equal sides count as landscape here, which decides whether a side of 1 takes the
            // image width or the image height.
            if (AdjustScanner.ListFileData.Current.Width >= AdjustScanner.ListFileData.Current.Height)
            {

                isLandscape = true;
            }

            double defaultHeight = documentSize.Height == 1 ? (isLandscape ? AdjustScanner.ListFileData.Current.Width : AdjustScanner.ListFileData.Current.Height) : resolution * documentSize.Height;
            double defaultWith = documentSize.Width == 1 ? (isLandscape ? AdjustScanner.ListFileData.Current.Height : AdjustScanner.ListFileData.Current.Width) : resolution * documentSize.Width;

            // This test uses <=, so a square image takes the first branch even though it was
            // treated as landscape above.
            if (AdjustScanner.ListFileData.Current.Width <= AdjustScanner.ListFileData.Current.Height)
            {
                SetCropImageSize(0, 0, defaultWith, defaultHeight);
            }
            else
            {
                SetCropImageSize(0, 0, defaultHeight, defaultWith);
            }
        }
        catch (Exception exception)
        {
            LogCtrl.WritelogError(exception);
        }
    }

    /// <summary>
    /// Setting IsSetCropToDefault before SetCrop makes the next CreateCrop call place the rectangle
    /// at 0,0, after which the flag is cleared; the int casts truncate, so a width of 600.9 becomes
    /// 600.
    /// </summary>
    private static void SetCropImageSize(double x, double y, double width, double height)
    {
        try
        {
            CropImageSize.DefaultX = x;
            CropImageSize.DefaultY = y;
            IsSetCropToDefault = true;
            CropImageSize.SetCrop((int)width, (int)height);
        }
        catch (Exception exception)
        {
            LogCtrl.WritelogError(exception);
        }
    }

		/// <summary>
		/// Created on first access; its ChangeValueCompleted event is routed to
		/// ScanUtilsDataChangeValueCompleted, which refreshes the Revert, Save or Email button
		/// state.
		/// </summary>
		public static ScanUtilsData m_ScanUtilsData
		{
			get
			{
				if (scanUtilsData == null)
				{
					scanUtilsData = new ScanUtilsData();
					scanUtilsData.ChangeValueCompleted += new ScanUtilsData.CompleteDelegate(ScanUtilsDataChangeValueCompleted);
				}
				return scanUtilsData;
			}
		}

		 /// <summary>
		 /// Created on first access; used only as the owner of the three events.
		 /// </summary>
		 public static ScanUtils Instance
		{
			get
			{
				if (m_instance == null)
				{
					m_instance = new ScanUtils();
				}
				return m_instance;
			}
		}

		// Events
		public event CompleteDelegate EnhanceCompleted;

		public event CompleteDelegate RotateCompleted;

		public event CompleteDelegate SaveTempImageCompleted;

		// Fields
		private static ScanUtils m_instance;
		/// <summary>
		/// The crop adorner currently or last attached; RemoveCropLayout detaches it from the layer
		/// but does not clear this field.
		/// </summary>
		private static ScanCroping m_ScanCropping;
		private static ScanUtilsData scanUtilsData;
		private static Enhance enhance;
		private static CropImageSize cropImageSize;
		/// <summary>
		/// The image being worked on; the rotate branch of SwitchContent replaces this field with
		/// the rotate tool's current image.
		/// </summary>
		public static ScanImageData CurrentImage = new ScanImageData(null, 0.0, 1.0, 1.0);
		/// <summary>
		/// The image shown on screen; ClearData, Reset and ResetPreviewImageData return its angle
		/// to 0 and its scales to 1.
		/// </summary>
		public static ScanImageData DisplayImage = new ScanImageData(null, 0.0, 1.0, 1.0);
		public static bool IsCheckedService = false;
		public static bool IsFileNameEmpty = true;
		public static bool IsPassWordValidate = true;
		public static bool IsSelectFileTypeOCR = false;
		public static int m_ErrorCode = 0;
		/// <summary>
		/// ORed into isCrop when crop sizes change, so a pending resize can keep the crop flag set.
		/// </summary>
		public static bool m_CropOrResizeChange = false;
		/// <summary>
		/// One-shot flag: set by SetCropImageSize(x, y, width, height), read and cleared by
		/// CreateCrop.
		/// </summary>
		private static bool IsSetCropToDefault=false;
		/// <summary>
		/// The four pending-edit flags: GetImageProcess ORs them, SaveTempImage saves only when one
		/// is set, and ClearData, Reset and ResetPreviewImageData clear all four.
		/// </summary>
		private static bool isCrop =false;
		private static bool isEnhance =false;
		private static bool isResize =false;
 		private static bool isRotate =false;
 		/// <summary>
 		/// Last file name produced by CreateFilePathWhenEdit, reused when the same name is passed
 		/// in again.
 		/// </summary>
 		private static string m_FileName=string.Empty;
 		/// <summary>
 		/// Working folder set by Init; temp file names are appended to it directly, and the delete
 		/// methods scan it.
 		/// </summary>
 		private static string m_Path=string.Empty;
	 	private static Crop m_Crop =new Crop();
  		/// <summary>
  		/// Document size and resolution stored by CreateLayoutResize so that SaveImageProcess can
  		/// hand them to m_Resize later.
  		/// </summary>
  		private static DocumentSize m_DocumentSize=new DocumentSize();
		/// <summary>
		/// The element the crop adorner sits on; the crop ratios are computed from its ActualWidth
		/// and ActualHeight.
		/// </summary>
		private static FrameworkElement m_FrameworkElement=null;
		private static Resize m_Resize =new Resize();
		private static double m_Resolution=0.0;
 		private static Rotate rotate =null;



    /// <summary>
    /// The image as loaded; Reset fills it from the temp file and ClearData empties it and
    /// collapses its visibility.
    /// </summary>
    public static ScanImageData OriginalImage = new ScanImageData(null, 0, 1, 1);

		// Delegates
		public delegate void CompleteDelegate();

		// Methods
		private static void cropImageSize_ValueComplate(bool setCrop)
		{
			try
			{
				if (AdjustScanner.ListFileData.Index > -1)
				{
					isCrop = setCrop | m_CropOrResizeChange;
					ChangeDisplayRevertButton();
					m_ScanUtilsData.IsEnable = true;
					m_ScanUtilsData.IsEmail = true;
					// Copying the crop size into the defaults is needed because CreateCrop builds
					// the rectangle from the Default values, not from CropWidth and CropHeight.
					CropImageSize.DefaultWith = CropImageSize.CropWidth;
					CropImageSize.DefaultHeight = CropImageSize.CropHeight;
					if (m_FrameworkElement != null)
					{
						RemoveCropLayout();
					}
					Rect rect = CreateCrop();
					AdornerLayer adornerLayer = AdornerLayer.GetAdornerLayer(m_FrameworkElement);
					if (adornerLayer != null)
					{
						m_ScanCropping = new ScanCroping(m_FrameworkElement, rect, CropImageSize.MinCropWidth, CropImageSize.MinCropHeight);
						m_ScanCropping.CropChanged += new RoutedEventHandler(m_ScanCropping_CropChanged);
						m_ScanCropping.BuildCornerCenterChanged += new RoutedEventHandler(m_ScanCropping_BuildCornerCenterChanged);
						adornerLayer.Add(m_ScanCropping);
						SetClipColorGrey();
					}
				}
			}
			catch (Exception exception)
			{
				LogCtrl.WritelogError(exception);
			}
		}

		/// <summary>
		/// m_Path must be set before Reset, because Reset builds the temp image path from it.
		/// </summary>
		public static void Init(string path)
		{
			m_Path = path;
			Reset();
		}

      /// <summary>
      /// Takes the last backslash segment of the path; if it equals the cached name it is returned
      /// as is, otherwise it is renamed through CreateFileNameTmp and cached. Example:
      /// "C:\s\12.tiff" with current index 12 gives "12a.tiff"; passing "...\12a.tiff" next time
      /// hits the cache.
      /// </summary>
      public static string CreateFilePathWhenEdit(string pathFileInput)
        {
            try
            {
                string[] arr = pathFileInput.Split('\\');
                if (m_FileName == arr[arr.Length - 1])
                {
                    return m_FileName;
                }
                m_FileName = arr[arr.Length - 1];
                m_FileName = CreateFileNameTmp(m_FileName);
               
                return m_FileName;
            }
            catch (Exception exception)
            {
                LogCtrl.WritelogError(exception);
                return m_FileName;
            }
        }

      #region Create File Image

      /// <summary>
      /// Copies the input to "1TEMP.tiff" inside m_Path and by default deletes the input. Returns
      /// an empty string when the input is missing or any step throws, otherwise the new path.
      /// </summary>
      public static string CreateImageFileTemp(string inputPathFile, bool isDeleteInputFile = true)
        {
            string path = string.Empty;
            try
            {

                if (File.Exists(inputPathFile))
                {
                    path = m_Path + "\\1TEMP.tiff";

                    // The old copy is deleted first because File.Copy without the overwrite flag
                    // throws when the target already exists.
                    if (File.Exists(path))
                    {
                        DeleteFileTemp(path);
                    }

                    File.Copy(inputPathFile, path);

                    if (isDeleteInputFile)
                    {
                        DeleteFileTemp(inputPathFile);
                    }
                }
            }
            catch (Exception exception)
            {
                LogCtrl.WritelogError(exception);
                return string.Empty;
            }
            return path;
            
        }

        /// <summary>
        /// Copies the input to the name produced by CreateFileNameTmp, only when fileName matches
        /// REGEX_RULE_ENHANCE, and always deletes the input afterwards. The file name is appended
        /// to m_Path with no separator added, unlike CreateImageFileTemp.
        /// </summary>
        public static string CreateImageFileTempEnhance(string inputPathFile, string fileName)
        {

            string path = string.Empty;
            try
            {
                if (File.Exists(inputPathFile) && CheckFileName(fileName, Constant.REGEX_RULE_ENHANCE))
                {
                    string fileImage = CreateFileNameTmp(fileName);
                    path = m_Path  + fileImage;

                    if (File.Exists(path))
                    {
                        DeleteFileTemp(path);
                    }

                    File.Copy(inputPathFile, path);

                    DeleteFileTemp(inputPathFile);

                }
            }
            catch (Exception exception)
            {
                LogCtrl.WritelogError(exception);
                return string.Empty;
            }
            return path;
            
        }


      #endregion

      #region Check Change
    

       

      /// <summary>
      /// True when any of the four edit flags is set; Revert visibility and SaveTempImage both
      /// depend on this result.
      /// </summary>
      public static bool GetImageProcess()
        {
            return (isEnhance | isCrop | isResize | isRotate);
        }

      public static void ChangeEnhance(bool isChange)
        {
            isEnhance = isChange;
        }

      public  static void ChangeRotate(bool isChange)
        {
             isRotate = isChange;
        }

      public static void SetIsResizeValue(bool value)
      {
          isResize = value;
      } 

        #endregion

      #region Create CropBox

        /// <summary>
        /// Replaces any previous adorner, adopts the new element, and starts from a rectangle
        /// covering the whole element unless a crop is pending, in which case the stored crop
        /// rectangle is used. A null element returns after the old adorner has already been
        /// removed.
        /// </summary>
        private static void AddCropLayout(FrameworkElement frameworkElement)
        {
            try
            {
                if (m_FrameworkElement != null)
                {
                    RemoveCropLayout();
                }
                if (frameworkElement == null)
                {
                    return;
                }
                m_FrameworkElement = frameworkElement;
                Rect clippingRectangle = new Rect(0.0, 0.0, m_FrameworkElement.ActualWidth, m_FrameworkElement.ActualHeight);
                // Unlike ChangeCrop, the ratios here always use the current image size, whatever
                // the WaitSave state.
                ScanCroping.xRatio = m_FrameworkElement.ActualWidth / AdjustScanner.ListFileData.Current.Width;
                ScanCroping.yRatio = m_FrameworkElement.ActualHeight / AdjustScanner.ListFileData.Current.Height;
                if (isCrop)
                {
                    clippingRectangle = CreateCrop();
                    SetCropImageSize();
                }
                else
                {
                    // With no crop pending, the crop size data is loaded from the current list
                    // item instead of being rebuilt from defaults.
                    CropImageSize.SetData(AdjustScanner.ListFileData.Current);
                }

                AdornerLayer adornerLayer = AdornerLayer.GetAdornerLayer(m_FrameworkElement);
                if (adornerLayer != null)
                {
                    m_ScanCropping = new ScanCroping(m_FrameworkElement, clippingRectangle, CropImageSize.MinCropWidth, CropImageSize.MinCropHeight);
                    m_ScanCropping.CropChanged += new RoutedEventHandler(m_ScanCropping_CropChanged);
                    m_ScanCropping.BuildCornerCenterChanged += new RoutedEventHandler(m_ScanCropping_BuildCornerCenterChanged);
                    adornerLayer.Add(m_ScanCropping);
                    SetClipColorGrey();
                }
            }
            catch (Exception exception)
            {
                LogCtrl.WritelogError(exception);
            }
        }


     
        /// <summary>
        /// Copies the default crop size into the live crop size and recomputes the bounds; the
        /// ValueComplate handler is detached during the writes so any change event they raise is
        /// not handled by cropImageSize_ValueComplate, which would rebuild the adorner.
        /// </summary>
        public static void SetCropImageSize()
        {
            try
            {
                cropImageSize.ValueComplate -= new CropImageSize.ChangeValueComplate(cropImageSize_ValueComplate);
                CropImageSize.CropHeight = CropImageSize.DefaultHeight;
                CropImageSize.CropWidth = CropImageSize.DefaultWith;

                // The space left from the crop origin to the image edge; for example, an image
                // 3000 wide with DefaultX 500 allows a maximum crop width of 2500.
                double kWth = AdjustScanner.ListFileData.Current.Width - CropImageSize.DefaultX;
                double kWH = AdjustScanner.ListFileData.Current.Height - CropImageSize.DefaultY;

                #region set maxcrop
                CropImageSize.MaxCropWidth = kWth;
                CropImageSize.MaxCropHeight = kWH;

                #endregion

                #region set mincrop
                // The minimum is the constant unless less space is left: with only 40 pixels
                // remaining and a larger constant, the minimum becomes 40.
                CropImageSize.MinCropWidth = kWth < Constant.MIN_CROP_WIDTH ? kWth : Constant.MIN_CROP_WIDTH;
                CropImageSize.MinCropHeight = kWH < Constant.MIN_CROP_HEIGHT ? kWH : Constant.MIN_CROP_HEIGHT;
                #endregion

                cropImageSize.ValueComplate += new CropImageSize.ChangeValueComplate(cropImageSize_ValueComplate);
            }
            catch (Exception exception)
            {
                LogCtrl.WritelogError(exception);
            }
        }


      #endregion

      #region Change Color Crop

        /// <summary>
        /// Fills the area outside the crop with black at alpha 110 out of 255, a semi-transparent
        /// grey over the image.
        /// </summary>
        private static void SetClipColorGrey()
        {
            try
            {
                if (m_ScanCropping != null)
                {
                    Color color = Colors.Black;
                    color.A = 110;
                    m_ScanCropping.Fill = new SolidColorBrush(color);
                }
            }
            catch (Exception exception)
            {
                LogCtrl.WritelogError(exception);
            }
        }

        /// <summary>
        /// Used by CreateLayoutResize so the resize preview is not dimmed by the crop mask.
        /// </summary>
        private static void SetClipColorTransparent()
        {
            try
            {
                if (m_ScanCropping != null)
                {
                    Color color = Colors.Transparent;
                    m_ScanCropping.Fill = new SolidColorBrush(color);
                }
            }
            catch (Exception exception)
            {
                LogCtrl.WritelogError(exception);
            }
        }

        /// <summary>
        /// With a crop pending, the adorner stays and its handles show only on the CROP tab; with
        /// no crop, leaving the CROP tab removes the adorner completely.
        /// </summary>
        public static void IsEnableCrop(SCANTAG scanTag)
        {
            try
            {
                if (isCrop)
                {
                    if (scanTag == SCANTAG.CROP)
                    {
                        m_ScanCropping.IsEnable(Visibility.Visible);
                    }
                    else
                    {
                        m_ScanCropping.IsEnable(Visibility.Hidden);
                    }
                    SetClipColorGrey();
                }
                else if ((m_FrameworkElement != null) && (scanTag != SCANTAG.CROP))
                {
                    RemoveCropLayout();
                }
            }
            catch (Exception exception)
            {
                LogCtrl.WritelogError(exception);
            }
        }



      #endregion

      #region Change DisplayButton

        /// <summary>
        /// Email is disabled when OCR is selected or the file name is empty, unless the first list
        /// item is a vCard; otherwise it is enabled only if at least one item has its delete marker
        /// collapsed.
        /// </summary>
        private static void ChangeDisplayEmailButton()
        {
            //เช็คVcardไหม && เช็คชื่อไฟล์ว่างไหม && เช็คออเดอร์/fileว่างไหม 
            if (AdjustScanner.ListFileData.ListData.Count > 0)
            {
                if (IsSelectFileTypeOCR || IsFileNameEmpty)
                {
                    if (!AdjustScanner.ListFileData.ListData[0].IsVcard)
                    {
                        m_ScanUtilsData.SetIsEmail(false);
                        return;
                    }
                }

                if (AdjustScanner.ListFileData.ListData.Count > 0)
                {
                    var imagecount = AdjustScanner.ListFileData.ListData.Where(o => o.VisibleDeleteImage == Visibility.Collapsed).Count();
                    m_ScanUtilsData.SetIsEmail(imagecount > 0 ? true : false);
                }
                else
                {
                    m_ScanUtilsData.SetIsEmail(false);
                }
            }
            else
            {
                m_ScanUtilsData.SetIsEmail(false);
            }
        }

        /// <summary>
        /// Revert is offered when the temp file differs from the original file or an edit is
        /// pending, but never when the current item's delete marker is visible. Showing it also
        /// deletes the saved file, and a failed delete hides it again.
        /// </summary>
        private static void ChangeDisplayRevertButton()
        {
            //เช็ครูป กับ เรารูป
            bool isDisplayRevert = CompareImage();
            
            //เช็คความเปลี่ยนแปลง
            if (isDisplayRevert == false)
            {
                isDisplayRevert = GetImageProcess();
            }
           
            if(AdjustScanner.ListFileData.Current.VisibleDeleteImage == Visibility.Visible)
            {
                isDisplayRevert = false;
            }

            //กำหนดค่า
            m_ScanUtilsData.SetIsRevert(isDisplayRevert);

            //ลบFileที่บันทึกไว้
            if (isDisplayRevert == true && DeleteFileSaved() == false)
            {
                m_ScanUtilsData.SetIsRevert(false);
            }

        }



        /// <summary>
        /// Decides the Save button: an invalid password disables it; an unchecked service or empty
        /// file name disables it unless the first item is a vCard; otherwise at least one item must
        /// have its delete marker collapsed.
        /// </summary>
        private static void ChangeDisplaySaveButton()
        {

             string path = AdjustScanner.m_Path + Utility.GetFolderTemp(Constant.FOLDER_TEMP_SCAN);

             // When the temp folder is missing it is created and the method returns without
             // changing the current enable state.
             if (!Directory.Exists(path))
             {
                 Directory.CreateDirectory(path);
                 return;
             }

             if (!IsPassWordValidate)
             {
                 m_ScanUtilsData.SetIsEnable(false);
                 return;
             }

             if (AdjustScanner.ListFileData.ListData.Count > 0)
             {
                 if (!IsCheckedService || IsFileNameEmpty)
                 {
                     if (!AdjustScanner.ListFileData.ListData[0].IsVcard)
                     {
                         m_ScanUtilsData.SetIsEnable(false);
                         return;
                     }
                 }

                 if (AdjustScanner.ListFileData.ListData.Count > 0)
                 {
                     var imagecount = AdjustScanner.ListFileData.ListData.Where(o => o.VisibleDeleteImage == Visibility.Collapsed).Count();

                     if(imagecount <= 0)
                     {
                         LogCtrl.WritelogInfo("ScanUtils/ChangeDisplaySaveButton/CountImageDelete = "+ imagecount.ToString());
                         m_ScanUtilsData.SetIsEnable(false);
                         return;
                     }

                     LogCtrl.WritelogInfo("ScanUtils/ChangeDisplaySaveButton/CountImageDelete = " + imagecount.ToString());
                     m_ScanUtilsData.SetIsEnable(true);
                 }
                 else
                 {
                     m_ScanUtilsData.SetIsEnable(false);
                 }
             }
             else
             {
                 m_ScanUtilsData.SetIsEnable(false);
             }
        }


        #endregion

        #region Event EnhanceCompleted,RotateCompleted

        /// <summary>
        /// Raised through Instance because the events live on the singleton while the tools call
        /// these static handlers.
        /// </summary>
        private static void EventEnhanceCompleted()
        {
            if (Instance.EnhanceCompleted != null)
            {
                Instance.EnhanceCompleted();
            }
        }

        private static void EventRotateCompleted()
        {
            if (Instance.RotateCompleted != null)
            {
                Instance.RotateCompleted();
            }
        }

        #endregion

        #region ChangeValue

        /// <summary>
        /// Runs after the enhance tool changes its output: both DisplayImage and CurrentImage take
        /// its display bitmap and path, and Revert follows the same test as
        /// ChangeDisplayRevertButton without the delete-marker check.
        /// </summary>
        private static void enhance_ChangeValueCompleted()
        {
                try
                {
                    DisplayImage.Img = m_Enhance.DisplayImage.Img;
                    DisplayImage.Path = m_Enhance.DisplayImage.Path;
                    CurrentImage.Img = m_Enhance.DisplayImage.Img;
                    CurrentImage.Path = m_Enhance.DisplayImage.Path;

                   

                    bool isImageProcess = CompareImage();
                    if (isImageProcess == false)
                    {
                        isImageProcess = GetImageProcess();
                    }

                    m_ScanUtilsData.IsRevert = isImageProcess;

                    // This path can disable Save for an invalid password or enable it when the
                    // service is checked, but in any other case leaves it unchanged.
                    if (!IsPassWordValidate)
                    {
                        m_ScanUtilsData.SetIsEnable(false);
                        return;
                    }


                    if (IsCheckedService)
                    {
                        m_ScanUtilsData.SetIsEnable(true);
                    }
                }
                catch (Exception exception)
                {
                    LogCtrl.WritelogError(exception);
                }
           
        }


        /// <summary>
        /// Routes each change kind to its button updater; any other value is ignored.
        /// </summary>
        private static void ScanUtilsDataChangeValueCompleted(SCAN_UTIL_CHANGE_VALUE change)
        {
            try
            {
                switch (change)
                {
                    case SCAN_UTIL_CHANGE_VALUE.REVERT:
                        ChangeDisplayRevertButton();
                        return;

                    case SCAN_UTIL_CHANGE_VALUE.SAVE:
                        ChangeDisplaySaveButton();
                        return;

                    case SCAN_UTIL_CHANGE_VALUE.EMAIL:
                        ChangeDisplayEmailButton();
                        return;
                }
            }
            catch (Exception exception)
            {
                LogCtrl.WritelogError(exception);
            }
        }

        #endregion

        #region rotate,crop,enhance

      


        /// <summary>
        /// These pass-through getters touch m_Enhance or m_Rotate, so reading them creates the tool
        /// and hooks its events on first use.
        /// </summary>
        public static ScanImageData GetBlackWhiteImage
        {
            get
            {
                return m_Enhance.BlackWhiteImage;
            }
        }

        public static bool GetIsCropValue()
        {
            return isCrop;
        }

        public static bool GetIsEnhanceInit()
        {
            return m_Enhance.GetInit();
        }

        public static ScanImageData GetLeftRotate
        {
            get
            {
                return m_Rotate.LeftRotate;
            }
        }

        public static ScanImageData GetNormalImage
        {
            get
            {
                return m_Enhance.NormalImage;
            }
        }

        public static ScanImageData GetPhoriRotate
        {
            get
            {
                return m_Rotate.PhoriRotate;
            }
        }

        public static ScanImageData GetRightRotate
        {
            get
            {
                return m_Rotate.RightRotate;
            }
        }

        public static ScanImageData GetSaturationImage
        {
            get
            {
                return m_Enhance.SaturationImage;
            }
        }

        public static ScanImageData GetSepiaImage
        {
            get
            {
                return m_Enhance.SepiaImage;
            }
        }

        public static ScanImageData GetShapenImage
        {
            get
            {
                return m_Enhance.ShapenImage;
            }
        }

        public static ScanImageData GetTintImage
        {
            get
            {
                return m_Enhance.TintImage;
            }
        }

        public static ScanImageData GetVerRotate
        {
            get
            {
                return m_Rotate.VerRotate;
            }
        }

        /// <summary>
        /// Created on first access with two hooks: ChangeValueCompleted updates the images and
        /// buttons here, and EnhanceCompleted is forwarded to listeners of Instance.
        /// </summary>
        public static Enhance m_Enhance
        {
            get
            {
                if (enhance == null)
                {
                    enhance = new Enhance();
                    enhance.ChangeValueCompleted += new Enhance.EnhanceCompleteDelegate(enhance_ChangeValueCompleted);
                    enhance.EnhanceCompleted += new Enhance.EnhanceCompleteDelegate(ScanUtils.EventEnhanceCompleted);
                }
                return enhance;
            }
        }

        /// <summary>
        /// Created on first access; RotateCompleted is forwarded to listeners of Instance.
        /// </summary>
        public static Rotate m_Rotate
        {
            get
            {
                if (rotate == null)
                {
                    rotate = new Rotate();
                    rotate.RotateCompleted += new Rotate.RotateCompleteDelegate(EventRotateCompleted);
                }
                return rotate;
            }
        }
      
        #endregion

      #region Display
        /// <summary>
        /// Converts the stored crop from image pixels to element pixels. xRadio holds the height
        /// ratio and yRadio the width ratio, and each is applied to the matching axis. Example:
        /// element 600x400 over image 3000x2000 gives 0.2 for both, so DefaultX 500 lands at 100.
        /// </summary>
        private static Rect CreateCrop()
        {
            double xRadio, yRadio;
            double crapingX = 0.0;
            double crapingY = 0.0;
            double crapingHeight = 1.0;
            double crapingWidth = 1.0;

            if (m_ScanUtilsData.WaitSave)
            {
                xRadio = m_FrameworkElement.ActualHeight / AdjustScanner.ListFileData.Current.DefaultHeight;
                yRadio = m_FrameworkElement.ActualWidth / AdjustScanner.ListFileData.Current.DefaultWidth;
            }
            else
            {
                xRadio = m_FrameworkElement.ActualHeight / AdjustScanner.ListFileData.Current.Height;
                yRadio = m_FrameworkElement.ActualWidth / AdjustScanner.ListFileData.Current.Width;
            }


            crapingX = CropImageSize.DefaultX * yRadio;
            crapingY = CropImageSize.DefaultY * xRadio;
            crapingHeight = CropImageSize.DefaultHeight * xRadio;
            crapingWidth = CropImageSize.DefaultWith * yRadio;

            // After a default crop the rectangle starts at 0,0 whatever the stored origin, but its
            // size is still scaled.
            Rect clippingRectangle = new Rect(IsSetCropToDefault ? 0 : crapingX, IsSetCropToDefault ? 0 : crapingY, crapingWidth, crapingHeight);

            IsSetCropToDefault = false;
            return clippingRectangle;
        }

        /// <summary>
        /// While a save is waiting the crop handles are collapsed so the crop cannot be moved;
        /// otherwise they are shown.
        /// </summary>
        private static void m_ScanCropping_BuildCornerCenterChanged(object sender, RoutedEventArgs e)
        {
            LogCtrl.WritelogInfo(string.Format(LogMessage.CALL_LOCK_CROP, "m_ScanCropping_BuildCornerCenterChanged"));
            if (m_ScanUtilsData.WaitSave)
            {
                LockCrop(Visibility.Collapsed);
            }
            else
            {
                LockCrop(Visibility.Visible);
            }
        }

        /// <summary>
        /// Converts the adorner rectangle back to image pixels with the inverse ratios, stores it
        /// as the new default crop, and marks the crop pending. Example: image 3000 wide on an
        /// element 600 wide gives ratio 5, so a screen X of 100 becomes 500.
        /// </summary>
        private static void m_ScanCropping_CropChanged(object sender, RoutedEventArgs e)
        {
            try
            {

                isCrop = true;
                m_ScanUtilsData.IsRevert = true;

                m_ScanUtilsData.IsEnable = true;
                m_ScanUtilsData.IsEmail = true;

                double xRadio, yRadio;
                double crapingX = 0.0;
                double crapingY = 0.0;
                double crapingHeight = 1.0;
                double crapingWidth = 1.0;
                Rect clippingRectangle = m_ScanCropping.ClippingRectangle;

                xRadio = AdjustScanner.ListFileData.Current.Height / m_FrameworkElement.ActualHeight;
                yRadio = AdjustScanner.ListFileData.Current.Width / m_FrameworkElement.ActualWidth;

                crapingX = clippingRectangle.X * yRadio;
                crapingY = clippingRectangle.Y * xRadio;
                crapingHeight = clippingRectangle.Height * xRadio;
                crapingWidth = clippingRectangle.Width * yRadio;

                CropImageSize.DefaultX = crapingX;
                CropImageSize.DefaultY = crapingY;
                CropImageSize.DefaultHeight = crapingHeight;
                CropImageSize.DefaultWith = crapingWidth;
                CropImageSize.CropingX = crapingX;
                CropImageSize.CropingY = crapingY;

                // Recomputes the maximum and minimum crop sizes from the new origin so that later
                // drags stay inside the image.
                SetCropImageSize();
            }
            catch (Exception exception)
            {
                LogCtrl.WritelogError(exception);
            }
        }

        /// <summary>
        /// Rebuilds the adorner when no crop is pending or when IsFowralk is set; otherwise it only
        /// shows the handles of the existing adorner.
        /// </summary>
        public static void SetCrop(FrameworkElement frameworkElement, bool IsFowralk = false)
        {
            try
            {

                if (!isCrop || IsFowralk)
                {
                    AddCropLayout(frameworkElement);
                }
                else
                {
                    m_ScanCropping.IsEnable(System.Windows.Visibility.Visible);
                }
            }
            catch (Exception exception)
            {
                LogCtrl.WritelogError(exception);
            }
        }

        /// <summary>
        /// Detaches the adorner from the layer but keeps m_ScanCropping and m_FrameworkElement, so
        /// later code can still read the last rectangle and element.
        /// </summary>
        public static void RemoveCropLayout()
        {
            try
            {
                if (m_FrameworkElement != null)
                {
                    AdornerLayer layer = AdornerLayer.GetAdornerLayer(m_FrameworkElement);
                    if ((layer != null) && (m_ScanCropping != null))
                    {
                        layer.Remove(m_ScanCropping);
                    }
                }
            }
            catch (Exception exception)
            {
                LogCtrl.WritelogError(exception);
            }
        }

        public static void SetFrameworkElement(FrameworkElement frameworkElement)
        {
            AddCropLayout(frameworkElement);
        }

      

        #endregion

        #region Operation

      /// <summary>
      /// Resets all four tools without touching the images or the edit flags.
      /// </summary>
      public static void SetImageProcessWithReloadData()
        {
            m_Rotate.Reset();
            m_Crop.Reset();
            m_Enhance.Reset();
            m_Resize.Reset();
        }

        /// <summary>
        /// Prepares the tool for the chosen tab with the working folder and the current temp file;
        /// any other tag turns Revert, Save and Email back on.
        /// </summary>
        private static bool CreateTagData(SCANTAG scanTag)
        {
            bool flag = false;
            try
            {
                switch (scanTag)
                {
                    case SCANTAG.CROP:
                        m_Crop.Init(m_Path, AdjustScanner.ListFileData.Current.TempImageFile);
                        break;

                    case SCANTAG.ENHANCE:
                        m_Enhance.Init(m_Path, AdjustScanner.ListFileData.Current.TempImageFile);
                        break;

                    case SCANTAG.RESIZE:
                        m_Resize.Init(m_Path, AdjustScanner.ListFileData.Current.TempImageFile);
                        break;

                    case SCANTAG.ROTATE:
                        m_Rotate.Init(m_Path, AdjustScanner.ListFileData.Current.TempImageFile);
                        break;

                    default:
                        m_ScanUtilsData.IsRevert = true;
                        m_ScanUtilsData.IsEnable = true;
                        m_ScanUtilsData.IsEmail = true;
                        break;
                }
            }
            catch (Exception exception)
            {
                LogCtrl.WritelogError(exception);
                flag = false;
            }
            return flag;
        }

        /// <summary>
        /// Buttons are switched off first; pending edits are then committed, and only after a
        /// successful save is the new tool prepared. If the save fails the buttons stay off.
        /// </summary>
        public static bool SwitchTag(SCANTAG scanTag)
        {
            try
            {
                m_ScanUtilsData.IsRevert = false;
                m_ScanUtilsData.IsEnable = false;
                m_ScanUtilsData.IsEmail = false;
                if (SaveTempImage())
                {
                    return CreateTagData(scanTag);
                }
                return false;
            }
            catch (Exception exception)
            {
                LogCtrl.WritelogError(exception);
                return false;
            }
        }

        /// <summary>
        /// Applies a choice made in a tool. Enhance reloads the chosen variant's bitmap from disk
        /// into both records; Rotate copies the transform to the display and replaces CurrentImage
        /// with the rotate tool's current image.
        /// </summary>
        public static void SwitchContent(SCANTAG scanTag, ScanImageData imageData)
        {
            try
            {
                switch (scanTag)
                {
                    case SCANTAG.ENHANCE:
                        // Images 1660 wide or more are decoded at the DISPLAY decode size rather
                        // than full size.
                        bool isLarge = imageData.Img.Width >= 1660.0;
                        m_Enhance.SwitchContent(imageData);
                        DisplayImage.Img = isLarge ? Utility.BitmapFromUri(m_Enhance.DisplayImage.Path, DECODEPIXEL.DISPLAY) : Utility.BitmapFromUri(m_Enhance.DisplayImage.Path);
                        DisplayImage.Path = m_Enhance.DisplayImage.Path;
                        CurrentImage.Path = m_Enhance.CurrentImage.Path;
                        CurrentImage.Img = isLarge ? Utility.BitmapFromUri(m_Enhance.DisplayImage.Path, DECODEPIXEL.DISPLAY) : Utility.BitmapFromUri(m_Enhance.DisplayImage.Path);
                        break;

                    case SCANTAG.ROTATE:
                        m_Rotate.SwitchContent(imageData);
                        DisplayImage.ScaleX = m_Rotate.DisplayImage.ScaleX;
                        DisplayImage.ScaleY = m_Rotate.DisplayImage.ScaleY;
                        DisplayImage.Angle = m_Rotate.DisplayImage.Angle;
                        CurrentImage = m_Rotate.CurrentImage;
                        break;
                }
            }
            catch (Exception exception)
            {
                LogCtrl.WritelogError(exception);
            }
        }

        #endregion

        #region Command

        /// <summary>
        /// Drops all pending edits, empties the three image records, and resets the tools and the
        /// crop size, detaching the crop handler during the reset so it does not rebuild the
        /// adorner.
        /// </summary>
        public static void ClearData()
        {
            try
            {
                isResize = false;
                isRotate = false;
                isCrop = false;
                isEnhance = false;

                DisplayImage.Img = null;
                DisplayImage.Path = null;
                DisplayImage.Angle = 0.0;
                DisplayImage.ScaleX = 1.0;
                DisplayImage.ScaleY = 1.0;

                CurrentImage.Img = null;
                CurrentImage.Path = null;
                CurrentImage.Angle = 0.0;
                CurrentImage.ScaleX = 1.0;
                CurrentImage.ScaleY = 1.0;

                OriginalImage.Img = null;
                OriginalImage.Path = null;
                OriginalImage.VisibleImg = Visibility.Collapsed;

                m_Rotate.Reset();
                m_Crop.Reset();
                m_Enhance.Reset();
                m_Resize.Reset();

                if (cropImageSize != null)
                {
                    cropImageSize.ValueComplate -= new CropImageSize.ChangeValueComplate(cropImageSize_ValueComplate);
                    cropImageSize.Reset();
                    cropImageSize.ValueComplate += new CropImageSize.ChangeValueComplate(cropImageSize_ValueComplate);
                }
            }
            catch (Exception exception)
            {
                LogCtrl.WritelogError(exception);
            }
        }




        /// <summary>
        /// Like Reset, but the bitmap is reloaded only if an enhance was pending, since enhance
        /// changes the pixels; for other edits the existing bitmaps stay and only the transforms
        /// are reset. Exceptions are logged and rethrown.
        /// </summary>
        public static void ResetPreviewImageData()
        {
            // The enhance flag is saved before the flags are cleared, because the reload decision
            // below depends on it.
            bool isEnhanceTemp = isEnhance;
            try
            {
                isResize = false;
                isRotate = false;
                isCrop = false;
                isEnhance = false;


                string path = m_Path + AdjustScanner.ListFileData.Current.TempImageFile;
                if (File.Exists(path))
                {

                    if (isEnhanceTemp)
                    {
                        long width = 0;
                        long height = 0;
                        PIXELFORMAT pixelformat = PIXELFORMAT.OTHER;
                        int bits = 0;
                        Utility.GetImageInfomation(path, ref width, ref height, ref pixelformat, ref bits);
                        // Images 116 wide or more are decoded at the DISPLAY decode size.
                        bool isLarge = width >= 116 ? true : false;

                        BitmapImage bitmap = isLarge ? Utility.BitmapFromUri(path, DECODEPIXEL.DISPLAY) : Utility.BitmapFromUri(path);
                        DisplayImage.Img = bitmap;
                        DisplayImage.Path = path;

                        CurrentImage.Img = bitmap;
                        CurrentImage.Path = path;

                        OriginalImage.Img = bitmap;

                    }

                    DisplayImage.Angle = 0.0;
                    DisplayImage.ScaleX = 1.0;
                    DisplayImage.ScaleY = 1.0;

                    
                    CurrentImage.Angle = 0.0;
                    CurrentImage.ScaleX = 1.0;
                    CurrentImage.ScaleY = 1.0;


                    OriginalImage.VisibleImg = Visibility.Visible;

                    // The cropImageSize field is used directly here, so the CropImageSize property
                    // must have been read earlier to create it.
                    cropImageSize.ValueComplate -= new CropImageSize.ChangeValueComplate(cropImageSize_ValueComplate);
                    cropImageSize.Reset();
                    cropImageSize.ValueComplate += new CropImageSize.ChangeValueComplate(cropImageSize_ValueComplate);
                }
            }
            catch (Exception exception)
            {
                LogCtrl.WritelogError(exception);
                throw;
            }
        }

        /// <summary>
        /// Clears the edit flags and reloads all three image records from the current temp file.
        /// When that file is missing the flags are still cleared but the images are left as they
        /// were. Exceptions are logged and rethrown.
        /// </summary>
        public static void Reset()
        {
            try
            {
                isResize = false;
                isRotate = false;
                isCrop = false;
                isEnhance = false;

                string path = m_Path + AdjustScanner.ListFileData.Current.TempImageFile;
                if (!File.Exists(path))
                {
                    return;
                }

                long width = 0;
                long height = 0;
                PIXELFORMAT pixelformat = PIXELFORMAT.OTHER;
                int bits = 0;
                Utility.GetImageInfomation(path, ref width, ref height, ref pixelformat, ref bits);
                bool isLarge = width >= 116 ? true : false;

                BitmapImage bitmap = isLarge ? Utility.BitmapFromUri(path, DECODEPIXEL.DISPLAY) : Utility.BitmapFromUri(path);

                DisplayImage.Img = bitmap;
                DisplayImage.Path = path;
                DisplayImage.Angle = 0.0;
                DisplayImage.ScaleX = 1.0;
                DisplayImage.ScaleY = 1.0;

                CurrentImage.Img = bitmap;
                CurrentImage.Path = path;
                CurrentImage.Angle = 0.0;
                CurrentImage.ScaleX = 1.0;
                CurrentImage.ScaleY = 1.0;

                OriginalImage.Img = bitmap;
                OriginalImage.Path = path;
                OriginalImage.VisibleImg = Visibility.Visible;

                // The crop handler is detached around the reset so resetting the size does not
                // trigger an adorner rebuild.
                cropImageSize.ValueComplate -= new CropImageSize.ChangeValueComplate(cropImageSize_ValueComplate);
                cropImageSize.Reset();
                cropImageSize.ValueComplate += new CropImageSize.ChangeValueComplate(cropImageSize_ValueComplate);
            }
            catch (Exception exception)
            {
                LogCtrl.WritelogError(exception);
                throw;
            }
        }
      #endregion

      #region SaveImage

      /// <summary>
      /// Commits pending edits in a fixed order: enhance, rotate, crop, resize. Each tool's Save
      /// takes the path by ref and may replace it with its own output, so each stage works on the
      /// previous stage's result; any failure stops the chain and returns false.
      /// </summary>
      private static bool SaveImageProcess(bool isSaveNormal =true)
        {
            try
            {
                string path = DisplayImage.Path;
                if (isEnhance)
                {
                    // Enhance starts from the item's temp file rather than from DisplayImage.Path.
                    path = m_Path + AdjustScanner.ListFileData.Current.TempImageFile;

                    if (!m_Enhance.Save(ref path, isSaveNormal))
                    {
                        return false;
                    }
                }
                if (isRotate && !m_Rotate.Save(ref path, isSaveNormal))
                {
                    return false;
                }
                // The crop is saved only when an adorner exists, even if the crop flag is set.
                if ((isCrop && (m_ScanCropping != null)) && !m_Crop.Save(ref path, isSaveNormal))
                {
                    return false;
                }
                if (isResize)
                {
                    // The resize uses the document size and resolution last stored by
                    // CreateLayoutResize.
                    m_Resize.SetDocument(m_DocumentSize, m_Resolution);
                    if (!m_Resize.Save(ref path, isSaveNormal))
                    {
                        return false;
                    }
                }

                // Only a normal save updates the item's display crop and temp file; the saved file
                // name below is recorded in both modes.
                if (isSaveNormal)
                {
                    AdjustScanner.ListFileData.SetDislayCrop(path);
                    AdjustScanner.ListFileData.Current.SetNewTemp(path);
                }
                // Keeps the text after the last backslash: "C:\t\12a.tiff" gives "12a.tiff", and a
                // path with no backslash is kept whole because LastIndexOf returns -1.
                AdjustScanner.ListFileData.Current.TempImageSaveFile = path.Substring(path.LastIndexOf(@"\") + 1);
                return true;
            }
            catch (Exception exception)
            {
                LogCtrl.WritelogError(exception);
                return false;
            }
        }

        /// <summary>
        /// With no pending edit it returns true without touching files. Otherwise it saves, then
        /// deletes intermediate files, clears and reloads even when the save failed.
        /// SaveTempImageCompleted is raised in every case, including after an exception.
        /// </summary>
        public static bool SaveTempImage()
      {
          bool flag = true;
          try
          {
              if(isResize || isRotate || isCrop || isEnhance){
                  flag=SaveImageProcess();
                  if(!flag){
                    LogCtrl.WritelogInfo(LogMessage.MY_ACTION_SAVE_IMAGE_ERROR);
                  }   
                  DeleteAllFileScanEhance();
                  ClearData();
                  Reset();
              }
                
          }
          catch (Exception exception)
          {
              LogCtrl.WritelogError(exception);
              flag = false;
          }
                if (Instance.SaveTempImageCompleted != null)
                {
                    Instance.SaveTempImageCompleted();
                }

                return flag;
      }

        /// <summary>
        /// Runs the same save chain as SaveTempImage but without the cleanup, clearing or reload,
        /// and raises no event.
        /// </summary>
        public static bool Save(bool isSaveNormal = true)
        {
            try
            {
                if (!SaveImageProcess(isSaveNormal))
                {
                    LogCtrl.WritelogDebug(LogMessage.SCANUTILS_SAVE_TEMP_ERROR);
                    return false;
                }
            }
            catch (Exception exception)
            {
                LogCtrl.WritelogError(exception);
                return false;
            }
            return true;
        }

        #endregion

        #region Function Utility

        #region SetCrop

        /// <summary>
        /// Hands the adorner rectangle, still in element pixels, together with the element to the
        /// crop tool; nothing happens when either is missing.
        /// </summary>
        public static void SetCropData()
        {
            if ((m_FrameworkElement != null) && (m_ScanCropping != null))
            {
                Rect clippingRectangle = m_ScanCropping.ClippingRectangle;
                m_Crop.SetCrop(clippingRectangle, m_FrameworkElement);
            }
        }

      #endregion

       #region Enhance

        /// <summary>
        /// Any pixel format other than COLOR counts as grayscale, including OTHER if
        /// GetImageInfomation leaves it unchanged; an exception returns false.
        /// </summary>
        public static bool CheckImageIsGrayScale(string path)
        {
            try
            {
                long width = 0;
                long height = 0;
                PIXELFORMAT pixelformat = PIXELFORMAT.OTHER;
                int bits = 0;
                Utility.GetImageInfomation(path, ref width, ref height, ref pixelformat, ref bits);
                if (pixelformat == PIXELFORMAT.COLOR)
                {
                    return false;
                }
                return true;
            }
            catch (Exception exception)
            {
                LogCtrl.WritelogError(exception);
                return false;
            }
        }

        /// <summary>
        /// percentage is a scale factor, so 0.5 on a 2000x1000 image gives 1000x500, with fractions
        /// truncated by the int casts. The returned Bitmap is not disposed here; null is returned
        /// on error.
        /// </summary>
        public static System.Drawing.Bitmap ResizeImage(string inputPath, float percentage)
        {
            try
            {
                System.Drawing.Image image = System.Drawing.Image.FromFile(inputPath);
                int width = image.Width;
                int height = image.Height;
                int newWidth = (int)(width * percentage);
                int newHeight = (int)(height * percentage);
                System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(newWidth, newHeight);
                System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(bitmap);
                graphics.DrawImage(image, 0, 0, newWidth, newHeight);
                graphics.Dispose();
                image.Dispose();
                return bitmap;
            }
            catch (Exception exception)
            {
                LogCtrl.WritelogError(exception);
                return null;
            }
        }

        #endregion

      #region Function File

        /// <summary>
        /// Failures such as a locked file are logged and not rethrown, so callers cannot tell if
        /// the delete happened.
        /// </summary>
        public static void DeleteFileTemp(string input)
        {
            try
            {
                if (File.Exists(input))
                {
                    File.Delete(input);
                }
            }
            catch (Exception exception)
            {
                LogCtrl.WritelogError(exception);
            }
        }

        /// <summary>
        /// File.Move throws when the destination already exists; that failure is logged and the
        /// input file stays in place.
        /// </summary>
        public static void MoveFile(string input, string output)
        {
            if (File.Exists(input))
            {
                try
                {
                    File.Move(input, output);
                }
                catch (Exception exception)
                {
                    LogCtrl.WritelogError(exception);
                }
            }
        }

		/// <summary>
		/// Shows, hides or collapses the crop handles; with no adorner it only logs.
		/// </summary>
		public static void LockCrop(System.Windows.Visibility visibility)
		{
			if (m_ScanCropping != null)
			{
				LogCtrl.WritelogInfo(LogMessage.LOCK_CROP_NOT_NULL);
				m_ScanCropping.LockThumb(visibility);
			}
			else
			{
				LogCtrl.WritelogInfo(LogMessage.LOCK_CROP_NULL);
			}
		}


      #endregion

      #region CreateLayoutResize

        /// <summary>
        /// Builds the resize preview. The document size in pixels is fitted to the card (the crop,
        /// or the whole border when no crop is pending), the border is shrunk to the document's
        /// shape, and the cropped bitmap becomes the image source. It marks resize pending, but
        /// only when an adorner exists.
        /// </summary>
        public static void CreateLayoutResize(DocumentSize doc, double resolution, ref ResizeLayoutData resizeLayoutData)
        {
            try
            {
                // Document sides are in units multiplied by resolution: width 2 and height 3 at
                // 100 give 200x300.
                double docWidth = doc.Width * resolution;
                double docHeight = doc.Height * resolution;
                double cardWidth = resizeLayoutData.BoderWitdh;
                double cardHeight = resizeLayoutData.BoderHeight;
                double cardX = 0;
                double cardY = 0;
                double maxWith = 0;
                double maxHeight = 0;
               

                m_DocumentSize = doc;
                m_Resolution = resolution;

                if (m_ScanCropping != null)
                {
                    m_ScanCropping.RemoveBorder();
                    SetClipColorTransparent();

                    if (isCrop)
                    {
                       
                        Rect crop = m_ScanCropping.ClippingRectangle;
                        cardWidth = crop.Width;
                        cardHeight = crop.Height;
                        cardX = crop.X;
                        cardY = crop.Y;
                    }

                    // A portrait card takes the document as is; a landscape or square card takes
                    // it turned, so the long sides match.
                    if (cardWidth < cardHeight)
                    {
                        maxWith = docWidth;
                        maxHeight = docHeight;
                    }
                    else
                    {
                        maxWith = docHeight;
                        maxHeight = docWidth;
                    }


                    // Scale to fit the width first, then by the height if that overflows. Example:
                    // card 50x150 in 200x300 gives 200/50 = 4, height 600 exceeds 300, so the
                    // scale becomes 300/150 = 2.
                    double radio = maxWith / cardWidth;
                    double radioCardHeight = cardHeight * radio;

                    if (radioCardHeight > maxHeight)
                    {
                        radio = maxHeight / cardHeight;
                    }


                    // The document's shape in card units: with the numbers above, width 50 + |(200
                    // − 100)/2| = 100 and height 150 + 0 = 150.
                    double radioMinWith = cardWidth + Math.Abs((maxWith - (radio * cardWidth)) / radio);
                    double radioMinHeight = cardHeight + Math.Abs((maxHeight - (radio * cardHeight)) / radio);

                    double boderWith = cardWidth;
                    double boderHeight = cardHeight;

                    // The border can only shrink toward the document shape, never grow past its
                    // current size.
                    if (radioMinWith < resizeLayoutData.BoderWitdh)
                    {
                        resizeLayoutData.BoderWitdh = radioMinWith;
                    }
                    if (radioMinHeight < resizeLayoutData.BoderHeight)
                    {
                        resizeLayoutData.BoderHeight = radioMinHeight;
                    }

                    // If the shape is still wider than the border, both sides are scaled down: a
                    // border 80 wide with a shape 100 wide gives 0.8, so the card shows as 40x120
                    // and the border height becomes 120.
                    if (radioMinWith > resizeLayoutData.BoderWitdh)
                    {
                        radio = resizeLayoutData.BoderWitdh / radioMinWith;
                        boderWith = cardWidth * radio;
                        boderHeight = cardHeight * radio;

                        resizeLayoutData.BoderHeight = boderHeight;
                    }
                    else if (radioMinHeight > resizeLayoutData.BoderHeight)
                    {
                        radio = resizeLayoutData.BoderHeight / radioMinHeight;
                        boderWith = cardWidth * radio;
                        boderHeight = cardHeight * radio;

                        resizeLayoutData.BoderWitdh = boderWith;
                    }


                    // The border is offset by the crop origin so the preview sits where the crop
                    // was on the element.
                    resizeLayoutData.BoderMargin = new Thickness(cardX, cardY, 0, 0);

                    resizeLayoutData.ImageWitdh = boderWith;
                    resizeLayoutData.ImageHeight = boderHeight;


                    // The preview shows the adorner's cropped bitmap, not a file on disk.
                    resizeLayoutData.ImageSource = m_ScanCropping.BpsCrop();

                    isResize = true;
                }
            }
            catch (Exception exception)
            {
                LogCtrl.WritelogError(exception);
            }
        }

      #endregion

      #region Create Filename

        /// <summary>
        /// True when the item's temp file name differs from its original file name, meaning an edit
        /// has been saved; a null original name or any error gives false.
        /// </summary>
        private static bool CompareImage()
            {
            try{
                    if (AdjustScanner.ListFileData.Current.ImageFile == null)
                    {
                        return false;
                    }
                    return ((AdjustScanner.ListFileData.Current.ImageFile != AdjustScanner.ListFileData.Current.TempImageFile)) ? true : false;
                }
            catch (Exception exc)
                {
                    LogCtrl.WritelogError(exc);
                    return false;
                }
            }

        /// <summary>
        /// True when the part before the first dot parses as an int: "12.tiff" passes, while
        /// "12a.tiff" and ".tiff" do not.
        /// </summary>
        public static bool CheckFileName(string FileName)
        {
            try
            {
                string[] arr = FileName.Split('.');
                if (arr.Length < 0 || string.IsNullOrEmpty(arr[0]))
                {
                    return false;
                }

                int number;
                return int.TryParse(arr[0], out number);

            }
            catch (Exception ex)
            {

                LogCtrl.WritelogError(ex);
                return false;
            }
        }

        /// <summary>
        /// An invalid pattern makes the Regex constructor throw; that is logged and treated as no
        /// match.
        /// </summary>
        public static bool CheckFileName(string FileName, string regexRule)
        {
            try
            {
                Regex regex = new Regex(regexRule);
                return regex.IsMatch(FileName);

            }
            catch (Exception ex)
            {

                LogCtrl.WritelogError(ex);
                return false;
            }
        }

        /// <summary>
        /// Takes the first run of digits and adds ".tiff": "scan5.tif" gives "5.tiff".
        /// </summary>
        public static string CreateFileName(string FileName)
        {
            try
            {
                string fileImage = Regex.Match(FileName, @"(\d+)").Groups[0].Value;
                return fileImage + ".tiff";

            }
            catch (Exception ex)
            {

                LogCtrl.WritelogError(ex);
                return string.Empty;
            }
        }

        /// <summary>
        /// Builds the working-copy name: the digits found in the name, or the current item's index
        /// when it differs, followed by "a.tiff". Example: "12.tiff" gives "12a.tiff" if the
        /// current index is 12, or "7a.tiff" if it is 7; a name with no digits gives "0.tiff".
        /// </summary>
        public static string CreateFileNameTmp(string FileName)
        {

            try
            {
                string fileImage = Regex.Match(FileName, @"(\d+)").Groups[0].Value;
                if (!string.IsNullOrEmpty(fileImage))
                {
                    int index = GetIndexImage(AdjustScanner.ListFileData.Current.ImageFile);
                    // A digit run too large for an int makes Convert.ToInt32 throw; that is caught
                    // and an empty string is returned.
                    if (index != Convert.ToInt32(fileImage))
                    {
                        return index.ToString() + "a.tiff";
                    }

                    return fileImage + "a.tiff";
                }
                return "0.tiff";

            }
            catch (Exception ex)
            {

                LogCtrl.WritelogError(ex);
                return string.Empty;
            }
        }

        /// <summary>
        /// Reads the first run of digits in the last backslash segment: "C:\s\12a.tiff" gives 12. A
        /// null or empty path, no digits, or a number too large for an int all give 0.
        /// </summary>
        public static int GetIndexImage(string PathItem)
        {

            try
            {
                int index = 0;

                if (string.IsNullOrEmpty(PathItem))
                {
                    return 0;
                }

                string[] arr = PathItem.Split('\\');
                string fileTemp = arr[arr.Length - 1];

                string fileImage = Regex.Match(fileTemp, @"(\d+)").Groups[0].Value;
                if (string.IsNullOrEmpty(fileImage))
                {
                    return index;
                }

                if (!int.TryParse(fileImage, out index))
                {
                    return 0;
                }

                return index;

            }
            catch (Exception ex)
            {

                LogCtrl.WritelogError(ex);
                return 0;
            }
        }

        #endregion

        #region Delete

       /// <summary>
       /// Deletes each file directly in m_Path whose lower-cased name matches regexRule, logging
       /// every delete; subfolders are not searched.
       /// </summary>
       public static void DeleteAllFileScan(string regexRule)
        {
            try
            {

                if (string.IsNullOrEmpty(m_Path))
                {
                    return;
                }

              

                string[] filePaths = Directory.GetFiles(m_Path);
                foreach (string file in filePaths)
                {

                    string[] arr = file.Split('\\');
                    string fileTemp = arr[arr.Length - 1];


                    if (CheckFileName(fileTemp.ToLower(), regexRule) && File.Exists(file))
                    {
                        LogCtrl.WritelogInfo(string.Format(LogMessage.CALL_DELETE_ALL_FILE_SCAN, regexRule, file));
                        DeleteFileTemp(file);
                    }


                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

       /// <summary>
       /// Keeps files matching the original or temp rules and the file named "saved"; every other
       /// file directly in m_Path is deleted, which removes the intermediate outputs of the edit
       /// tools.
       /// </summary>
       public static void DeleteAllFileScanEhance()
       {
           try
           {

               if (string.IsNullOrEmpty(m_Path))
               {
                   return;
               }
              
               string[] filePaths = Directory.GetFiles(m_Path);
               foreach (string file in filePaths)
               {

                   string[] arr = file.Split('\\');
                   string fileTemp = arr[arr.Length - 1];


                   if (!CheckFileName(fileTemp.ToLower(), Constant.REGEX_RULE_ORIGINAL) && !CheckFileName(fileTemp.ToLower(), Constant.REGEX_RULE_TEMP) && !fileTemp.ToLower().Equals("saved") && File.Exists(file))
                   {
                       DeleteFileTemp(file);
                   }


               }
           }
           catch (Exception ex)
           {
               LogCtrl.WritelogError(ex);
           }
       }

       /// <summary>
       /// เปรียบเทียบชื่อIndex แล้ว ไม่ใช่OriginalImage 
       /// จะลบOriginalIndex ที่เหลือ
       /// </summary>
       public static void DeleteAllFileScanWhenRevert(string regexRule)
       {
           try
           {

               if (string.IsNullOrEmpty(m_Path))
               {
                   return;
               }
              
               string[] filePaths = Directory.GetFiles(m_Path);
               foreach (string file in filePaths)
               {

                   // The current image index is recomputed for each file. A file is deleted when
                   // its name does not match regexRule but carries the same index; unlike the
                   // other delete methods, the name is not lower-cased before matching.
                   int indexImage = ScanUtils.GetIndexImage(file);

                   string[] arr = file.Split('\\');
                   string fileTemp = arr[arr.Length - 1];

                   if (!CheckFileName(fileTemp, regexRule) && indexImage == GetIndexImage(AdjustScanner.ListFileData.Current.ImageFile))
                   {
                       if (File.Exists(file))
                       {
                           DeleteFileTemp(file);
                       }
                   }

               }
           }
           catch (Exception ex)
           {
               LogCtrl.WritelogError(ex);
           }
       }

       /// <summary>
       /// ลบไฟล์ save
       /// </summary>
       /// <returns></returns>
       private static bool DeleteFileSaved()
       {
           bool flag = true;
           try
           {

               // The same folder that ChangeDisplaySaveButton checks; it is created when missing,
               // and the file named "saved" is appended to it directly.
               string path = AdjustScanner.m_Path + Utility.GetFolderTemp(Constant.FOLDER_TEMP_SCAN);

               if (!Directory.Exists(path))
               {
                   Directory.CreateDirectory(path);
                   flag = true;
               }

               string newpath = path + "saved";

               if (File.Exists(newpath))
               {
                   File.Delete(newpath);
               }
               // The result is false only when an exception is thrown; a missing file still counts
               // as success.
               flag = true;

           }
           catch (Exception ex)
           {
               LogCtrl.WritelogError(ex);
               flag = false;
           }

           return flag;
       }
        #endregion


        #endregion



        #region Crop and Resize

        /// <summary>
        /// Reports whether a resize is pending, which is set by CreateLayoutResize and cleared by
        /// ClearData, Reset, ResetPreviewImageData or SetIsResizeValue.
        /// </summary>
        public static bool CheckResize()
        {
            return isResize;
        }
        

       

        #endregion
       
   
    }
}
