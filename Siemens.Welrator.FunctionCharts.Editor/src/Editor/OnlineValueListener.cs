using System;
using System.Collections.Generic;
using Siemens.Welrator.FunctionCharts.Logic.AdvancedServices;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Automation.Basics;

namespace Siemens.Welrator.FunctionCharts.Editor
{
	// Replacemnet for the CFC-EDIT-MONITOR.
	// Will resolve the OnlineValue data once, and will reuse it in a 9ms cycle,
	// which is the fastest Cycle.
	// This Listener reads the value from the EDM and reuses it
	// within the time, the EDM updated the value.
	internal sealed partial class OnlineValueListener : IOnlineValueListener, IDisposable
	{
		/// <summary>
		/// Per the listener's own comments, it resolves the online value once and reuses it during
		/// the 9 ms cycle.
		/// </summary>
		private readonly OnlineValueIdentifier		m_OnlineValueIdentifier;
		private readonly IWorkingContext			m_WorkingContext;
		private IOnlineTargetProxy					m_OnlineTargetProxy;
		private IOnlineTargetBroker					m_TargetBroker;
		private IList<IOnlineValueResult>			m_OnlineValueResults;
		private EventHandler<EventArgs>				m_ValueChanged;
		public event EventHandler<EventArgs> ValueChangedEvent
		{
			add
			{
				// Registration on the 9 ms cycle follows EditorHelper's result. Only a true return
				// from EventHelper.AddListener subscribes to the proxy, and only a true return
				// from RemoveListener unsubscribes.
				if (EventHelper.AddListener(ref m_ValueChanged, value))
					onlineTargetProxy.AddListener(OnlineCycleType.Cycle0009, this);
			}
			remove
			{
				if (EventHelper.RemoveListener(ref m_ValueChanged, value))
					RemoveListener();
			}
		}
		private void OnValueChanged()
		{
			if (m_ValueChanged != null)
				m_ValueChanged(this, EventArgs.Empty);
		}

		public IList<IOnlineValueResult> OnlineValueResults
		{
			get { return m_OnlineValueResults; }
		}
		public OnlineValueListener(OnlineValueIdentifier onlineValueIdentifier, IWorkingContext workingContext)
		{
			m_OnlineValueIdentifier = onlineValueIdentifier;
			m_WorkingContext = workingContext;
		}
		public void Dispose()
		{
			RemoveListener();
		}
		// example: see settings-dialog
		// usage in case the application kills the Listener when the editor is closed.
		// do not use AddListener for this case.
		private void RemoveListener()
		{
			// Clearing the proxy makes a later call a no-op. This covers Dispose after the last
			// handler is already removed.
			if (m_OnlineTargetProxy != null) {
				m_OnlineTargetProxy.RemoveListener(OnlineCycleType.Cycle0009, this);
				m_OnlineTargetProxy = null;
			}
		}
		OnlineValueIdentifier	IOnlineValueListener.OnlineValueIdentifier	{ get { return m_OnlineValueIdentifier; } }
		void IOnlineValueListener.GoneOnline()
		{
		}
		void IOnlineValueListener.GoneOffline()
		{
			// Going offline drops the last results without raising ValueChangedEvent.
			// OnlineValueResults stays null until the next update arrives.
			m_OnlineValueResults = null;
		}
		void IOnlineValueListener.OnOnlineValuesUpdated(IList<IOnlineValueResult> results)
		{
			// Results are stored before the event is raised, so handlers read the new list through
			// OnlineValueResults.
			m_OnlineValueResults = results;
			OnValueChanged();
		}
	}
}
