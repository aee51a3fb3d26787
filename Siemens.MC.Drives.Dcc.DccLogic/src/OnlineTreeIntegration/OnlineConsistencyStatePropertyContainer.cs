/*
 * Wraps an optional property container for a chart and adds a "StatusIcon" property whose adapter
 * reports the chart's online consistency state. Other names are passed to the wrapped container,
 * and its ObjectChanged events are raised again with this container as sender. The status adapter
 * is built on each lookup: the chart's drive object gives its main non-programmable target, that
 * target and the online service give a RealOnlineDeviceProxy, and a ConsistencyEvaluatorAccessor
 * on that proxy returns the chart's state provider.
 */
using System;
using System.Collections.Generic;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.DomainServices;
using Siemens.Automation.ObjectFrame;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.MC.Drives.Dcc.DccLogic.Consistency;
using Siemens.MC.Drives.Dcc.Common.Tools;

namespace Siemens.MC.Drives.Dcc.DccLogic.OnlineTreeIntegration
{
	internal class OnlineConsistencyStatePropertyContainer : IPropertyContainer
	{
		private readonly IPropertyContainer m_PropertyContainerToExtend;

		private readonly UChart m_Chart;

		private readonly IOnlineService m_OnlineService;

		/// <summary>
		/// "StatusIcon" comes first, matching
		/// OnlineConsistencyStatePropertyAdapter.s_StatusIconPropertyName; the wrapped container's
		/// names are appended in the constructor.
		/// </summary>
		private readonly List<string> m_SupportedPropertyNames = new List<string> { "StatusIcon" };

		private readonly object m_LockObject = new object();

		public OnlineConsistencyStatePropertyContainer(UChart chart, IPropertyContainer propertyContainerToExtend, IOnlineService onlineService)
		{
			// Only onlineService is checked; a null wrapped container leaves "StatusIcon" as the
			// only property.
			ArgumentForSQ.VerifyNotNull(onlineService, "onlineService");
			m_Chart = chart;
			m_PropertyContainerToExtend = propertyContainerToExtend;
			if (propertyContainerToExtend != null)
			{
				m_SupportedPropertyNames.AddRange(propertyContainerToExtend.Properties);
				propertyContainerToExtend.ObjectChanged += OnUnderlyingPropertyContainerChanged;
			}
			m_OnlineService = onlineService;
		}

		IPropertyAdapter IPropertyContainer.this[string name]
		{
			get
			{
				// Each lookup creates a new adapter; nothing is cached.
				if (name == "StatusIcon")
				{
					return CreateStatusIconPropertyAdapter();
				}
				// Gives null when there is no wrapped container.
				return m_PropertyContainerToExtend?[name];
			}
		}

		IList<string> IPropertyContainer.Properties => m_SupportedPropertyNames;

		event EventHandler IPropertyContainer.ObjectChanged
		{
			add
			{
				// Handlers are added and removed under the lock, while raising the event happens
				// without it.
				lock (m_LockObject)
				{
					this.ObjectChangedEvent += value;
				}
			}
			remove
			{
				lock (m_LockObject)
				{
					this.ObjectChangedEvent -= value;
				}
			}
		}

		private IPropertyAdapter CreateStatusIconPropertyAdapter()
		{
			ConsistencyEvaluatorAccessor consistencyEvaluatorAccessor = new ConsistencyEvaluatorAccessor(GetRealOnlineDeviceProxy(m_Chart));
			IConsistencyStateProvider consistencyDisplay = consistencyEvaluatorAccessor.GetOrCreateConsistencyEvaluator(m_Chart);
			return new OnlineConsistencyStatePropertyAdapter(this, consistencyDisplay);
		}

		private RealOnlineDeviceProxy GetRealOnlineDeviceProxy(UChart chart)
		{
			ICoreObject nonProgrammableTarget = GetNonProgrammableTarget(chart);
			return GetOnlineDeviceProxy(nonProgrammableTarget);
		}

		private static ICoreObject GetNonProgrammableTarget(UChart chart)
		{
			return chart.DriveObject.MainNonProgrammableTargetData;
		}

		private RealOnlineDeviceProxy GetOnlineDeviceProxy(ICoreObject offlineNonProgrammableTarget)
		{
			return RealOnlineDeviceProxyFactory.LookupConsistencyData(offlineNonProgrammableTarget, m_OnlineService);
		}

		private event EventHandler ObjectChangedEvent;

		private void OnUnderlyingPropertyContainerChanged(object sender, EventArgs e)
		{
			this.ObjectChangedEvent?.Invoke(this, e);
		}
	}
}
