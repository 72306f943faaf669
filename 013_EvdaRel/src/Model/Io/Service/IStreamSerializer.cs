namespace EvdaRel.Model.Io.Service
{
    using System.IO;

    /// <summary>
    /// Serialize/Deserialize data to/from IO Stream
    /// The data structure in IO Stream depending on implementation
    /// </summary>
    /// <typeparam name="T">The type of data want serialize and deserialize</typeparam>
    public interface IStreamSerializer<T>
    {
        /// <summary>
        /// Serialize data into stream.
        /// </summary>
        /// <param name="data">data type T</param>
        /// <returns>The Stream.</returns>
        Stream Serialize(T data);

        /// <summary>
        /// De serialize.
        /// </summary>
        /// <param name="stream">The stream.</param>
        /// <returns>T data type.</returns>
        T Deserialize(Stream stream);
    }
}
