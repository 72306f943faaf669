/*
 * Holds an XML-serializable profile entry whose dhData JSON string is kept alongside a parsed
 * dynamic view, which DeserializeDHData builds through UserProfileConverter.
 */
using System;
using System.Web.Script.Serialization;
using System.Xml.Serialization;
using TELRORIX.Common;

namespace RENTAVEX.Controller.MyAction
{
    public class ProfileData
    {
        [XmlElement("dhDeviceName")]
        public string DHDeviceName
        {
            get { return dhDeviceName; }
            set { dhDeviceName = value; }
        }

        [XmlElement("dhData")]
        public string DHData
        {
            get
            {
                // Once parsed, the string is rebuilt from the object on every read, so changes
                // made through GetDHDataObject are written back when the profile is serialized.
                if (dhDataObject != null)
                {
                    dhData = dhDataObject.ToString();
                }
                return dhData;
            }
            set
            {
                dhData = value;
                DeserializeDHData();
            }
        }

        public dynamic GetDHDataObject()
        {
            return dhDataObject;
        }

        private void DeserializeDHData()
        {
            try
            {
                var serializer = new JavaScriptSerializer();
                serializer.RegisterConverters(new[] { new UserProfileConverter() });
                this.dhDataObject = serializer.Deserialize(dhData, typeof(object));
            }
            catch (Exception ex)
            {
                // On bad JSON the error is logged and dhDataObject keeps its previous value, so
                // the getter may then return JSON built from the earlier data.
                LogCtrl.WritelogError(ex);
            }
        }
        private string dhDeviceName = string.Empty;
        private string dhData = string.Empty;
        private dynamic dhDataObject;
    }
}
