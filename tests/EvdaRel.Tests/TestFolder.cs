/*
 * Gives each test its own temporary folder, named with a fresh GUID, and a helper that writes a
 * text file into it and returns its path.
 */
using System;
using System.IO;

namespace EvdaRel.Tests
{
    /// <summary>A fresh folder under the temp folder, deleted on Dispose.</summary>
    public sealed class TestFolder : IDisposable
    {
        public string Path { get; } = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "evdarel-" + Guid.NewGuid().ToString("N"));

        public TestFolder()
        {
            Directory.CreateDirectory(Path);
        }

        public string Write(string name, string text)
        {
            string file = System.IO.Path.Combine(Path, name);
            File.WriteAllText(file, text);
            return file;
        }

        public void Dispose()
        {
            // A deletion that fails with an IOException is ignored rather than failing the test.
            try { Directory.Delete(Path, true); } catch (IOException) { }
        }
    }
}
