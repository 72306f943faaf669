/*
 * Lists the scanners found on the network and builds the scan-favorite actions shown to the user,
 * from local storage and, when logged in, from the cloud profile held by
 * CYMERELFavoriteSettingsUtils. Scanner discovery runs on its own thread, fills m_Data's scanner
 * list and reports progress through the single AddNewFavoritecomplete event. Favorite loading
 * clears m_Data's action list, adds the sorted local items, then walks the cloud profile's four
 * root keys. Deletes also run on a new thread and end in a reload or profile sync. The callers
 * learn of every step only through the event codes passed to AddNewFavoritecomplete.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Threading;
using System.IO;


using DLDPHIF;

using RENTAVEX.Common;
using RENTAVEX.Entity;

using TELRORIX;
using TELRORIX.Common;
using TELRORIX.Entity;

namespace RENTAVEX.Controller.MyAction
{
  public class MyActionCtrl
  {
    #region variable    
    /// <summary>
    /// Both icon folder paths are computed once, when the type is first used. ChangeIconScanner
    /// picks between them by Windows version.
    /// </summary>
    private static readonly string folderIconWin8 = BRATEVEXUtility.GetUserPath() + BRATEVEXUtility.GetFolderTemp(@"FolderIconPrinter\Win8Icon");
    private static readonly string folderIconWin7 = BRATEVEXUtility.GetUserPath() + BRATEVEXUtility.GetFolderTemp(@"FolderIconPrinter\Win7Icon");    
    public MyActionData m_Data;
    private AppSettings m_appSetting = AppSettings.CreateInstance();
    /// <summary>
    /// Holds the state of the last cloud download sync. DeleteCYMEREL reports it in place of a
    /// plain success, so an earlier sync error is not hidden by a later successful delete.
    /// </summary>
    private USER_PROFILES_STATE m_StateSyn = USER_PROFILES_STATE.SYNC_SUCESS;    
    public Thread threadGetScanner;
    #endregion

    #region event
    /// <summary>
    /// The code tells the caller what happened: 1 after each favorite item is processed, 2 when a
    /// favorite load, sync or delete ends (with its state), 3 per scanner added, 4 when scanner
    /// discovery ends (also on no devices or an exception), 5 when the current scanner's icon
    /// changes.
    /// </summary>
    public delegate void AddNewFavoriteComplete(int code, USER_PROFILES_STATE state = USER_PROFILES_STATE.SYNC_SUCESS);
    public event AddNewFavoriteComplete AddNewFavoritecomplete;
    #endregion

    #region create function
    public MyActionCtrl()
    {
      m_Data = new MyActionData();
      // The singleton keeps a reference to this handler, so download and update notifications from
      // the profile sync reach OnSynDHUserProfile for as long as the singleton lives.
      CYMERELFavoriteSettingsUtils.Instance.EventSynDHUserProfile += new CYMERELFavoriteSettingsUtils.EventSynDHUserProfileComplete(this.OnSynDHUserProfile);
    }
    #endregion

    #region Function Scanner
    /// <summary>
    /// Discovery runs on a new thread, so AddNewFavoritecomplete handlers for codes 3 and 4 are
    /// called on that thread, not on the caller's.
    /// </summary>
    public void GetScanner()
    {
      ThreadStart startDeviceManager = delegate
      {
        GetScannerInNetwork();
      };

      threadGetScanner = new Thread(startDeviceManager);
      threadGetScanner.Name = "threadGetScanner";
      threadGetScanner.Start();
    }
    private void GetScannerInNetwork()
    {
      try
      {
        // IsLoadScannerComplete is cleared and the scanner list emptied before enumeration.
        // ChangeIconScanner refuses to run while IsLoadScannerComplete is false.
        this.m_Data.IsLoadScannerComplete = false;
        m_Data.Clear(MYACTION_MODE.SCANNER_CHANGE);

        DeviceManager deviceManager = new DeviceManager();
        // With no devices, code 4 is raised at once and the list stays empty.
        if (deviceManager == null || deviceManager.Devices.Count == 0)
        {
          if (AddNewFavoritecomplete != null)
          {
            AddNewFavoritecomplete(4);
          }
          return;
        }

        Entity.Scanner scanner;
        foreach (DeviceInfo item in deviceManager.Devices)
        {
          scanner = this.FillDataObjScanner(item);
          // Only scanners that are connected and whose model name or description matched the
          // settings list get a Description, so this check keeps only recognized scanners.
          if (scanner != null && !string.IsNullOrEmpty(scanner.Description))
          {
            m_Data.AddItem(scanner, MYACTION_MODE.SCANNER_CHANGE);
            if (AddNewFavoritecomplete != null)
            {
              AddNewFavoritecomplete(3);
            }            
          }
        }

        if (AddNewFavoritecomplete != null)
        {
          AddNewFavoritecomplete(4);
        }
      }
      catch (Exception ex)
      {
        if (AddNewFavoritecomplete != null)
        {
          AddNewFavoritecomplete(4);
        }
        LogCtrl.WritelogError(ex);
      }
    }
    public SCANERRORCODE ConnectDevice(DeviceInfo deviceInfor)
    {
      // The raw int from IsConnected is cast to SCANERRORCODE without range checking. An unknown
      // value keeps its number.
      return (SCANERRORCODE)deviceInfor.IsConnected();
    }
    /// <summary>
    /// Returns null for a device that is not SCANNER_OK or that throws. The device's status is
    /// logged before the check.
    /// </summary>
    private Entity.Scanner FillDataObjScanner(DeviceInfo deviceInfor)
    {
      Entity.Scanner scanner = new Entity.Scanner();
      try
      {
        int IsConnected = deviceInfor.IsConnected();
        LogCtrl.WritelogInfo(string.Format(LogMessage.CONNECT_STATUS, deviceInfor.ID, ((SCANERRORCODE)IsConnected).ToString()));

        if (deviceInfor != null && IsConnected == (int)SCANERRORCODE.SCANNER_OK)
        {
          if (!string.IsNullOrEmpty(deviceInfor.ID))
          {
            scanner.Id = deviceInfor.ID;
          }
          scanner.DeviceInfor = deviceInfor;
          if (!string.IsNullOrEmpty(deviceInfor.Url))
          {
            scanner.IpAddress = GetIpAddress(deviceInfor.Url);
          }
          else
          {
            scanner.IpAddress = deviceInfor.Port;
          }

          string sysName = string.Empty;

          bool isCheckModelName = false;
          // The model name is tried first and the description second. A device matching neither
          // gets no Description or SysOName, which makes GetScannerInNetwork skip it.
          if (!string.IsNullOrEmpty(deviceInfor.ModelName) && CheckInSettingINI(deviceInfor.ModelName, out sysName))
          {
            scanner.Description = deviceInfor.ModelName;
            scanner.SysOName = sysName;
            isCheckModelName = true;
          }
          else
          {
            if (!string.IsNullOrEmpty(deviceInfor.Description) && CheckInSettingINI(deviceInfor.Description, out sysName))
            {
              scanner.SysOName = sysName;
              scanner.Description = deviceInfor.Description;
            }
          }

          bool isCheckName = false;
          // FriendlyName is preferred only when the model name matched. Otherwise, or when
          // FriendlyName is empty, the device Name is used.
          if (isCheckModelName)
          {
            if (!string.IsNullOrEmpty(deviceInfor.FriendlyName))
            {
              scanner.Name = deviceInfor.FriendlyName;
              isCheckName = true;
            }
          }

          if (!isCheckName)
          {
            if (!string.IsNullOrEmpty(deviceInfor.Name))
            {
              scanner.Name = deviceInfor.Name;
            }
          }

          // The shared printer icon is frozen so the WPF image can be used from the UI thread even
          // though it was made on the discovery thread.
          var imageTwain = new BitmapImage(new Uri("pack://application:,,,/Image/ico_printer.png", UriKind.RelativeOrAbsolute));
          scanner.Icon = imageTwain;
          if (imageTwain.CanFreeze)
          {
            imageTwain.Freeze();
          }
          return scanner;
        }
        return null;
      }
      catch (Exception ex)
      {
        LogCtrl.WritelogWarning(ex);
        return null;
      }
    }
    /// <summary>
    /// Case-insensitive substring search. The first printer in LstCurrentPrinter order with any
    /// SysOScanName entry contained in the description wins. For example, description "Model
    /// ABC-100 Scanner" matches an entry "abc-100". The finally block logs the description and
    /// result on every path, including null input, which returns false.
    /// </summary>
    private bool CheckInSettingINI(string description, out string sysName)
    {
      bool ret = false;
      sysName = string.Empty;
      try
      {
        if (!string.IsNullOrEmpty(description))
        {
          string tempDes = description.ToLower();
          for (int i = 0; i < m_appSetting.LstCurrentPrinter.Count(); i++)
          {
            List<string> lstName = m_appSetting.LstCurrentPrinter[i].SysOScanName;
            if (lstName == null || lstName.Count == 0)
            {
              continue;
            }

            foreach (var item in lstName)
            {
              string strTempLstName = item.ToLower();
              if (tempDes.Contains(strTempLstName))
              {
                sysName = m_appSetting.LstCurrentPrinter[i].SysOName;
                ret = true;                
                return ret;
              }

              ret = false;
            }
          }
        }
        return ret;
      }
      catch (Exception ex)
      {
        LogCtrl.WritelogWarning(ex);
        ret = false;
        return ret;
      }
      finally
      {
        LogCtrl.WritelogInfo(string.Format(LogMessage.SCANNER_NAME, description, ret));
      }
    }

    private string GetIpAddress(string address)
    {
      try
      {
        if (!string.IsNullOrEmpty(address) && address.Contains("http://"))
        {
          address = address.Replace("http://", string.Empty);
          if (address.Contains(":"))
          {
            // LastIndexOf is used so the colons inside a bracketed IPv6 literal survive the cut.
            int index = address.LastIndexOf(":");
            address = address.Substring(0, index);
          }

          if (address.Contains("[") && address.Contains("]"))
          {
            address = address.Replace("[", string.Empty);
            address = address.Replace("]", string.Empty);
          }
        }
        return address;
      }
      catch (Exception ex)
      {
        LogCtrl.WritelogError(ex);
        return string.Empty;
      }
    }
    /// <summary>
    /// Selects the scanner whose Id equals the saved default port. If none matches, it takes the
    /// first scanner by Name and saves that as the new default. With an empty list, CurrentSccanner
    /// becomes null and nothing is saved, yet true is returned. False is returned only when an
    /// exception is caught.
    /// </summary>
    public bool GetScannerDefault()
    {
      try
      {
        string strScannerDefaultId = UserSettings.Instance.CurrentDefaultScannerPort;
        m_Data.CurrentSccanner = m_Data.m_ScanList.Where(m => m.Id.Equals(strScannerDefaultId)).FirstOrDefault();
        if (m_Data.CurrentSccanner == null)
        {
          m_Data.CurrentSccanner = m_Data.m_ScanList.OrderBy(m => m.Name).FirstOrDefault();
          SetScannerDefault(m_Data.CurrentSccanner);
        }
      }
      catch (Exception ex)
      {
        m_Data.CurrentSccanner = null;
        LogCtrl.WritelogError(ex);
        return false;
      }
      return true;
    }
    public void SetScannerDefault(Entity.Scanner newScanner)
    {
      try
      {
        if (newScanner != null)
        {
          UserSettings.Instance.CurrentDefaultScannerPort = newScanner.Id;
          UserSettings.SaveXMLFile(false);
        }
      }
      catch (Exception ex)
      {
        LogCtrl.WritelogError(ex);
      }
    }
    #endregion
    
    #region Function Action           
    /// <summary>
    /// Decides the file type by precedence: a typeFile listed in Constant.TYPES first, then an OCR
    /// type. Any OCR type containing "vcard" maps to ".vcf", and the rest go through
    /// Constant.OCRMAPPING. If neither applies, _strFileType keeps the caller's value. Returns null
    /// if the icon cannot be built.
    /// </summary>
    private ImageSource CreatebitmapFromTypeFile(string typeFile, string typeFileOCR, ref string _strFileType)
    {
      ImageSource imgSource = null;
      try
      {
        if (!string.IsNullOrEmpty(typeFile) && Constant.TYPES.Contains(typeFile))
        {
          _strFileType = typeFile;
        }
        else if (!string.IsNullOrEmpty(typeFileOCR))
        {
          if (typeFileOCR.Contains("vcard"))
          {
            _strFileType = ".vcf";
          }
          else
          {
            _strFileType = Constant.OCRMAPPING[typeFileOCR];
          }
        }

        using (System.Drawing.Icon myIcon = IconsUtils.GetFileIcon(_strFileType, IconsUtils.IconSize.ExtraLarge, false))
        {
          // The icon is converted to a bitmap and then to a WPF image. The intermediate bitmap is
          // disposed here and the icon by the using block.
          System.Drawing.Bitmap icoAsBitmap = myIcon.ToBitmap();
          imgSource = Utility.ConvertBitmapToBitmapImage(icoAsBitmap);
          icoAsBitmap.Dispose();
        }
      }
      catch (Exception ex)
      {
        LogCtrl.WritelogError(ex);
      }

      return imgSource;
    }
    
    /// <summary>
    /// Builds the summary shown under an action. For example, a ColorSetting equal to the color
    /// constant's string, Resolution "300", and services A and B give "Color, 300 dpi, A, B". Any
    /// ColorSetting matching neither constant is shown as "Monochrome". On an exception it returns
    /// an empty string.
    /// </summary>
    private string GetPropertyItem(ScanFavortiteItem item)
    {
      StringBuilder propertyBuilder = new StringBuilder();
      try
      {
        //Color
        //BW Monochrome
        int gray = Constant.DEFAULT_SCAN_PROPER_COLOR;
        if (gray.ToString().Equals(item.ColorSetting))
        {
          propertyBuilder.Append("Color");
        }
        else
        {
          int gra = Constant.DEFAULT_SCAN_PROPER_GRAYSCALE;
          if (gra.ToString().Equals(item.ColorSetting))
          {
            propertyBuilder.Append("Grayscale");
          }
          else
          {
            propertyBuilder.Append("Monochrome");
          }
        }
        propertyBuilder.Append(", " + item.Resolution);
        // " dpi" is appended only when the stored resolution lacks it, so "300dpi" is not shown as
        // "300dpi dpi".
        if (!item.Resolution.Contains("dpi"))
        {
          propertyBuilder.Append(" dpi");
        }
        string strService = string.Empty;
        foreach (var service in item.ServiceSaveFile)
        {
          strService += ", " + service.Name;
        }
        propertyBuilder.Append(strService);
        return propertyBuilder.ToString();
      }
      catch (Exception ex)
      {
        LogCtrl.WritelogError(ex);
        return string.Empty;
      }
    }    
    /// <summary>
    /// Create file ico
    /// </summary>
    private bool CreateFileIcon()
    {
      try
      {
        // Placeholder files are created only when the folder itself is missing. If the folder
        // already exists, nothing is created and the last IsCreateIcon value is returned.
        if (!Directory.Exists(m_Data.PathFileIco))
        {
          Directory.CreateDirectory(m_Data.PathFileIco);
          foreach (var item in Constant.TYPES)
          {
            string PathIcoFile = Path.Combine(m_Data.PathFileIco, Constant.ICO + item);
            if (!File.Exists(PathIcoFile))
            {
              // File.Create returns an open stream, which is disposed at once.
              File.Create(PathIcoFile).Dispose();
            }
          }
          m_Data.IsCreateIcon = true;
        }
      }
      catch (Exception ex)
      {
        LogCtrl.WritelogError(ex);
        m_Data.IsCreateIcon = false;
      }
      return m_Data.IsCreateIcon;
    }
    #endregion

    #region Function Favorite
    /// <summary>
    /// Reloads all favorites. Local items are loaded first, then cloud items. IsBusy on the sync
    /// singleton stays true until the final code 2 is raised.
    /// </summary>
    public void LoadItemsFavoriteAc()
    {
      USER_PROFILES_STATE stateSyn = USER_PROFILES_STATE.SYNC_SUCESS;
      try
      {
        CYMERELFavoriteSettingsUtils.Instance.IsBusy = true;
        stateSyn = LoadItemsFavoriteLocal();        
      }
      catch (Exception ex)
      {
        stateSyn = USER_PROFILES_STATE.SYNC_ERROR;
        LogCtrl.WritelogError(ex);
      }
      finally
      {
        USER_PROFILES_STATE stateCreateCYMEREL = LoadCYMERELFavorite();
        // A cloud failure counts as an error only while logged in. A logged-out user with good
        // local data still gets SYNC_SUCESS.
        if (stateCreateCYMEREL != USER_PROFILES_STATE.SYNC_SUCESS && m_appSetting.StatusLogin)
        {
          stateSyn = USER_PROFILES_STATE.SYNC_ERROR;
        }

        // SYNC_CANCEL means the login dropped during the cloud load, so the whole load restarts.
        // On the restart, LoadCYMERELFavorite sees StatusLogin false and returns SYNC_SUCESS,
        // which ends the recursion with local items only.
        if (stateCreateCYMEREL == USER_PROFILES_STATE.SYNC_CANCEL)
        {
          LoadItemsFavoriteAc();
        }
        else
        {
          CYMERELFavoriteSettingsUtils.Instance.IsBusy = false;
          if (AddNewFavoritecomplete != null)
          {
            AddNewFavoritecomplete(2, stateSyn);
          }
        }
      }
    }

    /// <summary>
    /// Called by the sync singleton. SYN_DOWNLOAD rebuilds the list from the downloaded profile.
    /// SYN_UPDATE adds the one item passed in as a cloud item and reports code 2 with the state of
    /// the last download sync.
    /// </summary>
    private void OnSynDHUserProfile(SYN_DHUSER_PROFILE syn, Object data)
    {
      try
      {
        switch (syn)
        {
          case SYN_DHUSER_PROFILE.SYN_DOWNLOAD:
            {
              SynItemsFavoriteAc();
            }
            break;
            
          case SYN_DHUSER_PROFILE.SYN_UPDATE:
            {
              ScanFavortiteItem item = data as ScanFavortiteItem;
              if (item != null)
              {
                AddFavoriteItem(item, true);
              }
              if (this.AddNewFavoritecomplete != null)
              {
                this.AddNewFavoritecomplete(2, m_StateSyn);
              }
            }
            break;
        }
      }
      catch (Exception ex)
      {
        LogCtrl.WritelogError(ex);
      }
    }
    /// <summary>
    /// Same flow as LoadItemsFavoriteAc, except that the cloud step does not call InitUserProfile
    /// and never restarts.
    /// </summary>
    private void SynItemsFavoriteAc()
    {
      USER_PROFILES_STATE stateSyn = USER_PROFILES_STATE.SYNC_SUCESS;

      try
      {
        CYMERELFavoriteSettingsUtils.Instance.IsBusy = true;
        stateSyn = LoadItemsFavoriteLocal();
      }
      catch (Exception ex)
      {
        stateSyn = USER_PROFILES_STATE.SYNC_ERROR;
        LogCtrl.WritelogError(ex);
      }
      finally
      {
        // Unlike LoadCYMERELFavorite, this skips InitUserProfile and reads the profile data already
        // downloaded. Any non-success result, including cancel, counts as an error. The state is
        // kept in m_StateSyn for later delete and update reports.
        USER_PROFILES_STATE stateSynCYMEREL = CreateCYMERELFavorite();
        if (stateSynCYMEREL != USER_PROFILES_STATE.SYNC_SUCESS)
        {
          stateSyn = USER_PROFILES_STATE.SYNC_ERROR;
        }

        m_StateSyn = stateSyn;
        CYMERELFavoriteSettingsUtils.Instance.IsBusy = false;
        if (AddNewFavoritecomplete != null)
        {
          AddNewFavoritecomplete(2, stateSyn);
        }
      }
    }
    /// <summary>
    /// Clears the displayed actions before reloading. A failed Reload marks the state as an error
    /// but still shows whatever ListScanFavortite holds. Items are sorted by ScanSettingName with
    /// BRATEVEXUtility.Compare before being added.
    /// </summary>
    private USER_PROFILES_STATE LoadItemsFavoriteLocal()
    {
      USER_PROFILES_STATE stateSyn = USER_PROFILES_STATE.SYNC_SUCESS;
      try
      {
        m_Data.Clear(MYACTION_MODE.ACTION_CHANGE);
        if (!ListScanFavorite.Instance.Reload())
        {
          stateSyn = USER_PROFILES_STATE.SYNC_ERROR;
        }

        List<ScanFavortiteItem> list = ListScanFavorite.Instance.ListScanFavortite.ToList();
        list.Sort((p1, p2) =>
        {
          return BRATEVEXUtility.Compare(p1.ScanSettingName, p2.ScanSettingName);
        });

        if (list != null && list.Count() > 0)
        {
          if (!AddFavoriteToList(list, false))
          {
            stateSyn = USER_PROFILES_STATE.SYNC_ERROR;
          }
        }
      }
      catch (Exception ex)
      {
        stateSyn = USER_PROFILES_STATE.SYNC_ERROR;
        LogCtrl.WritelogError(ex);
      }

      return stateSyn;
    }
    /// <summary>
    /// Adds every item even after one fails. Returns false if any item failed.
    /// </summary>
    private bool AddFavoriteToList(List<ScanFavortiteItem> listData, bool isDisplayCYMEREL)
    {
      bool ret = true;
      try
      {
        foreach (var item in listData)
        {
          if (!AddFavoriteItem(item, isDisplayCYMEREL))
          {
            ret = false;
          }
        }
      }
      catch (Exception ex)
      {
        LogCtrl.WritelogError(ex);
      }
      return ret;
    }

    /// <summary>
    /// Wraps one favorite as an action. Cloud items get a visible DisplayCYMEREL flag, which
    /// DeleteItemInListAction later uses to choose the delete path. Code 1 is raised in finally, so
    /// it fires once per item whether or not the add succeeded.
    /// </summary>
    private bool AddFavoriteItem(ScanFavortiteItem item, bool isDisplayCYMEREL)
    {
      bool ret = true;
      try
      {
        ScanFavoriteAction act = new ScanFavoriteAction();

        string fileType = string.Empty;
        act.IsEnable = true;
        var bitmap = CreatebitmapFromTypeFile(item.FileType, item.FileTypeOCR, ref fileType);
        act.TypeFile = bitmap;
        act.Property = this.GetPropertyItem(item);
        act.ScanSettingName = item.ScanSettingName;
        act.DisplayName = item.ScanSettingName;
        act.DisplayCYMEREL = isDisplayCYMEREL ? Visibility.Visible : Visibility.Collapsed;
        if (!string.IsNullOrEmpty(fileType))
        {
          act.Type = fileType;
        }
        act.ScanFavortiteData = item;

        // IsOCR
        foreach (var service in item.ServiceSaveFile)
        {
          if (!service.Name.Equals(Constant.SERVICE_LOCAL))
          {
            act.IsOCR = true;
            break;
          }
        }
        if (!string.IsNullOrEmpty(item.FileTypeOCR))
        {
          act.IsOCR = true;
        }

        // When logged out, such items are still listed but are disabled, drawn at half opacity and
        // given a login-required tooltip.
        if (!m_appSetting.StatusLogin && act.IsOCR)
        {
          act.IsEnable = false;
          act.csc_Opacity = "0.5";
          act.csc_ToolTip = LocalizeHelper.Content(LocalizeID.MSG_LOGIN_REQUIRED_CONTENT);
        }

        // The icon is frozen so the action's image can be used across threads.
        if (bitmap.CanFreeze)
        {
          bitmap.Freeze();
        }
        m_Data.AddItem(act, MYACTION_MODE.ACTION_CHANGE);
        if (isDisplayCYMEREL)
        {
          // Cloud items are also recorded in ListScanFavortiteCYMEREL. Since nothing here clears that
          // list, repeated loads can add duplicates.
          ListScanFavorite.Instance.ListScanFavortiteCYMEREL.Add(item);
        }
      }
      catch (Exception ex)
      {
        ret = false;
        LogCtrl.WritelogError(ex);
      }
      finally
      {
        if (AddNewFavoritecomplete != null)
        {
          AddNewFavoritecomplete(1);
        }
      }
      return ret;
    }
    /// <summary>
    /// When not logged in, it does nothing and returns SYNC_SUCESS. After InitUserProfile, login is
    /// checked again. A drop in between returns SYNC_CANCEL, which LoadItemsFavoriteAc answers by
    /// reloading.
    /// </summary>
    public USER_PROFILES_STATE LoadCYMERELFavorite()
    {
      USER_PROFILES_STATE ret = USER_PROFILES_STATE.SYNC_SUCESS;
      if (m_appSetting.StatusLogin)
      {
        ret = CYMERELFavoriteSettingsUtils.Instance.InitUserProfile();      
        if (m_appSetting.StatusLogin)
        {
          if (ret == USER_PROFILES_STATE.SYNC_SUCESS)
          {
            ret = CreateCYMERELFavorite();
          }
        }
        else
        {
          ret = USER_PROFILES_STATE.SYNC_CANCEL;
        }
      }
      return ret;
    }

    /// <summary>
    /// Walks the root keys in the fixed order SCAN, OCR, EMAIL_ME, VCARD, checking login before
    /// each key and after the last. A logout stops it with SYNC_CANCEL, leaving the keys already
    /// processed in the list. Null profile data counts as success.
    /// </summary>
    public USER_PROFILES_STATE CreateCYMERELFavorite()
    {
      ProfileData favoriteData = CYMERELFavoriteSettingsUtils.Instance.GetDataFavoriteSettings();
      if (favoriteData != null)
      {
        if (!m_appSetting.StatusLogin)
        {
          return USER_PROFILES_STATE.SYNC_CANCEL;
        }
        this.CreateFavoriteByRootKey(favoriteData, CYMEREL_FAVORITE_ROOT_KEY.SCAN);

        if (!m_appSetting.StatusLogin)
        {
          return USER_PROFILES_STATE.SYNC_CANCEL;
        }
        this.CreateFavoriteByRootKey(favoriteData, CYMEREL_FAVORITE_ROOT_KEY.OCR);

        if (!m_appSetting.StatusLogin)
        {
          return USER_PROFILES_STATE.SYNC_CANCEL;
        }
        this.CreateFavoriteByRootKey(favoriteData, CYMEREL_FAVORITE_ROOT_KEY.EMAIL_ME);

        if (!m_appSetting.StatusLogin)
        {
          return USER_PROFILES_STATE.SYNC_CANCEL;
        }
        this.CreateFavoriteByRootKey(favoriteData, CYMEREL_FAVORITE_ROOT_KEY.VCARD);

        if (!m_appSetting.StatusLogin)
        {
          return USER_PROFILES_STATE.SYNC_CANCEL;
        }
      }
      return USER_PROFILES_STATE.SYNC_SUCESS;
    }

    /// <summary>
    /// The profile data is handled as dynamic, so a missing member or key shows up as an exception
    /// at run time. It is logged here and turned into null, which makes the caller skip that key.
    /// </summary>
    private Object GetRootKeyData(dynamic favoriteData, CYMEREL_FAVORITE_ROOT_KEY rootKey)
    {
      try
      {
        switch (rootKey)
        {
          case CYMEREL_FAVORITE_ROOT_KEY.SCAN:
            return favoriteData.GetDHDataObject()[Constant.CYMEREL_FAVORITE_SETTINGS_ROOT_SCAN];

          case CYMEREL_FAVORITE_ROOT_KEY.OCR:
            return favoriteData.GetDHDataObject()[Constant.CYMEREL_FAVORITE_SETTINGS_ROOT_OCR_SCAN];

          case CYMEREL_FAVORITE_ROOT_KEY.EMAIL_ME:
            return favoriteData.GetDHDataObject()[Constant.CYMEREL_FAVORITE_SETTINGS_ROOT_EMAIL_ME];

          case CYMEREL_FAVORITE_ROOT_KEY.VCARD:
            return favoriteData.GetDHDataObject()[Constant.CYMEREL_FAVORITE_SETTINGS_ROOT_VCARD];

          default:
            return null;
        }
      }
      catch (Exception ex)
      {
        LogCtrl.WritelogError(ex);
        return null;
      }
    }

    private void CreateFavoriteByRootKey(dynamic favoriteData, CYMEREL_FAVORITE_ROOT_KEY rootKey)
    {
      try
      {
        dynamic obj = this.GetRootKeyData(favoriteData, rootKey);
        if (obj != null)
        {
          // Each cloud entry starts from default settings and is added only if ApplyCYMERELSettingData
          // accepts it.
          foreach (dynamic item in obj)
          {
            // Login is checked per entry, so a logout mid-key stops adding items at once.
            // CreateCYMERELFavorite then returns SYNC_CANCEL on its next check.
            if (!m_appSetting.StatusLogin)
            {
              return;
            }
            ScanFavortiteItem data = this.CreateFavoriteSetting();
            if (data != null)
            {
              if (CYMERELFavoriteSettingsUtils.Instance.ApplyCYMERELSettingData(item, ref data, rootKey))
              {
                AddFavoriteItem(data, true);
              }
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
    /// Local items (DisplayCYMEREL collapsed) are deleted from storage; cloud items are deleted through
    /// a profile sync. The work runs on a new thread, so this always returns false and the result
    /// arrives through AddNewFavoritecomplete.
    /// </summary>
    public bool DeleteItemInListAction(ScanFavoriteAction itemDelete)
    {
      // ret is never set to true.
      bool ret = false;
      try
      {
        if (itemDelete != null)
        {
          ScanFavortiteItem itemFavorite = itemDelete.ScanFavortiteData;
          if (itemFavorite != null)
          {
            ThreadStart startDelete;
            // A collapsed DisplayCYMEREL marks an item loaded from local storage by
            // AddFavoriteItem.
            if (itemDelete.DisplayCYMEREL == Visibility.Collapsed)
            {
              startDelete = delegate
              {
                this.DeleteLocal(itemFavorite);
              };
            }
            else
            {
              startDelete = delegate
              {
                this.DeleteCYMEREL(itemDelete);
              };
            }

            Thread threadDelFavorite = new Thread(startDelete);
            threadDelFavorite.Name = "Delete favorite";
            threadDelFavorite.Start();
          }          
        }
      }
      catch (Exception ex)
      {
        LogCtrl.WritelogError(ex);
        return false;
      }
      return ret;
    }    
    /// <summary>
    /// The item to remove is handed to the singleton through ScanFavortiteItemSynData before
    /// SynUserProfile(true) runs, so this order must stay. An exception is reported as
    /// SYNC_DELETE_ERROR.
    /// </summary>
    public void DeleteCYMEREL(ScanFavoriteAction itemFavorite)
    {
      USER_PROFILES_STATE stateSyn = USER_PROFILES_STATE.SYNC_SUCESS;
      try
      {
        CYMERELFavoriteSettingsUtils.Instance.ScanFavortiteItemSynData = itemFavorite.ScanFavortiteData;
        stateSyn = CYMERELFavoriteSettingsUtils.Instance.SynUserProfile(true);
      }
      catch (Exception ex)
      {
        stateSyn = USER_PROFILES_STATE.SYNC_DELETE_ERROR;
        LogCtrl.WritelogError(ex);
      }
      finally
      {
        CYMERELFavoriteSettingsUtils.Instance.IsBusy = false;
        if (stateSyn == USER_PROFILES_STATE.SYNC_SUCESS)
        {
          stateSyn = m_StateSyn;
        }
        if (AddNewFavoritecomplete != null)
        {
          AddNewFavoritecomplete(2, stateSyn);
        }
      }
    }
    /// <summary>
    /// After the delete, a full reload rebuilds the list. That reload raises code 1 per item and
    /// code 2 at the end.
    /// </summary>
    public void DeleteLocal(ScanFavortiteItem itemFavorite)
    {
      ListScanFavorite.Instance.Delete(itemFavorite);
      this.LoadItemsFavoriteAc();
    }

    /// <summary>
    /// Copies the saved default scan settings into a new item. If the defaults have never been set
    /// up (empty ColorSetting), they are first created and saved by SetUpSettingDefault. Services
    /// are appended one by one into the new item's list.
    /// </summary>
    public ScanFavortiteItem MapItemFavoriteToDefault()
    {
      ScanFavortiteItem newSetting = new ScanFavortiteItem();
      try
      {
        if (string.IsNullOrEmpty(DefaultScanSetting.Instance.ColorSetting))
        {
          SetUpSettingDefault();
        }
        DefaultScanSetting defaultSetting = DefaultScanSetting.Instance;

        if (newSetting == null)
        {
          newSetting = new ScanFavortiteItem();
        }

        if (newSetting != null && defaultSetting != null)
        {
          newSetting.BlankPageRemovable = defaultSetting.BlankPageRemovable;
          newSetting.Brightness = defaultSetting.Brightness;
          newSetting.ColorSetting = defaultSetting.ColorSetting;
          newSetting.Contrast = defaultSetting.Contrast;
          newSetting.DocumentSize = defaultSetting.DocumentSize;
          newSetting.FileType = defaultSetting.FileType;
          newSetting.FileTypeOCR = defaultSetting.FileTypeOCR;
          newSetting.ImageEnhancement = defaultSetting.ImageEnhancement;
          newSetting.IsSaveEachFile = defaultSetting.IsSaveEachFile;
          newSetting.PDFPassword = defaultSetting.PDFPassword;          
          newSetting.OCRLanguage = defaultSetting.OCRLanguage;
          newSetting.Resolution = defaultSetting.Resolution;
          newSetting.ScanSettingName = defaultSetting.ScanSettingName;
          newSetting.KindOfScanner = defaultSetting.KindOfScanner;

          foreach (var item in defaultSetting.ServiceSaveFile)
          {
            newSetting.ServiceSaveFile.Add(item);
          }
        }
      }
      catch (Exception ex)
      {
        LogCtrl.WritelogError(ex);
      }
      return newSetting;
    }
    /// <summary>
    /// Looks up the stored favorite with exactly the same ScanSettingName and copies that stored
    /// item's fields, not the argument's. With no match or a null argument, it returns an empty new
    /// item. Null is returned only after an exception.
    /// </summary>
    public ScanFavortiteItem MapItemFavorite(ScanFavortiteItem settingFavorite)
    {
      ScanFavortiteItem item = new ScanFavortiteItem();
      try
      {
        if (settingFavorite != null)
        {
          string name = settingFavorite.ScanSettingName;
          ScanFavortiteItem ItemCheck = ListScanFavorite.Instance.ListScanFavortite.Where(m => m.ScanSettingName == name).Select(m => m).FirstOrDefault();

          if (ItemCheck != null)
          {
            item.BlankPageRemovable = ItemCheck.BlankPageRemovable;
            item.Brightness = ItemCheck.Brightness;
            item.ColorSetting = ItemCheck.ColorSetting;
            item.Contrast = ItemCheck.Contrast;
            item.DocumentSize = ItemCheck.DocumentSize;
            item.FileType = ItemCheck.FileType;
            item.FileTypeOCR = ItemCheck.FileTypeOCR;
            item.ImageEnhancement = ItemCheck.ImageEnhancement;
            item.IsSaveEachFile = ItemCheck.IsSaveEachFile;
            item.PDFPassword = ItemCheck.PDFPassword;            
            item.OCRLanguage = ItemCheck.OCRLanguage;
            item.Resolution = ItemCheck.Resolution;
            item.ScanSettingName = ItemCheck.ScanSettingName;
            item.KindOfScanner = ItemCheck.KindOfScanner;

            foreach (var itemSV in ItemCheck.ServiceSaveFile)
            {
              item.ServiceSaveFile.Add(itemSV);
            }
          }
        }
      }
      catch (Exception ex)
      {
        LogCtrl.WritelogError(ex);
        item = null;
      }
      return item;
    }
    /// <summary>
    /// Writes the default settings to DefaultScanSetting and saves them. The region is the part
    /// after the first '-' in the language-and-location string. For example, "en-US" gives "US" and
    /// Letter paper, and anything else, or no '-', gives A4. The default save target is the
    /// DEFAULT_FOLDER subfolder of My Pictures.
    /// </summary>
    public static void SetUpSettingDefault()
    {
      try
      {
        string p = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
        string defaultFolder = Path.Combine(p, Constant.DEFAULT_FOLDER);
        string currentLocation = BRATEVEXUtility.m_currentLanguageAndLocation;
        string locationName = string.Empty;
        if (!string.IsNullOrEmpty(currentLocation))
        {
          string[] temp = currentLocation.Split('-');
          if (temp.Length >= 2)
          {
            locationName = temp[1];
          }
        }

        DefaultScanSetting.Instance.BlankPageRemovable = Constant.OFF;
        DefaultScanSetting.Instance.OCRLanguage = Utility.GetOCRLanguage();                
        DefaultScanSetting.Instance.ImageEnhancement = Constant.ON;
        DefaultScanSetting.Instance.Brightness = Constant.VALUE_ZERO;
        DefaultScanSetting.Instance.ColorSetting = "1";
        DefaultScanSetting.Instance.Contrast = Constant.VALUE_ZERO;
        if (locationName.ToUpper().Equals("US"))
        {
          DefaultScanSetting.Instance.DocumentSize = Constant.PAGESIZE_LETTER;
        }
        else
        {
          DefaultScanSetting.Instance.DocumentSize = Constant.PAGESIZE_A4;
        }
        DefaultScanSetting.Instance.FileTypeOCR = string.Empty;        
        DefaultScanSetting.Instance.FileType = Constant.PDF;
        DefaultScanSetting.Instance.IsSaveEachFile = Constant.OFF;
        DefaultScanSetting.Instance.KindOfScanner = SCAN_PROPERTY.KIND.FLATBED.VALUE.ToString();
        DefaultScanSetting.Instance.Resolution = Constant.Dpi_300;        
        DefaultScanSetting.Instance.ScanSettingName = LocalizeHelper.Content(LocalizeID.IDS_DEFAULTSCAN_TITLE);
        DefaultScanSetting.Instance.ServiceSaveFile.Clear();
        DefaultScanSetting.Instance.ServiceSaveFile.Add(new ItemService { Name = Constant.SERVICE_LOCAL, PathName = defaultFolder });
        DefaultScanSetting.SaveXMLFile();
      }
      catch (Exception ex)
      {
        LogCtrl.WritelogError(ex);
      }
    }
    /// <summary>
    /// Uses the same defaults as SetUpSettingDefault, except that IsSaveEachFile is ON. It returns
    /// the item without saving anything. On an exception it returns null, which makes
    /// CreateFavoriteByRootKey skip the cloud entry.
    /// </summary>
    public ScanFavortiteItem CreateFavoriteSetting()
    {
      ScanFavortiteItem settingFavorite = new ScanFavortiteItem();
      try
      {
        string p = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
        string defaultFolder = Path.Combine(p, Constant.DEFAULT_FOLDER);
        string currentLocation = BRATEVEXUtility.m_currentLanguageAndLocation;
        string locationName = string.Empty;
        if (!string.IsNullOrEmpty(currentLocation))
        {
          string[] temp = currentLocation.Split('-');
          if (temp.Length >= 2)
          {
            locationName = temp[1];
          }
        }

        settingFavorite.BlankPageRemovable = Constant.OFF;
        settingFavorite.OCRLanguage = Utility.GetOCRLanguage();            
        settingFavorite.ImageEnhancement = Constant.ON;
        settingFavorite.Brightness = Constant.VALUE_ZERO;
        settingFavorite.ColorSetting = "1";
        settingFavorite.Contrast = Constant.VALUE_ZERO;
        if (locationName.ToUpper().Equals("US"))
        {
          settingFavorite.DocumentSize = Constant.PAGESIZE_LETTER;
        }
        else
        {
          settingFavorite.DocumentSize = Constant.PAGESIZE_A4;
        }
        settingFavorite.FileTypeOCR = string.Empty;        
        settingFavorite.FileType = Constant.PDF;
        settingFavorite.IsSaveEachFile = Constant.ON;
        settingFavorite.KindOfScanner = SCAN_PROPERTY.KIND.FLATBED.VALUE.ToString();
        settingFavorite.Resolution = Constant.Dpi_300;        
        settingFavorite.ScanSettingName = LocalizeHelper.Content(LocalizeID.IDS_DEFAULTSCAN_TITLE);
        settingFavorite.ServiceSaveFile.Clear();
        settingFavorite.ServiceSaveFile.Add(new ItemService { Name = Constant.SERVICE_LOCAL, PathName = defaultFolder });
      }
      catch (Exception ex)
      {
        LogCtrl.WritelogError(ex);
        return null;
      }
      return settingFavorite;
    }

    #endregion

    #region Function load/change Icon
    /// <summary>
    /// .ico files are converted through System.Drawing.Icon. Any other file is loaded as a URI from
    /// its path. The extension test is case-sensitive. Code 5 is raised only when the changed
    /// scanner is the current one.
    /// </summary>
    private void SetIcon(Entity.Scanner scanner, string icon)
    {
      BitmapImage img = null;
      string extension = System.IO.Path.GetExtension(icon);
      if (extension.Contains(".ico"))
      {
        System.Drawing.Icon ico = new System.Drawing.Icon(icon);
        img = Utility.ConvertIconToBitmapImage(ico, ico.Height, ico.Width);
      }
      else
      {
        img = new BitmapImage(new Uri(icon));
      }

      if (img != null)
      {
        scanner.Icon = img;
      }

      if (scanner.Id.Equals(m_Data.CurrentSccanner.Id))
      {
        if (AddNewFavoritecomplete != null)
        {
          AddNewFavoritecomplete(5);
        }
      }

      if (img.CanFreeze)
      {
        img.Freeze();
      }
    }
    /// <summary>
    /// Runs once per loaded scanner list. It needs a known OS folder with files, a completed
    /// discovery, a non-empty scanner list and IsLoadIconSCanner still false. Afterwards the flag
    /// is set, and an exception clears it.
    /// </summary>
    public void ChangeIconScanner()
    {
      try
      {
        string folder = string.Empty;
        OS_SYSTEM os = VersionWindow.NameOS;
        if (os.Equals(OS_SYSTEM.WIN8))
        {
          folder = MyActionCtrl.folderIconWin8;
        }
        else if (os.Equals(OS_SYSTEM.WIN7))
        {
          folder = MyActionCtrl.folderIconWin7;
        }

        if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder))
        {
          return;
        }

        string[] files = Directory.GetFiles(folder);
        if (this.m_Data.m_ScanList == null || this.m_Data.m_ScanList.Count == 0 || this.m_Data.IsLoadIconSCanner || !this.m_Data.IsLoadScannerComplete || files.Count() == 0)
        {
          return;
        }

        foreach (var scanner in m_Data.m_ScanList)
        {
          // First looks for a file path equal to SysOName. If none is found, it falls back to
          // paths containing SysOName.
          string name = files.Where(o => o.Equals(scanner.SysOName)).FirstOrDefault();
          if (!string.IsNullOrEmpty(name))
          {
            this.SetIcon(scanner, name);
          }
          else
          {
            List<string> listFileIconSimile = files.Where(o => o.Contains(scanner.SysOName)).ToList();
            if (listFileIconSimile.Count > 0)
            {
              // The comparer's arguments are swapped, which reverses the order
              // BRATEVEXUtility.Compare gives. The element taken is therefore the one that
              // comparer ranks last among the lowercase paths.
              listFileIconSimile.Sort((p2, p1) =>
              {
                return BRATEVEXUtility.Compare(p1.ToLower(), p2.ToLower());
              });
              this.SetIcon(scanner, listFileIconSimile[0]);
            }
          }
        }

        this.m_Data.IsLoadIconSCanner = true;
      }
      catch (Exception ex)
      {
        this.m_Data.IsLoadIconSCanner = false;
        LogCtrl.WritelogError(ex);
      }
    }
    #endregion
  }
}
