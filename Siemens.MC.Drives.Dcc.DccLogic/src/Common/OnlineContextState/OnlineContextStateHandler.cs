using System;
using System.Collections.Generic;
using Siemens.Automation.Basics;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Dcc.DccLogic.Consistency;
using Siemens.Welrator.ES.Interfaces;
using BusinessLogic = Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.DomainServices;

namespace Siemens.MC.Drives.Dcc.DccLogic.Common.OnlineContextState
{
    /// <summary>
    /// Instances of this class are used to determine which OnlineSystemChange happened, such that the proper information
    /// can be given within a Banner which typically is fed by the corresponding Views of the LogicEditors
    /// </summary>
    internal class OnlineContextStateHandler : IDeviceProtectionStateProvider
    {
        #region fields

        /// <summary>
        /// maintains which flags are set and passes this to event listeners if anything changes
        /// </summary>
        private OnlineContextStates m_OnlineContextState;

        /// <summary>
        /// Notification of know how protection change.
        /// </summary>
        private DeviceKnowHowProtectionStateHandler m_KnowHowProtectionStateHandler;

        /// <summary>
        /// Notification of write protection change.
        /// </summary>
        private DeviceWriteProtectionStateHandler m_WriteProtectionStateHandler;

        /// <summary>
        /// Notification of consistency change.
        /// </summary>
        private ConsistencyStateHandler m_ConsistencyStateHandler;

        /// <summary>
        /// Member for OnlineService, which is used in all three functions that are called at this time.
        /// </summary>
        private IOnlineService m_OnlineService;

        /// <summary>
        /// DomainObject of either resource or all charts
        /// </summary>
        protected IDomainObject m_DomainObject;

        /// <summary>
        /// Holds the DriveObject (OfflineDriveObject is assumed) under which the Chart is located or will be
        /// </summary>
        protected readonly ICoreObject m_DriveObject;

        /// <summary>
        /// Holds the workingContext so it can be used to determine the Online / Offline state
        /// </summary>
        protected readonly IWorkingContext m_WorkingContext;

        #endregion

        #region properties

        /// <summary>
        /// The setter raises the change event only when the flag set really differs. Assigning an
        /// equal value is silent.
        /// </summary>
        protected OnlineContextStates OnlineContextState
        {
            get
            {
                return m_OnlineContextState;
            }

            set
            {
                if (value.Equals(m_OnlineContextState))
                {
                    return;
                }

                m_OnlineContextState = value;
                OnlineContextStateChangedEvent?.Invoke(this, new OnlineContextStateEventArgs(m_OnlineContextState));
            }
        }

        /// <summary>
        /// Gets the OnlineService from the working context.
        /// </summary>
        private IOnlineService OnlineService => m_OnlineService ?? (m_OnlineService = (IOnlineService)this.m_WorkingContext.DlcManager.Load(DlcServiceIds.s_OnlineService, false));

        #endregion

        /// <summary>constructor</summary>
        /// <param name="workingContext">Workingcontext (needed to determine the online state)</param>
        /// <param name="offlineOrOnlineCoreObject">offlineOrOnlineCoreObject</param>
        protected OnlineContextStateHandler(IWorkingContext workingContext, ICoreObject offlineOrOnlineCoreObject)
        {
            m_DriveObject = offlineOrOnlineCoreObject;
            m_WorkingContext = workingContext;
        }

        /// <summary>
        /// Creates a new instance of an deviceStateProvider that only provides device protection states.
        /// </summary>
        /// <param name="workingContext">Workingcontext (needed to determine the online state)</param>
        /// <param name="offlineOrOnlineCoreObject">offlineOrOnlineCoreObject</param>
        internal static IDeviceProtectionStateProvider CreateInstanceForDeviceStateOnly(IWorkingContext workingContext, ICoreObject offlineOrOnlineCoreObject)
        {
            // Base instance without a domain object. It never follows consistency and has no
            // listener; it only keeps the protection flags for IsDeviceWriteProtected and
            // IsDeviceKnowhowProtected.
            OnlineContextStateHandler onlineContextStateHandler = new OnlineContextStateHandler(workingContext, offlineOrOnlineCoreObject);
            onlineContextStateHandler.RegisterForDeviceStates();
            return onlineContextStateHandler;
        }

