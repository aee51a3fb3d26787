using System;
using System.Collections;
using System.Collections.Specialized;

using System.Windows.Forms;

using Siemens.Automation.DomainServices;
using Siemens.Automation.Basics.Browsing;
using Siemens.Welrator.FunctionCharts.Logic.Private;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Automation.CommonServices.ClipboardService;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using System.Collections.Generic;
using Siemens.Automation.Basics.Collections;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using System.ComponentModel;
using Siemens.Welrator.FunctionCharts.Logic;
using Siemens.Automation.DomainServices.DomainGrid;

namespace Siemens.Welrator.FunctionCharts.Logic.Common
{
    /// <summary>
    /// Base class for all <see cref="IDomainGridObject"/>.
    /// </summary>
    /// <remarks>
    /// Even if it would be more consistent, the documentation for events DomainObjectChanged and DomainObjectDeleted are found in
    /// in the derived classes, because most implementing methods are found there.
    /// </remarks>
    public abstract class DomainGridObjectBase : IServiceProvider, IDomainGridObjectEvents, IDomainGridObject, IClipboardTarget, IClipboardSource, IComparable, IDisposable, IDomainGridObjectAutoFill
    {
        #region private fields

        /// <summary>
        /// Only ever read and written through the DomainGridCollection property; no other member
        /// here uses it.
        /// </summary>
        private DomainGridCollectionBase m_DomainGridCollection;

        private IPropertyContainer m_PropertyContainer;

        #endregion // private fields

        #region internal fields

        internal IDomainObject m_DomainObject;
        internal string m_Policy;
        internal IDomainGridObjectCollectionContext m_DomainGridContext;
        internal DomainGridFactoryBase m_DomainGridFactory;

        /// <summary>
        /// parent collection for this object
        /// </summary>
        internal DomainGridCollectionBase m_ParentCollection;

        /// <summary>
        /// parent object (because this grid extracts child objects from domain objects: thsi might actually be a domain object itself)
        /// </summary>
        internal IDomainGridObject m_ParentItem;

        /// <summary>
        /// counter to block the forwarding of object changed events
        /// </summary>
        internal int m_SuspendEventCounter;

        /// <summary>
        /// indicates that object changed event is delayed
        /// </summary>
        internal bool m_ChangedEventDelayed;

        /// <summary>
        /// list of modified attributes for delayed event
        /// </summary>
        internal StringCollection m_ModifiedAttributes;

        /// <summary>
        /// indiactes that deleted event is delayed
        /// </summary>
        internal bool m_DeletedEventDelayed;

        /// <summary>
        /// Event that fires when the underlying object has been changed.
        /// </summary>
        internal event DomainGridObjectEventHandler m_ObjectChangedEvent;

        /// <summary>
        /// Event that fires when the underlying object has been deleted.
        /// </summary>
        internal event DomainGridObjectEventHandler m_ObjectDeletedEvent;

        #endregion internal fields

        #region constructor

        /// <summary>
        /// Only stores the references and checks none of them. CanCopy, CanCut, DoBeginDrag, the
        /// copy and cut providers, CompareTo and FillAttributes call DomainObject directly, so they
        /// require a domain object. Drag-over and drop do nothing without one.
        /// </summary>
        protected DomainGridObjectBase(IDomainObject domainObject, string policy, IDomainGridObject parentItem, DomainGridCollectionBase parentCollection, IDomainGridObjectCollectionContext domainGridContext, DomainGridFactoryBase domainGridFactory)
        {
            m_DomainObject = domainObject;
            m_Policy = policy;
            m_ParentItem = parentItem;
            m_ParentCollection = parentCollection;
            m_DomainGridContext = domainGridContext;
            m_DomainGridFactory = domainGridFactory;
        }
        #endregion constructor

        #region abstract members

        public abstract string GetTooltip(string attributeId);

        public abstract long GetAttributeState(string attributeId);

        public abstract object GetAttribute(string attributeId);

