/*
 * Loads and saves one object of type T at a fixed file path through a serializer that can be
 * swapped. Serializer must be set before Load or Save is called. IsCrypted chooses whether the
 * serialized bytes go straight to the file or through a temporary plain file that the native
 * encode and decode calls convert. Each call logs its start and opens and closes the file itself.
 */
using System;
using System.IO;
using EvdaRel.Common.Log;
using EvdaRel.Model.Io.Service;
using EvdaRel.Model.Native.Core;

namespace EvdaRel.Model.Io
{
    /// <summary>
    /// Serializer で直列化したデータをファイルへ読み書きする。
    /// IsCrypted のファイルは WinNativeCore の WncEncodeFile/WncDecodeFile を一時ファイル経由で通す。
    /// </summary>
    public class SerializedFileIo<T>
    {
        private readonly string _filePath;

        public SerializedFileIo(string filePath)
        {
            if (string.IsNullOrEmpty(filePath)) throw new ArgumentException("filePath");
            _filePath = filePath;
        }

        public bool IsCrypted { get; set; }

        public IStreamSerializer<T> Serializer { get; set; }

        public bool Exists => File.Exists(_filePath);

        public T Load()
        {
            Logger.WriteInfo("SerializedFileIo.Load: Start (filePath = {0})", _filePath);
            if (!IsCrypted)
            {
                using (var stream = File.OpenRead(_filePath))
                {
                    return Serializer.Deserialize(stream);
                }
            }

            // GetTempFileName creates an empty temp file with a unique name; the decode call fills
            // it from the encrypted file, and the finally block deletes it even when decoding or
            // deserializing throws.
            string plain = Path.GetTempFileName();
            try
            {
                NativeMethods.WncDecodeFile(plain, _filePath);
                using (var stream = File.OpenRead(plain))
                {
                    return Serializer.Deserialize(stream);
                }
            }
            finally
            {
                File.Delete(plain);
            }
        }

        public void Save(T data)
        {
            Logger.WriteInfo("SerializedFileIo.Save: Start (filePath = {0})", _filePath);
            // Creates the folder before writing, so the first save into a folder that does not
            // exist yet still succeeds.
            Directory.CreateDirectory(Path.GetDirectoryName(_filePath));
            // When crypted, the serialized bytes go to a temp file first and the encode call then
            // writes the real file from it; otherwise File.Create writes straight to _filePath and
            // replaces any existing file.
            string target = IsCrypted ? Path.GetTempFileName() : _filePath;
            try
            {
                using (var stream = Serializer.Serialize(data))
                using (var file = File.Create(target))
                {
                    stream.CopyTo(file);
                }

                if (IsCrypted)
                {
                    NativeMethods.WncEncodeFile(_filePath, target);
                }
            }
            finally
            {
                if (IsCrypted)
                {
                    // Only the crypted path uses a temp file, so only that file is removed; a
                    // plain target is the real file and must stay.
                    File.Delete(target);
                }
            }
        }
    }
}
