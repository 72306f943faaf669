/*
 * Serializable logout-time options holding the save-file settings and save locations. Both default
 * to a fresh SaveFileInfo and an empty list, on construction and before deserialization alike, so
 * neither is null when the stored data omits it.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace EvdaRel.Model.UserSetting.Data
{
    [DataContract]
    public class OptionAtLogout : IExtensibleDataObject
    {
        public OptionAtLogout()
        {
            Initialize(new StreamingContext());
        }

        [OnDeserializing]
        private void Initialize(StreamingContext context)
        {
            FileInfo = new SaveFileInfo();
            FileLocationList = new List<SaveDirectory>();
        }

        [DataMember]
        public SaveFileInfo FileInfo { get; set; }

        [DataMember]
        public IList<SaveDirectory> FileLocationList { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }
}
