using System;
using System.IO;

namespace Suite.Tests
{
    /// <summary>
    /// Fresh AllUsers and per-user data folders of one test (ALLUSERSPROFILE, XDG_DATA_HOME), with the suite's
    /// shared data folder "Printer Hub" as the installer leaves it; deleted on Dispose.
    /// </summary>
    public sealed class DataFolders : IDisposable
    {
        public readonly string Root = Path.Combine(Path.GetTempPath(), "suite-" + Guid.NewGuid().ToString("N"));

        public DataFolders()
        {
            Environment.SetEnvironmentVariable("ALLUSERSPROFILE", Path.Combine(Root, "AllUsers"));
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Root, "User"));
            Directory.CreateDirectory(Data(string.Empty));
        }

        /// <summary>Path in the shared data folder.</summary>
        public string Data(string name)
        {
            return Path.Combine(Root, "AllUsers", "Printer Hub", name);
        }

        public void Dispose()
        {
            try { Directory.Delete(Root, true); } catch (IOException) { }
        }
    }
}
