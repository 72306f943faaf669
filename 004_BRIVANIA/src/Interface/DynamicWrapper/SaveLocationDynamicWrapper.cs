using System;
using System.Dynamic;
using System.Threading.Tasks;
using System.Threading;
using System.Windows;
using System.Windows.Media.Imaging;
using BRIVANIA.Common;
using BRIVANIA.Entity;

namespace BRIVANIA.Interface.DynamicWrapper
{
    /// <summary>
    /// Wrap ISaveLocation interface for anonymous object.
    /// </summary>
    public partial class SaveLocationDynamicWrapper : DynamicObject, ISaveLocation
    {
        /// <summary>
        /// Takes a snapshot of the wrapped object's members; setters write through to that object
        /// by reflection, and both path updates re-read the cached fields after the write.
        /// </summary>
        public SaveLocationDynamicWrapper(object actualObject)
        {
            if (actualObject == null)
                throw new ArgumentNullException("actualObject");
            _actualObject = actualObject;
            Initialize();
        }

        private void Initialize()
        {
            this._locationId = Get<string>("LocationId", "Id", "locationId");
            this._type = Get<string>("Type", "locationType", "LocationType");
            // DisplayName also falls back to Name, and DisplayPath falls back to Path when the
            // object has no DisplayPath member.
            this._displayName = Get<string>("DisplayName", "Name");
            this._displayPath = Get<string>("DisplayPath", "Path");
            this._path = Get<string>("Path", "locationPath");
            // The icon is never assigned here, so Icon stays null.
            this._isAvailable = Get<bool>("IsAvailable", "isAvailable");
        }

        BitmapImage _icon;
        string _displayPath;
        string _path;

        #region ISaveLocation implementation

        string _locationId;
        /// <summary>
        /// Location id.
        /// </summary>
        public string LocationId
        {
            get { return this._locationId; }
        }

        string _type;
        /// <summary>
        /// Location type.
        /// </summary>
        public string Type
        {
            get { return this._type; }
        }

        string _displayName;
        /// <summary>
        /// Display name.
        /// </summary>
        public string DisplayName
        {
            get { return this._displayName; }
        }

        public BitmapImage Icon
        {
            get { return this._icon; }
        }

        public string DisplayPath
        {
            get { return this._displayPath; }
        }

        public string Path
        {
            get { return this._path; }
        }

        bool _isAvailable;
        /// <summary>
        /// Is available?
        /// </summary>
        public bool IsAvailable
        {
            get { return this._isAvailable; }
        }

        /// <summary>
        /// Nothing in this class clears the flag, so IsExpired always reports true.
        /// </summary>
        bool _isExpired = true; // keep true by default.
        /// <summary>
        /// Is expired?
        /// </summary>
        public bool IsExpired
        {
            get { return this._isExpired; }
        }

        /// <summary>
        /// Update path.
        /// </summary>
        /// <param name="path"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        public async Task<bool> UpdatePathAsync(string path, CancellationToken token)
        {
            LogCtrl.WritelogInfo(@"SaveLocationDynamicWrapper/UpdatePathAsync/Start");
            // Passing the token to Task.Run cancels the task if the token fires before it starts.
            return await Task<bool>.Run(() =>
            {
                if (token.IsCancellationRequested)
                    return false;

                // The path is written to the wrapped object only after the access check passes;
                // the cached fields are then re-read from the wrapped object.
                if (CheckAccess(path, "SaveLocationDynamicWrapper/UpdatePathAsync/IsAvailable"))
                {
                    // IgnoreCase lets this set a member named path or PATH; it throws if the
                    // object has no public settable Path.
                    _actualObject.GetType().InvokeMember(
                        "Path",
                        System.Reflection.BindingFlags.SetProperty | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.IgnoreCase,
                        null,
                        _actualObject,
                        new object[] { path });
                    Initialize();
                    LogCtrl.WritelogInfo(@"SaveLocationDynamicWrapper/UpdatePathAsync/Path: " + path);
                    return !token.IsCancellationRequested;
                }

                return false;
            }, token);
        }

        /// <summary>
        /// Update path without verify.
        /// </summary>
        /// <param name="path"></param>
        /// <param name="dispayPath"></param>
        /// <returns></returns>
        public bool UpdatePathWithoutVerify(string path, string dispayPath)
        {
            LogCtrl.WritelogInfo(@"ISaveLocation/UpdatePathWithoutVerify");
            // Both members must be publicly settable on the wrapped object; if the first call
            // throws, nothing is written.
            _actualObject.GetType().InvokeMember(
                        "Path",
                        System.Reflection.BindingFlags.SetProperty | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.IgnoreCase,
                        null,
                        _actualObject,
                        new object[] { path });

            _actualObject.GetType().InvokeMember(
                    "DisplayPath",
                    System.Reflection.BindingFlags.SetProperty | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.IgnoreCase,
                    null,
                    _actualObject,
                    new object[] { dispayPath });
            Initialize();
            return true;
        }

        /// <summary>
        /// Show browse folder dialog.
        /// </summary>
        /// <param name="owner">The owner window, avoid set null.</param>
        /// <param name="token">Cancellation token, avoid set null.</param>
        /// <returns></returns>
        public bool ShowBrowseFolderDialog(Window owner, CancellationToken token)
        {
            return false;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Probes the location by deleting the path through the provider: success, or a folder,
        /// file or credential error, all count as reachable.
        /// </summary>
        bool CheckAccess(string path, string callerInfo = "")
        {
            if (token.IsCancellationRequested)
            {
                return false;
            }
            try
            {
                BROWSEFILEERROR result = BROWSEFILEERROR.SUCCESS;
                try
                {
                    // Delete file
                    result = _provider.DeleteFile(path);
                    if (token.IsCancellationRequested)
                    {
                        return false;
                    }
                    // Folder/File not found or No permission to access folder/files.
                    // Folder/File is locked.
                    if (result == BROWSEFILEERROR.FOLDER_ERROR || result == BROWSEFILEERROR.FILE_ERROR
                        || result == BROWSEFILEERROR.USER_PASS_INCORRECT)
                    {
                        return true;
                    }
                }
                catch (Exception ex)
                {
                    LogCtrl.WritelogError(ex);
                    // result is only set when DeleteFile returns, so a throw from that call leaves
                    // it at SUCCESS; the location is treated as not reachable.
                    if (result != BROWSEFILEERROR.SUCCESS)
                    {
                        LogCtrl.WritelogError(result.ToString());
                    }
                    return false;
                }
                return (result == BROWSEFILEERROR.SUCCESS);
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
            return false;
        }
        #endregion
    }
}
