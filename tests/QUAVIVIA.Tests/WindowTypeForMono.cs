using System;
using System.Reflection;
using System.Reflection.Emit;

namespace QUAVIVIA.Tests
{
    /// <summary>
    /// Mono has no WPF: SbmService names System.Windows.Window in a signature (ShowLoginDialog), and
    /// Mono refuses to load the class unless that type resolves. This gives Mono an empty
    /// System.Windows.Window; no test creates or shows a window.
    /// </summary>
    public static class WindowTypeForMono
    {
        private static Assembly _assembly;

        public static void Install()
        {
            if (_assembly != null) return;
            var builder = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName("PresentationFramework"), AssemblyBuilderAccess.Run);
            builder.DefineDynamicModule("PresentationFramework").DefineType("System.Windows.Window", TypeAttributes.Public).CreateType();
            _assembly = builder;
            AppDomain.CurrentDomain.AssemblyResolve += (sender, e) => e.Name.StartsWith("PresentationFramework,") ? _assembly : null;
        }
    }
}
