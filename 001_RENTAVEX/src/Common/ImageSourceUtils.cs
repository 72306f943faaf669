/*
 * Resolves and caches WPF images for browse-file views: local file thumbnails, shell icons by
 * extension, default folder images and thumbnails downloaded through DocHubManagerCtrl. Each
 * public static entry point derives a string key and scans the shared static list m_ImageSource
 * for it. On a miss it builds the image and, on most successful paths, appends it under that key,
 * so a later call with the same key gets the same object back. The public methods lock that list
 * around their lookups and additions, and the lazy Instance reaches the instance helpers that do
 * the loading. Failures are logged and usually become a default icon instead of an exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TELRORIX;
using TELRORIX.Common;
using System.Windows.Media.Imaging;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Media;
using System.Threading;
using System.Drawing;
using System.Net.NetworkInformation;
using RENTAVEX.Entity;
using RENTAVEX.Controller.DocHubManager;


namespace RENTAVEX.Common
{
    public class ImageSourceUtils
    {

        [DllImport("gdi32.dll", SetLastError = true)]
        static extern bool DeleteObject(IntPtr hObject);
        private OS_SYSTEM m_OsName = VersionWindow.NameOS;
        /// <summary>
        /// Shared cache of every image this class builds, matched by ImageID with a linear scan;
        /// entries are only ever added, so it grows for the life of the process.
        /// </summary>
        static private List<ImageSources> m_ImageSource = new List<ImageSources>();
        static ImageSourceUtils m_instance;
        /// <summary>
        /// Created on first use and then reused; it lets the static methods call the instance
        /// helpers GetLocalThumbnail and GetImageSourceByExtension.
        /// </summary>
        static private ImageSourceUtils Instance
        {
            get
            {
                return m_instance ?? (m_instance = new ImageSourceUtils());
            }
        }

        /// <summary>
        /// Returns the cached or newly built image for a local entry: the folder image for
        /// containers, a thumbnail decoded from the file in LIST mode, and null for any other
        /// non-container request.
        /// </summary>
        static public ImageSources GetBitmapImageInLocal(string uri, string type, string extension, BROWSEFILEEMODE mode)
        {
            try
            {
                // The key is chosen in this order: an empty extension in TITLE mode gives "_" plus
                // the uri, a container gives "folder", LIST mode gives the uri itself, otherwise
                // the extension. For example uri "C:\a.png" in LIST mode is keyed "C:\a.png", so
                // each file's thumbnail is cached separately.
                if (string.IsNullOrEmpty(extension) && mode == BROWSEFILEEMODE.TITLE)
                    extension = "_" + uri;
                else
                    extension = type == Constant.BROWSE_FILE_CONTAINER ? "folder" : mode == BROWSEFILEEMODE.LIST ? uri : extension;

                #region STEP 1
                // The static list is read here under the same lock that GetBitmapImageInImageSource
                // holds on it.
                lock (m_ImageSource)
                foreach (ImageSources item in m_ImageSource)
                {
                    if (item.ImageID.Equals(extension))
                        return item;
                }
                #endregion

                #region STEP 2
                // Only LIST mode loads a thumbnail; a non-container in any other mode skips STEP 3
                // and ends at the final return null.
                if (type != Constant.BROWSE_FILE_CONTAINER)
                {
                    if (mode == BROWSEFILEEMODE.LIST)
                    {
                        ImageSources images2 = Instance.GetLocalThumbnail(uri, extension);
                        // A null thumbnail is not cached, so the file is tried again on the next
                        // call.
                        if (images2 != null)
                            lock (m_ImageSource)
                                m_ImageSource.Add(images2);
                        return images2;
                    }
                }
                #endregion

                #region STEP 3
                else if (type == Constant.BROWSE_FILE_CONTAINER)
                {
                    // Containers get the fixed default folder image, stored under "folder" so the
                    // STEP 1 lookup finds it for later containers.
                    System.Windows.Media.ImageSource source = Utility.ConvertUriImageToBitmapImage(new System.Uri(Constant.IMG_DEFAULT_FOLDER), DECODEPIXEL.BROWSE_FILE);
                    ImageSources src2 = new ImageSources() { ImageID = "folder", Bitmap = source };
                    lock (m_ImageSource)
                        m_ImageSource.Add(src2);
                    return src2;
                }
                #endregion
            }
            catch (Exception ex)
            {
                // On any error the caller still gets a default icon; it is tagged "temp" and not
                // added to the cache, so the next call retries.
                LogCtrl.WritelogError(ex);
                System.Windows.Media.ImageSource source = Utility.ConvertUriImageToBitmapImage(new System.Uri(Constant.IMG_DEFAULT_ICON), DECODEPIXEL.BROWSE_FILE);
                return new ImageSources() { ImageID = "temp", Bitmap = source };
            }
            return null;
        }

        /// <summary>
        /// Returns the shell icon for an extension under the same key rules as
        /// GetBitmapImageInLocal without the container case; LIST mode asks for the ExtraLarge
        /// icon, other modes for Large.
        /// </summary>
        static public ImageSources GetLocalIcon(string uri, string extension, BROWSEFILEEMODE mode)
        {
            try
            {
                if (string.IsNullOrEmpty(extension) && mode == BROWSEFILEEMODE.TITLE)
                    extension = "_" + uri;
                else
                    extension = mode == BROWSEFILEEMODE.LIST ? uri : extension;

                #region STEP 1
                lock (m_ImageSource)
                foreach (ImageSources item in m_ImageSource)
                {
                    if (item.ImageID.Equals(extension))
                        return item;
                }
                #endregion

                #region STEP 2
                System.Windows.Media.ImageSource source = null;
                // In LIST mode the key is the uri, so the full uri is what
                // GetImageSourceByExtension receives as the extension.
                if (mode == BROWSEFILEEMODE.LIST)
                {
                    source = Instance.GetImageSourceByExtension(extension, IconsUtils.IconSize.ExtraLarge);
                }
                else
                {
                    source = Instance.GetImageSourceByExtension(extension, IconsUtils.IconSize.Large);
                }

                ImageSources items = null;
                if (source != null)
                {
                    // Stretch.None keeps the icon at its native pixel size instead of scaling it
                    // to the control.
                    items = new ImageSources()
                    {
                        ImageID = extension,
                        Bitmap = source,
                        Stretch = System.Windows.Media.Stretch.None
                    };
                    lock (m_ImageSource)
                        m_ImageSource.Add(items);
                    return items;
                }

                return items;
                #endregion

            }
            catch (OutOfMemoryException ex)
            {
                // Out-of-memory is logged only as a warning and passed on to the caller instead of
                // turning into the default icon.
                LogCtrl.WritelogWarning(ex);
                throw ex;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                System.Windows.Media.ImageSource source = Utility.ConvertUriImageToBitmapImage(new System.Uri(Constant.IMG_DEFAULT_ICON), DECODEPIXEL.BROWSE_FILE);
                return new ImageSources() { ImageID = "temp", Bitmap = source };
            }
        }

        /// <summary>
        /// Icon fileType
        /// </summary>
        /// <param name="extension"></param>
        /// <param name="iconSize"></param>
        /// <returns></returns>
        System.Windows.Media.ImageSource GetImageSourceByExtension(string extension, IconsUtils.IconSize iconSize)
        {
            // ExtraLarge icons are decoded at the BROWSE_FILE size and other sizes with the
            // converter's default. Any failure is logged and null is returned, which GetLocalIcon
            // treats as nothing to cache.
            LogCtrl.WritelogInfo(string.Format(LogMessage.IMAGE_SOURCE_UTILS, extension, iconSize.ToString()));
            ImageSource imgSrc = null;
            try
            {
                using (Icon icon = IconsUtils.GetFileIcon(extension, iconSize, false))
                {
                    var bitmap1 = icon.ToBitmap();
                    if (iconSize == IconsUtils.IconSize.ExtraLarge)
                    {
                        imgSrc = Utility.ConvertBitmapToBitmapImage(bitmap1, DECODEPIXEL.BROWSE_FILE);
                    }
                    else
                    {
                        imgSrc = Utility.ConvertBitmapToBitmapImage(bitmap1);
                    }
                    // The intermediate GDI bitmap is released once the WPF copy exists; the icon
                    // itself is released by the using block.
                    bitmap1.Dispose();
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
            LogCtrl.WritelogInfo(LogMessage.IMAGE_SOURCE_EXTENSION_FINISH);
            return imgSrc;
        }

        /// <summary>
        /// Get local thumbnail
        /// </summary>
        /// <param name="uri"></param>
        /// <returns></returns>
        ImageSources GetLocalThumbnail(string uri, string extension)
        {
            // ImageID is set up front so the returned entry is already keyed for the cache; any
            // failure returns null instead, so nothing partial gets cached.
            ImageSources result = new ImageSources()
            {
                ImageID = extension
            };
            try
            {
                System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(uri, false);
                ImageSource source = Utility.ConvertBitmapToBitmapImage(bmp, DECODEPIXEL.BROWSE_FILE);
                // Freezing makes the image read-only so it can be used from threads other than the
                // one that built it.
                source.Freeze();
                bmp.Dispose();
                result.Bitmap = source;
                result.Stretch = Stretch.Uniform;
            }
            catch
            {
                return null;
            }
            return result;
        }

        static public System.Windows.Media.ImageSource GetBitmapImageInImageSource(string uri, string service, string id, 
            string type, BROWSEFILEEMODE mode)
        {
            try
            {
                // The whole lookup, download and 100 ms wait run under the list lock, so other
                // callers that lock m_ImageSource wait until this request finishes.
                lock (m_ImageSource)
                {
                    // The key is the id in LIST mode or the uri otherwise, with the type appended:
                    // id "42" and type "pdf" give "42pdf".
                    var imageId = mode == BROWSEFILEEMODE.LIST ? id : uri;
                    imageId = $"{imageId}{type}";
                    #region STEP 1
                    foreach (ImageSources item in m_ImageSource)
                    {
                        if (item.ImageID.Equals(imageId))
                            return item.Bitmap;
                    }
                    #endregion


                    #region STEP 2
                    if (type != Constant.BROWSE_FILE_CONTAINER)
                    {
                         
                        #region

                        // Entries whose uri contains the default file type, and any request made
                        // while no network is available, get the default icon uncached, so they
                        // are retried later.
                        if (uri.Contains(Constant.BROWSE_FILE_DEFAULT_FILE_TYPE))
                        {
                            return new BitmapImage(new System.Uri(Constant.IMG_DEFAULT_ICON));
                        }
                        else if (!NetworkInterface.GetIsNetworkAvailable())
                        {
                            Thread.Sleep(100);
                            return new BitmapImage(new System.Uri(Constant.IMG_DEFAULT_ICON));
                        }
                        else
                        {
                            var GetThumbnailResult = new ClouldResult<ListContainer>();
                            // LIST mode asks for the thumbnail by service and id; other modes
                            // fetch the image by uri.
                            if (mode == BROWSEFILEEMODE.LIST)
                            {
                                DocHubManagerCtrl.GetThumbnailImage(service, id, out GetThumbnailResult);
                            }
                            else
                            {
                                DocHubManagerCtrl.GetImage(uri, out GetThumbnailResult);
                            }

                            // When the request fails or the image does not convert, control leaves
                            // both regions and ends with the uncached default icon at the bottom.
                            if (GetThumbnailResult.IsSuccess)
                            {
                                try
                                {
                                    using (var stream = GetThumbnailResult.Response.HttpResponse.GetResponseStream())
                                    using (var image = Image.FromStream(stream))
                                    if (Utility.ConvertImageToBitmapImage(image, out BitmapImage bitmap))
                                    {
                                        m_ImageSource.Add(new ImageSources
                                        {
                                            ImageID = imageId,
                                            Bitmap = bitmap
                                        });

                                        image.Dispose();
                                        return bitmap;
                                    }
                                }
                                catch (Exception)
                                {
                                    // If reading or decoding the thumbnail throws, the image is
                                    // fetched again by uri; an error while reading that one
                                    // reaches the outer catch, which logs it and returns the
                                    // default icon.
                                    LogCtrl.WritelogInfo("ImageSourceUtils/GetBitmapImageInImageSource/Get icon thumbnail fail => get icon listview");
                                    DocHubManagerCtrl.GetImage(uri, out GetThumbnailResult); //Trường hợp này bug do file bị lỗi ==> get icon listview
                                    using (var iconStream = GetThumbnailResult.Response.HttpResponse.GetResponseStream())
                                    using (var icon = Image.FromStream(iconStream))
                                    if (Utility.ConvertImageToBitmapImage(icon, out BitmapImage bitmap1))
                                    {
                                        m_ImageSource.Add(new ImageSources
                                        {
                                            ImageID = imageId,
                                            Bitmap = bitmap1
                                        });

                                        icon.Dispose();
                                        return bitmap1;
                                    }
                                }
                            }
                        }
                        #endregion

                    }
                    #endregion

                    #region STEP 3
                    else if (type == Constant.BROWSE_FILE_CONTAINER)
                    {
                        // Folder images are cached under the type-suffixed key, so each container
                        // id or uri gets its own entry holding the same default image.
                        System.Windows.Media.ImageSource source = Utility.ConvertUriImageToBitmapImage(new System.Uri(Constant.IMG_DEFAULT_FOLDER), DECODEPIXEL.BROWSE_FILE);
                        ImageSources images = new ImageSources()
                        {
                            ImageID = imageId,
                            Bitmap = source
                        };
                        m_ImageSource.Add(images);
                        return source;
                    }
                    #endregion
                }

            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
            // Reached after a logged error or any path above that produced no image; this default
            // is never cached.
            return new BitmapImage(new System.Uri(Constant.IMG_DEFAULT_ICON));
        }


        /// <summary>
        /// Get image source for browse file
        /// </summary>
        /// <param name="uri"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        System.Windows.Media.ImageSource GetBitmapImageInImageSource(string uri, string type)
        {
            // Same lookup and fetch as the public overload, but keyed by the bare uri and without
            // taking the list lock; containers are stored under "folder" rather than the uri.
            try
            {

                #region STEP 1

                foreach (ImageSources item in m_ImageSource)
                {
                    if (item.ImageID.Equals(uri))
                        return item.Bitmap;
                }
                #endregion

                #region STEP 2
                if (type != Constant.BROWSE_FILE_CONTAINER)
                {
                    var GetThumbnailResult = new ClouldResult<ListContainer>();
                    DocHubManagerCtrl.GetImage(uri, out GetThumbnailResult);
                    if (GetThumbnailResult.IsSuccess)
                    {
                        var image = Image.FromStream(GetThumbnailResult.Response.HttpResponse.GetResponseStream());
                        if (Utility.ConvertImageToBitmapImage(image, out BitmapImage bitmap))
                        {
                            m_ImageSource.Add(new ImageSources
                            {
                                ImageID = uri,
                                Bitmap = bitmap
                            });

                            image.Dispose();
                            return bitmap;
                        }
                    }
                }
                #endregion

                #region STEP 3
                else if (type == Constant.BROWSE_FILE_CONTAINER)
                {
                    System.Windows.Media.ImageSource source = Utility.ConvertUriImageToBitmapImage(new System.Uri(Constant.IMG_DEFAULT_FOLDER), DECODEPIXEL.BROWSE_FILE);
                    ImageSources images = new ImageSources()
                    {
                        ImageID = "folder",
                        Bitmap = source
                    };
                    m_ImageSource.Add(images);
                    return source;
                }
                #endregion
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return new BitmapImage(new System.Uri(Constant.IMG_DEFAULT_ICON));
            }

            return new BitmapImage(new System.Uri(Constant.IMG_DEFAULT_ICON));
        }
    }
}
