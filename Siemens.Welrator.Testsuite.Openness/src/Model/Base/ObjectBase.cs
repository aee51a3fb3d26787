using System;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.CommonPlatform.ObjectAttributes;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.CommonObjectIdService;
using Siemens.Automation.CommonServices.CommonObjectIdService.Provider;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using CommonObjectIdService = Siemens.Automation.CommonServices.CommonObjectIdService;

namespace Siemens.Welrator.Testsuite.Openness.Model.Base
{
	/// <summary>
	/// This class implements the basic functionality of several browsable interfaces
	/// </summary>
	abstract class ObjectBase : IBrowsable, IBrowsableTypeInfo, IPropertyContainer, ICommonObjectIdSupport, IServiceProvider, IWorkingContextProvider
	{

		/// <summary>
		/// Called when [get browsable relation objects].
		/// 
		/// SHOULD be overridden in derived classes if supported
		/// </summary>
		/// <param name="relationName">Name of the relation.</param>
		/// <param name="filter">The filter.</param>
		/// <param name="collectionBehavior">The collection behavior.</param>
		/// <returns></returns>
		protected abstract IBrowsableCollection OnGetRelatedObjects(String relationName, IBrowsingFilter filter, BrowsableCollectionBehavior collectionBehavior);

		/// <summary>
		/// Called when [resolver dlc id].
		/// 
		/// SHOULD be overridden in derived classes if supported
		/// </summary>
		/// <returns></returns>
		protected abstract string OnResolverId();

		/// <summary>
		/// Called when [write id].
		/// 
		/// SHOULD be overridden in derived classes if supported
		/// </summary>
		/// <param name="commonObject">The common object.</param>
		/// <param name="format">The format.</param>
		/// <param name="writer">The writer.</param>
		/// <returns></returns>
		protected abstract object OnWriteId(object commonObject, CommonObjectIdService.CommonObjectIdFormat format, ICommonObjectIdWriter writer);

		/// <summary>
		/// Getting property adapter
		/// 
		/// SHOULD be overridden in derived classes if supported
		/// </summary>
		/// <param name="name">property name</param>
		/// <returns>IPropertyAdapter</returns>
		protected abstract IPropertyAdapter OnGetPropertyAdapter(String name);

		/// <summary>
		/// Base for the result wrappers. Interface members are implemented explicitly and forward
		/// to protected hooks, and optional features throw NotSupportedException unless overridden.
		/// Derived classes supply the working context returned through IWorkingContextProvider.
		/// </summary>
		protected abstract IWorkingContext WorkingContext { get; }

		#region IBrowsable Members

		bool IBrowsable.IsLink
		{
			get { return this.IsLink; }
		}

		/// <summary>
		/// Gets a value indicating whether [is link].
		/// </summary>
		/// <value>
		/// <c>true</c> if [is link]; otherwise, <c>false</c>.
		/// </value>
		/// <exception cref="System.NotSupportedException"></exception>
		protected virtual bool IsLink
		{
			// Throws unless a derived class overrides it; neither result wrapper does.
			get { throw new NotSupportedException(); }
		}

		bool IBrowsable.IsDeleted
		{
			get { return this.IsDeleted; }
		}

		/// <summary>
		/// Gets a value indicating whether this instance is deleted.
		/// </summary>
		/// <value>
		/// <c>true</c> if this instance is deleted; otherwise, <c>false</c>.
		/// </value>
		protected virtual bool IsDeleted
		{
			// Objects are never reported as deleted unless this is overridden.
			get { return false; }
		}

		IBrowsableTypeInfo IBrowsable.GetBrowsableType()
		{
			// The object serves as its own type information.
			return this;
		}

		bool IBrowsable.SupportsMultiRelationQuery
		{
			get { return this.SupportsMultiRelationQuery; }
		}

		/// <summary>
		/// Gets a value indicating whether [supports multi relation query].
		/// </summary>
		/// <value>
		/// <c>true</c> if [supports multi relation query]; otherwise, <c>false</c>.
		/// </value>
		/// <exception cref="System.NotSupportedException"></exception>
		protected virtual bool SupportsMultiRelationQuery
		{
			// Reading this throws unless overridden. GetRelatedObjects rejects multi-relation
			// queries either way.
			get { throw new NotSupportedException(); }
		}

		IBrowsableCollection IBrowsable.GetRelatedObjects(string[] relationNames, IBrowsingFilter filter, IBrowsingSorter sorter, string[] preLoadAttributes, BrowsableCollectionBehavior collectionBehavior)
		{
			if (relationNames == null)
			{
				throw new ArgumentNullException("relationNames");
			}
			// Only single-relation queries are served. Sorter and preLoadAttributes are ignored.
			if (relationNames.Length != 1)
			{
				throw new ArgumentException("Multi relation query is not supported.", "relationNames");
			}

			string relationName = relationNames[0];

			IBrowsableCollection relations = OnGetRelatedObjects(relationName, filter, collectionBehavior);
			// Derived hooks return null for unknown relations; this turns that into
			// NotSupportedException naming the relation.
			if (relations == null)
			{
				throw new NotSupportedException("The relation name '" + relationName + "' is not supported.");
			}

			return relations;
		}
		#endregion

