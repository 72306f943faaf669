/*
 * Wraps XmlStreamSerializer<T> to convert objects to XML text and back. Serialize takes the stream
 * that the wrapped serializer produces, rewinds it when it can seek, and reads it to the end as a
 * string. Deserialize encodes the string as UTF-8 into a MemoryStream and hands it to the wrapped
 * serializer. Null input throws ArgumentException in both directions.
 */
using EvdaRel.Common.Log;
using System;
using System.IO;
using System.Text;
using System.Xml.Serialization;

namespace EvdaRel.Model.Io.Service
{
    /// <summary>
    /// Xmlシリアライザー(String)
    /// </summary>
    public class XmlStringSerializer<T>
    {
        private XmlStreamSerializer<T> _serializer = new XmlStreamSerializer<T>();

        /// <summary>
        /// シリアライズ
        /// </summary>
        /// <param name="data">データ</param>
        /// <returns>XML文字列</returns>
        public string Serialize(T data)
        {
            if (data == null)
            {
                throw new ArgumentException("data");
            }

            Logger.WriteInfo("XmlStringSerializer.Serialize: Start");

            Stream stream = null;
            StreamReader streamReader = null;
            try
            {
                stream = _serializer.Serialize(data);
                // The returned stream may be positioned after the written data, so it is rewound.
                // A stream that cannot seek is read from its current position.
                if (stream.CanSeek)
                {
                    stream.Seek(0, SeekOrigin.Begin);
                }

                streamReader = new StreamReader(stream);
                return streamReader.ReadToEnd();
            }
            finally
            {
                // Disposing the StreamReader also disposes the stream, so the stream is disposed
                // directly only when the reader was never created.
                if (streamReader != null)
                {
                    streamReader.Dispose();
                }
                else if (stream != null)
                {
                    stream.Dispose();
                }
            }
        }

        /// <summary>
        /// DeSerialize
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public T Deserialize(string data)
        {
            if (data == null)
            {
                throw new ArgumentException("data");
            }

            Logger.WriteInfo("XmlStringSerializer.Deserialize: Start");

            // The MemoryStream is disposed when Deserialize returns, so the wrapped serializer
            // must finish reading before then.
            using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(data)))
            {
                return _serializer.Deserialize(stream);
            }
        }
    }
}
