using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows;
using EvdaRel.Common;
using EvdaRel.Common.Log;
using EvdaRel.Model.Job;
using EvdaRel.Model.Job.Data;
using EvdaRel.Model.SbmCommon.Interface;

namespace EvdaRel.Model.ImageAction.Actions
{
    /// <summary>
    /// 接続先の IScanAction に、ジョブから作ったパラメータを渡して実行するアクションの共通部分
    /// </summary>
    public abstract class ImageActionBase : IImageAction
    {
        private readonly IScanAction _scanAction;
        private bool _isSelected;

        protected ImageActionBase(IScanAction scanAction, ImageActionType type)
        {
            _scanAction = scanAction;
            Type = type;
        }

        public ImageActionType Type { get; private set; }

        public abstract string DisplayName { get; }

        public bool IsSelected
        {
            get { return _isSelected; }
            set { this.PropertyChanged.SetProperty(this, ref _isSelected, value, "IsSelected"); }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propName)
        {
            this.PropertyChanged.RaisePropertyChanged(this, propName);
        }

        /// <summary>
        /// Saved files are handed on when the job names them, else the scanned temporary files;
        /// the base name, format and colour always come from the scan. The connector's action runs on the UI thread,
        /// where it builds its views and shows the window as its dialog.
        /// </summary>
        public bool Execute(Window window, ActionJob job, CancellationToken token)
        {
            Logger.WriteInfo("{0}.Execute: Start", GetType().Name);
            FileInfoData files = job.SaveFileInfo ?? job.TemporaryFileInfo;
            var param = new Dictionary<string, object>
            {
                { ActionParameterKey.ACTIONKEY_WINDOW, window },
                { ActionParameterKey.ACTIONKEY_IMAGEPATH_LIST, files.OrderdFilePathArray.ToList() },
                { ActionParameterKey.ACTIONKEY_FOLDER, files.FolderPath },
                { ActionParameterKey.ACTIONKEY_BASE_FILENAME, job.BaseFileName },
                { ActionParameterKey.ACTIONKEY_BASE_COLORTYPE, job.TemporaryFileInfo.ColorType },
                { ActionParameterKey.ACTIONKEY_BASE_FILE_FORMAT, job.TemporaryFileInfo.FileFormat },
            };
            AddParameters(param);
            bool result = (bool)TaskHelper.RunInUiThreadSync(new Func<bool>(() => _scanAction.Execute(param, token)));
            Logger.WriteInfo("{0}.Execute: End (result = {1})", GetType().Name, result);
            return result;
        }

        /// <summary>
        /// アクション固有のパラメータを追加する
        /// </summary>
        protected virtual void AddParameters(IDictionary<string, object> param)
        {
        }
    }
}
