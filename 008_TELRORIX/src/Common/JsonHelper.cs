using System;
using System.IO;
using System.Runtime.Serialization.Json;

namespace TELRORIX.Common
{
    /// <summary>
    /// Reads the JSON data files beside the program (models.json, supplyurls.json) into their DataContract classes.
    /// </summary>
    public static class JsonHelper
    {
        public static T ConvertJsonToObject<T>(string filePath) where T : class
        {
            try
            {
                using (var stream = File.OpenRead(filePath))
                {
                    return new DataContractJsonSerializer(typeof(T)).ReadObject(stream) as T;
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return null;
            }
        }
    }
}
