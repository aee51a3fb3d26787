/*
 * Wraps one sequence-table row object so the domain grid can read, write and watch its columns
 * through named property adapters. Assigning CoreObject does all the wiring: it finds the parent
 * table's playback controller and row collection, builds adapters for the row's action type,
 * creates the state checker, hooks adapter and delete notifications, and sets up auto-fill and the
 * address handler. Grid writes go through SetAttribute and SetStringAttribute, which send start
 * and end rows to narrower update paths. Changes funnel into FireObjectChangedGridEvent, which
 * moves to the synchronizing thread and fires through a suspendable GridEvent. The CODE_ANALYSIS
 * symbol keeps the SuppressMessage attribute below in the build, since that attribute is
 * conditional on it.
 */
#define CODE_ANALYSIS

namespace Siemens.Welrator.PlcSim.Sequence.DomainGrid
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using Adapters;
    using Application.SequenceTable;
    using Application.SequenceTable.DomainGrid;
    using Automation.Basics.DataBinding;
    using Automation.CommonServices.ClipboardService;
    using Automation.DomainServices;
    using Automation.ObjectFrame;
    using Automation.ObjectFrame.BusinessLogic;
    using Automation.ObjectFrame.Notification;
    using BL.Common.Helpers;
    using BL.Common.Sequence;
    using BL.ObjectModel.Model;
    using BL.VariableService;
    using BL.VariableService.Implementation;
    using BusinessLogic.RowState;
    using Common;
    using Common.Constants;
    using Common.Presentation.BrowsableGrid;
    using Common.PropertyAdapters;
    using PlcSim.BusinessLogic.SequenceEngine;
    using PlcSim.BusinessLogic.SequenceEngine.Tracking;
    using PlcSim.BusinessLogic.TypeConverters.SimTable;
    using SequenceRow = BL.ObjectModel.Model.SequenceRow;
    using Format = BL.ObjectModel.Model.Format;

    /// <summary>
    /// Subclasses supply IsEndRow, IsStartRow and CreateAutoFill. The constructor only stores the
    /// force status, so nearly every other member depends on CoreObject having been assigned first;
    /// before that, Adapters, ActionAdapter, Attributes and _RowStateBl are null.
    /// </summary>
    public abstract class SequenceGridRowBase : IDomainGridObject, IPropertyContainer, IServiceProvider, IDomainGridObjectEvents, IBusinessLogicObject, IDeleteHook, ICoreHook
    {
        private ICoreObject _CoreObject;

        /// <summary>
        /// Every grid notification runs through this gate, so SuspendEvents and ResumeEvents
        /// control all changed and deleted events from this row.
        /// </summary>
        private readonly GridEvent Events = new GridEvent(null);

        private RowStateBl _RowStateBl;

        private ActionAdapter ActionAdapter;

        private ISequenceAdapters Adapters;

        private Dictionary<string, IPropertyAdapter> Attributes;

        /// <summary>
        /// Starts with an empty delegate so the invocation list is never empty and raising it needs
        /// no null check; HasNoListeners relies on that placeholder being the single entry when no
        /// one subscribed.
        /// </summary>
        private DomainGridObjectEventHandler _ObjectChangedEvent = delegate { };

        /// <summary>
        /// Kept so both Delete and OnObjectDeletedEvent can cancel the one end-delete subscription.
        /// </summary>
        private NotificationId DeletedNotificationId;

        private INotificationService NotificationService;

        protected SequenceRows RowCollection;

        private IAutoCompletionSolutionProvider SolutionProvider;

        /// <summary>
        /// Taken from the core object at the end of the CoreObject setter; while it is null, both
        /// fire methods return without raising anything.
        /// </summary>
        private ISynchronizeInvoke SynchronizeInvoke;

        /// <summary>
        /// Its Changed event is subscribed only while the grid has ObjectChangedEvent listeners.
        /// </summary>
        private ForceStatus ForceStatus;

        protected SequenceRowStateChecker StateChecker;

        protected SequenceGridRowBase(ForceStatus forceStatus)
        {
            this.ForceStatus = forceStatus;
        }

        /// <summary>
        /// Reads the current Action value, so it follows edits to the action, unlike the abstract
        /// IsEndRow that subclasses decide.
        /// </summary>
        protected bool IsRowEndRow
        {
            get
            {
                return ((ActionType)this.ActionAdapter.PropertyValue).IsEndRow();
            }
        }

        public ActionType RowType
        {
            get
            {
                return (ActionType)this.ActionAdapter.PropertyValue;
            }
        }

        /// <summary>
        /// Resolved from the container on every access rather than cached.
        /// </summary>
        private AddressAndTagParser TagParser
        {
            get
            {
                return Ioc.Resolve<AddressAndTagParser>();
            }
        }

        /// <summary>
        /// Used once, in the CoreObject setter, to fill SolutionProvider before SetupAddressHandler
        /// hands it on.
        /// </summary>
        private IAutoCompletionSolutionProvider GetSolutionProvider
        {
            get
            {
                return Ioc.Resolve<VariableService.Tags.TagService>().AutoComplete;
            }
        }

        public bool IsDisabled
        {
            get
            {
                return this._RowStateBl.IsDisabled;
            }

            set
            {
                this._RowStateBl.IsDisabled = value;
            }
        }

        public abstract bool IsEndRow { get; }

        public abstract bool IsStartRow { get; }

        protected PlaybackController PlaybackController { get; private set; }

        /// <summary>
        /// The setter order matters: the parent table must give the playback controller and row
        /// collection first, adapters must exist before Attributes and ActionAdapter are read from
        /// them, ActionAdapter must be set before SubscribeToPropertyChanges hooks its event, and
        /// SolutionProvider before SetupAddressHandler. SynchronizeInvoke is set last, so any
        /// change event fired during this setup is dropped.
        /// </summary>
        public ICoreObject CoreObject
        {
            get => this._CoreObject;
            set
            {
                this._CoreObject = value;

                // The row's parent is the sequence table; the same parent is used for the row
                // collection and the end row's default time.
                this.PlaybackController = PlaybackController.GetBl(this._CoreObject.GetParent());

                this.RowCollection = GetRows(this.CoreObject);

                this.SolutionProvider = this.GetSolutionProvider;
                this.Adapters = this.GetSequenceAdapters(null, null);
                this.CreateStateRowChecker();
                this.Attributes = this.Adapters.PropertyAdaptersDictionary;
                // RowType, IsRowEndRow, IsRowStartRow and Delete all cast this adapter's value to
                // ActionType.
                this.ActionAdapter = this.Adapters.GetAdapterByName("Action") as ActionAdapter;
                this.SubscribeToPropertyChanges();
                this.SubscribeObjectDeletedNotification();
                this.CreateAutoFill(this.TagParser);
                this.SetupAddressHandler();
                this._RowStateBl = RowStateBl.GetBl(this.CoreObject);
                // The null-conditional call lets setup finish when no row-state logic is attached,
                // though IsDisabled would then fail.
                this._RowStateBl?.LinkObject();

                this.SynchronizeInvoke = this.CoreObject.GetDlc<ISynchronizeInvoke>();
            }
        }

        /// <summary>
        /// Deletion is reacted to through the end-delete notification subscribed in
        /// SubscribeObjectDeletedNotification, not through this hook.
        /// </summary>
        public void OnDelete(ICoreObject deletedObject, IDeleteContext deleteContext)
        {
        }

        /// <summary>
        /// Goes from a row to its table and then to the table's row-collection logic.
        /// </summary>
        public static SequenceRows GetRows(ICoreObject rowObject)
        {
            return SequenceRows.GetBl(GetTableFromRow(rowObject));
        }

        /// <summary>
        /// A null row gives a null table instead of throwing.
        /// </summary>
        public static ICoreObject GetTableFromRow(ICoreObject coreObject)
        {
            if (coreObject == null)
            {
                return null;
            }

            return coreObject.GetParent();
        }

        /// <summary>
        /// The checker gets the row's sequence attributes and this row; GetStatusUpdate later asks
        /// it for the current RowState.
        /// </summary>
        private void CreateStateRowChecker()
        {
            var rowAttributes = this.CoreObject.GetAttributes<ISequenceRow>();
            this.StateChecker = Ioc.Resolve<SequenceRowStateChecker>();
            this.StateChecker.Initialize(rowAttributes, this);
        }

        public long ErrorCode { get; private set; }

        public bool NextRowsToExecute { get; set; }

        protected abstract void CreateAutoFill(AddressAndTagParser parser);

        /// <summary>
        /// End rows are never deleted; the test reads the live action value. Otherwise the core
        /// object is deleted, the delete notification is cancelled and the row leaves the
        /// collection.
        /// </summary>
        public void Delete()
        {
            if (((ActionType)this.ActionAdapter.PropertyValue).IsEndRow())
            {
                return;
            }

            this.CoreObject.Delete();
            this.NotificationService.UnsubscribeNotification(this.DeletedNotificationId);
            this.RowCollection.Remove(this);
        }

        /// <summary>
        /// Another name for ErrorCode; both read and write the same value.
        /// </summary>
        public long ErrorState
        {
            get
            {
                return this.ErrorCode;
            }

            set
            {
                this.ErrorCode = value;
            }
        }

        /// <summary>
        /// Returns null for an unknown id, for an adapter with no type converter, or when reading
        /// the value throws, so callers get null instead of an exception.
        /// </summary>
        public object GetAttribute(string attributeId)
        {
            try
            {
                if (!this.Attributes.ContainsKey(attributeId))
                {
                    return null;
                }

                var pA = this.Attributes[attributeId];

                if (pA.TypeConverter == null)
                {
                    return null;
                }

                return pA.PropertyValue;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Maps each state from the state checker to the numeric status id the grid shows. A state
        /// absent from this table would make the lookup in GetStatusUpdate throw
        /// KeyNotFoundException.
        /// </summary>
        private static readonly Dictionary<Application.SequenceTable.RowState, long> StatusIdsByRowState = new Dictionary<Application.SequenceTable.RowState, long>()
        {
            { Application.SequenceTable.RowState.Default, 200 }, { Application.SequenceTable.RowState.RowOverlap, 204 },
            { Application.SequenceTable.RowState.Invalid, 202 }, { Application.SequenceTable.RowState.InvalidTag, 203 },
            { Application.SequenceTable.RowState.FirstRow, 119 }, { Application.SequenceTable.RowState.EndRowContinue, 116 },
            { Application.SequenceTable.RowState.EndRowStopOrRepeat, 118 }, { Application.SequenceTable.RowState.RowNextToBeExecuted, 115 },
            { Application.SequenceTable.RowState.ShouldSkipped, 205 }, { Application.SequenceTable.RowState.StatusSafety, 206 },
            { Application.SequenceTable.RowState.StatusSafetyTag, 207 }, { Application.SequenceTable.RowState.InvalidTrigger, 208 },
            { Application.SequenceTable.RowState.ForcedAddress, 209 }, { Application.SequenceTable.RowState.InvalidAddress, 210 },
            { Application.SequenceTable.RowState.InvalidValue, 211 }, { Application.SequenceTable.RowState.InvalidTime, 212 },
            { Application.SequenceTable.RowState.InvalidFrequency, 213 }, { Application.SequenceTable.RowState.SafetyOverlap, 214 },
            { Application.SequenceTable.RowState.LacksModule, 215 }, { Application.SequenceTable.RowState.StepTooClose, 216 },
            { Application.SequenceTable.RowState.LacksModuleForced, 217 }, { Application.SequenceTable.RowState.TriggerCondition, 219 },
            { Application.SequenceTable.RowState.TriggerConditionReadOnly, 220 }
        };

        /// <summary>
        /// Null for an unknown id, the same contract as the indexer below.
        /// </summary>
        public IPropertyAdapter GetPropertyAdapter(string attributeId)
        {
            if (this.Attributes.TryGetValue(attributeId, out IPropertyAdapter pA))
            {
                return pA;
            }

            return null;
        }

        public bool IsRowInvalid { get; set; }

        /// <summary>
        /// Ignores attributeId: every column of the row reports the same status, and the checker
        /// runs again on each call.
        /// </summary>
        public long GetAttributeState(string attributeId)
        {
            return this.GetStatusUpdate();
        }

        /// <summary>
        /// Unlike the other lookups, an unknown id throws KeyNotFoundException here.
        /// </summary>
        public Type GetAttributeType(string attributeId)
        {
            return this.Attributes[attributeId].PropertyType;
        }

        public string GetCascadedTooltip(string attributeId)
        {
            throw new NotSupportedException();
        }

        public IDomainGridObjectCollection GetChildren(string policy, IDomainGridObjectCollectionContext domainGridContext)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Formats the value with the adapter's own converter, passing a descriptor context that
        /// carries this row and the adapter; unknown ids, missing converters and any thrown
        /// exception all give null.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Exceptions are converted into null return.")]
        public string GetStringAttribute(string attributeId)
        {
            try
            {
                if (!this.Attributes.ContainsKey(attributeId))
                {
                    return null;
                }

                var pA = this.Attributes[attributeId];

                var c = pA.TypeConverter;
                if (c == null)
                {
                    return null;
                }

                return c.ConvertToString(new PETypeDescriptorContext(this, pA), pA.PropertyValue);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Offers no fixed value list for any column.
        /// </summary>
        public IList GetSupportedAttributeValues(string attributeId)
        {
            return null;
        }

        public string GetTooltip(string attributeId)
        {
            throw new NotSupportedException();
        }

        public object Id => this.CoreObject.Id;

        /// <summary>
        /// Unknown ids count as writable, because the &amp;&amp; short-circuits to false.
        /// </summary>
        public bool IsAttributeReadOnly(string attributeId)
        {
            return this.Attributes.ContainsKey(attributeId) && this.Attributes[attributeId].ReadOnly;
        }

        public bool IsAttributeSupported(string attributeId)
        {
            return this.Attributes.ContainsKey(attributeId);
        }

        public bool IsCategory
        {
            get
            {
                return false;
            }
        }

        public bool IsEmptyRow { get; set; }

        public bool IsReadOnly { get; set; }

        public bool IsRoot
        {
            get
            {
                return false;
            }
        }

        public bool IsStructureReadOnly
        {
            get
            {
                return false;
            }
        }

        public bool IsStructured { get; private set; }

        public IDomainGridObject ParentItem
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Start rows accept only two kinds of edit: an ActionType for an id containing "Action",
        /// and a string for an id containing "ActionParameter". A string sent to "ActionParameter"
        /// also matches the first id test but fails its type test, so only one branch runs.
        /// Anything else is ignored without error.
        /// </summary>
        private void UpdateStartRow(string attributeId, object value)
        {
            if (!this.IsStartRow)
            {
                return;
            }

            var theAdapter = this.Adapters.GetAdapterByName(attributeId);

            if (value is ActionType && attributeId.Contains("Action"))
            {
                theAdapter.PropertyValue = value;
                this.FireObjectChangedGridEvent();
            }

            if (value is string && attributeId.Contains("ActionParameter"))
            {
                theAdapter.PropertyValue = value;
                this.FireObjectChangedGridEvent();
            }
        }

        /// <summary>
        /// On an end row an action change also resets Time to the table's default time. That branch
        /// does not fire a grid event itself; the Time adapter's PropertyChanged subscription
        /// (TimeChanged) is the path that can report it. A Time value fires the event directly.
        /// </summary>
        private void UpdateEndRow(string attributeId, object value)
        {
            if (!this.IsEndRow)
            {
                return;
            }

            var theAdapter = this.Adapters.GetAdapterByName(attributeId);
            if (value is ActionType && attributeId.Contains("Action"))
            {
                theAdapter.PropertyValue = value;
                int defaultTime = Ioc.Resolve<TimeService>().GetDefaultTime(this.CoreObject.GetParent());
                this.Adapters.GetAdapterByName("Time").PropertyValue = new SequenceRowNonCoreObject(defaultTime);
            }

            if (value is SequenceRowNonCoreObject && attributeId.Contains("Time"))
            {
                theAdapter.PropertyValue = value;
                this.FireObjectChangedGridEvent();
            }
        }

        /// <summary>
        /// String edits on end rows reach only Time; every other id returns quietly.
        /// SetStringAttribute sends start rows here too, but they leave at the first check, so
        /// start rows ignore all string edits.
        /// </summary>
        private void UpdateEndRow(string attributeId, string value)
        {
            if (!this.IsEndRow)
            {
                return;
            }

            if (attributeId != "Time")
            {
                return;
            }

            var theAdapter = this.Adapters.GetAdapterByName(attributeId);
            if (theAdapter == null)
            {
                throw new ArgumentOutOfRangeException(nameof(attributeId));
            }

            var typeConverter = theAdapter.TypeConverter;
            // A converter that cannot parse strings makes the edit a no-op instead of an error.
            if (!typeConverter.CanConvertFrom(typeof(string)))
            {
                return;
            }

            var o = typeConverter.ConvertFromString(new PETypeDescriptorContext(this, theAdapter), value);

            theAdapter.PropertyValue = o;
        }

        /// <summary>
        /// Start and end rows are handed off first. For normal rows an unknown id is ignored, and
        /// the type checks below are separate ifs, so one value can match more than one; only a
        /// string Name leaves early. Matching uses Contains, so "ActionParameter" also satisfies
        /// the "Action" tests when the value type fits.
        /// </summary>
        public void SetAttribute(string attributeId, object value)
        {
            if (this.IsEndRow)
            {
                this.UpdateEndRow(attributeId, value);
                return;
            }

            if (this.IsStartRow)
            {
                this.UpdateStartRow(attributeId, value);
                return;
            }

            var theAdapter = this.Adapters.GetAdapterByName(attributeId);
            if (theAdapter == null)
            {
                return;
            }

            var typeConverter = theAdapter.TypeConverter;

            // Sends a string parameter through the adapter's converter instead of storing the raw
            // string; checking continues afterwards.
            if (value is string && attributeId.Contains("ActionParameter"))
            {
                this.SetStringAttribute(attributeId, Convert.ToString(value));
            }

            if (attributeId == "Name" && value is string)
            {
                this.SetStringAttribute(attributeId, (string)value);
                return;
            }

            if (value is Format && attributeId.Contains("Format"))
            {
                theAdapter.PropertyValue = value;
            }

            if (value is ValueConcrete && attributeId.Contains("Action"))
            {
                theAdapter.PropertyValue = value;
            }

            if (value is ActionType && attributeId.Contains("Action"))
            {
                theAdapter.PropertyValue = value;
            }

            // A raw address is wrapped in a ConcreteAddress and given the tag found for it by the
            // parser; when no tag is found, Tag becomes an empty string, not null.
            if (value is BL.VariableService.Address && attributeId.Contains("Address"))
            {
                var address = new ConcreteAddress((BL.VariableService.Address)value, " ");
                var tagName = this.TagParser.GetTagNameByAddress(address);
                address.Tag = tagName ?? "";
                theAdapter.PropertyValue = address;
            }

            if (value is IAddress && attributeId.Contains("Address"))
            {
                theAdapter.PropertyValue = value;
            }

            // Dropping an address onto the Name column sets the name from the address's normalized
            // tag name.
            if (value is ConcreteAddress && attributeId.Contains("Name"))
            {
                this.SetStringAttribute("Name", BusinessLogic.DomainGrid.AutoFill.NormalizeTagName((ConcreteAddress)value));
            }

            // Only Time changes fire the grid event directly here; the other branches rely on the
            // adapters' PropertyChanged handlers.
            if (value is SequenceRowNonCoreObject && attributeId.Contains("Time"))
            {
                theAdapter.PropertyValue = value;
                this.FireObjectChangedGridEvent();
            }
        }

        public void SetAttributeState(string attributeId, long state)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Start and end rows go to UpdateEndRow, which handles only the end-row Time. For other
        /// rows an unknown id throws ArgumentOutOfRangeException, unlike SetAttribute, which
        /// ignores it.
        /// </summary>
        public void SetStringAttribute(string attributeId, string value)
        {
            if (this.IsEndRow || this.IsStartRow)
            {
                this.UpdateEndRow(attributeId, value);
                return;
            }

            var theAdapter = this.Adapters.GetAdapterByName(attributeId);
            if (theAdapter == null)
            {
                throw new ArgumentOutOfRangeException(nameof(attributeId));
            }

            var typeConverter = theAdapter.TypeConverter;
            if (!typeConverter.CanConvertFrom(typeof(string)))
            {
                return;
            }

            var o = typeConverter.ConvertFromString(new PETypeDescriptorContext(this, theAdapter), value);

            theAdapter.PropertyValue = o;
        }

        public void SetTooltip(string attributeId, string tooltipText)
        {
        }

        /// <summary>
        /// Asks the checker for the current RowState and turns it into the grid status id through
        /// StatusIdsByRowState.
        /// </summary>
        private long GetStatusUpdate()
        {
            var rowState = this.StateChecker.CheckRowState();
            return StatusIdsByRowState[rowState];
        }

        public bool IsRowStartRow => ((ActionType)this.ActionAdapter.PropertyValue).IsStartRow();

        public IList<string> Properties => this.Attributes.Keys.ToList();

        /// <summary>
        /// Returns null for an unknown name rather than throwing.
        /// </summary>
        public IPropertyAdapter this[string name]
        {
            get
            {
                if (!this.Attributes.ContainsKey(name))
                {
                    return null;
                }

                return this.Attributes[name];
            }
        }

        public T GetService<T>()
        {
            return (T)this.GetService(typeof(T));
        }

        /// <summary>
        /// Adapter types map to fixed column names and IPropertyContainer returns this row. For
        /// every other type the core object is asked first, but only its clipboard source and
        /// target are passed on; anything else gives null.
        /// </summary>
        public object GetService(Type serviceType)
        {
            if (serviceType == typeof(ActionAdapter))
            {
                return this["Action"];
            }

            if (serviceType == typeof(FrequencyUnitAdapter))
            {
                return this["FrequencyUnit"];
            }

            if (serviceType == typeof(ValueAdapter))
            {
                return this["ActionParameter"];
            }

            if (serviceType == typeof(IPropertyContainer))
            {
                return this;
            }

            var coreProvider = this.CoreObject.GetCoreService(serviceType);

            if (serviceType == typeof(IClipboardSource))
            {
                return coreProvider;
            }

            if (serviceType == typeof(IClipboardTarget))
            {
                return coreProvider;
            }

            return null;
        }

        public event EventHandler ObjectChanged = delegate { };

        public event DomainGridObjectEventHandler ObjectDeletedEvent = delegate { };

        /// <summary>
        /// The custom accessors subscribe to force-status and module-address updates when the first
        /// real listener arrives and drop them when the last one leaves. Example: first add sees
        /// length 1 and subscribes, leaving length 2; a second add sees 2 and skips; removing both
        /// brings the list back to 1, and the last remove unsubscribes.
        /// </summary>
        public event DomainGridObjectEventHandler ObjectChangedEvent
        {
            add
            {
                this.SubscribeListeners();
                this._ObjectChangedEvent += value;
            }

            remove
            {
                this._ObjectChangedEvent -= value;
                this.UnsubscribeListeners();
            }
        }

        public void ResumeEvents()
        {
            this.Events.Resume();
        }

        public void SuspendEvents()
        {
            this.Events.Suspend();
        }

        private void ActionParameterChanged(object sender, PropertyAdapterUpdateEventArgs e)
        {
            this.FireObjectChangedGridEvent();
        }

        private void IconChanged(object sender, PropertyAdapterUpdateEventArgs e)
        {
            this.FireObjectChangedGridEvent();
        }

        /// <summary>
        /// Changing a name updates the collection's tracker before the grid is told.
        /// </summary>
        private void NameChanged(object sender, PropertyAdapterUpdateEventArgs e)
        {
            this.RowCollection.UpdateTracker(this);
            this.FireObjectChangedGridEvent();
        }

        /// <summary>
        /// Changes made internally or by loading are ignored. A user change updates the tracker,
        /// fires the event, and refreshes the collection unless it has suppressed added-object
        /// events.
        /// </summary>
        private void TimeChanged(object sender, PropertyAdapterUpdateEventArgs propertyAdapterUpdateEventArgs)
        {
            if (propertyAdapterUpdateEventArgs.PropertyChangedReason == PropertyChangedReason.Internal ||
                propertyAdapterUpdateEventArgs.PropertyChangedReason == PropertyChangedReason.Serialization)
            {
                return;
            }

            this.RowCollection.UpdateTracker(this);
            this.FireObjectChangedGridEvent();

            if (!GetRows(this.CoreObject).SuppressObjectAddedEvent)
            {
                this.RowCollection.Refresh();
            }
        }

        /// <summary>
        /// Does nothing when this row type has no Time column.
        /// </summary>
        public void SetTime(int time)
        {
            if (!this.Adapters.PropertyAdaptersDictionary.TryGetValue("Time", out IPropertyAdapter timeAdapter))
            {
                return;
            }

            timeAdapter.PropertyValue = new SequenceRowNonCoreObject(time, true);
            this.FireObjectChangedGridEvent();
        }

        /// <summary>
        /// The Time adapter's value is treated as an end row whose time is only ever raised, never
        /// lowered. With rowTime 1000 and a minimum step interval m, an end time of 900 becomes
        /// 1000 + m, while one already above 1000 + m is kept.
        /// </summary>
        public void UpdateFinalTime(int rowTime)
        {
            if (!this.Adapters.PropertyAdaptersDictionary.TryGetValue("Time", out IPropertyAdapter timeAdapter))
            {
                return;
            }

            ISequenceRow endRow = (ISequenceRow)timeAdapter.PropertyValue;

            var minTimeToSet = rowTime + SequenceConstants.MinimumSequenceStepIntervalMs;
            if (endRow.Time < minTimeToSet)
            {
                endRow.Time = minTimeToSet;
            }

            this.FireObjectChangedGridEvent();
        }

        /// <summary>
        /// Skips internal and loading changes; otherwise updates the tracker and fires with a
        /// refresh, which FireObjectChangedGridEventAndRefresh allows only while playback is
        /// stopped.
        /// </summary>
        private void AddressChanged(object sender, PropertyAdapterUpdateEventArgs propertyAdapterUpdateEventArgs)
        {
            if (propertyAdapterUpdateEventArgs.PropertyChangedReason == PropertyChangedReason.Internal ||
                propertyAdapterUpdateEventArgs.PropertyChangedReason == PropertyChangedReason.Serialization)
            {
                return;
            }

            this.RowCollection.UpdateTracker(this);
            this.FireObjectChangedGridEventAndRefresh();
        }

        /// <summary>
        /// Each guard returns quietly: no row, a deleted row, no table, a deleted table, or no grid
        /// registered for that table. Only then does the table's grid refresh the named command
        /// data.
        /// </summary>
        private void RefreshGrid()
        {
            if (this.CoreObject == null)
            {
                return;
            }

            if (this.CoreObject.IsDeleted)
            {
                return;
            }

            var rowTable = GetRows(this.CoreObject).CoreObject;
            if (rowTable == null)
            {
                return;
            }

            if (rowTable.IsDeleted)
            {
                return;
            }


            if (!Application.SequenceTable.SequenceGridControls.DomainGrids.ContainsKey(rowTable))
            {
                return;
            }

            var domainGrid = Application.SequenceTable.SequenceGridControls.DomainGrids[rowTable];
            if (domainGrid == null)
            {
                return;
            }

            domainGrid.RefreshData("Sequence.MiscSequenceCommands");
        }

        /// <summary>
        /// Action changes have no reason filter: they always fire and refresh the grid, since the
        /// action type decides which commands the grid offers.
        /// </summary>
        private void ActionChanged(object sender, PropertyAdapterUpdateEventArgs propertyAdapterUpdateEventArgs)
        {
            this.FireObjectChangedGridEvent();
            this.RefreshGrid();
        }

        /// <summary>
        /// A deleted row raises nothing; otherwise the row is redrawn so its overlap state is
        /// checked again.
        /// </summary>
        public void UpdateOverlap(TrackingCondition newStatus)
        {
            if (this.CoreObject.IsDeleted)
            {
                return;
            }

            this.FireObjectChangedGridEvent();
        }

        private void SubscribeListeners()
        {
            if (!HasNoListeners(this._ObjectChangedEvent))
            {
                return;
            }

            this.SubscribeToEventsThatAffectRow();
        }

        private void UnsubscribeListeners()
        {
            if (!HasNoListeners(this._ObjectChangedEvent))
            {
                return;
            }

            this.UnsubscribeFromEventsThatAffectRow();
        }

        /// <summary>
        /// Length 1 means only the placeholder delegate from the field initializer is left.
        /// </summary>
        private static bool HasNoListeners(DomainGridObjectEventHandler handler)
        {
            return handler.GetInvocationList().Length == 1;
        }

        private void UnsubscribeFromEventsThatAffectRow()
        {
            this.ForceStatus.Changed -= this.FireObjectChangedGridEventAndRefresh;
            Ioc.Resolve<PlcSim.BusinessLogic.ModuleAddresses>().Updated -= this.FireObjectChangedGridEventAndRefresh;
        }

        /// <summary>
        /// Force-status changes and module-address updates both fire the change event and refresh
        /// the collection.
        /// </summary>
        private void SubscribeToEventsThatAffectRow()
        {
            this.ForceStatus.Changed += this.FireObjectChangedGridEventAndRefresh;
            Ioc.Resolve<PlcSim.BusinessLogic.ModuleAddresses>().Updated += this.FireObjectChangedGridEventAndRefresh;
        }

        /// <summary>
        /// Hands this row's Address adapter and the auto-complete provider to a handler from the
        /// container; rows without an Address column skip this.
        /// </summary>
        private void SetupAddressHandler()
        {
            if (!this.Adapters.PropertyAdaptersDictionary.ContainsKey("Address"))
            {
                return;
            }

            this.Adapters.PropertyAdaptersDictionary.TryGetValue("Address", out IPropertyAdapter pAddressValue);

            var addressHandler = Ioc.Resolve<PlcSim.SimTable.BusinessLogic.AddressHandler>();
            addressHandler.Adapter = pAddressValue;
            addressHandler.SolutionProvider = this.SolutionProvider;
        }

        /// <summary>
        /// Action is hooked on every row; the other columns are hooked only when this row type's
        /// adapter set contains them.
        /// </summary>
        private void SubscribeToPropertyChanges()
        {
            this.ActionAdapter.PropertyChanged += this.ActionChanged;

            if (this.Adapters.PropertyAdaptersDictionary.ContainsKey("Address"))
            {
                this.Adapters.PropertyAdaptersDictionary["Address"].PropertyChanged += this.AddressChanged;
            }

            if (this.Adapters.PropertyAdaptersDictionary.ContainsKey("Time"))
            {
                this.Adapters.PropertyAdaptersDictionary["Time"].PropertyChanged += this.TimeChanged;
            }

            if (this.Adapters.PropertyAdaptersDictionary.ContainsKey("Name"))
            {
                this.Adapters.PropertyAdaptersDictionary["Name"].PropertyChanged += this.NameChanged;
            }

            if (this.Adapters.PropertyAdaptersDictionary.ContainsKey("i"))
            {
                this.Adapters.PropertyAdaptersDictionary["i"].PropertyChanged += this.IconChanged;
            }

            if (this.Adapters.PropertyAdaptersDictionary.ContainsKey("ActionParameter"))
            {
                this.Adapters.PropertyAdaptersDictionary["ActionParameter"].PropertyChanged +=
                    this.ActionParameterChanged;
            }
        }

        private void SubscribeObjectDeletedNotification()
        {
            // The notification service comes from the core object's persistence layer, and the
            // end-delete subscription is limited to this one object.
            this.NotificationService = ((IServiceProvider)this.CoreObject.Persistence).GetService<INotificationService>();
            this.DeletedNotificationId = this.NotificationService.SubscribeNotification(
                NotificationType.AfterModelChanged,
                ModelChangeTypes.EndDelete,
                this.CoreObject,
                this.OnObjectDeletedEvent);
        }

        /// <summary>
        /// Tells listeners the row changed and then that it was deleted, and then cancels the
        /// subscription so it fires once.
        /// </summary>
        private void OnObjectDeletedEvent(
            NotificationType notificationtype,
            ModelChangeTypes modelchangetypes,
            IModelChanges modelchanges)
        {
            this.FireObjectChangedGridEvent();
            this.FireObjectDeletedGridEvent();
            this.NotificationService.UnsubscribeNotification(this.DeletedNotificationId);
        }

        /// <summary>
        /// A row counts as empty when its core object says so, or when both the typed address and
        /// the tag are null or empty.
        /// </summary>
        public bool IsEmpty()
        {
            if (this.CoreObject.IsEmpty())
            {
                return true;
            }

            var mySequenceRow = this.CoreObject.GetAttributes<IAddress>();
            return string.IsNullOrEmpty(mySequenceRow.AddressUserInput) &&
                   string.IsNullOrEmpty(mySequenceRow.Tag);
        }

        /// <summary>
        /// During playback (any state other than Stopped) these outside updates are ignored; when
        /// stopped, the event fires and the collection refreshes.
        /// </summary>
        private void FireObjectChangedGridEventAndRefresh()
        {
            if (this.PlaybackController.SequenceState != VplcApi.Sequence.SequenceState.Stopped)
            {
                return;
            }
            this.FireObjectChangedGridEvent(true);
        }

        /// <summary>
        /// Raised on the thread that owns SynchronizeInvoke: off that thread it is queued with
        /// BeginInvoke and this call returns at once, otherwise it runs inline. In both cases it
        /// goes through the GridEvent gate, and the optional refresh runs after the handlers.
        /// </summary>
        public void FireObjectChangedGridEvent(bool refresh = false)
        {
            if (this.SynchronizeInvoke == null)
            {
                return;
            }

            void ContinueInEventContext()
            {
                this.Events.Fire(() =>
                {
                    this._ObjectChangedEvent(this, new DomainGridObjectEventArgs(this));
                    if (refresh)
                    {
                        this.RowCollection.Refresh();
                    }
                });
            }

            if (this.SynchronizeInvoke.InvokeRequired)
            {
                this.SynchronizeInvoke.BeginInvoke(
                    new Action(ContinueInEventContext),
                    null);
            }
            else
            {
                ContinueInEventContext();
            }
        }

        /// <summary>
        /// Same marshalling and gating as the changed event, but it raises ObjectDeletedEvent and
        /// does no refresh.
        /// </summary>
        private void FireObjectDeletedGridEvent()
        {
            if (this.SynchronizeInvoke == null)
            {
                return;
            }

            void ContinueInEventContext()
            {
                this.Events.Fire(() => { this.ObjectDeletedEvent(this, new DomainGridObjectEventArgs(this)); });
            }

            if (this.SynchronizeInvoke.InvokeRequired)
            {
                this.SynchronizeInvoke.BeginInvoke(
                    new Action(ContinueInEventContext),
                    null);
            }
            else
            {
                ContinueInEventContext();
            }
        }

        /// <summary>
        /// The adapter set depends on the row's action type at the moment CoreObject is assigned;
        /// the only call passes nulls for the attribute id and value.
        /// </summary>
        private ISequenceAdapters GetSequenceAdapters(string attributeId, string attributeValue)
        {
            var actionType = this.CoreObject.GetAttributes<ISequenceRow>().Action;

            var factory = new SequenceAdapterFactory(
                this.CoreObject,
                actionType,
                attributeId,
                attributeValue);

            return factory.CreateAdapters();
        }

        /// <summary>
        /// Goes through SetAttribute, so start and end rows take their own paths; the change event
        /// fires afterward in every case.
        /// </summary>
        public void UpdateTag(IAddress theNewAddressToUse)
        {
            this.SetAttribute("Address", theNewAddressToUse);
            this.FireObjectChangedGridEvent();
        }

        /// <summary>
        /// Changes the caller's address in place: only for a plain sequence row with an input-area
        /// address is IsPeripheral set; other row types and areas are left as they are.
        /// </summary>
        public void RestrictSequenceInputsToPeriphals(IAddress addr)
        {
            if (this.CoreObject.GetObjectType().IsTypeOf(typeof(SequenceRow)) &&
                addr.Area == Area.Input)
            {
                addr.IsPeripheral = true;
            }
        }
    }
}
