/*
 * Puts a DataContractSerializer for T behind IStreamSerializer. Serialize returns a new in-memory
 * XML stream that the caller owns and disposes. Deserialize casts whatever object the stream holds
 * to T.
 */
using System.IO;
using System.Runtime.Serialization;

namespace EvdaRel.Model.Io.Service
{
    /// <summary>
    /// DataContractシリアライザー(Stream)。ユーザー設定([DataMember]/[OnDeserializing])用
    /// </summary>
    public class DataContractStreamSerializer<T> : IStreamSerializer<T>
    {
        private DataContractSerializer _serializer = new DataContractSerializer(typeof(T));

        public Stream Serialize(T data)
        {
            var stream = new MemoryStream();
            _serializer.WriteObject(stream, data);
            // Rewinds to the start, because WriteObject leaves the position at the end and a
            // caller copying the stream would otherwise get no bytes.
            stream.Seek(0, SeekOrigin.Begin);
            return stream;
        }

        public T Deserialize(Stream stream)
        {
            return (T)_serializer.ReadObject(stream);
        }
    }
}
