/*
 * Keeps the scan folder in one settings file with a fixed name. Load reads it only when the file
 * exists, so without that file ScanFolder keeps whatever value it already had. Save writes the
 * current value.
 */
using System.Runtime.Serialization;

namespace EvdaRel.Model.UserSetting
{
    /// <summary>
    /// スキャン保存フォルダの設定。保存がなければ ScanFolder は null のまま。
    /// </summary>
    [DataContract]
    public class SavePathUserSetting : IExtensibleDataObject
    {
        private static readonly string FILENAME = "SavePath";

        [DataMember]
        public string ScanFolder { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }

        public void Load()
        {
            var file = UserSettingFile.Open<SavePathUserSetting>(FILENAME);
            if (file.Exists)
            {
                ScanFolder = file.Load().ScanFolder;
            }
        }

        public void Save()
        {
            UserSettingFile.Open<SavePathUserSetting>(FILENAME).Save(this);
        }
    }
}
