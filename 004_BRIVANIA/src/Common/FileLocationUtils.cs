/*
 * Lists where a scan can be saved for a chosen type, built on demand through the shared instance.
 * A local request makes sure the scan folder exists and reports whether it is writable. A cloud
 * request reads the services of the current cloud context and gives each one the same scan path
 * under its root. Any other type yields an empty list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.AccessControl;
using System.Threading;
using System.Windows.Media.Imaging;
using BRIVANIA.Entity;
using BRIVANIA.Interface;

namespace BRIVANIA.Common
{
    /// <summary>
    /// The save locations of a type: "Local" is the scan folder under My Pictures, "Cloud" one location per storage
    /// service of the signed-in account, each starting at its root container.
    /// </summary>
    public class FileLocationUtils
    {
        private static FileLocationUtils m_instance;

        public static FileLocationUtils Instance
        {
            // Created on the first read and reused afterwards.
            get { return m_instance ?? (m_instance = new FileLocationUtils()); }
        }

        public IList<ISaveLocation> InitData(string type, CancellationToken token)
        {
            IList<ISaveLocation> result = new List<ISaveLocation>();
            try
            {
                // A null type throws here and, through the catch, ends in an empty list.
                if (type.Equals(Constants.STR_LOCAL))
                {
                    string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyPictures), Constants.DEFAULT_FOLDER);
                    // Made before the write check, so the check looks at a folder that exists.
                    Utility.CreateFolderTemp(path);
                    result.Add(new SaveLocation
                    {
                        LocationId = Constants.STR_LOCATION_LOCAL,
                        Type = Constants.STR_LOCAL,
                        DisplayName = Constants.SERVICE_LOCAL,
                        Icon = LoadIcon(Constants.IMG_DEFAULT_FOLDER),
                        Path = path,
                        DisplayPath = path,
                        IsAvailable = Utility.CheckAccessControlType(path, FileSystemRights.Write)
                    });
                }
                else if (type.Equals(Constants.STR_CLOUD) && ClouldContext.Current.Services != null)
                {
                    foreach (Service service in ClouldContext.Current.Services.services)
                    {
                        if (token.IsCancellationRequested)
                        {
                            // Cancellation drops the services already added, so callers get all
                            // cloud locations or none rather than part of them.
                            return new List<ISaveLocation>();
                        }
                        result.Add(new SaveLocation
                        {
                            LocationId = service.id,
                            Type = Constants.STR_CLOUD,
                            DisplayName = service.name,
                            Icon = LoadIcon(Constants.IMG_DEFAULT_FOLDER_CYMEREL),
                            Path = Constants.VALUE_CYMEREL_ROOT_CONTAINER + Constants.DEFAULT_SCAN_DOUBLE_S,
                            DisplayPath = Constants.DEFAULT_SCAN_DOUBLE_S,
                            IsAvailable = true
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                // Whatever was added before the failure is still returned.
                LogCtrl.WritelogError(ex);
            }
            return result;
        }

        private static BitmapImage LoadIcon(string uri)
        {
            try
            {
                return new BitmapImage(new Uri(uri));
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogWarning(ex);
                // A missing icon leaves Icon null rather than losing the location.
                return null;
            }
        }
    }
}
