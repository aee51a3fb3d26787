/*
 * Keeps at most one live proxy per offline target. A static dictionary maps each target to a weak
 * reference, so a proxy that has been garbage-collected is rebuilt on the next lookup and the new
 * weak reference overwrites the stale entry. The online service argument is used only when a new
 * proxy is created.
 */
using System;
using System.Collections.Generic;
using Siemens.Automation.DomainServices;
using Siemens.Automation.ObjectFrame;

namespace Siemens.MC.Drives.Dcc.DccLogic.OnlineTreeIntegration
{
    internal static class RealOnlineDeviceProxyFactory
    {
        private static readonly Dictionary<ICoreObject, WeakReference<RealOnlineDeviceProxy>> s_Offline2OnlineDeviceProxies =
            new Dictionary<ICoreObject, WeakReference<RealOnlineDeviceProxy>>();

        public static RealOnlineDeviceProxy LookupConsistencyData(ICoreObject offlineNonProgrammableTarget,
            IOnlineService onlineService)
        {
            RealOnlineDeviceProxy onlineDeviceProxy = null;
            if(s_Offline2OnlineDeviceProxies.TryGetValue(offlineNonProgrammableTarget, out WeakReference<RealOnlineDeviceProxy> weak))
            {
                // TryGetTarget leaves the variable null when the proxy was collected, which leads
                // into creation below.
                weak.TryGetTarget(out onlineDeviceProxy);
            }

            if(onlineDeviceProxy == null)
            {
                onlineDeviceProxy = new RealOnlineDeviceProxy(offlineNonProgrammableTarget, onlineService);
                s_Offline2OnlineDeviceProxies[offlineNonProgrammableTarget] = new WeakReference<RealOnlineDeviceProxy>(onlineDeviceProxy);
            }

            return onlineDeviceProxy;
        }
    }
}
