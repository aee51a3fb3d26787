/*
 * Wraps an inner generic folder snap-in and forwards nearly every folder, hook, browsing and
 * property member to it, changing only a few behaviours. SetGenericSnapIn must run first, because
 * almost every member, including Equals and GetHashCode, dereferences that inner snap-in.
 * GetService answers several interface requests with this object, a core-object service or a new
 * clipboard target, and sends all other requests to the inner snap-in. Copy, cut and drag first
 * look for a resource in the download target of the folder's core object. When one is found, the
 * data goes through CopyHelper; otherwise the inner snap-in handles the operation.
 */
using System;
using System.Collections.Generic;

using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.ClipboardService;
using Siemens.Automation.CommonServices.CommonObjectIdService;
using Siemens.Automation.CommonServices.CommonObjectIdService.Provider;
using Siemens.Automation.DomainModel;
using Siemens.Automation.DomainServices.FolderService;
using Siemens.Automation.DomainServices.FolderService.Meta;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.BusinessLogic;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Welrator.FunctionCharts.Logic.Common;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
	/// <summary>
	/// This class represents the business logic for our folders.
	/// It can be used inside automated folders to change their default behavior.
	/// </summary>
	internal sealed class FolderSnapIn :
		IFolderBusinessLogicSnapIn,
		IFolderBL,
		ICopyHook,
		ICoreHook,
		IMoveHook,
		ICreateHook,
		IDeletingHook,
		IClipboardSource,
		IFolder,
		IBrowsableExtender,
		IPropertyContainerExtender,
		IServiceProvider,
		IDomainContext,
		IBrowsable,
		IReplaceCommandObject,
		IBusinessLogicObject,
		IStrongCommonObjectIdSupport
	{

		#region ContextMenu

		/// <summary>
		/// Nothing is set up here; the instance cannot be used until SetGenericSnapIn supplies the
		/// inner snap-in.
		/// </summary>
		public FolderSnapIn()
		{
		}

		/// <summary>
		/// Enables switching between Target-Folder and Flight-Case representation
		/// depending of the presence of an CFC Resource download reference
		/// </summary>
		private ICoreObject CFCResource
		{
			// Returns null when the target holds no such resource; nothing is cached, so the
			// lookup runs again on every access.
			get
			{
				//Only consider the effective download object. A resource specific to a download host is disregarded.
				ICoreObject target = Tools.GetTarget(m_GenericSnapIn.CoreObject, false);
				return Resource.FindInTarget(target,false);
			}
		}
		/// <summary>
		/// Each clipboard or drag call reads this once, so whether the folder counts as having a
		/// resource is decided fresh per operation.
		/// </summary>
		private bool HasCFCResource
		{
			get
			{
				ICoreObject resource = CFCResource;
				return resource != null;
			}
		}

		/// <summary>
		/// Matching uses exact type equality, not assignability, so only the listed types are
		/// answered here.
		/// </summary>
		public object GetService(Type serviceType)
		{
			object service = null;
			// Read before any branch, so even requests answered with this object need a non-null
			// inner snap-in.
			ICoreObject coreObject = m_GenericSnapIn.CoreObject;

			//FolderSnapIn
			if (serviceType == typeof(FolderSnapIn))
			{
				service = this;
			}
			//IDomainContext
			else if (serviceType == typeof(IDomainContext))
			{
				service = this;
			}
			//IBusinessLogicObject
			else if (serviceType == typeof(IBusinessLogicObject))
			{
				service = this;
			}
				//ICoreObject
			else if (serviceType == typeof(ICoreObject))
			{
				service = coreObject;
			}
			//IWorkingContextProvider
			else if (serviceType == typeof(Siemens.Automation.Basics.IWorkingContextProvider))
			{
				service = Tools.GetService<Siemens.Automation.Basics.IWorkingContextProvider>(coreObject);
			}
			//ContextId
			else if (serviceType == typeof(ICoreContext))
			{
				service = coreObject.Context;
			}
			// IBrowsable
			else if (serviceType == typeof(IBrowsable))
			{
				service = this;
			}
			// IReplaceCommandObject
			else if (serviceType == typeof(IReplaceCommandObject))
			{
				service = this;
			}
			// Attributes
			else if (serviceType == typeof(IPropertyContainer))
			{
				service = Tools.GetService<IPropertyContainer>(coreObject);
			}
			//IClipboardTarget
			else if (serviceType == typeof(IClipboardTarget))
			{
				// Each request builds a new target from the core object's working context, so two
				// calls never return the same instance.
				service = new FolderClipboardTarget(Siemens.Welrator.FunctionCharts.Logic.Common.Tools.GetWorkingContext(coreObject));
			}
			//IClipboardSource
			else if (serviceType == typeof(IClipboardSource))
			{
				service = this;
			}
			// Siemens.Automation.CommonServices.CommonObjectIdService.Provider.IStrongCommonObjectIdSupport
			else if (serviceType == typeof(IStrongCommonObjectIdSupport))
			{
				service = this;
			}
			else
			{
				// Every unlisted type falls through to the inner snap-in, including interfaces
				// this class implements itself, such as IFolder or ICopyHook.
				service = this.m_GenericSnapIn.GetService(serviceType);
			}
			return service;
		}

		#endregion ContextMenu


		// delegates to inner folder snap in
		#region IFolderBusinessLogicSnapIn Members

		IPropertyAdapter IFolderBusinessLogicSnapIn.Icon
		{
			get { return this.m_GenericSnapIn.Icon; }
		}

		IPropertyAdapter IFolderBusinessLogicSnapIn.Name
		{
			get { return this.m_GenericSnapIn.Name; }
		}

		IPropertyAdapter IFolderBusinessLogicSnapIn.SortingAttribute
		{
			get { return this.m_GenericSnapIn.SortingAttribute; }
		}

		/// <summary>
		/// The members in this region pass straight through; the casts in later regions throw
		/// InvalidCastException if the inner snap-in lacks the interface.
		/// </summary>
		void IFolderBusinessLogicSnapIn.OnObjectChanged(object sender, EventArgs eventArgs)
		{
			this.m_GenericSnapIn.OnObjectChanged(sender, eventArgs);
		}

		void IFolderBusinessLogicSnapIn.SetCoreAttributes(ICoreAttributes coreAttributes)
		{
			this.m_GenericSnapIn.SetCoreAttributes(coreAttributes);
		}

		void IFolderBusinessLogicSnapIn.SetCoreFolderMeta(ICoreFolderMeta coreFolderMeta)
		{
			this.m_GenericSnapIn.SetCoreFolderMeta(coreFolderMeta);
		}

		void IFolderBusinessLogicSnapIn.SetFolderAttributes(IFolderAttributes folderAttributes)
		{
			this.m_GenericSnapIn.SetFolderAttributes(folderAttributes);
		}

		void IFolderBusinessLogicSnapIn.SetFolderService(IFolderService folderService)
		{
			this.m_GenericSnapIn.SetFolderService(folderService);
		}

		/// <summary>
		/// This is the only assignment of the inner snap-in; a second call replaces it for every
		/// delegated member.
		/// </summary>
		void IFolderBusinessLogicSnapIn.SetGenericSnapIn(IFolderBusinessLogicSnapIn folderBusinessLogicSnap)
		{
			m_GenericSnapIn = folderBusinessLogicSnap;
		}

		#endregion

		#region IFolderBL

		ICoreObject IFolderBL.CoreObject
		{
			get
			{
				return ((IFolderBL)this.m_GenericSnapIn).CoreObject;
			}
			set
			{
				((IFolderBL)this.m_GenericSnapIn).CoreObject = value;
			}
		}

		#endregion

		#region IFolder

		void IFolder.CreateAutomaticFolders()
		{
			((IFolder) this.m_GenericSnapIn).CreateAutomaticFolders();
		}

		string IFolder.Description
		{
			get { return ((IFolder) this.m_GenericSnapIn).Description; }
		}

		bool IFolder.IsSystemfolder
		{
			get { return ((IFolder) this.m_GenericSnapIn).IsSystemfolder; }
		}

		#endregion

		#region IBrowsableExtender

		IBrowsableCollection IBrowsableExtender.GetRelatedObjects(string relationName, IBrowsingFilter filter, IBrowsingSorter sorter, string[] preloadAttributes, BrowsableCollectionBehavior collectionBehavior)
		{
			return ((IBrowsableExtender) this.m_GenericSnapIn).GetRelatedObjects(relationName, filter, sorter, preloadAttributes, collectionBehavior);
		}

		#endregion

		#region IPropertyContainerExtender

		event EventHandler IPropertyContainerExtender.ObjectChanged
		{
			add { ((IPropertyContainerExtender) this.m_GenericSnapIn).ObjectChanged += value; }
			remove { ((IPropertyContainerExtender) this.m_GenericSnapIn).ObjectChanged -= value; }
		}


		IList<string> IPropertyContainerExtender.Properties
		{
			get { return ((IPropertyContainerExtender) this.m_GenericSnapIn).Properties; }
		}

		IPropertyAdapter IPropertyContainerExtender.this[string name]
		{
			get { return ((IPropertyContainerExtender) this.m_GenericSnapIn)[name]; }
		}

		#endregion

		#region ICreateHook

		void ICreateHook.OnCreate(ICoreObject createdObject, object customInitializer)
		{
			((ICreateHook) this.m_GenericSnapIn).OnCreate(createdObject, customInitializer);
		}

		#endregion

		#region ICopyHook

		void ICopyHook.OnCopy(Siemens.Automation.ObjectFrame.Meta.Action action, ICoreObject sourceObject, ICoreObject targetObject, ICopyContext copyContext)
		{
			((ICopyHook) this.m_GenericSnapIn).OnCopy(action, sourceObject, targetObject, copyContext);
		}


		#endregion

		#region IMoveHook

		void IMoveHook.OnMove(Siemens.Automation.ObjectFrame.Meta.Action action, ICoreObject moveObject, ICopyContext copyContext)
		{
			((IMoveHook) this.m_GenericSnapIn).OnMove(action, moveObject, copyContext);
		}

		#endregion

		#region IDeleteHook

		void IDeletingHook.OnDeleting(ICoreObject objectToDelete, IDeleteContext deleteContext)
		{
			((IDeletingHook) this.m_GenericSnapIn).OnDeleting(objectToDelete, deleteContext);
		}

		#endregion

		#region IClipboardSource

		/// <summary>
		/// Copy and cut are reported as possible whether or not a resource is present; the choice
		/// is made only when data is provided.
		/// </summary>
		bool IClipboardSource.CanCopy
		{
			get { return true; }
		}

		bool IClipboardSource.CanCut
		{
			get { return true; }
		}

		/// <summary>
		/// With a resource, CopyHelper always receives byRef true and the allowed effects are Copy
		/// combined with Move. Without one, the inner snap-in decides both the data and the
		/// effects.
		/// </summary>
		System.Windows.Forms.DragDropEffects IClipboardSource.DoBeginDrag(IFormatterCache formatterCache)
		{
			System.Windows.Forms.DragDropEffects dragDropEffect = System.Windows.Forms.DragDropEffects.None;
			if (HasCFCResource)
			{
				CopyHelper.ProvideClipboardData(this.m_GenericSnapIn.CoreObject, formatterCache, CopyHelper.Method.DoBeginDrag, true);
				dragDropEffect = System.Windows.Forms.DragDropEffects.Copy | System.Windows.Forms.DragDropEffects.Move;
			}
			else
			{
				dragDropEffect = ((IClipboardSource)this.m_GenericSnapIn).DoBeginDrag(formatterCache);
			}
			return dragDropEffect;
		}

		/// <summary>
		/// Same branch as the drag case, but the caller's byRef flag is passed through unchanged.
		/// </summary>
		void IClipboardSource.ProvideCopyData(IFormatterCache formatterCache, bool byRef)
		{
			if (HasCFCResource)
			{
				CopyHelper.ProvideClipboardData(this.m_GenericSnapIn.CoreObject, formatterCache, CopyHelper.Method.ProvideCopyData, byRef);
			}
			else
			{
				((IClipboardSource)this.m_GenericSnapIn).ProvideCopyData(formatterCache, byRef);
			}
		}

		/// <summary>
		/// Same branching as copy, but CopyHelper receives the ProvideCutData method marker.
		/// </summary>
		void IClipboardSource.ProvideCutData(IFormatterCache formatterCache, bool byRef)
		{
			if (HasCFCResource)
			{
				CopyHelper.ProvideClipboardData(this.m_GenericSnapIn.CoreObject, formatterCache, CopyHelper.Method.ProvideCutData, byRef);
			}
			else
			{
				((IClipboardSource) this.m_GenericSnapIn).ProvideCutData(formatterCache, byRef);
			}
		}
		#endregion

		#region IDomainContext

		/// <summary>
		/// Only BrowsableType and ModelRepresentation carry values in this context; every other
		/// member returns null.
		/// </summary>
		IBrowsableCollection IDomainContext.AdditionalModelContent
		{
			get { return null; }
		}

		Siemens.Automation.Basics.NameObjectCollection IDomainContext.Arguments
		{
			get { return null; }
		}

		/// <summary>
		/// Goes through this object's own IBrowsable implementation, so it yields the same type
		/// info as GetBrowsableType.
		/// </summary>
		IBrowsableTypeInfo IDomainContext.BrowsableType
		{
			get
			{
				return ((IBrowsable) this).GetBrowsableType();
			}
		}

		Siemens.Automation.Basics.NameObjectCollection IDomainContext.MacroRecordingArguments
		{
			get { return null; }
		}
		IBrowsableCollection IDomainContext.ModelContent
		{
			get { return null; }
		}

		IBrowsable IDomainContext.ModelParent
		{
			get { return null; }
		}

		IBrowsable IDomainContext.ModelProperties
		{
			get { return null; }
		}


		/// <summary>
		/// The as-cast yields null when the core object does not implement IBrowsable.
		/// </summary>
		IBrowsable IDomainContext.ModelRepresentation
		{
			get { return (this.m_GenericSnapIn.CoreObject as IBrowsable); }
		}

		#endregion

		#region IBrowsable

		/// <summary>
		/// Combines two sources: the core object's IBrowsable core service supplies the single base
		/// type info, or null when that service is missing. A browsable found through the inner
		/// snap-in becomes the only entry of the base type array; otherwise the array stays
		/// BrowsableHelper.EmptyBaseTypes.
		/// </summary>
		IBrowsableTypeInfo IBrowsable.GetBrowsableType()
		{
			IBrowsableTypeInfo baseTypeInfo = null;
			IBrowsableTypeInfo[] baseTypeInfos = BrowsableHelper.EmptyBaseTypes;

			IBrowsable baseTypeBrowsable = this.m_GenericSnapIn.CoreObject.GetCoreService(typeof(IBrowsable)) as IBrowsable;
			if (baseTypeBrowsable != null)
			{
				baseTypeInfo = baseTypeBrowsable.GetBrowsableType();
			}

			IBrowsable service = Tools.GetService<IBrowsable>(m_GenericSnapIn);
			if (service != null)
			{
				baseTypeInfos = new IBrowsableTypeInfo[] { service.GetBrowsableType() };
			}

			// A system folder gets the plain folder type name; any other folder gets the Subfolder
			// variant.
			IBrowsableTypeInfo typeInfo = CommonBrowsableTypeInfo.CreateTargetSystemHierarchy(
				this,
				baseTypeInfo,
				m_GenericSnapIn.IsSystemfolder ? "Siemens.Automation.DomainModel.FolderData.FunctionChartsFolder" : "Siemens.Automation.DomainModel.FolderData.FunctionChartsFolder.Subfolder",
				baseTypeInfos,
				true);
			return typeInfo;
		}

		/// <summary>
		/// Returns null for every relation query; related objects are served only through
		/// IBrowsableExtender, which delegates to the inner snap-in.
		/// </summary>
		IBrowsableCollection IBrowsable.GetRelatedObjects(string[] relationNames, IBrowsingFilter filter, IBrowsingSorter sorter, string[] preloadAttributes, BrowsableCollectionBehavior collectionBehavior)
		{
			return null;
		}

		bool IBrowsable.IsDeleted
		{
			get { return this.m_GenericSnapIn.CoreObject.IsDeleted; }
		}

		bool IBrowsable.IsLink
		{
			get { return false; }
		}

		bool IBrowsable.SupportsMultiRelationQuery
		{
			get { return false; }
		}


		#endregion

		#region IReplaceCommandObject

		/// <summary>
		/// Only the folder-creation command is redirected to the core object; every other command
		/// targets this snap-in. The original command object and the arguments are not consulted.
		/// </summary>
		object IReplaceCommandObject.ReplaceCommandObject(object originalCommandObject, string commandId, Siemens.Automation.Basics.NameObjectCollection arguments)
		{
			if (commandId == "FolderService.CreateFolder")
			{
				return m_GenericSnapIn.CoreObject;
			}
			else
			{
				return this;
			}
		}

		#endregion

		#region IBusinessLogicObject Members

		ICoreObject IBusinessLogicObject.CoreObject
		{
			get
			{
				return this.m_GenericSnapIn.CoreObject;
			}
			set
			{
				((IBusinessLogicObject) this.m_GenericSnapIn).CoreObject = value;
			}
		}

		#endregion // IBusinessLogicObject Members

		#region IStrongCommonObjectIdSupport Members

		/// <summary>
		/// Names the factory in FolderSnapInFactory, whose Resolve reads back the id written by
		/// WriteId.
		/// </summary>
		string IStrongCommonObjectIdSupport.ResolverDlcId
		{
			get
			{
				return "Siemens.Welrator.FunctionCharts.Logic.FolderSnapInFactory";
			}
		}

		/// <summary>
		/// The written string must match the case label in FolderSnapInFactory.Resolve exactly, or
		/// resolution returns null. The core object is returned, not this wrapper.
		/// </summary>
		object IStrongCommonObjectIdSupport.WriteId(object commonObject, ICommonObjectIdWriter writer)
		{
			writer.WriteString("Siemens.Automation.DomainModel.FolderData.FunctionChartsFolder");
			return this.m_GenericSnapIn.CoreObject;
		}

		/// <summary>
		/// Relative ids are not offered; every call throws.
		/// </summary>
		object IStrongCommonObjectIdSupport.WriteRelativeId(object commonObject, ICommonObjectIdWriter writer, object baseObject)
		{
			throw new NotSupportedException();
		}

		#endregion // IStrongCommonObjectIdSupport Members

		#region Equals / GetHashCode
		/// <summary>
		/// Two snap-ins are equal when their inner snap-ins' core objects are equal, whatever the
		/// wrapper instances. Null or any other type gives false.
		/// </summary>
		public override bool Equals(object obj)
		{
			FolderSnapIn folderSnapIn = obj as FolderSnapIn;
			if (folderSnapIn != null)
			{
				return (object.Equals(this.m_GenericSnapIn.CoreObject, folderSnapIn.m_GenericSnapIn.CoreObject));
			}

			return false;
		}

		/// <summary>
		/// Hashes the same core object that Equals compares, so equal snap-ins share a hash; throws
		/// if the inner snap-in or its core object is null.
		/// </summary>
		public override int GetHashCode()
		{
			return this.m_GenericSnapIn.CoreObject.GetHashCode();
		}
		#endregion


		/// <summary>
		/// Set only by SetGenericSnapIn; null until that call.
		/// </summary>
		private Siemens.Automation.DomainServices.FolderService.IFolderBusinessLogicSnapIn m_GenericSnapIn;
	} // class FolderSnapIn
} // namespace Siemens.Welrator.FunctionCharts.Logic.Private
