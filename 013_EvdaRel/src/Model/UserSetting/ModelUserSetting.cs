/*
 * Keeps settings for one model in a DataContract XML file named from a prefix plus the model.
 * Defaults are set both in the constructor and before deserialization. Load copies the stored
 * values without any check, and Save writes this instance.
 */
using System.Runtime.Serialization;

namespace EvdaRel.Model.UserSetting
{
    /// <summary>
    /// モデルごとの設定 (次回もアクションダイアログを表示するか)
    /// </summary>
    [DataContract]
    public class ModelUserSetting : IExtensibleDataObject
    {
        private static readonly string FILENAME_PREFIX = "Model_";

        private string _model;

        public ModelUserSetting(string model)
        {
            _model = model;
            Initialize(new StreamingContext());
        }

        [OnDeserializing]
        private void Initialize(StreamingContext context)
        {
            IsShowActionDialogNext = SettingDefault.IS_SHOW_ACTION_DIALOG;
        }

        [DataMember]
        public bool IsShowActionDialogNext { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }

        public bool HasLocalData => UserSettingFile.Open<ModelUserSetting>(FILENAME_PREFIX + _model).Exists;

        public void Load()
        {
            // Load makes no existence check, so callers check HasLocalData first; opening a
            // missing file throws.
            ModelUserSetting data = UserSettingFile.Open<ModelUserSetting>(FILENAME_PREFIX + _model).Load();
            IsShowActionDialogNext = data.IsShowActionDialogNext;
            ExtensionData = data.ExtensionData;
        }

        public void Save()
        {
            UserSettingFile.Open<ModelUserSetting>(FILENAME_PREFIX + _model).Save(this);
        }
    }
}
