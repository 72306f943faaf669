/*
 * Holds the scan destination folder, loads it from SavePathUserSetting and writes every change
 * back. Construction runs SetUserSetting, which assigns FolderPath, and the setter saves the new
 * value first and stores it only when the save succeeds. As a result, a valid stored path is kept,
 * and otherwise a default folder under the user's Pictures is created and saved. ShowBrowseFolder
 * lets the user pick a new folder through the same setter. Saves use the same queue-and-lock
 * scheme as PluginPageVm, where a request that finds others still waiting returns without saving.
 */
using EvdaRel.Common;
using EvdaRel.Common.Log;
using EvdaRel.Model.UserSetting;
using EvdaRel.Multilingual;
using System;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Windows;
using System.IO;
using System.Threading;


namespace QUAVIVIA.View
{
    internal class SelectScanFolderVm : INotifyPropertyChanged
    {
        /// <summary>
        /// Zero makes Thread.Sleep only give up the rest of the time slice, so saves here are
        /// barely delayed.
        /// </summary>
        private static readonly int SAVE_INTERVAL_MILISEC = 0;
        private ConcurrentQueue<object> _saveRequestQueue = new ConcurrentQueue<object>();
        private object _lock = new object();
        private bool _saveLastResult = false; 

        private static readonly string DEFAULT_FOLDERNAME = "Torritix Scans";
        private static readonly string DEFAULT_FOLDERPATH = @"Libraries\Pictures\" + DEFAULT_FOLDERNAME;

        private SavePathUserSetting _savePathUserSetting = null;

        public SelectScanFolderVm()
        {
            SetUserSetting();
        }

        /// <summary>
        /// Field initializers run before the constructor body, so this default is already set when
        /// SetUserSetting runs; it stays the value if every save fails.
        /// </summary>
        private string _folderPath = DEFAULT_FOLDERPATH;

        public bool SetUserSetting()
        {
            if (SavePathUserSetting != null && IsValidPath(SavePathUserSetting.ScanFolder))
            {
                // Assigning a valid stored path saves the same value back again through the
                // FolderPath setter.
                FolderPath = SavePathUserSetting.ScanFolder;
                return true;
            }
            else
            {
                FolderPath = GetDefaultPath();
                return false;
            }
        }

        private string GetDefaultPath()
        {
            try
            {
                var path = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures, Environment.SpecialFolderOption.DoNotVerify);

                // CreateDirectory also succeeds when the folder already exists and returns its
                // full path.
                var dir = Directory.CreateDirectory(Path.Combine(path, DEFAULT_FOLDERNAME));
                return dir.FullName;
            }
            catch (Exception ex)
            {
                Logger.WriteError(ex, "SelectScanFolderVm.GetDefaultPath: Exception");
                // IsValidPath accepts this fallback by string equality whether or not such a
                // directory exists.
                return DEFAULT_FOLDERPATH;
            }
        }

        private bool IsValidPath(string path)
        {
            if (string.IsNullOrEmpty(path))
            { return false; }

            // Example: a deleted folder fails Directory.Exists and is rejected, unless the string
            // equals DEFAULT_FOLDERPATH exactly.
            return Directory.Exists(path) || path == DEFAULT_FOLDERPATH;
        }


        private bool SaveUserSetting(string path)
        {
            _saveRequestQueue.Enqueue(0);
            object obj;

            bool lockTaken = false;
            try
            {
                Monitor.Enter(_lock, ref lockTaken);

                // As in PluginPageVm, a caller that still sees other tokens after removing one
                // returns the previous result without saving.
                if (_saveRequestQueue.TryDequeue(out obj) && !_saveRequestQueue.IsEmpty)
                {
                    return _saveLastResult;
                }

                Thread.Sleep(SAVE_INTERVAL_MILISEC);
                _saveLastResult = SaveUserSettingProcess(path);

                return _saveLastResult;
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(_lock);
                }
            }
        }

        private bool SaveUserSettingProcess(string path)
        {
            try
            {
                // When the setting could not be loaded or the path is invalid, nothing is written,
                // and the false result makes the FolderPath setter keep the old value.
                if (SavePathUserSetting != null && IsValidPath(path))
                {
                    SavePathUserSetting.ScanFolder = path;
                    SavePathUserSetting.Save();

                    return true;
                }
                else { return false; }
            }
            catch (Exception ex)
            {
                Logger.WriteError(ex, "SelectScanFolderVm.SaveUserSetting: Exception");
                return false;
            }
        }

        public void ShowBrowseFolder(Window owner)
        {
            try
            {

                System.Windows.Forms.FolderBrowserDialog folderDialog = new System.Windows.Forms.FolderBrowserDialog();

                folderDialog.SelectedPath = FolderPath;
                // Cancelling leaves FolderPath unchanged; choosing a folder saves it through the
                // setter.
                if (folderDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    FolderPath = folderDialog.SelectedPath;
                }
                
            }
            catch (PathTooLongException pex)
            {
                // Both catch blocks show the same wrong-path message owned by the given window;
                // only the log text differs.
                Logger.WriteError(pex, "SelectScanFolderVm.ShowBrowseFolder: PathTooLongException");
                StripMessageBoxView msg = new StripMessageBoxView(string.Empty, Resources.UID_SCANFOLDER_WRONG_PATH, owner);
                msg.Show();
            }
            catch(Exception ex)
            {
                Logger.WriteError(ex, "SelectScanFolderVm.ShowBrowseFolder: Exception");
                StripMessageBoxView msg = new StripMessageBoxView(string.Empty, Resources.UID_SCANFOLDER_WRONG_PATH, owner);
                msg.Show();
            }
         
        }

        /// <summary>
        /// Loaded on first access; a failed load is not kept and is tried again on the next access.
        /// Returns null if construction or loading throws, which makes SetUserSetting fall back to
        /// the default and every save return false.
        /// </summary>
        private SavePathUserSetting SavePathUserSetting
        {
            get
            {
                try
                {
                    if (_savePathUserSetting == null)
                    {
                        var setting = new SavePathUserSetting();
                        setting.Load();
                        _savePathUserSetting = setting;
                    }
                    return _savePathUserSetting;
                }
                catch (Exception ex)
                {
                    Logger.WriteError(ex, "PluginVm.SavePathSetting: Exception");
                    return null;
                }
            }
        }


        public string FolderPath
        {
            get
            {
                return _folderPath;
            }
            set
            {
                
                // Saving comes before storing: if the save fails, the field keeps its old value
                // but FolderPath is still raised, so bindings reread it and show the old path.
                bool iRet= this.SaveUserSetting(value);
                if (iRet)
                {
                    this.PropertyChanged.SetProperty(this, ref _folderPath, value, "FolderPath");
                }
                else
                {                    
                    this.PropertyChanged.RaisePropertyChanged(this, "FolderPath");
                }
                // Raised in both branches because validity depends on whether the current path
                // exists when it is read.
                this.PropertyChanged.RaisePropertyChanged(this, "IsValidFolderPath");
            }
        }

        public bool IsValidFolderPath
        {
            get
            {
                return IsValidPath(FolderPath);
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
