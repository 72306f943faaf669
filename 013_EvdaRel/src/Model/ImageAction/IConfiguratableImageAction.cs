namespace EvdaRel.Model.ImageAction
{
    using EvdaRel.Model.UserSetting;
    using System.Windows.Controls;

    /// <summary>
    /// 可以設定行為的影像行為介面
    /// 使用依序 Initialize->ApplySetting->SaveSetting
    /// </summary>
    public interface IConfiguratableImageAction : IImageAction
    {
        /// <summary>
        /// 設定UI
        /// </summary>
        UserControl SettingUi { get; }

        /// <summary>Initializes the specified setting with action setting data.</summary>
        /// <param name="setting">The setting.</param>
        /// <returns></returns>
        bool Initialize(ActionUserSetting setting);

        /// <summary>
        /// Gets a value indicating whether this instance is initialized.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is initialized; otherwise, <c>false</c>.
        /// </value>
        bool IsInitialized { get; }

        /// <summary>Applies the setting to UI.</summary>
        /// <param name="setting">The setting.</param>
        /// <returns></returns>
        bool ApplySetting(ActionUserSetting setting);

        /// <summary>Saves the setting when user want to save current setting at UI to setting data structure.</summary>
        /// <param name="setting">The setting.</param>
        /// <returns></returns>
        bool SaveSetting(ActionUserSetting setting);

        /// <summary>
        /// 如果沒有設定值 此值會為false 讓action button無法按下
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance can execute; otherwise, <c>false</c>.
        /// </value>
        bool CanExecute { get; }
    }
}
