using System;
using System.IO;
using System.Reflection;
using EvdaRel.Common.Log;

namespace EvdaRel.Model.SbmCommon.Loader
{
    /// <summary>
    /// Creates a connector type by its full name from the assembly named by its first namespace
    /// part (BRIVANIA.RenvelinSbmService -> BRIVANIA.dll) beside this library.
    /// </summary>
    public class DphsbmLoader
    {
        public object GetInstance(string typeName)
        {
            Logger.WriteInfo("DphsbmLoader.GetInstance: Start (type = {0})", typeName);
            try
            {
                string folder = Path.GetDirectoryName(typeof(DphsbmLoader).Assembly.Location);
                string assemblyPath = Path.Combine(folder, typeName.Substring(0, typeName.IndexOf('.')) + ".dll");
                Type type = Assembly.LoadFrom(assemblyPath).GetType(typeName, true);
                return Activator.CreateInstance(type);
            }
            catch (Exception ex)
            {
                Logger.WriteError(ex, "DphsbmLoader.GetInstance: Exception");
                return null;
            }
        }
    }
}
