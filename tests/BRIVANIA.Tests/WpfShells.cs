using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace BRIVANIA.Tests
{
    /// <summary>
    /// Mono has no WPF: the WPF types that the host and the connector name in their signatures and fields are
    /// given to the runtime as empty types, so that the classes load and their non-WPF jobs run.
    /// </summary>
    public static class WpfShells
    {
        private static readonly Dictionary<string, string> _sources = new Dictionary<string, string>
        {
            { "PresentationFramework", "namespace System.Windows { public class Window { } public class Style { } public class Application { public static Application Current { get { return new Application(); } } public object TryFindResource(object key) { return null; } } }" },
            { "PresentationCore", "namespace System.Windows.Media.Imaging { public class BitmapImage : System.Windows.Media.ImageSource { public BitmapImage() { } public BitmapImage(System.Uri uri) { } } } namespace System.Windows.Input { public class Cursor { } }"
                + " namespace System.Windows { public enum Visibility { Visible, Hidden, Collapsed } } namespace System.Windows.Media { public class ImageSource { } public enum Stretch { None, Fill, Uniform, UniformToFill } }" },
        };

        private static readonly Dictionary<string, Assembly> _built = new Dictionary<string, Assembly>();

        /// <summary>
        /// Builds the empty types first (building them while the runtime waits for them would block it).
        /// </summary>
        public static void Install(string folder)
        {
            foreach (KeyValuePair<string, string> source in _sources)
            {
                string path = Path.Combine(folder, source.Key + ".dll");
                CompilerResults results = new Microsoft.CSharp.CSharpCodeProvider().CompileAssemblyFromSource(
                    new CompilerParameters(new[] { "System.dll" }, path), "[assembly: System.Reflection.AssemblyVersion(\"4.0.0.0\")] " + source.Value);
                _built[source.Key] = results.CompiledAssembly;
            }
            AppDomain.CurrentDomain.AssemblyResolve += (sender, e) =>
            {
                Assembly assembly;
                return _built.TryGetValue(new AssemblyName(e.Name).Name, out assembly) ? assembly : null;
            };
        }
    }
}