        public abstract bool IsAttributeSupported(string attributeId);

        public abstract IList GetSupportedAttributeValues(string attributeId);

        public abstract string GetStringAttribute(string attributeId);

        public abstract bool IsAttributeReadOnly(string attributeId);

        public abstract void SetStringAttribute(string attributeId, string value);

        public abstract Type GetAttributeType(string attributeId);

        #endregion // abstract members

        #region properties

        public IDomainObject DomainObject
        {
            get { return m_DomainObject; }
        }

        public string Policy
        {
            get { return m_Policy; }
        }

        public IDomainGridObjectCollectionContext DomainGridContext
        {
            get { return m_DomainGridContext; }
        }

        public DomainGridFactoryBase DomainGridFactory
        {
            get { return m_DomainGridFactory; }
        }

        public DomainGridCollectionBase ParentCollection
        {
            get { return m_ParentCollection; }
        }

        /// <summary>
        /// index of this object within its parent collection
        /// </summary>
        public int StatementIndex
        {
            // Computed on every call by searching the parent collection, so it follows moves at
            // the cost of a lookup. It requires m_ParentCollection, which Dispose sets to null.
            get
            {
                return m_ParentCollection.IndexOf(this);
            }
        }

        public DomainGridCollectionBase DomainGridCollection
        {
            get { return m_DomainGridCollection; }
            set { m_DomainGridCollection = value; }
        }

        public IPropertyContainer PropertyContainer
        {
            get { return m_PropertyContainer; }
            set { m_PropertyContainer = value; }
        }

        /// <summary>
        /// name of the view that belongs to the policy of this object
        /// </summary>
        public string ViewName
        {
            get
            {
                // Two policies map to each view name. Any other policy, including null, yields
                // null, and that null is also passed into the domain context built by GetService.
                switch (Policy)
                {
                    case "PolicyControlFlow":
                    case "GridChildCollection":
                        return "ControlFlow";
                    case "PolicyProgramSequence":
                    case "BlockVariables":
                        return "ProgramSequence";
                    case "PolicyTaskSequence":
                        return "TaskSequence";
                    case "PolicySymbolicReferences":
                        return "SymbolicReferences";
                    default:
                        return null;
                }
            }
        }

        #endregion // properties

        #region IDomainGridObject Members
        /// <summary>
        /// Keys in the shared drag data object. DoBeginDrag writes them; DoDragOver and DoDragDrop
        /// read the start index back.
        /// </summary>
        public const string DragStartIndex = "DragStartIndex";
        public const string GridPolicy = "GridPolicy";

        /// <summary>
        /// Both clipboard interfaces resolve to this object, so callers get the delegating
        /// implementations below rather than the domain object's own. A new domain context is built
        /// on every request.
        /// </summary>
        public virtual object GetService(System.Type serviceType)
        {
            if (serviceType == typeof(IPropertyContainer))
            {
                return this.PropertyContainer;
            }
            else if (serviceType == typeof(IClipboardSource))
            {
                return this;
            }
            else if (serviceType == typeof(IClipboardTarget))
            {
                return this;
            }
            else if (serviceType == typeof(IDomainContext))
            {
                //we use the local domain object if we have one (the result is of the context needed for the associated commands)
                return new DomainContext(DomainObject, DomainObject?.GetRepresentative(), ViewName).IfValid();
            }
            else if (serviceType == typeof(IDomainObject))
            {
                return this.DomainObject;
            }
            else
            {
                return null;
            }

        }

        public void Dispose()
        {
            // Runs the same cleanup whether or not disposing is true; after this, every member
            // that uses the cleared references must no longer be called.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Only the reference to the parent item is dropped; the parent is not this object's
            // to delete.
            if (m_ParentItem != null)
            {
                m_ParentItem = null;
            }
            m_DomainGridCollection = null;
            m_DomainObject = null;
            m_DomainGridContext = null;
            m_DomainGridFactory = null;
            m_ParentCollection = null;
            m_PropertyContainer = null;
        }

