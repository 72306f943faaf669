// Stand-in for the printer vendor's software plug-in "SW dlls\dlf0s001\DLF0S001.dll" (stubs/DLF0S001), which 008's
// TELRORIX.AsemblyLoader.VendorDllLoader loads and SoftwareVendorAPI calls; only the members that the suite calls.
// The installed vendor software is the file InstalledSoftware.txt beside this DLL: after its top line, one line
// "module id<TAB>version" a module. A vendor module's document on the update server is a file document as the
// server's others (version, installer, size, execution); the install parameters are kept for this process.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using IF;
using TELRORIX.XmlHelper;

namespace DLF0S001
{
    public class VendorSoftware : IFApi
    {
        private static readonly Dictionary<string, ModuleSw> s_verify = new Dictionary<string, ModuleSw>();

        /// <summary>Installed modules: module id to version.</summary>
        private static Dictionary<string, string> Installed()
        {
            string file = Path.Combine(Path.GetDirectoryName(typeof(VendorSoftware).Assembly.Location), "InstalledSoftware.txt");
            return File.ReadAllLines(file).Skip(1).Select(line => line.Split('\t')).Where(parts => parts.Length == 2)
                .ToDictionary(parts => parts[0], parts => parts[1].Trim());
        }

        private static void Write<T>(string file, T data)
        {
            file = file.Replace('\\', Path.DirectorySeparatorChar);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            using (var stream = File.Create(file))
            {
                new XmlSerializer(typeof(T)).Serialize(stream, data);
            }
        }

        public override bool SiGetSwList(ref string outSwListFileName, string inType, string inName)
        {
            var list = new SwList();
            foreach (string id in Installed().Keys)
            {
                list.Body.listSw.Add(new SwList.sw { update = new SwList.Update { module_id = id } });
            }
            Write(outSwListFileName, list);
            return true;
        }

        /// <summary>Information on an installed module whose server version is newer; false for any other.</summary>
        public override bool SiGetSwInfo(string inSwId, string inRetrievedSwInfoFileName, string outSwInfoFileName, ref int outResultCode)
        {
            string current;
            if (!Installed().TryGetValue(inSwId, out current))
            {
                return false;
            }
            XmlServer.File file;
            using (var stream = File.OpenRead(inRetrievedSwInfoFileName.Replace('\\', Path.DirectorySeparatorChar)))
            {
                file = ((XmlServer)new XmlSerializer(typeof(XmlServer)).Deserialize(stream)).body.file;
            }
            if (file.version.Count == 0 || new Version(current).CompareTo(new Version(file.version[0].value)) >= 0)
            {
                return false;
            }
            var info = new SwInfo();
            info.Body.sw_info.module_id = inSwId;
            info.Body.sw_info.url.Add(new SwInfo.file_url { type = "file", value = file.href });
            info.Body.sw_info.release_des.AddRange(file.description.Select(d => new SwInfo.ReleaseDescription { value = d.value }));
            info.Body.sw_info.version = new SwInfo.SwVersion { current_version = current, server_version = file.version[0].value };
            s_verify[inSwId] = new ModuleSw
            {
                moduleID = inSwId, ExecCom = file.execution.execcommand.com, ExecDir = file.execution.execcommand.dir, ExecPar = file.execution.execcommand.par,
                ExecLog = file.execution.extract.log, ExtractPar = file.execution.extract.par, ExtractType = file.execution.extract.type, verify = file.verify.size
            };
            Write(outSwInfoFileName, info);
            return true;
        }

        public override ModuleSw SiGetVerify(string moduleID)
        {
            ModuleSw module;
            return s_verify.TryGetValue(moduleID, out module) ? module : null;
        }

        public override bool SiSetVerify(ModuleSw module)
        {
            s_verify[module.moduleID] = module;
            return true;
        }

        /// <summary>Runs the downloaded installer with the module's parameters; its exit code is the result.</summary>
        public override bool SiSwUpdate(string inRetrievedFileName, string inModuleId, ref int outResultCode)
        {
            ModuleSw module = SiGetVerify(inModuleId);
            var start = new ProcessStartInfo(inRetrievedFileName.Replace('\\', Path.DirectorySeparatorChar), module == null ? string.Empty : module.ExecPar);
            start.UseShellExecute = false;
            start.WindowStyle = ProcessWindowStyle.Hidden;
            using (Process process = Process.Start(start))
            {
                process.WaitForExit();
                outResultCode = process.ExitCode;
            }
            return outResultCode == 0;
        }
    }
}
