using System.Collections.Generic;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Welrator.FunctionCharts.Logic.Common;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
	/// <summary>
	/// Property container that delegates to a list of property containers.
	/// </summary>
	/// <remarks>
	/// This property container is initialized with one container and can then
	/// be manipulated with the Add method (which is for initialization only).
	/// </remarks>
	internal sealed class CompositePropertyContainer : IPropertyContainer
	{
		IPropertyContainer[] m_PropertyContainers;

		public CompositePropertyContainer(IPropertyContainer firstContainer)
		{
			m_PropertyContainers = new[] { firstContainer };
		}

		internal void Add(IPropertyContainer container)
		{
			Tools.AddToArray(ref m_PropertyContainers, container);
		}

		/// <summary>
		/// The first container that returns an adapter wins, so a later container cannot override a
		/// name that an earlier one serves.
		/// </summary>
		public IPropertyAdapter this[string name]
		{
			get
			{
				foreach (IPropertyContainer pc in m_PropertyContainers)
				{
					IPropertyAdapter pa = pc[name];
					if (pa != null)
						return pa;
				}

				return null;
			}
		}

		/// <summary>
		/// Names are joined in container order and duplicates are kept. The initial capacity is the
		/// number of containers, not the number of names.
		/// </summary>
		public IList<string> Properties
		{
			get
			{
				var result = new List<string>(m_PropertyContainers.Length);
				foreach (IPropertyContainer pc in m_PropertyContainers)
				{
					result.AddRange(pc.Properties);
				}

				return result;
			}
		}

		/// <summary>
		/// Handlers reach only the containers present at subscription time. A container added later
		/// gets no existing handlers, so Add belongs before any subscription.
		/// </summary>
		public event System.EventHandler ObjectChanged
		{
			add { foreach (IPropertyContainer pc in m_PropertyContainers) pc.ObjectChanged += value; }
			remove { foreach (IPropertyContainer pc in m_PropertyContainers) pc.ObjectChanged -= value; }
		}
	}
}
