/*
 * Holds the shared connect-mode state in a single instance: the editor adapter that is currently
 * wiring, and a logic connector built from the chosen connector's wiring object.
 * SetActiveConnector raises ActiveConnectorChanging while the old state is still readable,
 * disposes the old connector, replaces both fields, then raises ActiveConnectorChanged. Passing a
 * null editor turns the mode off, because Enabled only checks the editor.
 */
using System;
using Siemens.Welrator.FunctionCharts.Editor.Interfaces;
using Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces;
using Siemens.Welrator.FunctionCharts.EditorLogic;

namespace Siemens.Welrator.FunctionCharts.Editor
{
    internal sealed class CfcConnectMode : IConnectMode
    {
        public static readonly CfcConnectMode Instance = new CfcConnectMode();

		private IWiringEditorAdapter m_Editor;
		private ELConnector m_Connector;
		private EventHandler<EventArgs> m_ActiveConnectorChanging;
		private EventHandler<EventArgs> m_ActiveConnectorChanged;

		/// <summary>
		/// The constructor is private, so Instance is the only object of this class.
		/// </summary>
		private CfcConnectMode()
		{
		}

		internal IWiringEditorObject ActiveWiringEditorObject
		{
            get
            {
                return m_Connector?.WiringEditorObject;
            }
		}

		#region IConnectMode Members

		public bool Enabled
		{
			get { return m_Editor != null; }
		}

		public IWiringEditorAdapter ActiveEditor
		{
			get { return m_Editor; }
		}

		public IELConnector ActiveConnector
		{
			get { return m_Connector; }
		}

		public void SetActiveConnector(IWiringEditorAdapter editor, IELConnector connector)
		{
			IWiringEditorObject domainWiringObject = null;
			ELConnector logicConnector = connector as ELConnector;
			if (logicConnector != null)
			{
				domainWiringObject = logicConnector.WiringEditorObject;
			}

			if (m_Connector != null)
			{
				if (m_ActiveConnectorChanging != null)
				{
                    m_ActiveConnectorChanging(this, EventArgs.Empty);
				}
				m_Connector.Dispose();
			}

			m_Editor = editor;
			// The caller's connector is not stored; a new ELConnector is created from its wiring
			// object, and the next call disposes it. A connector that is not an ELConnector leaves
			// the active connector null while Enabled can still be true.
			m_Connector = domainWiringObject != null ? (ELConnector)ELBase.CreateSingleObject(domainWiringObject) : null;

            if (m_ActiveConnectorChanged != null)
			{
                m_ActiveConnectorChanged(this, EventArgs.Empty);
			}
		}

		public event EventHandler<EventArgs> ActiveConnectorChanging
		{
			add { m_ActiveConnectorChanging += value; }
			remove { m_ActiveConnectorChanging -= value; }
		}

		public event EventHandler<EventArgs> ActiveConnectorChanged
		{
			add { m_ActiveConnectorChanged += value; }
			remove { m_ActiveConnectorChanged -= value; }
		}

		#endregion
	}
}
