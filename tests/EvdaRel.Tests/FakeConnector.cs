using System;
using System.CodeDom.Compiler;
using System.IO;
using EvdaRel.Model.SbmCommon.Loader;

namespace EvdaRel.Tests
{
    /// <summary>
    /// Test double of the connector BRIVANIA.dll, compiled beside EvdaRel.dll where DphsbmLoader
    /// looks for it.
    /// </summary>
    public static class FakeConnector
    {
        private static readonly Lazy<string> _path = new Lazy<string>(() =>
        {
            string path = Path.Combine(Path.GetDirectoryName(typeof(DphsbmLoader).Assembly.Location), "BRIVANIA.dll");
            CompilerResults results = new Microsoft.CSharp.CSharpCodeProvider().CompileAssemblyFromSource(
                new CompilerParameters(new[] { "System.dll" }, path),
                "namespace BRIVANIA { public class RenvelinSbmService { } }");
            if (results.Errors.HasErrors)
            {
                throw new InvalidOperationException(results.Errors[0].ToString());
            }
            return path;
        });

        public static void Install()
        {
            _ = _path.Value;
        }
    }
}
