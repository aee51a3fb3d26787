using System;
using Siemens.Welrator.Testsuite.Openness.RelationHandler;
namespace Siemens.Welrator.Testsuite.Openness
{
	using System.Collections.Generic;
	using Siemens.Automation.Basics;
	using Siemens.Welrator.Testsuite.Base.UIL.Component.BrowsingExtension.Internal;
	using Siemens.Automation.Basics.Browsing;
	using Siemens.Automation.CommonServices;
	using Siemens.Automation.Basics.Extensions;
	using Siemens.Welrator.Testsuite.Common.PlatformEntity.Dlc;

	/// <summary>
	/// To extend the navigation of testsuite browser services
	/// </summary>
	class ServiceHandler : BaseDlc, IBaseBrowsingExtension, IGenericBrowserBrowsingExtension, IDisposable, IServiceProvider
	{
		#region Private attributes

		private const string TestsuiteServiceRelation = "TestsuiteService";
		private const string TestsuiteParentRelation = "TestsuiteParent";
		private bool m_Disposed = false;
		private Dictionary<string, IRelationMapper> m_RelationMappers;

		#endregion Private attributes

		#region Constructor

		/// <summary>
		/// Constructor
		/// </summary>
		internal ServiceHandler()
		{
			// Keys are the relation names GetChildren accepts; any other name yields an empty
			// collection, not an error.
			m_RelationMappers = new Dictionary<string, IRelationMapper>()
			{
				{TestsuiteServiceRelation,  new TestsuiteService()},
				{TestsuiteParentRelation,  new TestsuiteParent()}
			};
		}

		#endregion Constructor

		#region Parent class overriding methods
		/// <summary>
		/// Returns the this object
		/// </summary>
		/// <param name="workingContext"></param>
		/// <returns></returns>
		protected override IDlc OnClone(IWorkingContext workingContext)
		{
			// Returns this same instance rather than a copy, so clones share this handler and its
			// mapper table.
			return this;
		}

		/// <summary>
		/// Retrieves class name
		/// </summary>
		/// <returns></returns>
		protected override string GetClassName()
		{
			return GetType().FullName;
		}

		#endregion Parent class overriding methods

		#region IDisposable

		/// <summary>
		/// To perform the dispose
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Dispose method
		/// </summary>
		/// <param name="disposing"></param>
		protected virtual void Dispose(bool disposing)
		{
			if (m_Disposed)
			{
				return;
			}

			// With the mappers cleared, later GetChildren calls return an empty collection for
			// every relation name.
			m_RelationMappers.Clear();

			m_Disposed = true;
		}

		#endregion IDisposable

		#region IServiceProvider

		/// <summary>
		/// Interface of IGenericBrowser to register the service
		/// </summary>
		/// <param name="serviceType"></param>
		/// <returns></returns>
		public object GetService(Type serviceType)
		{
			// Only the browsing extension interface is served; every other service request gets
			// null.
			if (serviceType == typeof(IGenericBrowserBrowsingExtension))
			{
				return this;
			}
			return null;
		}

		#endregion IServiceProvider

		#region IGenericBrowserBrowsingExtension

		/// <summary>
		/// Has capability of adding additional children to a selected browsable.
		/// </summary>
		/// <param name="parent"></param>
		/// <param name="relationNames"></param>
		/// <param name="filter"></param>
		/// <param name="sorter"></param>
		/// <param name="targetCollection"></param>
		/// <returns></returns>
		public IBrowsableCollection GetAdditionalChildren(IBrowsable parent, string[] relationNames, IBrowsingFilter filter, IBrowsingSorter sorter, IBrowsableCollection targetCollection)
		{
			// The supplied targetCollection is not filled; a new collection with Standard
			// behaviour is returned instead.
			return GetChildren(parent, relationNames, filter, sorter, BrowsableCollectionBehavior.Standard);
		}

		/// <summary>
		/// Has capability to return all children of a selected element.
		/// </summary>
		/// <param name="parent"></param>
		/// <param name="relationNames"></param>
		/// <param name="filter"></param>
		/// <param name="sorter"></param>
		/// <param name="collectionBehavior"></param>
		/// <returns></returns>
		/// <exception cref="ArgumentNullException"></exception>
		/// <exception cref="ArgumentException"></exception>
		public IBrowsableCollection GetChildren(IBrowsable parent, string[] relationNames, IBrowsingFilter filter, IBrowsingSorter sorter, BrowsableCollectionBehavior collectionBehavior)
		{
			if (parent == null)
			{
				throw new ArgumentNullException(nameof(parent));
			}

			if (relationNames == null)
			{
				throw new ArgumentNullException(nameof(relationNames));
			}

			// Exactly one relation name per call, in line with SupportsMultiRelationQuery being
			// false.
			if (relationNames.Length != 1)
			{
				throw new ArgumentException("Invalid relation name associated");
			}

			// The browser is initialised for the project navigator on every call before a mapper
			// uses it. Filter and sorter are not passed on.
			var genericBrowser = WorkingContext.DlcResolver.Get<IGenericBrowser>();
			genericBrowser.InitBrowser("ProjectNavigator");

			if (m_RelationMappers.ContainsKey(relationNames[0]))
			{
				return m_RelationMappers[relationNames[0]].GetCollection(genericBrowser, parent, collectionBehavior);
			}
			else
			{
				return new BrowsableCollection(collectionBehavior);
			}
		}

		/// <summary>
		/// Multi relation query is not supported.
		/// </summary>
		public bool SupportsMultiRelationQuery
		{
			get { return false; }
		}
		#endregion IGenericBrowserBrowsingExtension
	}
}
