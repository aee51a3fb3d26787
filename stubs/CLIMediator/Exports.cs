// Stand-in for the data-exchange core's native libraries: the entry points that Forwarder.c passes calls on to.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.InteropServices;

namespace CLIMediator
{
    /// <summary>
    /// Hands the forwarder of a native library a function pointer to the method of the same name in the class named
    /// after the library. The pointer's signature is the method's, with the same marshalling as the caller's import.
    /// </summary>
    public static class Exports
    {
        private static ModuleBuilder s_Module;
        private static readonly List<Delegate> s_Targets = new List<Delegate>();

        public static IntPtr Get(string library, string name)
        {
            MethodInfo method = typeof(Exports).Assembly.GetType("CLIMediator." + library).GetMethod(name);
            if (s_Module == null)
                s_Module = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName("CLIMediator.Exports"), AssemblyBuilderAccess.Run).DefineDynamicModule("Exports");
            TypeBuilder type = s_Module.DefineType(library + "." + name, TypeAttributes.Public | TypeAttributes.Sealed, typeof(MulticastDelegate));
            type.SetCustomAttribute(new CustomAttributeBuilder(typeof(UnmanagedFunctionPointerAttribute).GetConstructor(new[] { typeof(CallingConvention) }), new object[] { CallingConvention.Cdecl }));
            type.DefineConstructor(MethodAttributes.Public | MethodAttributes.HideBySig | MethodAttributes.SpecialName | MethodAttributes.RTSpecialName,
                CallingConventions.Standard, new[] { typeof(object), typeof(IntPtr) }).SetImplementationFlags(MethodImplAttributes.Runtime | MethodImplAttributes.Managed);
            ParameterInfo[] parameters = method.GetParameters();
            MethodBuilder invoke = type.DefineMethod("Invoke", MethodAttributes.Public | MethodAttributes.HideBySig | MethodAttributes.NewSlot | MethodAttributes.Virtual,
                method.ReturnType, parameters.Select(p => p.ParameterType).ToArray());
            invoke.SetImplementationFlags(MethodImplAttributes.Runtime | MethodImplAttributes.Managed);
            foreach (ParameterInfo parameter in parameters)
            {
                ParameterBuilder builder = invoke.DefineParameter(parameter.Position + 1, parameter.Attributes, parameter.Name);
                MarshalAsAttribute marshalAs = (MarshalAsAttribute)parameter.GetCustomAttributes(typeof(MarshalAsAttribute), false).FirstOrDefault();
                if (marshalAs != null)
                    builder.SetCustomAttribute(new CustomAttributeBuilder(typeof(MarshalAsAttribute).GetConstructor(new[] { typeof(UnmanagedType) }), new object[] { marshalAs.Value },
                        new[] { typeof(MarshalAsAttribute).GetField("SizeParamIndex") }, new object[] { marshalAs.SizeParamIndex }));
            }
            Delegate target = Delegate.CreateDelegate(type.CreateType(), method);
            s_Targets.Add(target);
            return Marshal.GetFunctionPointerForDelegate(target);
        }
    }
}
