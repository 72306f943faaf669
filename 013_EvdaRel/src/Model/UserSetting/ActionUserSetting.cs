/*
 * Holds the action settings of one device and stores them as DataContract XML in a file named from
 * a fixed prefix plus the device id. The constructor and deserialization both start from the same
 * defaults. Load copies a stored copy into this instance only when its model matches, and Save
 * writes this instance as it is. ExtensionData carries members this class does not know, so they
 * survive a load followed by a save.
 */
using System.Runtime.Serialization;
using EvdaRel.Common.Log;
using EvdaRel.Model.ImageAction;
using EvdaRel.Model.UserSetting.Data;

namespace EvdaRel.Model.UserSetting
{
    /// <summary>
    /// デバイスごとのアクション設定 (選択アクションと ScanToRenvelin の設定)
    /// </summary>
    [DataContract]
    public class ActionUserSetting : IExtensibleDataObject
    {
        private static readonly string FILENAME_PREFIX = "Action_";

        private string _deviceId;

        public ActionUserSetting(string deviceId)
        {
            _deviceId = deviceId;
            Initialize(new StreamingContext());
        }

        /// <summary>
        /// DataContractSerializer does not run constructors, so this hook sets the defaults before
        /// the stored members are read; any member missing from the file keeps its default.
        /// </summary>
        [OnDeserializing]
        private void Initialize(StreamingContext context)
        {
            Action = SettingDefault.ACTION_TYPE;
            ScanToRenvelinOption = new ScanToRenvelinOption();
        }

        [DataMember]
        public string Model { get; set; }

        [DataMember]
        public string CymerelAccountName { get; set; }

        [DataMember]
        public ImageActionType Action { get; set; }

        [DataMember]
        public ScanToRenvelinOption ScanToRenvelinOption { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }

        public bool HasLocalData => UserSettingFile.Open<ActionUserSetting>(FILENAME_PREFIX + _deviceId).Exists;

        /// <summary>
        /// Data saved for another model stays unused, so the defaults remain.
        /// </summary>
        public void Load(string model)
        {
            ActionUserSetting data = UserSettingFile.Open<ActionUserSetting>(FILENAME_PREFIX + _deviceId).Load();
            // A stored Model of null never equals a non-null model, so such data is skipped in the
            // same way.
            if (data.Model != model)
            {
                Logger.WriteWarning("ActionUserSetting.Load: Model mismatch ({0} != {1})", data.Model ?? "", model ?? "");
                return;
            }

            Model = data.Model;
            CymerelAccountName = data.CymerelAccountName;
            Action = data.Action;
            ScanToRenvelinOption = data.ScanToRenvelinOption;
            ExtensionData = data.ExtensionData;
        }

        public void Save()
        {
            UserSettingFile.Open<ActionUserSetting>(FILENAME_PREFIX + _deviceId).Save(this);
        }
    }
}
