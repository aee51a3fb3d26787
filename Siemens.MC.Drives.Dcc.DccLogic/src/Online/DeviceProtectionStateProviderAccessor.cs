using Siemens.Automation.Basics;
using Siemens.Automation.ObjectFrame;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Dcc.DccLogic.Common.OnlineContextState;

namespace Siemens.MC.Drives.Dcc.DccLogic.Online
{
    /// <summary>
    /// A Singleton!
    /// Creates IDeviceProtectionStateProviders for context independent from the offline drive object.
    /// This are only needed in the single instance UI context 
    /// because States of DP and Confirmation option have no effect at all in not UI contexts.
    /// So technically we could use null object pattern for IDeviceProtectionStateProvider just for not UI context.
    /// But this would be too costly because of learning effort for all involved developers: 
    /// we would need a lot of if statements all over DCC!
    /// </summary>
    internal static class DeviceProtectionStateProviderAccessor
    {
        /// <summary>
        /// Static, so providers are shared across every working context in the process.
        /// </summary>
        private static readonly DccConditionalWeakTableHelper<ICoreObject, IDeviceProtectionStateProvider> s_DeviceToProviderMap =
            new DccConditionalWeakTableHelper<ICoreObject, IDeviceProtectionStateProvider>();

        /// <summary>
        /// One provider per device object. The working context from the first call for a device is
        /// captured, and later calls with another context get that same provider.
        /// </summary>
        public static IDeviceProtectionStateProvider GetOrCreateDriveProtectionStateProvider(ICoreObject device, IWorkingContext workingContext)
        {
            return s_DeviceToProviderMap.GetOrCreateObject(device,
                buildFunc: () =>
                {
                    // result provider is not needed to be handled during prepare
                    return OnlineContextStateHandler.CreateInstanceForDeviceStateOnly(workingContext, device);
                },
                prepareFunc: null);
        }
    }
}