        public virtual event DomainGridObjectEventHandler ObjectChangedEvent
        {
            add
            {
                m_ObjectChangedEvent += value;
            }
            remove
            {
                // Removing any handler discards the pending attribute list and the delayed flag,
                // so a suspended change batch is lost even when other handlers remain.
                m_ObjectChangedEvent -= value;
                DeleteModifiedAttributes();
                m_ChangedEventDelayed = false;
            }
        }
        public virtual event DomainGridObjectEventHandler ObjectDeletedEvent
        {
            add
            {
                m_ObjectDeletedEvent += value;
            }
            remove
            {
                m_ObjectDeletedEvent -= value;
                // Removing a handler likewise cancels a pending delayed delete notification.
                m_DeletedEventDelayed = false;
            }
        }



        public virtual void SuspendEvents()
        {
            // Suspensions nest: events are held until every SuspendEvents has been matched by a
            // ResumeEvents.
            m_SuspendEventCounter++;
        }

        public virtual void ResumeEvents()
        {
            // Calls must pair with SuspendEvents. An extra call drives the counter below zero, and
            // nothing fires until enough suspends bring it back to zero.
            m_SuspendEventCounter--;
            if (m_SuspendEventCounter == 0)
            {
                // Only the outermost resume raises anything, and the changed event always goes out
                // before the deleted event.
                if (m_ChangedEventDelayed)
                {
                    // The flag is reset before the handlers run.
                    m_ChangedEventDelayed = false;
                    if (m_ObjectChangedEvent != null)
                    {
                        // Handlers receive the live attribute collection, which is cleared right
                        // after they return, so a handler that keeps it later finds it empty.
                        m_ObjectChangedEvent(this, new DomainGridObjectEventArgs(this, m_ModifiedAttributes));
                    }
                    m_ModifiedAttributes.Clear();
                }
                if (m_DeletedEventDelayed)
                {
                    m_DeletedEventDelayed = false;
                    if (m_ObjectDeletedEvent != null)
                    {
                        m_ObjectDeletedEvent(this, new DomainGridObjectEventArgs(this));
                    }
                }
            }
        }

        public virtual string GetCascadedTooltip(string attributeId)
        {
            return string.Empty;
        }

        public virtual bool IsStructureReadOnly
        {
            get { return false; }
        }

        public virtual void SetTooltip(string attributeId, string tooltipText) { }

        public virtual void SetAttributeState(string attributeId, long state)
        { }

        public virtual bool IsReadOnly
        {
            get { return false; }
        }

        public virtual bool IsEmptyRow
        {
            get { return false; }
        }

        /// <summary>
        /// The "id" of this object (must be unique within the parent collection) - should be the index within its parent collection.
        /// </summary>
        public virtual object Id
        {
            get { return 0; }
        }

        public virtual bool IsStructured
        {
            get { return false; }
        }

        /// <summary>
        /// The "parent" element of this object (can be any object implementing IDomainGridObject; probably the underlying objects representation or the parent collection)
        /// </summary>
        public virtual IDomainGridObject ParentItem
        {
            get { return m_ParentItem; }
        }

        /// <summary>
        /// This implementation does not store the attribute value anywhere. If there is an underlying domain object, its granted to set the attribute via the DomainGridFactory
        /// business object in a implementation specific way. There is not default implementation for grid-stored attributes.
        /// </summary>
        /// <param name="attributeId"></param>
        /// <param name="value"></param>
        public virtual void SetAttribute(string attributeId, object value)
        {
        }

        public virtual void Delete()
        {
        }

        /// <summary>
        /// For this implementation, children are never generated here. If you need this feature, overload this method in a derived class.
        /// </summary>
        /// <param name="policy"></param>
        /// <param name="domainGridContext"></param>
        /// <returns></returns>
        public virtual IDomainGridObjectCollection GetChildren(string policy, IDomainGridObjectCollectionContext domainGridContext)
        {
            return null;
        }

