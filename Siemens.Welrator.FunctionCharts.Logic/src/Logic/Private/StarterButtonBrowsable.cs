/*
 * An abstract browsable node attached to a parent browsable, which supplies its deletion state,
 * working context, domain object and core target. Equality and hashing depend only on the parent,
 * so any two instances with the same parent compare equal whatever their type name. GetService
 * answers three interfaces with the instance itself and forwards or maps the others through the
 * parent. The common object id is built from the type name and the parent.
 */
using System;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.CommonServices.CommonObjectIdService.Provider;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
	#region StarterButtonBrowsable

	internal abstract class StarterButtonBrowsable :
		PropertyContainerBase, IServiceProvider, IBrowsable, IStrongCommonObjectIdSupport, ICoreTargetProvider
	{
		protected readonly IBrowsable m_Parent;

		/// <summary>
		/// parent must also be an IServiceProvider. The constructor, GetService and WorkingContext
		/// all cast it, and the cast throws otherwise.
		/// </summary>
		protected StarterButtonBrowsable(IBrowsable parent, string browsableTypeName)
		{
			m_Parent = parent;
			m_TypeName = browsableTypeName;
			m_BrowsableTypeInfo = CommonBrowsableTypeInfo.CreateTargetSystemHierarchy(
				(IServiceProvider)parent, null, browsableTypeName, BrowsableHelper.EmptyBaseTypes, true);
		}

		/// <summary>
		/// m_TypeName is ignored, so nodes of different subclasses over one parent are equal.
		/// </summary>
		public override bool Equals(object obj)
		{
			StarterButtonBrowsable other = obj as StarterButtonBrowsable;
			return other != null && Equals(m_Parent, other.m_Parent);
		}

		public override int GetHashCode()
		{
			return m_Parent.GetHashCode();
		}

		/// <summary>
		/// Virtual, so subclasses can add services. Any unlisted type yields null.
		/// </summary>
		public virtual object GetService(Type serviceType)
		{
			if (serviceType == typeof(IBrowsable) ||
				serviceType == typeof(IPropertyContainer) ||
				serviceType == typeof(IStrongCommonObjectIdSupport))
				return this;

			if (serviceType == typeof(IWorkingContextProvider))
				return ((IServiceProvider)m_Parent).GetService(serviceType);

			if (serviceType == typeof(IDomainObject))
				return Tools.MapToDomainObject(m_Parent);

			return null;
		}

		public IBrowsableTypeInfo GetBrowsableType()
		{
			return m_BrowsableTypeInfo;
		}

		public IBrowsableCollection GetRelatedObjects(string[] relationNames, IBrowsingFilter filter,
			IBrowsingSorter sorter, string[] preloadAttributes, BrowsableCollectionBehavior collectionBehavior)
		{
			// Only the first relation name is read, and an empty array throws. Any name other than
			// "Parent" returns null.
			string relName = relationNames[0];
			switch (relName)
			{
				case "Parent":
					return BrowsableHelper.MakeCollection(m_Parent, collectionBehavior, filter, sorter);
			}

			return null;
		}

		public bool IsDeleted => m_Parent.IsDeleted;

		public bool IsLink => false;

		public bool SupportsMultiRelationQuery => false;

		string IStrongCommonObjectIdSupport.ResolverDlcId => "Siemens.Welrator.FunctionCharts.Logic.FolderSnapInFactory";

		/// <summary>
		/// The written type name combined with the returned parent identifies the node. Relative
		/// ids throw NotSupportedException.
		/// </summary>
		object IStrongCommonObjectIdSupport.WriteId(object commonObject, ICommonObjectIdWriter writer)
		{
			writer.WriteString(m_TypeName);
			return m_Parent;
		}

		object IStrongCommonObjectIdSupport.WriteRelativeId(
			object commonObject, ICommonObjectIdWriter writer, object baseObject)
		{
			throw new NotSupportedException();
		}

		ICoreObject ICoreTargetProvider.GetCoreTarget()
		{
			return Tools.GetTarget(m_Parent, false);
		}

		public override IWorkingContext WorkingContext => Tools.GetWorkingContext((IServiceProvider)m_Parent);

		private readonly string m_TypeName;
		private readonly IBrowsableTypeInfo m_BrowsableTypeInfo;
	}

	#endregion
}
