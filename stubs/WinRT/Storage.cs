// Stand-in for the WinRT storage types (Windows.Storage, Windows.Storage.Streams) that 003 calls:
// plain files and streams of this machine behind the same names, returning Tasks.
using System;
using System.IO;
using System.Threading.Tasks;
using Windows.Storage.Streams;

namespace Windows.Storage
{
    /// <summary>
    /// Maps WinRT file opening and buffer writes onto local FileStreams, with Tasks in place of
    /// WinRT async operations.
    /// </summary>
    public enum FileAccessMode
    {
        Read,
        ReadWrite
    }

    public class StorageFile
    {
        private string path;

        public static Task<StorageFile> GetFileFromPathAsync(string path)
        {
            if (!File.Exists(path))
            {
                throw new FileNotFoundException(path);
            }
            return Task.FromResult(new StorageFile { path = path });
        }

        public Task<IRandomAccessStream> OpenAsync(FileAccessMode mode)
        {
            FileAccess access = mode == FileAccessMode.Read ? FileAccess.Read : FileAccess.ReadWrite;
            return Task.FromResult<IRandomAccessStream>(new FileRandomAccessStream(new FileStream(path, FileMode.Open, access)));
        }
    }
}

namespace Windows.Storage.Streams
{
    public enum InputStreamOptions
    {
        /// <summary>
        /// WinRT's InputStreamOptions also has Partial and ReadAhead; this stub offers only None.
        /// </summary>
        None
    }

    public interface IBuffer
    {
        uint Capacity { get; }
    }

    public interface IRandomAccessStream : IDisposable
    {
        Task WriteAsync(IBuffer buffer);
    }

    public class Buffer : IBuffer
    {
        public Buffer(uint capacity)
        {
            Capacity = capacity;
            Data = new byte[0];
        }

        public uint Capacity { get; private set; }

        internal byte[] Data { get; set; }
    }

    internal class FileRandomAccessStream : IRandomAccessStream
    {
        private readonly FileStream stream;

        public FileRandomAccessStream(FileStream stream)
        {
            this.stream = stream;
        }

        public Task WriteAsync(IBuffer buffer)
        {
            byte[] data = ((Buffer)buffer).Data;
            return stream.WriteAsync(data, 0, data.Length);
        }

        public void Dispose()
        {
            stream.Dispose();
        }
    }
}
