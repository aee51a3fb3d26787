/*
 * Keeps cyclic reads registered for the time slice config parameters of the runtime-group rows
 * currently in the grid body. Each grid rebuild recollects those parameter ids and restarts a
 * one-shot timer, so a burst of rebuilds leads to a single re-registration once rebuilding pauses;
 * Refresh re-registers without that delay. Re-registration runs as a job on the main thread, drops
 * the previous reader and creates a new one only while online with at least one visible parameter.
 * Value-change notifications are mapped back to matching rows, whose browsables raise their update
 * event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Timers;
using Siemens.Automation.UI.Controls.Grid;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.DccJob;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Notification;
using Siemens.MC.Drives.Dcc.DccLogic.RunSequence.Browsing;
using Utilities = Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Utilities;

namespace Siemens.MC.Drives.Dcc.DccLogic.RunSequence.Logic
{
    /// <summary>
    /// the delay time with which all runtime group parameters are monitored cyclically is increased 
    /// to avoid frequent registration / de-registration
    /// </summary>
    internal sealed class VisibleRuntimeGroupParameterManager : IDisposable
    {
        /// <summary>
        /// One-shot timer; set to null on dispose and on view closing.
        /// </summary>
        private Timer m_Timer;
        /// <summary>
        /// Reader from the latest registration, replaced each time registration is rebuilt.
        /// </summary>
        private DccRegisterCyclicParameterReader m_DccRegisterCyclicParameterReader;
        private readonly BrowsableGridEnvironment m_Environment;
        /// <summary>
        /// Milliseconds, as used by the timer's Interval.
        /// </summary>
        private readonly int m_TimerInterval = 300;
        /// <summary>
        /// Ids are unique here, so runtime groups sharing one config parameter register it only
        /// once.
        /// </summary>
        private readonly SortedSet<DccParameterIdentifier> m_VisibleParameters = new SortedSet<DccParameterIdentifier>();

        internal VisibleRuntimeGroupParameterManager(BrowsableGridEnvironment environment)
        {
            Utilities.Argument.VerifyNotNull(environment, "environment");

            m_Environment = environment;
            // AutoReset false makes the timer fire once per Start.
            m_Timer = new Timer {Interval = m_TimerInterval, AutoReset = false};
            m_Timer.Elapsed += OnTimed;
            // AssociatedGrid must already be assigned on the environment when this object is
            // created.
            m_Environment.AssociatedGrid.Body.VerticallyRebuiltEvent += OnGridRebuilt;
            m_Environment.ViewClosedEvent += FinalActionsOnViewClosing;
        }

        public void Dispose()
        {
            Dispose(true);
            // Take self off the finalization queue to prevent finalization code for this object to execute twice
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool isDisposing)
        {
            if (isDisposing)
            {
                m_Timer?.Dispose();
                m_Timer = null;
            }
        }

        /// <summary>
        /// Recollects the visible ids synchronously, then re-registers on the main thread at once
        /// instead of waiting for the timer.
        /// </summary>
        internal void Refresh()
        {
            RefreshVisibleParametersList();
            DccAsyncJob.ExecuteAsyncActionInMain(UpdateCyclicReadRegistration, "updateCyclicReadRegistrationJob");
        }

        private void UpdateCyclicReadRegistration()
        {
            if (m_Environment == null) return;
            if (m_Environment.ViewIsClosed) return;

            // Stopping the timer cancels a pending delayed re-registration, since this run already
            // covers the current list.
            UnregisterCyclicRead();
            m_Timer.Stop();

            // Offline, or with no runtime-group rows, nothing stays registered after the
            // unregister above.
            if (m_Environment.IsOnline && m_VisibleParameters.Count > 0)
            {
                m_DccRegisterCyclicParameterReader = new DccRegisterCyclicParameterReader(m_Environment.ActualCoreObject);
                m_DccRegisterCyclicParameterReader.RegisterParametersForCyclicRead(
                    m_VisibleParameters, Cycle.NonCritical, ((sender, eventArgs) => OnParametersChanged(sender, eventArgs)));
            }
        }

        private void UnregisterCyclicRead()
        {
            if (m_Environment.ViewIsClosed) return;

            m_DccRegisterCyclicParameterReader?.UnregisterCyclicRead();
        }

        private void OnGridRebuilt(object sender, System.EventArgs e)
        {
            RefreshVisibleParametersList();
            RestartTimer();
        }

        private void RefreshVisibleParametersList()
        {
            // Cleared before the closed check, so a closed view ends with an empty set.
            m_VisibleParameters.Clear();
            if (m_Environment.ViewIsClosed) return;

            foreach (Row row in m_Environment.AssociatedGrid.Body.Rows)
            {
                // Rows whose identifier is not a RuntimeGroupBrowsable are skipped.
                if (row.Identifier is RuntimeGroupBrowsable rtgBrowsable) AddToVisibleParemeters(rtgBrowsable);
            }
        }

        private void AddToVisibleParemeters(RuntimeGroupBrowsable rtgBrowsable)
        {
            Utilities.Argument.VerifyNotNull(rtgBrowsable, "rtgBrowsable");

            DccParameterIdentifier paramId = rtgBrowsable.GetAssignedTimeSliceConfigParameterId();
            if (!m_VisibleParameters.Contains(paramId)) m_VisibleParameters.Add(paramId);
        }

        /// <summary>
        /// Stop then Start restarts the countdown: rebuilds at 0, 100 and 200 ms give one elapse at
        /// about 500 ms.
        /// </summary>
        private void RestartTimer()
        {
            if (m_Timer != null)
            {
                m_Timer.Stop();
                m_Timer.Start();
            }
        }

        /// <summary>
        /// The timer raises Elapsed on a thread-pool thread, so the registration work is queued to
        /// the main thread.
        /// </summary>
        private void OnTimed(object source, EventArgs e)
        {
            if (m_Environment.ViewIsClosed) return;

            DccAsyncJob.ExecuteAsyncActionInMain(UpdateCyclicReadRegistration, "updateCyclicReadRegistrationJob");
        }

        /// <summary>Handles the ParametersChanged event of the CyclicReader control.</summary>
        private void OnParametersChanged(object sender, DccNotificationSubscriptionEventArgs e)
        {
            Utilities.Argument.VerifyNotNull(sender, "sender");
            Utilities.Argument.VerifyNotNull(e, "e");
            if (m_Environment.ViewIsClosed) return;

            // Only value-change notifications are handled; other notification types are ignored.
            if (e.DccAcxNotificationType == DccAcxNotificationType.OnParameterValueChanged)
            {
                // Rows are read on the main thread; the closed check is repeated because the view
                // can close before the job runs.
                DccAsyncJob.ExecuteAsyncActionInMain(() =>
                        {
                            IEnumerable<DccParameterIdentifier> changedParameters = e.GetFilterParameters();
                            Utilities.Argument.VerifyNotNull(changedParameters, "changedParameters");
                            if (m_Environment.ViewIsClosed) return;

                            foreach (Row row in m_Environment.AssociatedGrid.Body.Rows)
                            {
                                // Every row whose assigned id is among the changed ids notifies,
                                // so several rows sharing one parameter all refresh.
                                if (row.Identifier is RuntimeGroupBrowsable rtgBrowsable && changedParameters.Contains(rtgBrowsable.GetAssignedTimeSliceConfigParameterId()))
                                {
                                    rtgBrowsable.NotifyValueChanged();
                                }
                            }
                        },
                    "Dcc.SequenceView.OnParametersChanged");
            }
        }

        /// <summary>
        /// Runs when the environment raises its view-closed event; stops and releases the timer and
        /// stops listening for grid rebuilds.
        /// </summary>
        private void FinalActionsOnViewClosing(object sender, System.EventArgs eventArgs)
        {
            m_Timer.Stop();
            m_Timer.Dispose();
            m_Timer = null;
            UnregisterCyclicRead();
            m_Environment.AssociatedGrid.Body.VerticallyRebuiltEvent -= OnGridRebuilt;
        }
    }
}