        public virtual bool IsRoot
        {
            get { return false; }
        }

        public virtual long ErrorState
        {
            get { return 0; }
        }

        public virtual bool IsCategory
        {
            get
            {
                return false;
            }
        }
        #endregion

        #region IClipboardSource/Target implementation

        /// <summary>
        /// The drop is passed to the parent collection's clipboard target with the domain object as
        /// target, and the incoming pasteBehaviour is always replaced. Nothing happens without a
        /// domain object or without such a target.
        /// </summary>
        public virtual void DoDragDrop(object targetObject, object alternateTargetObject, System.Windows.Forms.DragEventArgs dragEventArgs, IFormatterCache formatterCache, PasteBehaviour pasteBehaviour, MouseButton mouseButton, IViewDescription viewDescription)
        {
            if (DomainObject != null)
            {
                IClipboardTarget clipboardTarget = m_ParentCollection.GetService<IClipboardTarget>();
                if (clipboardTarget != null)
                {
                    // if the drop target is a tile above the "old" drop source, we drop into (to keep it behind)
                    //if we drop onto the object itself we are also ok this way
                    pasteBehaviour = PasteBehaviour.Before;
                    //if the paste or grid frank fo data is already set, then this is our internal copy&paste:
                    int dragStartIndex = -1;
                    if (formatterCache != null && formatterCache.SharedDataObject != null)
                    {
                        object data = formatterCache.SharedDataObject.GetData(DragStartIndex);
                        if (data != null)
                        {
                            // The entry must hold a boxed int, as DoBeginDrag stores it; any other
                            // type makes the cast throw. Dragging row 5 onto row 2 pastes after
                            // row 2, while dragging row 2 onto row 5 pastes before row 5.
                            dragStartIndex = (int)data;
                            if (StatementIndex < dragStartIndex)
                                pasteBehaviour = PasteBehaviour.After;
                            else if (dragStartIndex == -1 && StatementIndex == 0)
                            {
                                // A start index of -1 marks a source that was not in the
                                // collection; dropping it on row 0 pastes after that row.
                                pasteBehaviour = PasteBehaviour.After;
                            }
                        }
                    }

                    // viewID is not set for FCObjects - replace the null with the viewID
                    ViewDescription vDescr = viewDescription as ViewDescription;
                    if (vDescr != null)
                    {
                        // Changes the caller's view description in place: its ViewId becomes this
                        // object's policy.
                        vDescr.ViewId = m_Policy;
                    }
                    clipboardTarget.DoDragDrop(this.m_DomainObject, alternateTargetObject, dragEventArgs, formatterCache, pasteBehaviour, mouseButton, viewDescription);
                }
            }
        }

        /// <summary>
        /// Repeats the placement rules of DoDragDrop, and the two must stay in step so that the
        /// drag feedback matches the actual drop.
        /// </summary>
        public virtual void DoDragOver(object targetObject, object alternateTargetObject, System.Windows.Forms.DragEventArgs dragEventArgs, IFormatterCache formatterCache, PasteBehaviour pasteBehaviour, MouseButton mouseButton, IViewDescription viewDescription)
        {
            if (DomainObject != null)
            {
                IClipboardTarget clipboardTarget = m_ParentCollection.GetService<IClipboardTarget>();
                if (clipboardTarget != null)
                {
                    // if the drop target is a tile above the "old" drop source, we drop into (to keep it behind -> PasteBehaviour.Before
                    //if we drop onto the object itself we are also ok this way
                    pasteBehaviour = PasteBehaviour.Before;
                    //if the paste or grid frank fo data is already set, then this is our internal copy&paste:
                    int dragStartIndex = -1;
                    if (formatterCache != null && formatterCache.SharedDataObject != null)
                    {
                        object data = formatterCache.SharedDataObject.GetData(DragStartIndex);
                        if (data != null)
                        {
                            dragStartIndex = (int)data;
                            if (StatementIndex < dragStartIndex)
                                pasteBehaviour = PasteBehaviour.After;
                            else if (dragStartIndex == -1 && StatementIndex == 0)
                            {
                                pasteBehaviour = PasteBehaviour.After;
                            }
                        }
                    }

                    // viewID is not set for FCObjects - replace the null with the viewID
                    ViewDescription vDescr = viewDescription as ViewDescription;
                    if (vDescr != null)
                    {
                        vDescr.ViewId = m_Policy;
                    }
                    clipboardTarget.DoDragOver(this.m_DomainObject, alternateTargetObject, dragEventArgs, formatterCache, pasteBehaviour, mouseButton, viewDescription);
                }
            }
        }

