/*
 * Stores the chosen path, display path and selection state of one save location, keyed by Id;
 * ExtensionData carries unknown stored members through a load and save.
 */
using System.Runtime.Serialization;

namespace EvdaRel.Model.UserSetting.Data
{
    /// <summary>
    /// 保存先ごとの設定 (ISaveLocation の LocationId で対応付け)
    /// </summary>
    [DataContract]
    public class SaveDirectory : IExtensibleDataObject
    {
        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public string Path { get; set; }

        [DataMember]
        public string DisplayPath { get; set; }

        [DataMember]
        public bool IsSelected { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }
}
