/*
 * Wraps a generic virtual folder and forwards most browsing, property, domain-context, clipboard
 * and object-id members to it, changing only a few answers. Equality and hash code follow the
 * wrapped folder, so two wrappers of the same folder compare equal. GetService answers several
 * interfaces with the wrapper itself, builds a fresh folder clipboard target or domain-object
 * mapping on request, and otherwise asks the wrapped folder. Paste and drag members route through
 * GetService, so a subclass overriding it changes where they go. Command objects are offered first
 * to the target system found through the target broker, then to the wrapped folder.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.CommonServices.ClipboardService;
using Siemens.Automation.CommonServices.CommonObjectIdService.Provider;
using Siemens.Automation.CommonServices;
using Siemens.Automation.DomainServices.FolderService;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.ES.Interfaces;
using ICoreObject = Siemens.Automation.ObjectFrame.ICoreObject;
using IDomainObject = Siemens.Welrator.ES.Interfaces.IDomainObject;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
	/// <summary>
	/// Generischer Ordner zur Ablage von FC Elementen.
	/// </summary>
	internal class VirtualFolderSnapIn : IVirtualFolder,
		IBrowsable,
		IServiceProvider,
		IPropertyContainer,
		IDomainContext,
		IClipboardSource,
		IClipboardTarget,
		IStrongCommonObjectIdSupport,
		IReplaceCommandObject
	{
		/// <summary>
		/// Every forwarded member calls into this folder; it is set once in the constructor.
		/// </summary>
		protected readonly IVirtualFolder m_GenericVirtualFolder;

		/// <summary>
		/// The parent passed at creation serves as service provider for the browsable type info and
		/// lets subclasses find targets.
		/// </summary>
		protected readonly IBrowsable m_BrowsingParent;

		public VirtualFolderSnapIn(IVirtualFolder genericVirtualFolder, IBrowsable browsingParent)
		{
			m_GenericVirtualFolder = genericVirtualFolder;
			m_BrowsingParent = browsingParent;
		}

		public override bool Equals(object obj)
		{
			var other = obj as VirtualFolderSnapIn;
			// Only another VirtualFolderSnapIn or subclass wrapping an equal folder matches, never
			// the bare wrapped folder.
			return other != null && m_GenericVirtualFolder.Equals(other.m_GenericVirtualFolder);
		}

		public override int GetHashCode()
		{
			return m_GenericVirtualFolder.GetHashCode();
		}

		#region Compiler Warning Workaround
#pragma warning disable 108

		CommandResult IVirtualFolder.ForcedSubPaste_Execute(ICommand command)
		{
			return m_GenericVirtualFolder.ForcedSubPaste_Execute(command);
		}

		bool IVirtualFolder.ForcedSubPaste_UpdateCommandUI(ICommand command, ICommandUIUpdate updateUI)
		{
			return m_GenericVirtualFolder.ForcedSubPaste_UpdateCommandUI(command, updateUI);
		}

		IBrowsableTypeInfo IBrowsable.GetBrowsableType()
		{
			// Takes the wrapped folder's type info and builds a target-system hierarchy type on
			// the browsing parent, passing it along with its type name and a one-element array
			// holding it.
			var related = ((IBrowsable)m_GenericVirtualFolder).GetBrowsableType();
			return CommonBrowsableTypeInfo.CreateTargetSystemHierarchy((IServiceProvider)m_BrowsingParent, related, related.TypeName, new[] { related }, false);
		}

		public virtual IBrowsableCollection GetRelatedObjects(string[] relationNames, IBrowsingFilter filter, IBrowsingSorter sorter, string[] preloadAttributes,
			BrowsableCollectionBehavior collectionBehavior)
		{
			// Virtual so subclasses can answer extra relations before delegating here.
			return ((IBrowsable)m_GenericVirtualFolder).GetRelatedObjects(relationNames, filter, sorter, preloadAttributes, collectionBehavior);
		}

		bool IBrowsable.IsDeleted
		{
			get
			{
				return ((IBrowsable)m_GenericVirtualFolder).IsDeleted;
			}
		}

		bool IBrowsable.IsLink
		{
			get { return ((IBrowsable)m_GenericVirtualFolder).IsLink; }
		}

		bool IBrowsable.SupportsMultiRelationQuery
		{
			// Always false, whatever the wrapped folder supports.
			get { return false; }
		}

		public virtual object GetService(Type serviceType)
		{
			// The wrapper implements these five interfaces itself, so it answers them rather than
			// letting the wrapped folder return itself.
			if (serviceType == typeof(IDomainContext) ||
				serviceType == typeof(IBrowsable) ||
				serviceType == typeof(IPropertyContainer) ||
				serviceType == typeof(IStrongCommonObjectIdSupport) ||
				serviceType == typeof(IReplaceCommandObject))
			{
				return this;
			}

			if (serviceType == typeof(IClipboardTarget))
			{
				// A new clipboard target on the folder's working context is built on every
				// request.
				return new FolderClipboardTarget(m_GenericVirtualFolder.GetWorkingContext());
			}
			if (serviceType == typeof(IDomainObject))
			{
				// Resolves the resource behind this wrapper and maps it to a domain object anew on
				// each call.
				var fcObj = Tools.GetResource(this, false);
				return Tools.MapToDomainObject(fcObj);
			}

			return ((IServiceProvider)m_GenericVirtualFolder).GetService(serviceType);
		}

		event EventHandler IPropertyContainer.ObjectChanged
		{
			add { ((IPropertyContainer)m_GenericVirtualFolder).ObjectChanged += value; }
			remove { ((IPropertyContainer)m_GenericVirtualFolder).ObjectChanged -= value; }
		}

		IList<string> IPropertyContainer.Properties
		{
			get { return ((IPropertyContainer)m_GenericVirtualFolder).Properties; }
		}

		/// <summary>
		/// Virtual so a subclass can replace single properties and pass the rest on.
		/// </summary>
		public virtual IPropertyAdapter this[string name]
		{
			get { return ((IPropertyContainer)m_GenericVirtualFolder)[name]; }
		}

		IBrowsableCollection IDomainContext.AdditionalModelContent
		{
			get { return ((IDomainContext)m_GenericVirtualFolder).AdditionalModelContent; }
		}

		NameObjectCollection IDomainContext.Arguments
		{
			get { return ((IDomainContext)m_GenericVirtualFolder).Arguments; }
		}

		IBrowsableTypeInfo IDomainContext.BrowsableType
		{
			// Goes through the wrapper's own GetBrowsableType, so the context reports the
			// hierarchy type rather than the wrapped folder's.
			get { return ((IBrowsable)this).GetBrowsableType(); }
		}

		NameObjectCollection IDomainContext.MacroRecordingArguments
		{
			get { return ((IDomainContext)m_GenericVirtualFolder).MacroRecordingArguments; }
		}

		IBrowsableCollection IDomainContext.ModelContent
		{
			get { return ((IDomainContext)m_GenericVirtualFolder).ModelContent; }
		}

		IBrowsable IDomainContext.ModelParent
		{
			get { return ((IDomainContext)m_GenericVirtualFolder).ModelParent; }
		}

		IBrowsable IDomainContext.ModelProperties
		{
			get { return ((IDomainContext)m_GenericVirtualFolder).ModelProperties; }
		}

		IBrowsable IDomainContext.ModelRepresentation
		{
			get { return ((IDomainContext)m_GenericVirtualFolder).ModelRepresentation; }
		}

		bool IClipboardSource.CanCopy
		{
			get { return ((IClipboardSource)m_GenericVirtualFolder).CanCopy; }
		}

		bool IClipboardSource.CanCut
		{
			get { return ((IClipboardSource)m_GenericVirtualFolder).CanCut; }
		}

		System.Windows.Forms.DragDropEffects IClipboardSource.DoBeginDrag(IFormatterCache formatterCache)
		{
			return ((IClipboardSource)m_GenericVirtualFolder).DoBeginDrag(formatterCache);
		}

		void IClipboardSource.ProvideCopyData(IFormatterCache formatterCache, bool byRef)
		{
			((IClipboardSource)m_GenericVirtualFolder).ProvideCopyData(formatterCache, byRef);
		}

		void IClipboardSource.ProvideCutData(IFormatterCache formatterCache, bool byRef)
		{
			((IClipboardSource)m_GenericVirtualFolder).ProvideCutData(formatterCache, byRef);
		}

		void IClipboardTarget.DoPasteUpdateUI(ICommand command, ICommandUIUpdate updateUi)
		{
			// Clipboard calls look up the target through this object's GetService, so a subclass
			// override decides the receiver; if none is found, the call does nothing.
			Tools.GetService<IClipboardTarget>(this)?.DoPasteUpdateUI(command, updateUi);
		}

		CommandResult IClipboardTarget.DoPasteExecute(ICommand command)
		{
			// Without a clipboard target, the result is the default CommandResult.
			return Tools.GetService<IClipboardTarget>(this)?.DoPasteExecute(command) ?? default(CommandResult);
		}

		void IClipboardTarget.DoDragOver(object targetObject, object alternateTargetObject, System.Windows.Forms.DragEventArgs dragEventArgs, IFormatterCache formatterCache,
			PasteBehaviour pasteBehaviour, MouseButton mouseButton, IViewDescription viewDescription)
		{
			Tools.GetService<IClipboardTarget>(this)?.DoDragOver(targetObject, alternateTargetObject, dragEventArgs, formatterCache, pasteBehaviour, mouseButton, viewDescription);
		}

		void IClipboardTarget.DoDragDrop(object targetObject, object alternateTargetObject, System.Windows.Forms.DragEventArgs dragEventArgs, IFormatterCache formatterCache,
			PasteBehaviour pasteBehaviour, MouseButton mouseButton, IViewDescription viewDescription)
		{
			Tools.GetService<IClipboardTarget>(this)?.DoDragDrop(targetObject, alternateTargetObject, dragEventArgs, formatterCache, pasteBehaviour, mouseButton, viewDescription);
		}

		string IStrongCommonObjectIdSupport.ResolverDlcId
		{
			// A fixed identifier, the same one the factory's Resolve loads its resolver by.
			get { return "Siemens.Automation.DomainServices.FolderService.StandardVirtualFolderFactory"; }
		}

		object IStrongCommonObjectIdSupport.WriteId(object commonObject, ICommonObjectIdWriter writer)
		{
			return ((IStrongCommonObjectIdSupport)m_GenericVirtualFolder).WriteId(commonObject, writer);
		}

		object IStrongCommonObjectIdSupport.WriteRelativeId(object commonObject, ICommonObjectIdWriter writer, object baseObject)
		{
			// Relative ids are not supported, and every call throws.
			throw new NotSupportedException();
		}

		object IReplaceCommandObject.ReplaceCommandObject(object originalCommandObject, string commandId, NameObjectCollection arguments)
		{
			// The target system responsible for the original object gets the first chance to
			// replace it.
			var target = GetTargetBroker().GetTargetSystem(originalCommandObject);
			var result = target?.ReplaceCommandObject(originalCommandObject, commandId, arguments);
			// If that yields null or the same object, the wrapped folder's replacer is asked; if
			// that too gives null, the original object is returned.
			if (result == null || result == originalCommandObject)
			{
				var replacedResult = m_GenericVirtualFolder.GetService<IReplaceCommandObject>()?.ReplaceCommandObject(originalCommandObject, commandId, arguments);
				result = replacedResult;
			}
			return result ?? originalCommandObject;
		}
		#endregion

		/// <summary>
		/// The broker is loaded for the wrapped folder's working context on every call.
		/// </summary>
		protected TargetBroker GetTargetBroker()
		{
			return TargetBroker.Load(m_GenericVirtualFolder.GetWorkingContext());
		}
	}
}
