/*
 * Serializable login-time options holding the save-file settings, the save locations and the OCR
 * choices, with defaults taken from SettingDefault: language Auto, image enhancement on, blank
 * removal off.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace EvdaRel.Model.UserSetting.Data
{
    
    [DataContract]
    public class OptionAtLogin : IExtensibleDataObject
    {
        public OptionAtLogin()
        {
            Initialize(new StreamingContext());
        }

        /// <summary>
        /// DataContractSerializer does not run the constructor, so this runs before members are
        /// read. Any member absent from the stored data keeps the default set here, and the
        /// constructor calls the same method so both paths share one set of defaults.
        /// </summary>
        [OnDeserializing]
        private void Initialize(StreamingContext context)
        {
            FileInfo = new SaveFileInfo();
            OcrLanguage = SettingDefault.OCR_LANGUAGE;
            OcrImageEnhancement = SettingDefault.OCR_IMAGE_ENHANCEMENT;
            OcrRemoveBlank = SettingDefault.OCR_REMOVE_BLANK;
            FileLocationList = new List<SaveDirectory>();
        }

        [DataMember]
        public SaveFileInfo FileInfo { get; set; }

        [DataMember]
        public IList<SaveDirectory> FileLocationList { get; set; }

        [DataMember]
        public string OcrLanguage { get; set; }

        [DataMember]
        public bool OcrImageEnhancement { get; set; }

        [DataMember]
        public bool OcrRemoveBlank { get; set; }

        /// <summary>
        /// Holds members unknown to this class so they survive a read-and-write round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
    }
}
