using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using EvdaRel.Model.SbmCommon.Loader;

namespace EvdaRel.Tests
{
    /// <summary>
    /// Test double of the connector BRIVANIA.dll, compiled beside EvdaRel.dll where DphsbmLoader
    /// looks for it. It offers the actions of the ids that a test sets and keeps the parameters of
    /// the last action run.
    /// </summary>
    public static class FakeConnector
    {
        private static readonly Lazy<string> _path = new Lazy<string>(() =>
        {
            string path = Path.Combine(Path.GetDirectoryName(typeof(DphsbmLoader).Assembly.Location), "BRIVANIA.dll");
            CompilerResults results = new Microsoft.CSharp.CSharpCodeProvider().CompileAssemblyFromSource(
                new CompilerParameters(new[] { "System.dll", "System.Core.dll" }, path),
                "using System.Collections.Generic; using System.Linq; using System.Threading; namespace BRIVANIA {" +
                " public class RenvelinSbmService { public static string[] Ids = new string[0];" +
                " public List<object> GetActions() { return Ids.Select(id => (object)new ScanAction(id)).ToList(); } }" +
                " public class ScanAction { public static IDictionary<string, object> Param; public ScanAction(string id) { ScanActionId = id; }" +
                " public string ScanActionId { get; private set; }" +
                " public bool Execute(IDictionary<string, object> param, CancellationToken token) { Param = param; return true; } } }");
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

        public static void SetActions(params string[] ids)
        {
            Assembly.LoadFrom(_path.Value).GetType("BRIVANIA.RenvelinSbmService").GetField("Ids").SetValue(null, ids);
        }

        public static IDictionary<string, object> LastParameters()
        {
            return (IDictionary<string, object>)Assembly.LoadFrom(_path.Value).GetType("BRIVANIA.ScanAction").GetField("Param").GetValue(null);
        }
    }
}
