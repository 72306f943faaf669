/*
 * Maps a dhUserProfile XML root holding repeated dhProfileData elements onto a list of
 * ProfileData.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using RENTAVEX.Controller.MyAction;

namespace RENTAVEX.Model.MyObject
{
    [XmlRoot("dhUserProfile")]
    public class UserProfile
    {
        List<ProfileData> dhProfileData = new List<ProfileData>();

        [XmlElement("dhProfileData")]
        public List<ProfileData> DHProfileData
        {
            set { this.dhProfileData = value; }
            get { return this.dhProfileData; }
        }

        /// <summary>
        /// MemberwiseClone copies only the list reference, so the copy and the original share the
        /// same ProfileData list and see each other's changes to it.
        /// </summary>
        public UserProfile ShallowCopy()
        {
            return (UserProfile)this.MemberwiseClone();
        }
    }
}
