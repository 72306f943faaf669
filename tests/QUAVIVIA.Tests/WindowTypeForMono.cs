using System;
using System.Reflection;
using System.Reflection.Emit;

namespace QUAVIVIA.Tests
{
    /// <summary>
    /// Mono has no WPF: SbmService names System.Windows.Window in a signature (ShowLoginDialog), and
    /// Mono refuses to load the class unless that type resolves. This gives Mono an empty
    /// System.Windows.Window and UserControl, and an Application with no Current (TaskHelper names
    /// it); no test creates or shows a window.
    /// </summary>
    public static class WindowTypeForMono
    {
        private static Assembly _assembly;

        public static void Install()
        {
            if (_assembly != null) return;
            var builder = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName("PresentationFramework"), AssemblyBuilderAccess.Run);
            var module = builder.DefineDynamicModule("PresentationFramework");
            module.DefineType("System.Windows.Window", TypeAttributes.Public).CreateType();
            module.DefineType("System.Windows.Controls.UserControl", TypeAttributes.Public).CreateType();
            TypeBuilder application = module.DefineType("System.Windows.Application", TypeAttributes.Public,
                Type.GetType("System.Windows.Threading.DispatcherObject, WindowsBase, Version=4.0.0.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35"));
            MethodBuilder current = application.DefineMethod("get_Current", MethodAttributes.Public | MethodAttributes.Static | MethodAttributes.SpecialName, application, Type.EmptyTypes);
            current.GetILGenerator().Emit(OpCodes.Ldnull);
            current.GetILGenerator().Emit(OpCodes.Ret);
            application.DefineProperty("Current", PropertyAttributes.None, application, null).SetGetMethod(current);
            application.CreateType();
            _assembly = builder;
            AppDomain.CurrentDomain.AssemblyResolve += (sender, e) => e.Name.StartsWith("PresentationFramework,") ? _assembly : null;
        }
    }
}
