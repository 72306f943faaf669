/*
 * Loads an assembly from a path and uses MEF to get an exported instance of a requested type from
 * it. GetInstance builds a new catalog and container on every call, and it logs and returns null
 * whenever composition fails.
 */
using EvdaRel.Common.Log;
using System;
using System.ComponentModel.Composition.Hosting;
using System.Reflection;

namespace EvdaRel.Model.SbmCommon.Loader
{
    public class MefAssemblyLoader
    {
        Assembly asm;
        public MefAssemblyLoader(string path)
        {
            if (string.IsNullOrEmpty(path)) throw new ArgumentException("path");

            Logger.WriteInfo("AssemblyLoader.AssemblyLoader: Start (path = {0})", path);
            asm = Assembly.LoadFrom(path);
        }

        public T GetInstance<T>() where T : class
        {
            Logger.WriteInfo("AssemblyLoader.GetInstance: Start (type = {0})", typeof(T));

            try
            {
                var catalog = new AssemblyCatalog(asm);
                var container = new CompositionContainer(catalog);
                // Throws if no export of T exists or more than one does. The catch below turns
                // that into null.
                return container.GetExportedValue<T>();
            }
            catch(Exception ex)
            {
                Logger.WriteError(ex, "AssemblyLoader.GetInstance: Exception");
                return null;
            }
        }
    }
}
