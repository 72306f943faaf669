using System.Collections.Generic;
using System.Runtime.Serialization;

namespace TELRORIX.Entity
{
    /// <summary>
    /// Model
    /// </summary>
    [DataContract]
    public class Models
    {
        /// <summary>
        /// Có thể là List<Model1>, nhưng để cụ thể hơn ta dùng inner class Model nhé. 
        /// </summary>
        [DataMember(Name = "models")]
        public List<Model> ListModel { get; set; }

        /// <summary>
        /// Model insider class
        /// </summary>
        [DataContract]
        public class Model
        {
            /// <summary>
            /// DataMember names fix the serialized keys; renaming a property is safe but changing a
            /// Name breaks reading existing documents.
            /// </summary>
            [DataMember(Name = "model")]
            public string ModelName { get; set; }

            /// <summary>
            /// Là sku của model
            /// </summary>
            [DataMember(Name = "oid")]
            public string Oid { get; set; }

            /// <summary>
            /// Supply link
            /// </summary>
            [DataMember(Name = "supplysku")]
            public Lang Supply { get; set; }

            /// <summary>
            /// Link download manual
            /// </summary>
            [DataMember(Name = "ModelIdForManualURL")]
            public string ManualURL { get; set; }

            /// <summary>
            /// Link download firmware
            /// </summary>
            [DataMember(Name = "ModelIdForDownloadURL")]
            public string DownloadURL { get; set; }
        }

        /// <summary>
        /// List languages
        /// </summary>
        [DataContract]
        public class Lang : IExtensibleDataObject
        {
            /// <summary>
            /// Lang declares no members, so every incoming language entry is kept only in
            /// ExtensionData and is written back unchanged on serialization.
            /// </summary>
            public ExtensionDataObject ExtensionData { get; set; }
        }
    }
}
