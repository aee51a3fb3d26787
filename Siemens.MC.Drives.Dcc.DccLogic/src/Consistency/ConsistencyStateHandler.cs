/*
 * Tracks the consistency state of one domain object and passes each new value to a single
 * registered callback. An evaluator from ConsistencyEvaluatorFactory reports when consistency
 * information arrives. The state is then re-read and the change event raised, and the event in
 * turn forwards the state to the callback.
 */
using System;
using Siemens.Automation.Basics;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.ProjectTreeService;
using Siemens.Automation.ServiceFrame;
using Siemens.MC.Drives.Dcc.DccLogic.OnlineTreeIntegration;
using Siemens.Welrator.ES.Interfaces;

namespace Siemens.MC.Drives.Dcc.DccLogic.Consistency
{
	internal class ConsistencyStateHandler
	{
		/// <summary>
		/// Event arises if something was changed that impact the consistency of the Chart.
		/// </summary>
		public event EventHandler<ConsistencyStateEventArgs> ConsistencyStateChangedEvent;

		internal ConsistencyState ConsistencyState
		{
			get { return m_ConsistencyState; }
			set
			{
				// The event fires on every assignment, even when the value is unchanged.
				m_ConsistencyState = value;
				FireConsistencyStateChanged();
			}
		}

		private readonly IDomainObject m_DomainObject;
		private readonly IWorkingContext m_WorkingContext;
		private IConsistencyStateProvider m_ConsistencyEvaluator;
		private Action<ConsistencyState> m_Callback;
		private ConsistencyState m_ConsistencyState;

		internal ConsistencyStateHandler(IDomainObject domainObject, IWorkingContext workingContext)
		{
			m_DomainObject = domainObject;
			m_WorkingContext = workingContext;
			// This also reads the first state, but no handler is attached yet, so nothing is
			// notified.
			SetConsistencyEvaluator();
		}
	    
        internal void RegisterForConsistencyStateChange(Action<ConsistencyState> callback)
		{
			m_Callback = callback;
			ConsistencyStateChangedEvent += OnConsistencyStateChanged;
			// Refreshing right after subscribing hands the current state to the new callback at
			// once.
			RefreshConsistencyState();
		}
	    
        internal void UnregisterForConsistencyStateChange()
		{
			m_Callback = null;
			ConsistencyStateChangedEvent -= OnConsistencyStateChanged;
		}

		internal void PerformOnConsistencyStateChange()
		{
			FireConsistencyStateChanged();
		}

		private void FireConsistencyStateChanged()
		{
			// Copying the delegate first keeps the null check and the call on the same handler
			// list.
			EventHandler<ConsistencyStateEventArgs> consistencyStateChanged = ConsistencyStateChangedEvent;
			if (consistencyStateChanged != null)
			{
				consistencyStateChanged(this, new ConsistencyStateEventArgs(m_ConsistencyState));
			}
		}

		private void SetConsistencyEvaluator()
		{
			m_ConsistencyEvaluator =
				ConsistencyEvaluatorFactory.CreateConsistencyEvaluator(m_WorkingContext, m_DomainObject,
					ConsistencyInfoArrived);
			RefreshConsistencyState();
		}

		private void ConsistencyInfoArrived(object sender, EventArgs e)
		{
			RefreshConsistencyState();
		}

		private void RefreshConsistencyState()
		{
			ConsistencyState = m_ConsistencyEvaluator.Value(ConsistencyEvaluationMode.Normal);
		}

		private void OnConsistencyStateChanged(object sender, ConsistencyStateEventArgs e)
		{
		    // The callback is read into a local, so an unregister between the check and the call
		    // cannot lead to a null invocation.
		    Action<ConsistencyState> consistencyEvaluatorAction = m_Callback;
            if (consistencyEvaluatorAction != null)
            {
                consistencyEvaluatorAction(e.ConsistencyState);
            } 
		}
	}
}
