using Siemens.Welrator.FunctionCharts.Logic.AdvancedServices;
using Siemens.Welrator.FunctionCharts.Logic.Common;

namespace Siemens.Welrator.FunctionCharts.Editor
{
	internal sealed partial class OnlineValueListener
	{
		/// <summary>
		/// The online proxy of the variable's target, asked of the target broker on first use and
		/// kept until the listener is removed.
		/// </summary>
		private IOnlineTargetProxy onlineTargetProxy
		{
			get
			{
				if (m_OnlineTargetProxy == null)
				{
					if (m_TargetBroker == null)
						m_TargetBroker = Tools.LoadDlc<IOnlineTargetBroker>(m_WorkingContext, "Siemens.Welrator.FunctionCharts.Logic.TargetBroker");
					m_OnlineTargetProxy = m_TargetBroker.GetOnlineTargetProxy(m_OnlineValueIdentifier.DomainObject);
				}
				return m_OnlineTargetProxy;
			}
		}
	}
}
