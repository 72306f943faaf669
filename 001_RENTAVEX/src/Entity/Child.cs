/*
 * Represents one entry of a browse listing, either a file or a container. Its data lives in a list
 * of Attribute pairs that are matched by the third colon-separated segment of each name.
 * Properties such as name, extension, update and size read those attributes on demand, and
 * extension caches its value after the first computation. GetImage and GetLocalIcon fill either
 * the thumbnail or the full-size icon for a mode, fall back to a default icon and freeze the
 * bitmap. GetImage also clears FileSupport for default-icon, text and rich-text entries.
 */
using RENTAVEX.Common;
using TELRORIX;
using TELRORIX.Common;
using TELRORIX.Entity;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace RENTAVEX.Entity
{
    public class Child : PropertyChangeBase
    {
        public bool callevent=true ;
        public delegate void CompleteDelegate();

        private bool _check;
        /// <summary>
        /// Each assignment, even of the same value, sets callevent back to true.
        /// </summary>
        public bool check
        {
            get
            {
                return _check;
            }
            set
            {
                SetProperty<bool>(ref this._check, value, null);
                callevent = true;
            }
        }

        public string service { get; set; }
        public string location { get; set; }
        public string ToolTipInfo { get; set; }
        public string type { get; set; }

        /// <summary>
        /// Selects the local branch in extension and GetImage.
        /// </summary>
        public bool isLocal = false;

        private string _extension = string.Empty;

        /// <summary>
        /// Computed only while _extension is empty, so a stored value is kept even if the
        /// attributes change later. Containers always get '*'. Other entries get '**' when
        /// MEDIA_TYPE is missing. Otherwise, local entries use the raw media type and remote
        /// entries use their MAPPINGTYPE value, or '**' for an unmapped type. On an exception,
        /// whatever val held so far is stored.
        /// </summary>
        public string extension
        {
            get
            {
                string val = "*";
                try
                {
                    if (string.IsNullOrEmpty(_extension))
                    {
                        string result = GetAttributeValue("MEDIA_TYPE");                  
                        if (!string.IsNullOrEmpty(result))
                        {
                            if (type != Constant.BROWSE_FILE_CONTAINER)
                            {
                                if (isLocal)
                                {
                                    val = result;
                                 
                                }
                                else if(Constant.MAPPINGTYPE.ContainsKey(result))
                                {
                                    val = Constant.MAPPINGTYPE[result];                              
                                }
                                else
                                {
                                    val = "**";
                                   
                                }
                            }
                        }
                        else if (type != Constant.BROWSE_FILE_CONTAINER)
                        {
                            val = "**";          
                        }
                        SetProperty<string>(ref this._extension, val, null);
                    }
                }
                catch (Exception)
                {
                    SetProperty<string>(ref this._extension, val, null);
                }
                return this._extension;
            }
        }

        /// <summary>
        /// Hidden rather than Collapsed, so a container still keeps the element's layout space.
        /// </summary>
        public Visibility VisibilityFolder
        {
            get
            {
                if (type == Constant.BROWSE_FILE_CONTAINER)
                {
                    return Visibility.Hidden;
                }
                return Visibility.Visible;
            }
        }

        public string id { get; set; }

        public string name
        {
            get
            {
                return GetAttributeValue("NAME");
            }
        }

        /// <summary>
        /// DateTime.Parse uses the current culture. A missing UPDATED attribute or an unparseable
        /// value gives null.
        /// </summary>
        public DateTime? update
        {
            get
            {
                string val = string.Empty;
                try
                {
                    val = GetAttributeValue("UPDATED");
                    if (!string.IsNullOrEmpty(val))
                    {
                        return DateTime.Parse(val);
                    }
                    return null;
                }
                catch
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Integer division by 1024: a SIZE of '2500' gives 2 and '1000' gives 0. A missing
        /// attribute gives null, but a non-numeric one gives 0 because TryParse leaves v at 0.
        /// </summary>
        public long? size
        {
            get
            {
                string val = string.Empty;
                long v = 0;
                try
                {
                    val = GetAttributeValue("SIZE");
                    if (string.IsNullOrEmpty(val))
                    {
                        return null;
                    }
                    else
                    {
                        long.TryParse(val, out v);
                        return (v / 1024);

                    }
                }
                catch
                {
                    return null;
                }
            }
        }

        private Stretch _stretch = Stretch.Uniform;

        public Stretch stretch
        {
            get
            {
                return this._stretch;
            }
        }

        private ImageSource _bitmapImageThumbnail;

        public ImageSource bitmapImageThumbnail
        {
            get
            {
                return this._bitmapImageThumbnail;
            }
        }

        private ImageSource _bitmapImage;

        public ImageSource bitmapImage
        {
            get
            {
                return this._bitmapImage;
            }
        }

        /// <summary>
        /// Starts true and is only ever set to false, by GetImage; nothing here sets it back.
        /// </summary>
        private bool _fileSupport = true;

        public bool FileSupport
        {
            get {
                return _fileSupport;
            }
        }

        /// <summary>
        /// Returns false only for a local entry whose icon lookup yields null. Every other path,
        /// including exceptions that are logged, returns true.
        /// </summary>
        public bool GetImage(BROWSEFILEEMODE mode, Child itemChild)
        {
            try
            {
                ImageSources images = new ImageSources();
                images.Stretch = Stretch.Uniform;
                string definition = GetAttributeValue("FILE_TYPE_ICON_MEDIUM");
                if (!string.IsNullOrEmpty(definition))
                {
                    if (!isLocal)
                    {
                        images.Bitmap = ImageSourceUtils.GetBitmapImageInImageSource(definition, this.service, this.id, this.type, mode);
                        // The cast expects a BitmapImage from the remote helper; any other type
                        // throws and is logged as a warning.
                        BitmapImage tmpbitmap = (BitmapImage)images.Bitmap;
                        // An unsupported remote file is recognised by the helper having returned
                        // the default icon's URI. Text and rich-text entries are also flagged,
                        // either by extension or by the name containing that extension string.
                        if (tmpbitmap.UriSource != null && tmpbitmap.UriSource.AbsoluteUri.Equals(Constant.IMG_DEFAULT_ICON))
                        {
                            _fileSupport = false;
                        }
                        else if (_extension.ToLower().Equals(Constant.STR_TXT_EXTENSION) || _extension.ToLower().Equals(Constant.STR_RTF_EXTENSION)
                            || itemChild.name.Contains(Constant.STR_TXT_EXTENSION) || itemChild.name.Contains(Constant.STR_RTF_EXTENSION))
                        {
                            _fileSupport = false;
                        }                      
                    }
                    else
                    {
                        images = ImageSourceUtils.GetBitmapImageInLocal(definition, this.type,this.extension,mode);
                    }
                }

                // When FILE_TYPE_ICON_MEDIUM is missing, images is still the empty object created
                // above, so the default icon is used.
                if (images != null)
                {
                    if (images.Bitmap == null)
                    {
                        images.Bitmap = new BitmapImage(new Uri(Constant.IMG_DEFAULT_ICON));
                    }
                    // Freezing makes the bitmap read-only and usable from threads other than the
                    // one that created it.
                    images.Bitmap.Freeze();

                    if (mode == BROWSEFILEEMODE.THUMBNAIL)
                    {
                            // Containers keep their current stretch; only non-containers take the
                            // helper's value.
                            if (this.type != Constant.BROWSE_FILE_CONTAINER)
                            {
                                SetProperty<Stretch>(ref this._stretch, images.Stretch, null);
                            }
                            SetProperty<ImageSource>(ref this._bitmapImageThumbnail, images.Bitmap, null);
                    }
                    else
                    {
                        SetProperty<ImageSource>(ref this._bitmapImage, images.Bitmap, null);
                    }
                }
                else
                {
                    if (isLocal)
                    {
                        return false;
                    }
                }

            }
            catch (Exception ex)
            {
                LogCtrl.WritelogWarning(ex);
            }
            return true;
        }

        /// <summary>
        /// Works like the local branch of GetImage, but always uses the local icon lookup, applies
        /// the stretch to every type and never returns false; a null lookup result leaves the icons
        /// unchanged. An OutOfMemoryException is logged and rethrown, while other exceptions are
        /// logged and swallowed.
        /// </summary>
        public bool GetLocalIcon(BROWSEFILEEMODE mode)
        {
            try
            {
                ImageSources images = new ImageSources();
                images.Stretch = Stretch.Uniform;
                string definition = GetAttributeValue("FILE_TYPE_ICON_MEDIUM");
                if (!string.IsNullOrEmpty(definition))
                {
                    images = ImageSourceUtils.GetLocalIcon(definition,this.extension, mode);           
                }

                if (images != null)
                {
                    if (images.Bitmap == null)
                    {
                        images.Bitmap = new BitmapImage(new Uri(Constant.IMG_DEFAULT_ICON));
                    }
                    images.Bitmap.Freeze();

                    if (mode == BROWSEFILEEMODE.THUMBNAIL)
                    {                      
                        SetProperty<Stretch>(ref _stretch, images.Stretch, null);
                        
                        SetProperty<ImageSource>(ref _bitmapImageThumbnail, images.Bitmap, null);
                    }
                    else
                    {
                        SetProperty<ImageSource>(ref _bitmapImage, images.Bitmap, null);
                    }
                }

            }
            catch (OutOfMemoryException oex)
            {
                LogCtrl.WritelogWarning(oex);
                throw oex;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogWarning(ex);
            }
            return true;
        }

        public List<RENTAVEX.Entity.Attribute> attributes { get; set; }

        public List<object> tags { get; set; }

        /// <summary>
        /// Matches on the third ':'-separated segment, so 'a:b:NAME' matches 'NAME'. A name with
        /// fewer than two colons throws IndexOutOfRangeException. The first match wins, and a null
        /// value becomes empty; no match, or a null attributes list, also gives empty.
        /// </summary>
        public string GetAttributeValue(string name)
        {
            if (attributes != null)
            {
                foreach (RENTAVEX.Entity.Attribute item in this.attributes)
                {
                    string nom = item.name.Split(':')[2];
                    if (nom == name)
                    {
                        return item.value ?? string.Empty;
                    }                        
                }

                return string.Empty;
            }
            return string.Empty;
        }
        public BitmapImage imageFolder
        {
            get { return imagefolder; }
            set { imagefolder = value; }
        }
        BitmapImage imagefolder;
        /// <summary>
        /// Each instance loads and freezes its own default folder icon.
        /// </summary>
        public Child()
        {
            imagefolder = new BitmapImage(new Uri(Constant.IMG_DEFAULT_FOLDER));
            imagefolder.Freeze();
        }
    }
}
