/*
 * Shows the logical path of a domain object as a string and keeps it current. While events are
 * enabled, a dynamic path from the logical path service supplies the nodes and a cached browser,
 * and its path-changed event raises a property change. Otherwise each read builds a temporary
 * browser view and computes the path from scratch. A nested subclass lets callers supply a context
 * node, which is passed to both the path computation and the formatting.
 */
using System;
using Siemens.Automation.Aggregation;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.CommonServices;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
	/// <summary>
	/// This property adapter supports the navigation to a referenced logical object
	/// </summary>
	internal class PropertyAdapterLogicalPath : PropertyAdapterBase
	{
		private readonly IDomainObject m_PathObject;
		/// <summary>
		/// Set only between EnableEvent and DisableEvent; whether it is present decides which
		/// branch PropertyValue takes.
		/// </summary>
		private DynamicLogicalPath m_DynamicLogicalPath;

		public PropertyAdapterLogicalPath(string name, IDomainObject pathObject)
			: base(name, typeof(string))
		{
			m_PathObject = pathObject;
		}

		/// <summary>
		/// Returns a new adapter for the same name and object; the provider is only called on the
		/// first value read.
		/// </summary>
		public PropertyAdapterLogicalPath GetAdapterWithContext(Func<IGenericBrowser, IBrowsable> contextNodeProvider)
		{
			return new WithContext(m_Name, m_PathObject, contextNodeProvider);
		}

		public override object PropertyOwner => m_PathObject;

		public override object PropertyValue
		{
			get
			{
				if (m_DynamicLogicalPath != null)
				{
					IBrowsable contextNode = GetContextNode(m_DynamicLogicalPath.CachedGenericBrowser);
					var nodes = m_DynamicLogicalPath.GetPathNodes(contextNode);
					return PathHelper.FormatPath(m_DynamicLogicalPath.CachedGenericBrowser, nodes, contextNode);
				}
				else
				{
					// The view is disposed after each read, so this branch sets up a browser on
					// every access.
					using (var genericBrowserView = new GenericBrowserView(WorkingContext, "FunctionCharts.LogicalPath"))
					{
						IBrowsable contextNode = GetContextNode(genericBrowserView.GenericBrowser);
						var nodes = PathHelper.GetPathNodes(genericBrowserView.GenericBrowser, GetPathNode(), contextNode);
						return PathHelper.FormatPath(genericBrowserView.GenericBrowser, nodes, contextNode);
					}
				}
			}
		}

		protected override void EnableEvent()
		{
			LogicalPathService svc = FunctionChartsFrame.Load(WorkingContext).LogicalPathInternal;
			m_DynamicLogicalPath = svc.GetDynamicPath(GetPathNode());
			m_DynamicLogicalPath.PathChangedEvent += DynamicLogicalPath_PathChanged;
		}

		protected override void DisableEvent()
		{
			if (m_DynamicLogicalPath != null)
			{
				m_DynamicLogicalPath.PathChangedEvent -= DynamicLogicalPath_PathChanged;
				m_DynamicLogicalPath = null;
			}
		}

		/// <summary>
		/// The base adapter formats the path without a context node.
		/// </summary>
		protected virtual IBrowsable GetContextNode(IGenericBrowser genericBrowser)
		{
			return null;
		}

		private IBrowsable GetPathNode()
		{
			return Tools.GetService<IBrowsable>(m_PathObject);
		}

		private void DynamicLogicalPath_PathChanged(object sender, EventArgs e)
		{
			OnPropertyChanged(false);
		}

		private sealed class WithContext : PropertyAdapterLogicalPath
		{
			Func<IGenericBrowser, IBrowsable> m_ContextNodeProvider;
			IBrowsable m_ContextNode;

			public WithContext(string name, IDomainObject pathObject, Func<IGenericBrowser, IBrowsable> contextNodeProvider)
				: base(name, pathObject)
			{
				m_ContextNodeProvider = contextNodeProvider;
			}

			/// <summary>
			/// The provider runs once, with the browser of that first read, and is then dropped;
			/// later reads reuse the cached node even if a different browser is passed.
			/// </summary>
			protected override IBrowsable GetContextNode(IGenericBrowser genericBrowser)
			{
				if (m_ContextNodeProvider != null)
				{
					m_ContextNode = m_ContextNodeProvider(genericBrowser);
					m_ContextNodeProvider = null;
				}

				return m_ContextNode;
			}
		}
	}
}
