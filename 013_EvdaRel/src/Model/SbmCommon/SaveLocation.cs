/*
 * Exposes a connector object of unknown static type through ISaveLocation. Every property and
 * method forwards to the member with the same name on that object, bound by dynamic dispatch at
 * run time. A missing member or an incompatible type therefore fails at the call with a runtime
 * binder exception, not at construction.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media.Imaging;
using EvdaRel.Model.SbmCommon.Interface;

namespace EvdaRel.Model.SbmCommon
{
    /// <summary>
    /// Adapter over the connector's save location. Path and DisplayPath are public and settable,
    /// since the connector writes them back by reflection.
    /// </summary>
    public class SaveLocation : ISaveLocation
    {
        /// <summary>
        /// Dynamic so the connector's type needs no compile-time reference; each access is bound by
        /// member name when it runs.
        /// </summary>
        private dynamic _entity;
        private Func<string, bool> _accessToPage;

        public SaveLocation(object entity, Func<string, bool> accessToPage)
        {
            _entity = entity;
            _accessToPage = accessToPage;
        }

        public string LocationId => _entity.LocationId;
        public string Type => _entity.Type;
        public string DisplayName => _entity.DisplayName;
        public BitmapImage Icon => _entity.Icon;
        public bool IsAvailable => _entity.IsAvailable;
        public bool IsExpired => _entity.IsExpired;

        public string DisplayPath
        {
            get { return _entity.DisplayPath; }
            set { _entity.DisplayPath = value; }
        }

        public string Path
        {
            get { return _entity.Path; }
            set { _entity.Path = value; }
        }

        public Task<bool> UpdatePathAsync(string path, CancellationToken token)
        {
            // The dynamic result is converted to Task<bool> on return, so the connector's method
            // must return a compatible type.
            return _entity.UpdatePathAsync(path, token);
        }

        public bool UpdatePathWithoutVerify(string path, string dispayPath)
        {
            return _entity.UpdatePathWithoutVerify(path, dispayPath);
        }

        public bool ShowBrowseFolderDialog(Window owner, CancellationToken token)
        {
            return _entity.ShowBrowseFolderDialog(owner, token);
        }
    }
}
