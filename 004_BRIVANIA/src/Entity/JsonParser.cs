using System.IO;
using System.Runtime.Serialization.Json;
using System.Text;

namespace BRIVANIA.Entity
{
    /// <summary>
    /// JSON of the cloud service to and from the entities (DataContractJsonSerializer).
    /// </summary>
    public static class JsonParser
    {
        public static T Parse<T>(string json)
        {
            using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(json)))
            {
                return (T)new DataContractJsonSerializer(typeof(T)).ReadObject(stream);
            }
        }

        /// <summary>
        /// Reads the body of the response; the response is closed afterwards.
        /// </summary>
        public static T Parse<T>(ClouldResponse response)
        {
            using (Stream stream = response.HttpResponse.GetResponseStream())
            using (var reader = new StreamReader(stream))
            {
                return Parse<T>(reader.ReadToEnd());
            }
        }

        public static string ParseToString(object value)
        {
            using (var stream = new MemoryStream())
            {
                new DataContractJsonSerializer(value.GetType()).WriteObject(stream, value);
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }
    }
}
