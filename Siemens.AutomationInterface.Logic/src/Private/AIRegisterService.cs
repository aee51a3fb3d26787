using System.Globalization;
using System.Runtime.InteropServices;
using Siemens.AutomationInterface.Logic.Interfaces;

namespace Siemens.AutomationInterface.Logic.Private
{
    /// <summary>
    /// Connects a client to the data-exchange core in ServiceInvocation.dll, which starts its
    /// adapters on the first connection, and disconnects it again.
    /// </summary>
    public sealed class AIRegisterService : IAIRegisterService
    {
        public ResultCode AIRegister(CultureInfo culture)
        {
            return ServiceInvocationDll.AIRegister(culture == null ? CultureInfo.CurrentUICulture.LCID : culture.LCID);
        }

        public ResultCode AIUnregister()
        {
            return ServiceInvocationDll.AIUnregister();
        }

        private class ServiceInvocationDll
        {
            [DllImport("ServiceInvocation.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
            public static extern ResultCode AIRegister(int lcid);
            [DllImport("ServiceInvocation.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
            public static extern ResultCode AIUnregister();
        }
    }
}
