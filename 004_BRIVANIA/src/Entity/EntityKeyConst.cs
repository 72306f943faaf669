using System.Runtime.Serialization;

namespace BRIVANIA.Entity
{
    /// <summary>
    /// JSON member names of the favorite entities.
    /// </summary>
    public static class EntityKeyConst
    {
        public const string KEY_NAME = "name";
        public const string KEY_VALUE = "value";
        public const string KEY_MISC_DATA = "miscData";
        public const string KEY_MISC = "misc";
        public const string KEY_IS_EDITABLE = "isEditable";
    }

    /// <summary>
    /// Extra data of a favorite; none of its members is read.
    /// </summary>
    [DataContract]
    public class ClouldMiscFileUploadData
    {
    }
}
