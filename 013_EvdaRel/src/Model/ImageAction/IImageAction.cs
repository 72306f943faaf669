namespace EvdaRel.Model.ImageAction
{
    using System.ComponentModel;
    using System.Threading;
    using System.Windows;
    
    using EvdaRel.Model.Job;

    /// <summary>
    /// Interface of Image Action.
    /// </summary>
    public interface IImageAction : INotifyPropertyChanged
    {
        /// <summary>
        /// Gets the type.
        /// </summary>
        /// <value>
        /// The type.
        /// </value>
        ImageActionType Type { get; }

        /// <summary>
        /// 顯示於操作畫面中 請使用MultiLanguage 多語系項目
        /// </summary>
        string DisplayName { get; }

        /// <summary>
        /// 當操作畫面出現時 是否為被選擇項目
        /// </summary>
        bool IsSelected { get; set; }

        /// <summary>Executes the specified parameter.</summary>
        /// <param name="window">Eg. ResultForm.</param>
        /// <param name="job">The job.</param>
        /// <param name="token">The token.</param>
        /// <returns></returns>
        bool Execute(Window window, ActionJob job, CancellationToken token);
    }
}
