/*
 * Defines the data-contract shapes for a cloud favorite: the entry that is saved, and the entry
 * read back, which adds an editable flag and keys its misc data differently.
 */
using System.Runtime.Serialization;

namespace BRIVANIA.Entity
{
    [DataContract]
    public class ClouldFavoritesSaveEntity
    {
        [DataMember(Name = EntityKeyConst.KEY_NAME)]
        public string Name { get; set; }

        [DataMember(Name = EntityKeyConst.KEY_VALUE)]
        public string Value { get; set; }

        /// <summary>
        /// This is a public field rather than a property. DataMember also applies to fields, so it
        /// is serialized under KEY_MISC_DATA, while the response type uses KEY_MISC.
        /// </summary>
        [DataMember(Name = EntityKeyConst.KEY_MISC_DATA)]
        public ClouldMiscFileUploadData MiscData;
    }

    public class ClouldFavoritesResponseEntity
    {
        [DataMember(Name = EntityKeyConst.KEY_IS_EDITABLE)]
        public bool IsEditable { get; set; }

        [DataMember(Name = EntityKeyConst.KEY_NAME)]
        public string Name { get; set; }

        [DataMember(Name = EntityKeyConst.KEY_MISC)]
        public ClouldMiscFileUploadData MiscData;

        [DataMember(Name = EntityKeyConst.KEY_VALUE)]
        public string Value { get; set; }
    }


}
