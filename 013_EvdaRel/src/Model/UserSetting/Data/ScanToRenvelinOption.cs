/*
 * Serializable root that holds only the login-time options. Because Initialize also runs before
 * deserialization, OptionAtLogin is populated with defaults when the stored data omits it.
 */
using System.Runtime.Serialization;
namespace EvdaRel.Model.UserSetting.Data
{
    [DataContract]
    public class ScanToRenvelinOption : IExtensibleDataObject
    {
        public ScanToRenvelinOption()
        {
            Initialize(new StreamingContext());  
        }

        [OnDeserializing]
        private void Initialize(StreamingContext context)
        {

            OptionAtLogin = new OptionAtLogin();
        }

        [DataMember]
        public OptionAtLogin OptionAtLogin { set; get; }
        
        public ExtensionDataObject ExtensionData { get; set; }
    }
}