		#region IBrowsableTypeInfo Members

		/// /// <summary>
		/// Gets the name of the type.
		/// </summary>
		/// <value>
		/// The name of the type.
		/// </value>
		string IBrowsableTypeInfo.TypeName
		{
			// By default this is the full class name from object.ToString, so the type name
			// distinguishes only the class.
			get { return this.ToString(); }
		}

		IBrowsableTypeInfo[] IBrowsableTypeInfo.GetBaseTypes()
		{
			return OnGetBaseTypes();
		}

		/// <summary>
		/// Called when [get base types].
		/// </summary>
		/// <returns></returns>
		/// <exception cref="System.NotSupportedException"></exception>
		protected virtual IBrowsableTypeInfo[] OnGetBaseTypes()
		{
			// Throws unless overridden; neither result wrapper overrides it.
			throw new NotSupportedException();
		}

		string IBrowsableTypeInfo.GetNameOfNameAttribute()
		{
			return OnGetNameOfNameAttribute();
		}

		/// <summary>
		/// Called when [get name of name attribute].
		/// </summary>
		/// <returns></returns>
		protected virtual string OnGetNameOfNameAttribute()
		{
			// By default no attribute serves as the object's name.
			return string.Empty;
		}

		MultiLanguageString IBrowsableTypeInfo.GetLocalizedTypeName(bool plural)
		{
			throw new NotSupportedException();
		}

		MultiLanguageString IBrowsableTypeInfo.GetLocalizedAttributeName(string attributeName)
		{
			throw new NotSupportedException();
		}

		ImageResource IBrowsableTypeInfo.GetIcon()
		{
			throw new NotSupportedException();
		}

		#endregion IBrowsableTypeInfo Members

		#region ICommonObjectIdSupport Members

		string ICommonObjectIdSupport.ResolverDlcId
		{
			get { return OnResolverId(); }
		}

		object ICommonObjectIdSupport.WriteId(object commonObject, CommonObjectIdFormat format, ICommonObjectIdWriter writer)
		{
			// A null writer is rejected here, so OnWriteId overrides can use it without checking.
			if (writer == null)
			{
				throw new ArgumentNullException(nameof(writer));
			}

			return OnWriteId(commonObject, format, writer);
		}

		#endregion ICommonObjectIdSupport Members

		#region IPropertyContainer Members

		/// <summary>
		/// implements IPropertyContainer.get_Item
		/// </summary>
		/// <param name="name">property name</param>
		/// <returns>IPropertyAdapter</returns>
		IPropertyAdapter IPropertyContainer.this[string name]
		{
			get
			{
				if (name == null)
				{
					throw new ArgumentNullException(nameof(name));
				}
				// An empty name returns null, whereas an unknown non-empty name throws.
				if (name.Length == 0)
				{
					return null;
				}

				IPropertyAdapter adapter = OnGetPropertyAdapter(name);
				// Overrides return null for names they do not support.
				if (adapter == default(IPropertyAdapter))
				{
					throw new NotSupportedException("The property '" + name + "' is not supported.");
				}
				return adapter;
			}
		}

		/// <summary>
		/// Gets the properties.
		/// </summary>
		/// <value>
		/// The properties.
		/// </value>
		/// <exception cref="System.NotSupportedException"></exception>
		[SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays")]
		[SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly")]
		IList<string> IPropertyContainer.Properties
		{
			// Property names cannot be enumerated; callers must request each property by name.
			get { throw new NotSupportedException(); }
		}

		/// <summary>
		/// Occurs when [object changed].
		/// </summary>
		/// <exception cref="System.NotSupportedException">
		/// add
		/// or
		/// remove
		/// </exception>
		event EventHandler IPropertyContainer.ObjectChanged
		{
			// Change notification is not offered, so subscribing or unsubscribing throws.
			add { throw new NotSupportedException(); }
			remove { throw new NotSupportedException(); }
		}

		#endregion

		#region IServiceProvider Members

		object IServiceProvider.GetService(Type serviceType)
		{
			if (serviceType == null)
			{
				throw new ArgumentNullException(nameof(serviceType));
			}

			return OnGetService(serviceType);
		}

		/// <summary>
		/// Called when [get service].
		/// </summary>
		/// <param name="serviceType">Type of the service.</param>
		/// <returns></returns>
		protected virtual object OnGetService(Type serviceType)
		{
			// By default only interfaces this object implements are served, and the object itself
			// is returned. For example, asking for IPropertyContainer returns this.
			if (!serviceType.IsInstanceOfType(this))
			{
				return null;
			}

			return this;
		}

		#endregion

		#region IWorkingContextProvider Members

		IWorkingContext IWorkingContextProvider.WorkingContext
		{
			get { return this.WorkingContext; }
		}

		#endregion
	}
}