        #region public events

        /// <summary>This event gets fired if any chart sequence state changes</summary>
        protected event EventHandler<OnlineContextStateEventArgs> OnlineContextStateChangedEvent;

        #endregion

        /// <summary>
        /// Unregister from events
        /// </summary>
        /// <param name="onOnlineContextStateChanged">onOnlineContextStateChanged</param>
        internal virtual void Unregister(EventHandler<OnlineContextStateEventArgs> onOnlineContextStateChanged)
        {
            // The listener is removed before the state is cleared, so it does not receive this
            // final change to None.
            OnlineContextStateChangedEvent -= onOnlineContextStateChanged;
            this.OnlineContextState = OnlineContextStates.None; // clear state
        }

        internal void RegisterAndEvaluateOnlineContextState(EventHandler<OnlineContextStateEventArgs> onOnlineContextStateChanged)
        {
            Register(onOnlineContextStateChanged);
            // Raised unconditionally because the setter stays silent when registration leaves the
            // flags unchanged, for example still None. This way a new listener always gets the
            // current state once.
            OnlineContextStateChangedEvent?.Invoke(this, new OnlineContextStateEventArgs(m_OnlineContextState));
        }

        // Default implementation is empty - only implemented for ChartSequence / ChartEditor
        internal virtual List<string> GetTooltipForOnlineContextState()
        {
            return new List<string>();
        }

        #region IDeviceProtectionStateProvider implementation

        /// <summary>
        /// Checks whether the chart sequence / editor is write protected.
        /// </summary>
        /// <returns>Evaluated write protection state for the device.</returns>
        public bool IsDeviceWriteProtected()
        {
            // Reads the cached flags, so the result is false until a protection handler has been
            // created and has reported.
            return this.OnlineContextState.HasFlag(OnlineContextStates.DeviceWriteProtectionIsActive);
        }

        /// <summary>
        /// Checks whether the chart sequence / editor is know how protected.
        /// </summary>
        /// <returns>Evaluated knowhow protection state for the device.</returns>
        public bool IsDeviceKnowhowProtected()
        {
            return this.OnlineContextState.HasFlag(OnlineContextStates.DeviceKnowHowProtectionIsActive);
        }

        #endregion

        #region protected methods

        /// <summary>
        /// Device states are evaluated before the listener is attached, so those initial changes do
        /// not reach it. RegisterAndEvaluateOnlineContextState sends the resulting state
        /// afterwards.
        /// </summary>
        protected virtual void Register(EventHandler<OnlineContextStateEventArgs> onOnlineContextStateChanged)
        {
            RegisterForDeviceStates();

            OnlineContextStateChangedEvent += onOnlineContextStateChanged;
        }

        protected void RegisterForConsistencyStateChange(OnlineContextStates consistencyState)
        {
            // A handler without a domain object never follows consistency.
            if (m_DomainObject == null)
            {
                return;
            }

            // The handler is created once and repeated calls only re-evaluate it. Without an
            // OnlineService nothing is created, and the evaluation below does nothing.
            if (OnlineService != null && m_ConsistencyStateHandler == null)
            {
                // Register for consistency semantic state change.
                m_ConsistencyStateHandler = new ConsistencyStateHandler(m_DomainObject, m_WorkingContext);
                // The captured flag lets each subclass map consistency to its own flag, chart or
                // sequence.
                m_ConsistencyStateHandler.RegisterForConsistencyStateChange(
                   chartSequenceConsistencyState => SetOrClearFlag(consistencyState, IsKnownToBeInconsistent(chartSequenceConsistencyState)));
            }

            // Evaluate initial states. This will generate change event!
            m_ConsistencyStateHandler?.PerformOnConsistencyStateChange();
        }

        protected void UnregisterFromConsistencyStateChange()
        {
            m_ConsistencyStateHandler?.UnregisterForConsistencyStateChange();
            // Cleared so that the next registration builds a fresh handler.
            m_ConsistencyStateHandler = null;
        }

