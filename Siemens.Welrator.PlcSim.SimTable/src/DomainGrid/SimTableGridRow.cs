/*
 * Exposes one simulation-table core object as a domain-grid row. Each column id maps to a property
 * adapter built lazily from the core object, and reads, writes, string conversion and editor value
 * lists all go through that adapter and its TypeConverter. CoreObject must be set first, because
 * setting it creates the event dispatcher, the auto-fill service and the deletion subscription,
 * and the adapters read it. Change and deletion events are routed through GridEvent onto the UI
 * update scheduler. Subscriptions to force-status and module-address changes are held only while
 * ObjectChangedEvent has listeners.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using Siemens.Automation.CommonServices.ClipboardService;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.DomainServices;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.BusinessLogic;
using Siemens.Automation.ObjectFrame.Notification;
using Siemens.Automation.ObjectFrame.TypeModel;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.BusinessLogic;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Welrator.PlcSim.BL.VariableService.Implementation;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.SimTable.Adapters;
using Siemens.Welrator.PlcSim.SimTable.BusinessLogic;
using Siemens.Welrator.PlcSim.BL.VariableService;
using Siemens.Welrator.PlcSim.Common.PropertyAdapters;
using Siemens.Welrator.PlcSim.Common.Presentation.BrowsableGrid;
using Siemens.Welrator.PlcSim.Common.Util;

namespace Siemens.Welrator.PlcSim.SimTable.DomainGrid
{
	public class SimTableGridRow : IBusinessLogicObject, IDomainGridObject, IDomainGridObjectEvents, IServiceProvider, IPropertyContainer
	{
		private ICoreObject _CoreObject;

		public virtual ICoreObject CoreObject
		{
			get
			{
				return _CoreObject;
			}
			set
			{
				// Replacing the core object rebuilds the event dispatcher and auto-fill and moves
				// the deletion subscription; the earlier subscription, if any, is removed before
				// the new one is made.
				_CoreObject = value;
				UiUpdateScheduler scheduler = Ioc.Resolve<UiUpdateScheduler>();
				Events = new GridEvent(scheduler.Schedule);
				AddressAndTagParser parser = Ioc.Resolve<AddressAndTagParser>();
				this.AutoFill = new AutoFill(SetAttribute, parser);
				var notificationService = _CoreObject.Persistence.GetService<INotificationService>();
				if (DeletedSubscription.HasValue)
				{
					notificationService.UnsubscribeNotification(DeletedSubscription.Value);
				}
				DeletedSubscription = notificationService.SubscribeNotification(
					NotificationType.Notification,
					ModelChangeTypes.Delete,
					_CoreObject,
					(n, m, mc) => this.FireObjectDeletedGridEvent());
			}
		}

		private Dictionary<string, IPropertyAdapter> _PropertyAdapters;

		private Dictionary<string, IPropertyAdapter> PropertyAdapters
		{
			get
			{
				// Built on first access and then cached, so CoreObject must already be set; a
				// later CoreObject assignment does not rebuild it.
				return this._PropertyAdapters ?? (this._PropertyAdapters = this.CreatePropertyAdapters());
			}
		}

		/// <summary>
		/// Maps each RowState returned by RowStateChecker to the id reported for the Status column;
		/// a state missing here would make the lookup throw KeyNotFoundException.
		/// </summary>
		private static readonly Dictionary<RowState, long> StatusIdsByRowState = new Dictionary<RowState, long>
		{
			{ RowState.Default,           200L },
			{ RowState.HasTag,            201L },
			{ RowState.InvalidAddress,    202L },
			{ RowState.InvalidTag,        203L },
			{ RowState.ForcedAddress,     204L },
			{ RowState.Safety,            205L },
			{ RowState.SafetyTag,         206L },
			{ RowState.LacksModule,       207L },
			{ RowState.LacksModuleForced, 208L }
		};


		private AutoFill AutoFill;

		private readonly ForceStatus ForceStatus;

		public SimTableGridRow(ForceStatus forceStatus)
		{
			ForceStatus = forceStatus;
		}

		public virtual IDomainGridObjectCollection GetChildren(string policy, IDomainGridObjectCollectionContext domainGridContext)
		{
			return BitRowCollection.GetBl(this.CoreObject);
		}

		public bool IsAttributeSupported(string attributeId)
		{
			// Status is computed and has no adapter, so it is supported yet read-only; other ids
			// are supported only when an adapter exists.
			if (attributeId == "Status")
			{
				return true;
			}
			return this.PropertyAdapters.ContainsKey(attributeId);
		}

		public bool IsAttributeReadOnly(string attributeId)
		{
			if (attributeId == "Status")
			{
				return true;
			}
			// Unknown ids count as read-only; otherwise the adapter's ReadOnly flag decides.
			return !this.PropertyAdapters.ContainsKey(attributeId) || this.PropertyAdapters[attributeId].ReadOnly;
		}

		/// <summary>
		/// Deletes the row's core object; the deletion notification then removes the row from the grid.
		/// </summary>
		public void Delete()
		{
			this.CoreObject.Delete();
		}

		public void SetAttribute(string attributeId, object value)
		{
			// Throws KeyNotFoundException for ids without an adapter. A value already of the
			// property's type is stored unchanged, and anything else is converted with the current
			// UI culture.
			IPropertyAdapter propertyAdapter = this.PropertyAdapters[attributeId];
			if (propertyAdapter.PropertyType.IsInstanceOfType(value))
			{
				propertyAdapter.PropertyValue = value;
				return;
			}

			var context = new PETypeDescriptorContext(this, propertyAdapter);
			var culture = Thread.CurrentThread.CurrentUICulture;
			var converter = propertyAdapter.TypeConverter;
			var multiLanguageValue = value as MultiLanguageString;
			// For Format, only a MultiLanguageString goes on to conversion; other non-matching
			// values are ignored and the format stays as it was.
			if (attributeId == "Format" && multiLanguageValue == null)
			{
				return;
			}
			object result = converter.ConvertFrom(context, culture, value);
			propertyAdapter.PropertyValue = result;
		}

		public void SetAttributeState(string attributeId, long state)
		{
			// Setting attribute states and every tooltip call throw NotSupportedException for this
			// row type.
			throw new NotSupportedException();
		}

		public Type GetAttributeType(string attributeId)
		{
			return this.PropertyAdapters[attributeId].PropertyType;
		}

		public System.Collections.IList GetSupportedAttributeValues(string attributeId)
		{
			IPropertyAdapter adapter = this.PropertyAdapters[attributeId];
			TypeConverter c = adapter.TypeConverter;
			var context = new PETypeDescriptorContext(this, adapter);
			// Returns null when the converter offers no standard value list or returns a null one;
			// otherwise the values are copied into a new list, and any entry that is not a string
			// makes Cast throw InvalidCastException.
			if (!c.GetStandardValuesSupported(context))
			{
				return null;
			}
			TypeConverter.StandardValuesCollection standardValues = c.GetStandardValues(context);
			if (standardValues == null)
			{
				return null;
			}
			return standardValues.Cast<string>().ToList();
		}

		public string GetTooltip(string attributeId)
		{
			throw new NotSupportedException();
		}

		public string GetCascadedTooltip(string attributeId)
		{
			throw new NotSupportedException();
		}

		public void SetTooltip(string attributeId, string tooltipText)
		{
			throw new NotSupportedException();
		}

		public object GetAttribute(string attributeId)
		{
			if (!this.PropertyAdapters.ContainsKey(attributeId))
			{
				return "";
			}

			return this.PropertyAdapters[attributeId].PropertyValue;
		}

		public string GetStringAttribute(string attributeId)
		{
			if (!this.PropertyAdapters.ContainsKey(attributeId))
			{
				return "";
			}

			IPropertyAdapter propertyAdapter = this.PropertyAdapters[attributeId];
			var c = propertyAdapter.TypeConverter;

			var context = new PETypeDescriptorContext(this, propertyAdapter);

			// Unknown ids give an empty string, but a missing converter or one that cannot produce
			// a string gives null; conversion uses the invariant culture, unlike SetAttribute.
			if (c == null || !c.CanConvertTo(context, typeof(string)))
			{
				return null;
			}

			return c.ConvertToInvariantString(context, propertyAdapter.PropertyValue);
		}

		public void SetStringAttribute(string attributeId, string value)
		{
			this.SetAttribute(attributeId, value);
		}

		public long GetAttributeState(string attributeId)
		{
			// Status gives an id from the status table, any MonitorBit column gives a value
			// derived from the address bit width, and every other column gives 0.
			if (attributeId == "Status")
			{
				return this.GetStatusState();
			}
			if (attributeId.StartsWith("MonitorBit"))
			{
				return this.GetRowState();
			}
			return 0;
		}

		public long ErrorState
		{
			get
			{
				return 0L;
			}
		}

		public bool IsReadOnly
		{
			get
			{
				return false;
			}
		}

		public bool IsStructured
		{
			get
			{
				IAddress address = CoreObject.GetAttributes<IAddress>();
				// Only byte-wide addresses outside an optimized data block report as structured;
				// GetChildren supplies their BitRowCollection.
				return address.BitWidth == 8
					   && address.IsOptimizedDb() == false;
			}
		}

		public bool IsStructureReadOnly
		{
			get
			{
				return true;
			}
		}

		public bool IsRoot
		{
			get
			{
				return true;
			}
		}

		public bool IsCategory
		{
			get
			{
				return false;
			}
		}

		public object Id
		{
			get
			{
				return this.CoreObject;
			}
		}

		public IDomainGridObject ParentItem
		{
			get
			{
				return null;
			}
		}

		public bool IsEmptyRow
		{
			get
			{
				return false;
			}
		}

		public void SuspendEvents()
		{
			Events.Suspend();
		}

		public void ResumeEvents()
		{
			Events.Resume();
		}

		public virtual object GetService(Type serviceType)
		{
			// The row answers for any type it is an instance of, hands out its AutoFill for
			// auto-fill requests and asks the core object for clipboard support; every other
			// request yields null.
			if (serviceType.IsInstanceOfType(this))
			{
				return this;
			}

			if (serviceType == typeof(IDomainGridObjectAutoFill))
			{
				return this.AutoFill;
			}

			if (serviceType == typeof(IClipboardSource))
			{
				return CoreObject.GetCoreService(serviceType);
			}
			return null;
		}

		public event DomainGridObjectEventHandler ObjectDeletedEvent = delegate {};

		public event EventHandler ObjectChanged = delegate {};

		public event DomainGridObjectEventHandler ObjectChangedEvent
		{
			add
			{
				// Outside subscriptions are made only for the first real listener and removed only
				// when the last one leaves, so a row without listeners holds no force-status or
				// module-address handlers.
				if (HasNoListeners(this._ObjectChangedEvent))
				{
					SubscribeToEventsThatAffectRow();
				}
				this._ObjectChangedEvent += value;
			}

			remove
			{
				this._ObjectChangedEvent -= value;
				if (HasNoListeners(this._ObjectChangedEvent))
				{
					UnsubscribeFromEventsThatAffectRow();
				}
			}
		}

		/// <summary>
		/// Starts with an empty delegate, so firing needs no null check and HasNoListeners can
		/// treat an invocation list of length one as empty.
		/// </summary>
		private DomainGridObjectEventHandler _ObjectChangedEvent = delegate {};

		/// <summary>
		/// Serves as a placeholder until CoreObject is set, which replaces it with one bound to the
		/// UI update scheduler.
		/// </summary>
		private GridEvent Events = new GridEvent(null);

		public IPropertyAdapter this[string name]
		{
			get
			{
				if (this.PropertyAdapters.ContainsKey(name))
				{
					return this.PropertyAdapters[name];
				}

				return null;
			}
		}

		public IList<string> Properties
		{
			get
			{
				return this.PropertyAdapters.Keys.ToList();
			}
		}

		private Dictionary<string, IPropertyAdapter> CreatePropertyAdapters()
		{
			AddressAdapter addressAdapter = AddressAdapter.GetBl(CoreObject);
			SimTableCommentAdapter commentAdapter = Ioc.Resolve<SimTableCommentAdapter>();
			commentAdapter.SetCoreObject(CoreObject);

			// ToDictionary keys the adapters by PropertyName and throws ArgumentException if two
			// adapters share a name.
			Dictionary<string, IPropertyAdapter> adapters = new IPropertyAdapter[]
			{
				NameAdapter.GetBl(CoreObject),
				addressAdapter,
				FormatAdapter.GetBl(CoreObject),
				MonitorAdapter.GetBl(CoreObject),
				ModifyAdapter.GetBl(CoreObject),
				ModifyEnabledAdapter.GetBl(CoreObject),
				ModifyWarningAdapter.GetBl(CoreObject),
				commentAdapter
			}.ToDictionary(adapter => adapter.PropertyName);

			// Adds one adapter for each bit from 0 through 7, giving eight MonitorBit columns; the
			// indexer overwrites a repeated name instead of throwing.
			foreach (MonitorBitAdapter bitAdapter in Enumerable.Range(0, 8).Select(bitNum => MonitorBitAdapter.GetBl(CoreObject, bitNum)))
			{
				adapters[bitAdapter.PropertyName] = bitAdapter;
			}

			// Hooked here once because the dictionary is built once, so an address edit makes the
			// row fire its changed event.
			addressAdapter.PropertyChanged += AddressChanged;
			return adapters;
		}

		private static bool HasNoListeners(DomainGridObjectEventHandler handler)
		{
			// A count of one means only the empty placeholder delegate from the field initializer
			// is left.
			return handler.GetInvocationList().Length == 1;
		}

		private void UnsubscribeFromEventsThatAffectRow()
		{
			ForceStatus.Changed -= this.FireObjectChangedGridEvent;

			Ioc.Resolve<ModuleAddresses>().Updated -= this.FireObjectChangedGridEvent;
		}

		private void SubscribeToEventsThatAffectRow()
		{
			ForceStatus.Changed += this.FireObjectChangedGridEvent;

			Ioc.Resolve<ModuleAddresses>().Updated += this.FireObjectChangedGridEvent;
		}

		private void AddressChanged(object sender, PropertyAdapterUpdateEventArgs e)
		{
			this.FireObjectChangedGridEvent();
		}

		private long GetRowState()
		{
			IAddress address = CoreObject.GetAttributes<IAddress>();
			// Traced: BitWidth 1 gives 111; BitWidth 8 gives 110 in an optimized data block and
			// 112 otherwise; any other width, for example 16, gives 110.
			switch (address.BitWidth)
			{
				case 1:
					return 111L;

				case 8:
					return address.IsOptimizedDb() ?
						110L :
						112L;

				default:
					return 110L;
			}
		}

		private long GetStatusState()
		{
			// Falls back to the Default status id when there is no core object or no address
			// attributes.
			if (CoreObject == null)
			{
				return StatusIdsByRowState[RowState.Default];
			}

			IAddress address = CoreObject.GetAttributes<IAddress>();
			if (address == null)
			{
				return StatusIdsByRowState[RowState.Default];
			}

			RowState rowState = Ioc.Resolve<RowStateChecker>().Check(address);
			return StatusIdsByRowState[rowState];
		}

		public static SimTableGridRow GetBl(ICoreObject coreObject)
		{
			return coreObject.GetBl<SimTableGridRow>("PlcSim.SimTable.DomainGrid.SimTableGridRow");
		}

		private void FireObjectChangedGridEvent()
		{
			// The invocation is wrapped in a lambda and handed to GridEvent, so SuspendEvents,
			// ResumeEvents and the scheduler decide when handlers run.
			Events.Fire(() => this._ObjectChangedEvent(this, new DomainGridObjectEventArgs(this)));
		}

		private void FireObjectDeletedGridEvent()
		{
			Events.Fire(() => this.ObjectDeletedEvent(this, new DomainGridObjectEventArgs(this)));
		}

		public void UpdateTag(IAddress theNewAddressToUse)
		{
			// The changed event is fired explicitly after the address is set, in addition to any
			// AddressChanged notification from the adapter.
			SetAttribute("Address", theNewAddressToUse);
			this.FireObjectChangedGridEvent();
		}

		private NotificationId? DeletedSubscription;
	}
}
