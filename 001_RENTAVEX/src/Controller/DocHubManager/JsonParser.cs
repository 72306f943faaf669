/*
 * Converts between JSON and typed objects with DataContractJsonSerializer. It can read from a
 * string or from a ClouldResponse's HTTP body, and it can write an object back to a JSON string.
 */
using System;
using System.IO;
using System.Text;
using System.Windows;
using System.Runtime.Serialization.Json;

using RENTAVEX.Entity;
using RENTAVEX.Controller.DocHubManager;
using TELRORIX;


namespace RENTAVEX.Controller.DocHubManager
{
    public class JsonParser
    {
        public static T Parse<T>(String jsonString)
        {
            DataContractJsonSerializer json = CreateJsonSerializer<T>();
            // The string is encoded as UTF-8 bytes because the serializer reads a byte stream.
            MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(jsonString));
            return (T)json.ReadObject(stream);
        }

        public static T Parse<T>(ClouldResponse response)
        {
            DataContractJsonSerializer json = CreateJsonSerializer<T>();
            // The body is consumed in this single read and its stream is disposed afterwards.
            using (Stream stream = response.HttpResponse.GetResponseStream())
            {
                return (T)json.ReadObject(stream);
            }
        }

        public static String ParseToString<T>(T obj)
        {
            DataContractJsonSerializer json = CreateJsonSerializer<T>();
            using (MemoryStream stream = new MemoryStream())
            {
                json.WriteObject(stream, obj);
                // The rewind is required: after WriteObject the position sits at the end, and
                // ReadToEnd from there would return an empty string.
                stream.Position = 0;
                StreamReader reader = new StreamReader(stream);
                return reader.ReadToEnd();
            }
        }

        public static ListService ParseServices(ClouldResponse response)
        {
            return Parse<ListService>(response);
        }

        #region private functions
        private static DataContractJsonSerializer CreateJsonSerializer<T>()
        {
            return new DataContractJsonSerializer(typeof(T));
        }
        #endregion private functions
    }
}
