/*
 * Serializable save-file settings: the format, whether pages are bundled, and the file password.
 * Initialize runs from the constructor and before deserialization, so missing members default to
 * an empty format, no bundling and an empty password.
 */
using System.Runtime.Serialization;

namespace EvdaRel.Model.UserSetting.Data
{
    [DataContract]
    public class SaveFileInfo : IExtensibleDataObject
    {
        public SaveFileInfo()
        {
            Initialize(new StreamingContext());
        }

        [OnDeserializing]
        private void Initialize(StreamingContext context)
        {
            FileFormat = "";
            BundlePage = SettingDefault.BUNDLE_PAGE;
            FilePassword = SettingDefault.FILE_PASSWORD;
        }

        [DataMember]
        public string FileFormat { set; get; }
        
        [DataMember]
        public bool BundlePage { set; get; }
        
        [DataMember]
        public string FilePassword { set; get; }

        public ExtensionDataObject ExtensionData { get; set; }
    }
}
