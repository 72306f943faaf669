using System;
using System.Reflection;
using System.Reflection.Emit;

namespace RENTAVEX.Tests
{
    /// <summary>
    /// Mono has no WPF: the dashboard's entities name Visibility and image types in their fields, and
    /// Mono refuses to load such a class unless the type resolves. This gives Mono the enums Visibility and
    /// Stretch, and empty image and style classes; no test draws anything.
    /// </summary>
    public static class WpfTypesForMono
    {
        private static AssemblyBuilder _core;
        private static AssemblyBuilder _framework;

        public static void Install()
        {
            if (_core != null || Type.GetType("Mono.Runtime") == null) return;
            _core = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName("PresentationCore"), AssemblyBuilderAccess.Run);
            ModuleBuilder module = _core.DefineDynamicModule("PresentationCore");
            EnumBuilder visibility = module.DefineEnum("System.Windows.Visibility", TypeAttributes.Public, typeof(int));
            visibility.DefineLiteral("Visible", 0);
            visibility.DefineLiteral("Hidden", 1);
            visibility.DefineLiteral("Collapsed", 2);
            visibility.CreateType();
            EnumBuilder stretch = module.DefineEnum("System.Windows.Media.Stretch", TypeAttributes.Public, typeof(int));
            stretch.DefineLiteral("None", 0);
            stretch.DefineLiteral("Fill", 1);
            stretch.DefineLiteral("Uniform", 2);
            stretch.DefineLiteral("UniformToFill", 3);
            stretch.CreateType();
            Type imageSource = module.DefineType("System.Windows.Media.ImageSource", TypeAttributes.Public).CreateType();
            Type bitmapSource = module.DefineType("System.Windows.Media.Imaging.BitmapSource", TypeAttributes.Public, imageSource).CreateType();
            TypeBuilder bitmapImage = module.DefineType("System.Windows.Media.Imaging.BitmapImage", TypeAttributes.Public, bitmapSource);
            bitmapImage.DefineDefaultConstructor(MethodAttributes.Public);
            ILGenerator il = bitmapImage.DefineConstructor(MethodAttributes.Public, CallingConventions.Standard, new[] { typeof(Uri) }).GetILGenerator();
            il.Emit(OpCodes.Ldarg_0);
            il.Emit(OpCodes.Call, bitmapSource.GetConstructor(Type.EmptyTypes));
            il.Emit(OpCodes.Ret);
            bitmapImage.CreateType();
            module.DefineType("System.Windows.Input.Cursor", TypeAttributes.Public).CreateType();
            _framework = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName("PresentationFramework"), AssemblyBuilderAccess.Run);
            ModuleBuilder framework = _framework.DefineDynamicModule("PresentationFramework");
            framework.DefineType("System.Windows.Style", TypeAttributes.Public).CreateType();
            framework.DefineType("System.Windows.Window", TypeAttributes.Public).CreateType();
            framework.DefineType("System.Windows.Controls.UserControl", TypeAttributes.Public).CreateType();
            TypeBuilder application = framework.DefineType("System.Windows.Application", TypeAttributes.Public);
            ConstructorBuilder create = application.DefineDefaultConstructor(MethodAttributes.Public);
            MethodBuilder current = application.DefineMethod("get_Current", MethodAttributes.Public | MethodAttributes.Static | MethodAttributes.SpecialName, application, Type.EmptyTypes);
            current.GetILGenerator().Emit(OpCodes.Newobj, create);
            current.GetILGenerator().Emit(OpCodes.Ret);
            application.DefineProperty("Current", PropertyAttributes.None, application, null).SetGetMethod(current);
            MethodBuilder find = application.DefineMethod("TryFindResource", MethodAttributes.Public, typeof(object), new[] { typeof(object) });
            find.GetILGenerator().Emit(OpCodes.Ldnull);
            find.GetILGenerator().Emit(OpCodes.Ret);
            application.CreateType();
            AppDomain.CurrentDomain.AssemblyResolve += (sender, e) =>
                e.Name.StartsWith("PresentationCore,") ? _core : e.Name.StartsWith("PresentationFramework,") ? _framework : null;
        }
    }
}