        protected void RegisterForKnowHowProtectionStateChange()
        {
            if (OnlineService != null && m_KnowHowProtectionStateHandler == null)
            {
                ICoreObject driveObject = GetOnlineControlUnitCoreObjectIfAvailable();
                // Without an online control unit no handler is created and the flag keeps its
                // value. A later registration tries again because the field stays null.
                if (driveObject == null)
                {
                    return;
                }

                m_KnowHowProtectionStateHandler = new DeviceKnowHowProtectionStateHandler(driveObject);
                m_KnowHowProtectionStateHandler.RegisterForKnowHowProtectionStateChanged(
                    knowHowProtectionState => SetOrClearFlag(OnlineContextStates.DeviceKnowHowProtectionIsActive, knowHowProtectionState));
            }

            // Evaluate initial states. This will generate change event!
            m_KnowHowProtectionStateHandler?.PerformOnKnowHowProtectionChanged();
        }

        protected void UnregisterFromKnowHowProtectionStateChange()
        {
            m_KnowHowProtectionStateHandler?.UnregisterForKnowHowProtectionStateChanged();
            m_KnowHowProtectionStateHandler = null;
        }

        protected void RegisterForWriteProtectionStateChange()
        {
            if (OnlineService != null && m_WriteProtectionStateHandler == null)
            {
                ICoreObject driveObject = GetOnlineControlUnitCoreObjectIfAvailable();
                if (driveObject == null)
                {
                    return;
                }

                m_WriteProtectionStateHandler = new DeviceWriteProtectionStateHandler(driveObject);
                m_WriteProtectionStateHandler.RegisterForWriteProtectionStateChanged(
                    writeProtectionState => SetOrClearFlag(OnlineContextStates.DeviceWriteProtectionIsActive, writeProtectionState));
            }

            // Evaluate initial states. This will generate change event!
            m_WriteProtectionStateHandler?.PerformOnWriteProtectionChanged();
        }

        protected void UnregisterFromWriteProtectionStateChange()
        {
            m_WriteProtectionStateHandler?.UnregisterForWriteProtectionStateChanged();
            m_WriteProtectionStateHandler = null;
        }

        /// <summary>
        /// Sets or clears only the given bits. Example: with state ChartIsInconsistent |
        /// DeviceWriteProtectionIsActive, clearing DeviceWriteProtectionIsActive leaves
        /// ChartIsInconsistent and raises exactly one change event.
        /// </summary>
        protected void SetOrClearFlag(OnlineContextStates flag, bool setFlag)
        {
            if (setFlag)
            {
                this.OnlineContextState |= flag;
            }
            else
            {
                this.OnlineContextState &= ~flag;
            }
        }

        #endregion

        #region private methods

        private void RegisterForDeviceStates()
        {
            // Subclasses call both again after this. Because of the null checks, those later calls
            // only re-evaluate.
            RegisterForWriteProtectionStateChange();
            RegisterForKnowHowProtectionStateChange();
        }

        private static bool IsKnownToBeInconsistent(ConsistencyState consistencyState)
        {
            // Any state not listed here clears the inconsistency flag.
            return (consistencyState == ConsistencyState.Different ||
                    consistencyState == ConsistencyState.OnlyAExists ||
                    consistencyState == ConsistencyState.OnlyBExists ||
                    consistencyState == ConsistencyState.Incompatible);
        }

        /// <summary>
        /// Gets the main non-programmable target of the drive object and, if it is offline data,
        /// its online counterpart from the OnlineService. Returns null if none is available.
        /// </summary>
        private ICoreObject GetOnlineControlUnitCoreObjectIfAvailable()
        {
            var ctData = DccDeviceNavigation.GetMainNonProgrammableTargetData(m_DriveObject);
            if (ctData == null)
            {
                return null; // Possible in case of communication errors during block copying to device
            }

            // Offline data is mapped to its online counterpart. The result is null when
            // OnlineService is unavailable or no online object is found.
            if (!BusinessLogic.UDriveObject.IsOnlineObjectData(ctData))
            {
                ctData = OnlineService?.FindOnlineObject(ctData);
            }

            return ctData;
        }

        #endregion
    }
}