        public virtual CommandResult DoPasteExecute(ICommand command)
        {
            return default(CommandResult);
        }

        public virtual void DoPasteUpdateUI(ICommand command, ICommandUIUpdate updateUi)
        {
        }

        public virtual bool CanCopy
        {
            get
            {
                // Delegates to the domain object's clipboard source and reports false when it
                // offers none.
                IClipboardSource clipboardSource = DomainObject.GetService<IClipboardSource>();
                return clipboardSource != null ? clipboardSource.CanCopy : false;
            }
        }

        public virtual bool CanCut
        {
            get
            {
                IClipboardSource clipboardSource = DomainObject.GetService<IClipboardSource>();
                return clipboardSource != null ? clipboardSource.CanCut : false;
            }
        }

        /// <summary>
        /// Called b ythe clipboard service (during a drag&drop operation, from the single view in which the drop is initiated
        /// </summary>
        /// <param name="formatterCache"></param>
        /// <returns></returns>
        public virtual DragDropEffects DoBeginDrag(IFormatterCache formatterCache)
        {
            // Without a formatter cache, no drag starts and the domain object is not asked.
            if (formatterCache == null)
            {
                return DragDropEffects.None;
            }
            IClipboardSource clipboardSource = DomainObject.GetService<IClipboardSource>();
            if (clipboardSource == null)
                return DragDropEffects.None;

            // The domain object's source fills the data first; the grid-specific entries are added
            // to the same shared data object afterwards.
            var effect = clipboardSource.DoBeginDrag(formatterCache);
            System.Windows.Forms.IDataObject dataObject = formatterCache.SharedDataObject;
            if (dataObject != null)
            {
                //this DataObject informs the drop target if the source was in the same grid. 
                //InsertMode tells us if an object can move around within its collection
                dataObject.SetData(DragStartIndex, this.StatementIndex);//this is not a Clipboardformat, becausse we dont need it over application borders

                //this tells me the policy: I only want to drop but not move bewteen grids with differend policies
                dataObject.SetData(GridPolicy, this.m_Policy);//this is not a Clipboardformat, becausse we dont need it over application borders
                                                              //add single view name, important, when objects should be opened in editor after drag&drop
                string singleViewName = GetViewName();
                if (singleViewName != null)
                {
                    // Only added when GetViewName returns a name, and the base implementation
                    // never does.
                    dataObject.SetData("FunctionChartsView", singleViewName);
                }
            }
            return effect;
        }

        public virtual void ProvideCopyData(IFormatterCache formatterCache, bool byRef)
        {
            IClipboardSource clipboardSource = DomainObject.GetService<IClipboardSource>();
            if (clipboardSource != null)
                clipboardSource.ProvideCopyData(formatterCache, byRef);
        }

        public virtual void ProvideCutData(IFormatterCache formatterCache, bool byRef)
        {
            IClipboardSource clipboardSource = DomainObject.GetService<IClipboardSource>();
            if (clipboardSource != null)
                clipboardSource.ProvideCutData(formatterCache, byRef);
        }

        /// <summary>
        /// gets the name of the view for which this grid object is created (to be used coorectly as a command context)
        /// </summary>
        public virtual string GetViewName()
        {
            return null;
        }
        #endregion IClipboardSource/Target implementation

