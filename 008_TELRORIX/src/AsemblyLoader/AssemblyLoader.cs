/*
 * Loads one assembly from disk and creates instances of its public classes for the type a caller
 * asks for. VendorDllLoader builds one AssemblyLoader for a fixed DLL in its static constructor.
 * SoftwareVendorAPI's static constructor takes an IF.IFApi implementation from that loader and
 * then forwards every call to it, so the first use of SoftwareVendorAPI loads the DLL.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

using System.Runtime.Serialization.Json;

namespace TELRORIX.AsemblyLoader
{
    public class AssemblyLoader
    {
        private Type[] _exportedTypes;
        private Dictionary<Type, Type> _cache = new Dictionary<Type, Type>();

        public AssemblyLoader(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                throw new ArgumentException("path");
            }
            Assembly assembly = Assembly.LoadFrom(path); 
            _exportedTypes = assembly.GetExportedTypes();
        }

        /// <summary>
        /// Returns a new instance on each call, of the first exported class that can be assigned to
        /// T and has a public parameterless constructor. Only the chosen type is cached. When
        /// nothing matches, it returns null and caches nothing, so the next call searches again; it
        /// also returns null if the search or construction throws.
        /// </summary>
        public T GetInstance<T>() where T : class
        {
            try
            {
                Type type;
                if (!_cache.TryGetValue(typeof(T), out type))
                {
                    // Types are checked in GetExportedTypes order, so if two classes match, the
                    // first one listed is chosen and stays chosen for T.
                    var allowedTypes = _exportedTypes.Where(it => it.IsClass && typeof(T).IsAssignableFrom(it) && it.GetConstructor(Type.EmptyTypes) != null);
                    if (allowedTypes.Count() == 0)
                        return null;
                    type = allowedTypes.First();
                    _cache.Add(typeof(T), type);
                }
                return type == null ? null : Activator.CreateInstance(type) as T;
            }
            catch (Exception)
            {
                return null;
            }
        }        
    }

    public class SoftwareVendorAPI : IF.IFApi
    {
        private static IF.IFApi _entity = null;
        private static SoftwareVendorAPI _current = null;

        static SoftwareVendorAPI()
        {

            // _current is set only after this check, so Current is still null here on the single
            // run of the static constructor, and the vendor instance is always fetched.
            if (Current == null)
            {
                // This call runs VendorDllLoader's static constructor, which loads the DLL;
                // _entity is null if no exported class matches.
                _entity = VendorDllLoader.GetInstance<IF.IFApi>();
            }
            _current = new SoftwareVendorAPI();
        }

        public new static SoftwareVendorAPI Current
        {
            get
            {
                return _current;
            }
        }

        public new bool SiGetSwList(ref string outSwListFileName, string inType, string inName)
        {
            return _entity.SiGetSwList(ref outSwListFileName, inType, inName);
        }

        public new bool SiCheckSw(string inSwId, string inType, string inName)
        {
            return _entity.SiCheckSw(inSwId, inType, inName);
        }

        public new bool SiGetLaunchCommand(
            string inLaunchSwFileName, 
            ref string outLaunchCommand, 
            ref int ioLaunchCommandStrSize)
        {
            return _entity.SiGetLaunchCommand(inLaunchSwFileName, ref outLaunchCommand, ref ioLaunchCommandStrSize);
        }

        public new bool SiLaunchSw(string inLaunchSwFileName)
        {
            return _entity.SiLaunchSw(inLaunchSwFileName);
        }

        public new bool SiGetSwInfo(string inSwId, string inRetrievedSwInfoFileName, string outSwInfoFileName, ref int outResultCode)
        {
           return _entity.SiGetSwInfo(inSwId, inRetrievedSwInfoFileName, outSwInfoFileName, ref  outResultCode);
        }

        public new bool SiSwUpdate(string inRetrievedFileName, string inModuleId, ref int outResultCode)
        {
            return _entity.SiSwUpdate(inRetrievedFileName, inModuleId, ref outResultCode);
        }

        public new IF.ModuleSw SiGetVerify(string moduleID)
        {
            return _entity.SiGetVerify(moduleID);
        }

        public new bool SiSetVerify(IF.ModuleSw module)
        {
            return _entity.SiSetVerify(module);
        }


    }    

    public class VendorDllLoader
    {
        static string _filePath = string.Empty;
        static readonly AssemblyLoader _loader=null ;
        static VendorDllLoader()
        {
            if (_loader == null)
            {
                string fullPathFile = Common.BRATEVEXUtility.GetCurrentPathApp("SW dlls\\dlf0s001\\DLF0S001.dll");

                Common.LogCtrl.WritelogInfo("VendorDllLoader/fullPathFileINI: " + fullPathFile);
                string fullPathFileINI =fullPathFile;
                Common.LogCtrl.WritelogInfo("VendorDllLoader/filePath: " + fullPathFileINI);
                // If loading throws, the exception escapes the static constructor. The first use
                // of VendorDllLoader, and of SoftwareVendorAPI through it, then throws
                // TypeInitializationException, and the type stays unusable for the rest of the
                // application domain.
                _loader = new AssemblyLoader(fullPathFileINI);
            }
        }

        public static T GetInstance<T>() where T : class
        {
            return _loader.GetInstance<T>();
        }        
    }
}
