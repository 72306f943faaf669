/*
 * Gives the same stream contract as the data-contract serializer but uses XmlSerializer, so the
 * public read-write members of T decide what is written, not [DataMember] attributes.
 */
using System.IO;
using System.Xml.Serialization;

namespace EvdaRel.Model.Io.Service
{
    /// <summary>
    /// Xmlシリアライザー(Stream)
    /// </summary>
    public class XmlStreamSerializer<T> : IStreamSerializer<T>
    {
        private XmlSerializer _serializer = new XmlSerializer(typeof(T));

        public Stream Serialize(T data)
        {
            var stream = new MemoryStream();
            _serializer.Serialize(stream, data);
            // Resets the position to zero so the returned stream is read from its first byte.
            stream.Seek(0, SeekOrigin.Begin);
            return stream;
        }

        public T Deserialize(Stream stream)
        {
            return (T)_serializer.Deserialize(stream);
        }
    }
}