        #region Implementation

        public void DoChange(string attributeId)
        {
            // Changes are only recorded here. The suspend and resume pair below raises the event
            // at once unless an outer suspension is active; in that case attributes pile up until
            // the outermost resume. A StringCollection keeps duplicates, so an id changed twice is
            // listed twice.
            m_ChangedEventDelayed = true;
            if (m_ModifiedAttributes == null)
            {
                m_ModifiedAttributes = new StringCollection();
            }
            m_ModifiedAttributes.Add(attributeId);

            this.SuspendEvents();
            this.ResumeEvents();
        }

        /// <summary>
        /// refreshes the grid
        /// </summary>
        public void DoRefreshData()
        {
            // Does nothing without a context, or when its associated grid is not an IDomainGrid.
            if (this.m_DomainGridContext != null)
            {
                string refreshingComponent = "Siemens.Welrator.FunctionCharts.Logic.DomainGridFactory";
                IDomainGrid domainGrid = this.m_DomainGridContext.AssociatedDomainGrid as IDomainGrid;
                if (domainGrid != null)
                {
                    domainGrid.RefreshData(refreshingComponent);
                }
            }
        }
        #endregion // Implementation

        #region Implementation
        /// <summary>
        /// deletes the list of modified attributes
        /// </summary>
        internal void DeleteModifiedAttributes()
        {
            if (this.m_ModifiedAttributes != null)
            {
                this.m_ModifiedAttributes.Clear();
                // Set to null rather than only cleared, so the next DoChange creates a fresh
                // collection.
                this.m_ModifiedAttributes = null;
            }

        }
        #endregion // Implementation

        #region IComparable Members

        int IComparable.CompareTo(object obj)
        {
            // Forwards to the virtual method so that an override applies to both call paths.
            return this.CompareTo(obj);
        }

        public virtual int CompareTo(object obj)
        {
            // Throws ArgumentException for null or for any other type, and needs a domain object
            // on both sides.
            DomainGridObjectBase domainGridObject = obj as DomainGridObjectBase;
            if (domainGridObject == null)
            {
                throw new ArgumentException("Argument must be DomainGridObjectBase");
            }
            // The ordinal comparison is case-sensitive and not natural: "Item10" sorts before
            // "Item2" because '1' < '2'. Null names come first.
            return string.CompareOrdinal(DomainObject.Name, domainGridObject.DomainObject.Name);
        }
        #endregion // IComparable Members


        #region IDomainGridObjectAutoFill Members

        public virtual void FillAttributes(IDomainGridObject sourceForAttributeValues, int repetitionCount, IList<string> attributeIds)
        {
            // Only single-attribute fills are handled, and repetitionCount is not used. Every
            // rejection returns silently with no error.
            if (attributeIds.Count != 1)
                return;

            DomainGridObjectBase source = sourceForAttributeValues as DomainGridObjectBase;
            // This indexer runs before the null checks below, so PropertyContainer must already be
            // set.
            IPropertyAdapter adapter = this.PropertyContainer[attributeIds[0]];
            IPropertyAdapter sourceAdapter = (source == null) ? null : source.PropertyContainer[attributeIds[0]];

            if (source == null || this.DomainObject == null || adapter == null || sourceAdapter == null)
                return;

            if (adapter.ReadOnly)
                return;

            object newValue = sourceAdapter.PropertyValue;

            IPropertyValidateValue validateValue = adapter.GetService<IPropertyValidateValue>();
            // Without a validator nothing is written, so a value is never set unvalidated.
            if (validateValue == null) return;

            ErrorInfo errorInfo = new ErrorInfo();
            // Validation errors are collected but discarded; a rejected value simply leaves the
            // target unchanged.
            if (!validateValue.ValidateValue(newValue, null, null, errorInfo))
                return;

            adapter.SetValueWithoutCommand(newValue);
        }

