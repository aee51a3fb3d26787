/*
 * Keeps the banner state for a single chart editor. Registering subscribes to device write and
 * know-how protection, to the chart's consistency and to the drive object's monitoring mode. Each
 * notification sets or clears one flag in the base class's combined state, and any change raises
 * the state event. Unregister undoes each subscription before the base detaches the listener and
 * resets the state to None. Tooltips come from the chart-editor set in
 * OnlineContextUIBannerTooltipProvider.
 */
using System;
using System.Collections.Generic;
using Siemens.Automation.Basics;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Dcc.DccLogic.Consistency;
using Siemens.MC.Drives.Dcc.DccLogic.Online;
using Siemens.MC.Drives.Dcc.DccLogic.OnlineChange;
using Siemens.Welrator.ES.Interfaces;
using BusinessLogic = Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.Automation.ObjectFrame;

namespace Siemens.MC.Drives.Dcc.DccLogic.Common.OnlineContextState
{
    internal class ChartEditorOnlineContextStateHandler : OnlineContextStateHandler
    {
        /// <summary><see cref="IDomainObject"/> of the resource which holds this <see cref="Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic.UChartContainer"/></summary>
        /// <param name="chartDomainObject">chartDomainObject</param>
        /// <param name="workingContext">Workingcontext</param>
        /// <param name="offlineOrOnlineCoreObject">offlineOrOnlineCoreObject</param>
        internal ChartEditorOnlineContextStateHandler(
            IDomainObject chartDomainObject,
            IWorkingContext workingContext,
            ICoreObject offlineOrOnlineCoreObject)
            : base(workingContext, offlineOrOnlineCoreObject)
        {
            // Assigned after the base constructor and used later by the consistency and
            // monitoring-mode code.
            m_DomainObject = chartDomainObject;
        }

        /// <summary>
        /// Unregister from events
        /// </summary>
        /// <param name="onOnlineContextStateChange">onOnlineContextStateChange</param>
        internal override void Unregister(EventHandler<OnlineContextStateEventArgs> onOnlineContextStateChange)
        {
            // Subscriptions are removed before base.Unregister, which detaches the listener and
            // then clears the state to None.
            UnregisterFromMonitoringModeStateChange();
            UnregisterFromConsistencyStateChange();
            UnregisterFromKnowHowProtectionStateChange();
            UnregisterFromWriteProtectionStateChange();
            base.Unregister(onOnlineContextStateChange);
        }

        protected override void Register(EventHandler<OnlineContextStateEventArgs> onOnlineContextStateChanged)
        {
            // base.Register creates the write and know-how handlers before the listener is
            // attached. The two calls after it find those handlers already present, so they only
            // re-evaluate, and that evaluation now reaches the listener.
            base.Register(onOnlineContextStateChanged);
            RegisterForMonitoringModeStateChange();
            RegisterForWriteProtectionStateChange();
            RegisterForKnowHowProtectionStateChange();
            // This view reports inconsistency through the ChartIsInconsistent flag.
            RegisterForConsistencyStateChange(OnlineContextStates.ChartIsInconsistent);
        }

        internal override List<string> GetTooltipForOnlineContextState()
        {
            return (OnlineContextUIBannerTooltipProvider.UIBannerXmlTooltipsForChartEditor(this.OnlineContextState));
        }

        #region Monitoring mode

        private void RegisterForMonitoringModeStateChange()
        {
            // The tracker is fetched from the DLC manager on every call and is not cached.
            var monitoringModeTracker =
                (MonitoringModeTracker)m_WorkingContext.DlcManager.Load(DlcServiceIds.s_DccMonitoringModeTracker);

            monitoringModeTracker.RegisterForMonitoringModeStateChange(
                m_DriveObject,
                OnMonitoringModeStateChanged);

            // The initial monitoring state is pushed only when the domain object is a chart;
            // otherwise the flag waits for the first tracker notification.
            if (m_DomainObject != null && BusinessLogic.UChart.IsChart(m_DomainObject))
            {
                var chart = new BusinessLogic.UChart(m_DomainObject);

                // fire initial state
                OnMonitoringModeStateChanged(this, monitoringModeTracker.IsChartMonitoringActivated(chart));
            }
        }

        private void UnregisterFromMonitoringModeStateChange()
        {
            var monitoringModeTracker =
                (MonitoringModeTracker)m_WorkingContext.DlcManager.Load(DlcServiceIds.s_DccMonitoringModeTracker);

            monitoringModeTracker.UnregisterFromMonitoringModeStateChange(
                m_DriveObject,
                OnMonitoringModeStateChanged);
        }

        private void OnMonitoringModeStateChanged(object sender, bool monitoringModeOn)
        {
            // The device is rebuilt from m_DomainObject on each notification.
            IDccCompatibleDevice dccCompatibleDevice =
                new SinamicsDevice(Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic.UDevice.GetDevice(m_DomainObject), m_WorkingContext);

            // On devices without online engineering, the flag is left as it was.
            if (!dccCompatibleDevice.GetOnlineEngineeringDeviceInformation().SupportsOnlineEngineering)
            {
                return;
            }
           
          // Only ChartEditorIsOnline changes here. The other flags keep their values.
          SetOrClearFlag(OnlineContextStates.ChartEditorIsOnline, monitoringModeOn);
        }

        #endregion
    }
}
