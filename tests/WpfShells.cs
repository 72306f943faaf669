using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace Suite.Tests
{
    /// <summary>
    /// Mono has no WPF: the WPF types that the host and the connector name in their signatures and fields are
    /// given to the runtime as empty types, so that the classes load and their non-WPF jobs run. The dashboard's
    /// start (001) also needs a window's Loaded event and LoadComponent, which do nothing, and the Startup
    /// event's arguments; its entities name Visibility, Stretch, image (which cannot be frozen) and style types, and Application.Current's
    /// TryFindResource finds nothing. The update prompt (002) names text blocks and a button, the file browser (001) a page,
    /// and the page edits' ScanUtils holds the crop adorner.
    /// </summary>
    public static class WpfShells
    {
        private static readonly Dictionary<string, string> _sources = new Dictionary<string, string>
        {
            { "PresentationCore", "namespace System.Windows.Media { public class ImageSource : System.Windows.Freezable {" +
                " protected override System.Windows.Freezable CreateInstanceCore() { return null; } protected override bool FreezeCore(bool isChecking) { return false; } } public enum Stretch { None, Fill, Uniform, UniformToFill } }" +
                " namespace System.Windows.Media.Imaging { public class BitmapSource : System.Windows.Media.ImageSource { } public class BitmapImage : BitmapSource { public BitmapImage() { } public BitmapImage(System.Uri uri) { } } }" +
                " namespace System.Windows.Input { public class Cursor { } }" +
                " namespace System.Windows { public enum Visibility { Visible, Hidden, Collapsed } public class RoutedEventArgs : System.EventArgs { } public delegate void RoutedEventHandler(object sender, RoutedEventArgs e); }" },
            { "PresentationFramework", "namespace System.Windows { public class FrameworkElement { public event RoutedEventHandler Loaded; } public class Window : FrameworkElement { } public class Style { }" +
                " public class Application : System.Windows.Threading.DispatcherObject { public static Application Current { get { return new Application(); } } public object TryFindResource(object key) { return null; }" +
                " public static void LoadComponent(object component, System.Uri resourceLocator) { } } public class StartupEventArgs : System.EventArgs { public string[] Args { get; set; } } }" +
                " namespace System.Windows.Controls { public class UserControl : System.Windows.FrameworkElement { } public class Page : System.Windows.FrameworkElement { }" +
                " public class TextBlock : System.Windows.FrameworkElement { } public class Button : System.Windows.FrameworkElement { } } namespace System.Windows.Documents { public class Adorner : System.Windows.FrameworkElement { } }" },
        };

        private static readonly Dictionary<string, Assembly> _built = new Dictionary<string, Assembly>();

        /// <summary>
        /// Builds the empty types first (building them while the runtime waits for them would block it), each
        /// assembly against those built before it.
        /// </summary>
        public static void Install(string folder = null)
        {
            if (_built.Count > 0)
            {
                return;
            }
            folder = folder ?? Path.Combine(Path.GetTempPath(), "wpf-shells-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            List<string> references = new List<string> { "System.dll", "WindowsBase.dll" };
            foreach (KeyValuePair<string, string> source in _sources)
            {
                string path = Path.Combine(folder, source.Key + ".dll");
                CompilerResults results = new Microsoft.CSharp.CSharpCodeProvider().CompileAssemblyFromSource(
                    new CompilerParameters(references.ToArray(), path), "[assembly: System.Reflection.AssemblyVersion(\"4.0.0.0\")] " + source.Value);
                _built[source.Key] = results.CompiledAssembly;
                references.Add(path);
            }
            AppDomain.CurrentDomain.AssemblyResolve += (sender, e) =>
            {
                Assembly assembly;
                return _built.TryGetValue(new AssemblyName(e.Name).Name, out assembly) ? assembly : null;
            };
        }
    }
}
