/*
 * Keeps a connection state (Monitoring or Parameterization) for each drive object core object and
 * lets listeners subscribe to its changes. Every member goes through
 * GetOrCreateMonitoringStateHolder, so the first query, set, registration or unregistration for a
 * core object creates its holder, starting in the parameterization state. SetState replaces the
 * state and notifies that holder's listeners with a flag that is true only for Monitoring.
 */
using System;
using Siemens.Automation.ObjectFrame;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Dcc.Common.Base;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.MC.Drives.Dcc.DccLogic.Online
{
    /// <summary>
    /// Collects status information about monitoring or parametrization of devices.
    /// Concurrent-safe.
    /// </summary>
    internal class MonitoringModeTracker : AbstractDlcBase, IDccMonitoringModeService
    {
        private readonly DccConditionalWeakTableHelper<ICoreObject, MonitoringStateHolder>
            m_MonitoringModeStateOfDriveObjects = new DccConditionalWeakTableHelper<ICoreObject, MonitoringStateHolder>();

        public bool IsChartMonitoringActivated(UChart uChart)
        {
            // A drive object whose state was never set reports Parameterization here, so the
            // result is false.
            return ConnectionState.Monitoring == GetOrCreateMonitoringStateHolder(uChart.DriveObject.CoreObject).State;
        }

        internal void SetState(ICoreObject driveObjectOfflineCoreObject, ConnectionState connectionState)
        {
            GetOrCreateMonitoringStateHolder(driveObjectOfflineCoreObject).Set(connectionState);
        }

        internal void RegisterForMonitoringModeStateChange(ICoreObject driveObject, EventHandler<bool> eventHandler)
        {
            GetOrCreateMonitoringStateHolder(driveObject).RegisterForStateChange(eventHandler);
        }

        internal void UnregisterFromMonitoringModeStateChange(ICoreObject driveObject, EventHandler<bool> eventHandler)
        {
            // Unregistering also creates a holder when none exists yet for the object.
            GetOrCreateMonitoringStateHolder(driveObject).UnregisterFromStateChange(eventHandler);
        }

        private MonitoringStateHolder GetOrCreateMonitoringStateHolder(ICoreObject key)
        {
            return m_MonitoringModeStateOfDriveObjects.GetOrCreateObject(key, () => new MonitoringStateHolder(), null);
        }

        private class MonitoringStateHolder
        {
            private const ConnectionState s_InitialMonitoringState = ConnectionState.Parameterization;

            public ConnectionState State { get; private set; }

            /// <summary>
            /// Subscribers receive this holder as the sender, not the tracker.
            /// </summary>
            private event EventHandler<bool> m_MonitoringModeChanged;

            public MonitoringStateHolder()
            {
                State = s_InitialMonitoringState;
            }

            public void Set(ConnectionState value)
            {
                State = value;
                // Listeners are notified on every call, even when the new value equals the old
                // one; any state other than Monitoring is passed as false.
                m_MonitoringModeChanged?.Invoke(this, value == ConnectionState.Monitoring);
            }

            public void RegisterForStateChange(EventHandler<bool> eventHandler)
            {
                m_MonitoringModeChanged += eventHandler;
            }

            public void UnregisterFromStateChange(EventHandler<bool> eventHandler)
            {
                m_MonitoringModeChanged -= eventHandler;
            }
        }
    }
}