        public virtual bool IsAutoFillAllowed(IList<IDomainGridObject> sourceObjects, IList<IDomainGridObject> targetObjects,
                          IList<string> attributeIds, int rowCountMarginGrid, bool insertMode)
        {
            // check if autofillInsertmode is supported in general
            if (!IsAutofillInsertModeSupported(insertMode))
            {
                return false;
            }

            //Check preconditions for AutoFill
            if (!CheckPreconditionsAutoFillAllowed(sourceObjects, targetObjects, attributeIds, rowCountMarginGrid, insertMode))
            {
                return false;
            }

            // Check conditions for AutoFill (validate properties of the target Domain Objects by the source Domain Objects)
            if (!CheckConditionsAutoFillAllowed(sourceObjects, targetObjects, attributeIds, rowCountMarginGrid, insertMode))
            {
                return false;
            }

            return true;
        }

        public virtual bool CheckConditionsAutoFillAllowed(IList<IDomainGridObject> sourceObjects, IList<IDomainGridObject> targetObjects,
                                   IList<string> attributeIds, int rowCountMarginGrid, bool insertMode)
        {
            // Source values are cycled over the targets: with sources A and B and five targets,
            // the targets are validated against A, B, A, B, A.
            List<object> newValues = new List<object>(sourceObjects.Count);
            int iSources = 0;
            foreach (IDomainGridObject iDomainGridObject in sourceObjects)
            {
                DomainGridObjectBase gridObject = iDomainGridObject as DomainGridObjectBase;
                if (gridObject == null) return false;
                IPropertyAdapter sourceAdapter = gridObject.PropertyContainer[attributeIds[0]];
                if (sourceAdapter == null)
                {
                    return false;
                }
                newValues.Insert(iSources, sourceAdapter.PropertyValue);
                iSources += 1;
            }

            for (int i = 0; i < targetObjects.Count; i++)
            {
                DomainGridObjectBase gridObject = targetObjects[i] as DomainGridObjectBase;
                if (gridObject == null) return false;
                IPropertyAdapter adapter = gridObject.PropertyContainer[attributeIds[0]];
                if (adapter == null)
                {
                    return false;
                }

                // Read-only targets are skipped instead of failing, but a missing adapter or
                // validator rejects the whole fill.
                if (adapter.ReadOnly)
                    continue;

                IPropertyValidateValue validateValue = adapter.GetService<IPropertyValidateValue>();
                if (validateValue == null) return false;

                // Needs at least one source. With none, this modulo throws DivideByZeroException
                // at the first writable target; IsAutoFillAllowed rules that case out beforehand.
                int iTarget = i % iSources;

                ErrorInfo errorInfo = new ErrorInfo();
                if (!validateValue.ValidateValue(newValues[iTarget], null, null, errorInfo))
                    return false;
            }
            return true;
        }

        public virtual bool CheckPreconditionsAutoFillAllowed(IList<IDomainGridObject> sourceObjects, IList<IDomainGridObject> targetObjects,
                                   IList<string> attributeIds, int rowCountMarginGrid, bool insertMode)
        {
            // preconditions necessary for autofillable checkout
            // announce for every IDomainGridObjectClass (necessary?), e.g. StatementGridItem (like IControlFlowStatement) and FCGridItems
            if (sourceObjects.Count < 1 || targetObjects.Count < 1 || attributeIds.Count != 1)
            {
                return false;
            }
            // check if autofill is allowed for attribute in general
            if (!IsAutofillSupported(attributeIds[0]))
            {
                return false;
            }
            return true;
        }

        public virtual bool IsAutofillInsertModeSupported(bool insertMode)
        {
            // no autofillable rows if insertmode is true
            if (insertMode)
            {
                return false;
            }
            return true;
        }

        public virtual bool IsAutofillSupported(string attributeId)
        {
            // The base allows every attribute; derived classes narrow this down.
            return true;
        }
        #endregion

    }
}
