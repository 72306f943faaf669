using System;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace SetupCommonLib.Tests
{
    /// <summary>
    /// Starts an installer under Mono as the setup that starts it would, against the Windows host
    /// stand-in (stubs/WinHost): the program with the sample ModelInfo.ini and driver packages in
    /// App; the current folder Host stands for %WINDIR% and System32 and holds WinHost.state. The
    /// registry of this test process and of the programs is one temporary folder.
    /// </summary>
    internal sealed class HostRun
    {
        public static readonly string RegistryPath = Path.Combine(Path.GetTempPath(), "registry-" + Guid.NewGuid());

        public static readonly string Sample = FindSample(AppDomain.CurrentDomain.BaseDirectory);

        public readonly string App;
        public readonly string Host;

        static HostRun()
        {
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", RegistryPath);
        }

        public HostRun(params string[] stateLines)
        {
            string root = Path.Combine(Path.GetTempPath(), "hostrun-" + Guid.NewGuid());
            App = Path.Combine(root, "app");
            Host = Path.Combine(root, "host");
            Directory.CreateDirectory(Host);
            CopyTree(Sample, App);
            string[] programFiles = { "ScnDrvInst.exe", "PrtDrvInst.exe", "SetupCommonLib.dll", "System.ServiceProcess.dll", "libWinHost.so" };
            foreach (string file in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory)
                                             .Where(f => programFiles.Any(p => Path.GetFileName(f).StartsWith(p))))
            {
                File.Copy(file, Path.Combine(App, Path.GetFileName(file)));
            }
            File.WriteAllLines(StatePath, stateLines);
        }

        public string StatePath => Path.Combine(Host, "WinHost.state");

        public string[] State => File.Exists(StatePath) ? File.ReadAllLines(StatePath) : new string[0];

        /// <summary>Runs the program (a windowless WinForms exe: it needs a display) and gives its exit code.</summary>
        public int Run(string exe, string arguments)
        {
            var start = new ProcessStartInfo("xvfb-run", $"-a -n {100 + (Guid.NewGuid().GetHashCode() & 0x7FFF)} -f {Path.Combine(Host, "Xauthority")} mono {Path.Combine(App, exe)} {arguments}")
            {
                WorkingDirectory = Host,
                UseShellExecute = false,
            };
            using (var process = Process.Start(start))
            {
                process.WaitForExit();
                return process.ExitCode;
            }
        }

        public static string BrMfInfoValue(string modelIFKey, string name)
        {
            // The key that BrMfInfo writes under (its private constant).
            string key = (string)typeof(BrMfInfo).GetNestedType("InConstants", System.Reflection.BindingFlags.NonPublic).GetField("REG_KEY_BRMFINFO").GetValue(null);
            return HandleRegistry.GetLocalMachineRegistryValue<string>(key + @"\" + modelIFKey, name);
        }

        private static string FindSample(string dir)
        {
            string sample = Path.Combine(dir, "stubs", "WinHost", "sample");
            return Directory.Exists(sample) ? sample : FindSample(Path.GetDirectoryName(dir.TrimEnd('/')));
        }

        private static void CopyTree(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (string file in Directory.GetFiles(from))
            {
                File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
            }
            foreach (string dir in Directory.GetDirectories(from))
            {
                CopyTree(dir, Path.Combine(to, Path.GetFileName(dir)));
            }
        }
    }
}
