/*
 * Keeps the banner state for the chart sequence view. It follows the chart-editor handler but does
 * not track monitoring mode, and it reports consistency through ChartSequenceIsInconsistent.
 * Registration adds protection and consistency subscriptions on top of the base, and Unregister
 * removes them before the base clears the state.
 */
using System;
using System.Collections.Generic;
using Siemens.Automation.Basics;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.Welrator.ES.Interfaces;
using BusinessLogic = Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.Automation.ObjectFrame;

namespace Siemens.MC.Drives.Dcc.DccLogic.Common.OnlineContextState
{
    internal class ChartSequenceOnlineContextStateHandler : OnlineContextStateHandler
    {
        /// <summary><see cref="IDomainObject"/> of the resource which holds this <see cref="BusinessLogic.UChartContainer"/></summary>
        /// <param name="domainObject">domainObject</param>
        /// <param name="workingContext">Workingcontext</param>
        /// <param name="offlineOrOnlineCoreObject">offlineOrOnlineCoreObject</param>
        internal ChartSequenceOnlineContextStateHandler(
            IDomainObject domainObject,
            IWorkingContext workingContext,
            ICoreObject offlineOrOnlineCoreObject)
            : base(workingContext, offlineOrOnlineCoreObject)
        {
            // The domain object of the chart container; the consistency handler needs it.
            m_DomainObject = domainObject;
        }


        protected override void Register(EventHandler<OnlineContextStateEventArgs> onOnlineContextStateChanged)
        {
            // The base attaches the listener, so the re-evaluations in the next calls reach it.
            base.Register(onOnlineContextStateChanged);
            RegisterForWriteProtectionStateChange();
            RegisterForKnowHowProtectionStateChange();
            // Inconsistency for this view sets ChartSequenceIsInconsistent.
            RegisterForConsistencyStateChange(OnlineContextStates.ChartSequenceIsInconsistent);
        }

        /// <summary>
        /// Unregister from events
        /// </summary>
        /// <param name="onOnlineContextStateChanged">onOnlineContextStateChanged</param>
        internal override void Unregister(EventHandler<OnlineContextStateEventArgs> onOnlineContextStateChanged)
        {
            // Subscriptions are released before the base call resets the state to None.
            UnregisterFromConsistencyStateChange();
            UnregisterFromKnowHowProtectionStateChange();
            UnregisterFromWriteProtectionStateChange();
            base.Unregister(onOnlineContextStateChanged);
        }

        internal override List<string> GetTooltipForOnlineContextState()
        {
            // The sequence-view tooltips ignore the chart-editor and monitoring flags.
            return (OnlineContextUIBannerTooltipProvider.UIBannerXmlTooltipsForChartSequenceView(this.OnlineContextState));
        }
    }
}
