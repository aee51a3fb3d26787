/*
 * Presents one IO variable as a row of a domain grid, or an empty placeholder row when no variable
 * is attached yet. Property values come through adapters. A dummy row gets bridge adapters over
 * empty-item adapters, and once the parent collection creates the real variable and assigns
 * IOVariable, each bridge is pointed at the variable's own adapter. Grid listeners are forwarded
 * to the variable's change event only while someone listens and a variable exists. Services such
 * as the working context, clipboard and object id are answered by the item or delegated to the
 * parent collection and its declaration.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.DomainServices;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.ClipboardService;
using Siemens.Automation.CommonServices.CommonObjectIdService.Provider;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    /// <summary>
    /// Object item representation for a IO variable.
    /// </summary>
    /// <remarks>
    /// The parent of the item is set to the parent collection,
    /// which represents a pseudo-parent, i.e.
    /// It is not the same as the hierarcical parent regarding ObjectFrame.
    /// </remarks>
    internal sealed class InterfaceItem : PropertyContainerBase, IDomainGridObject, IDomainGridObjectEvents, IServiceProvider, IReplaceCommandObject
    {
        #region Fields

        // readonly
        private readonly InterfaceItemCollection m_ParentCollection;

        // read-write
        private IDomainObject m_IOVariable;
        /// <summary>
        /// Grid listeners of this item; its null/non-null transitions decide when the item
        /// subscribes to the variable's change event.
        /// </summary>
        private DomainGridObjectEventHandler m_ObjectChanged;

        #endregion

        #region Properties

        /// <summary>
        /// The IO variable of the item.
        /// </summary>
        public IDomainObject IOVariable
        {
            get
            {
                return m_IOVariable;
            }
            set
            {
                // Assignment takes effect only once, turning a dummy into a real row; later
                // assignments and null are ignored.
                if (m_IOVariable == null && value != null)
                {
                    // Set the variable.
                    m_IOVariable = value;
                    // The event accessor subscribes only when a variable exists, so a dummy that
                    // already has listeners must subscribe here; otherwise the row would miss flag
                    // changes.
                    if (m_ObjectChanged != null)  // Listen to the variable, if the item is listened to.
                    {
                        m_IOVariable.ObjectChangedEvent += new EventHandler<DomainObjectChangedEventArgs>(IOVariable_ObjectChangedEvent);
                    }

                    // If there is a bridge adapter with an emptyItemAdapter as source (i.e.
                    // the variable creation is still ongoing), pass the property adapter of
                    // the created variable as new source.
                    IPropertyContainer repository = Common.Tools.GetService<IPropertyContainer>(m_IOVariable);
                    if (repository != null)
                    {
                        // These are the adapters handed out while the item was still a dummy;
                        // adapters requested after this point come straight from the variable in
                        // CreateAdapter.
                        foreach (KeyValuePair<string, IPropertyAdapter> entry in CreatedAdapters)
                        {
                            Common.PropertyAdapterBridge bridge = entry.Value as Common.PropertyAdapterBridge;
                            IPropertyAdapter adapter = repository[entry.Key];
                            if (bridge != null && adapter != null)
                            {
                                bridge.Source = adapter;
                            }
                        }
                    }

                    // Signal the object changed.
                    OnObjectChanged();
                }
            }
        }

        /// <summary>
        /// The parent item collection.
        /// </summary>
        public InterfaceItemCollection ParentCollection
        {
            get
            {
                return m_ParentCollection;
            }
        }

        #endregion

        #region Ctors/dtor

        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="parentCollection">The parent item collection.</param>
        /// <param name="ioVariable">The IO variable represented.</param>
        public InterfaceItem(InterfaceItemCollection parentCollection, IDomainObject ioVariable)
        {
            m_ParentCollection = parentCollection;
            m_IOVariable = ioVariable;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Builds the creation parameters for a new variable in the given section at the given IO
        /// index. Only Name and Type values are taken from attributeId; any other id gets a default
        /// name and the default data type. For example, ("FunctionCharts.Name", "Speed") yields
        /// attributes {11: sectionType, 1: "Speed"} plus the default type's members. The collection
        /// also calls it with a null id and index -1 to test whether a child may be created at all.
        /// </summary>
        public static IEsResult CreateIOVariableParams(string attributeId, object value, int ioIndex, SectionType sectionType, Common.DataTypeConverter availableDataTypes,
            out IOVariableParams ioParams)
        {
            DictionaryList<int, object> attributes = new DictionaryList<int, object>(6);
            attributes[11] = sectionType;
            ioParams = new IOVariableParams
            {
                Attributes = attributes,
                Index = ioIndex
            };

            string newType = null;
            switch (attributeId)
            {
            case "FunctionCharts.Name":
                attributes[1] = value;
                break;
            case "FunctionCharts.Type":
                newType = value as string;
                break;
            }

            IIecTypeInfo typeInfo;
            if (newType == null)
            {
                typeInfo = availableDataTypes.GetDefault();
            }
            else
            {
                // On a parse failure the error is returned and ioParams keeps its attributes and
                // index but no Members list.
                IEsResult result = availableDataTypes.ParseName(newType, out typeInfo);
                if (!result.IsOK)
                {
                    return result;
                }
            }

            List<ObjectParams> members = new List<ObjectParams>();
            ioParams.Members = members;
            // Expands the chosen type into attribute entries and member parameters, filling the
            // list already attached to ioParams.
            ConnectorHelper.TypeInfoToObjectParams(typeInfo, attributes, members);

            return Common.EsResult.OK;
        }
        
        /// <summary>
        /// Deletes the item, if it is a dummy.
        /// </summary>
        public void Delete()
        {
            // Only dummies are removed, and never the last row, so the grid always keeps at least
            // one line to type into.
            if (m_IOVariable == null && m_ParentCollection.Count > 1)
            {
                // Remove the dummy.
                m_ParentCollection.Remove(this);
            }
        }

        #endregion

        #region IDomainGridObject

        public long ErrorState
        {
            get
            {
                return 0;
            }
        }

        public object GetAttribute(string attributeId)
        {
            return null;
        }

        public long GetAttributeState(string attributeId)
        {
            if (attributeId == "FunctionCharts.Value")
            {
                // A dummy has no type to offer values from, so Value is disabled; a real variable
                // prompts only when its value converter supports standard values.
                return m_IOVariable == null || !new Common.ValueTypeConverter(m_IOVariable).GetStandardValuesSupported()
                    ? (long)AttributeState.Disabled
                    : (long)AttributeState.Prompting;
            }

            return 0;
        }

        public Type GetAttributeType(string attributeId)
        {
            return null;
        }

        public IDomainGridObjectCollection GetChildren(string policy, IDomainGridObjectCollectionContext domainGridContext)
        {
            // The variable becomes the parent of a new collection, so structured variables expand
            // into their members in the same section.
            return new InterfaceItemCollection(m_IOVariable, m_ParentCollection.SectionType);
        }

        public string GetStringAttribute(string attributeId)
        {
            return null;
        }

        public IList GetSupportedAttributeValues(string attributeId)
        {
            return null;
        }

        public string GetTooltip(string attributeId)
        {
            return null;
        }

        public string GetCascadedTooltip(string attributeId)
        {
            return null;
        }

        public object Id
        {
            get
            {
                return null;
            }
        }

        public bool IsAttributeReadOnly(string attributeId)
        {
            return false;
        }

        public bool IsAttributeSupported(string attributeId)
        {
            return true;
        }

        public bool IsCategory
        {
            get
            {
                return false;
            }
        }

        public bool IsEmptyRow
        {
            get
            {
                // True exactly for the dummy row that has no variable yet.
                return m_IOVariable == null;
            }
        }

        public bool IsReadOnly
        {
            get
            {
                return false;
            }
        }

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

        public bool IsStructured
        {
            get
            {
                // Check the structure flag of the IO variable.
                object flags = m_IOVariable?.GetAttribute(20);
                // A dummy, or a variable without a flags value, is treated as unstructured.
                if (flags is VariableFlags desiredFlags)
                {
                    return ((desiredFlags & (VariableFlags.Struct | VariableFlags.StructInStruct)) != 0);
                }

                return false;
            }
        }

        public IDomainGridObject ParentItem
        {
            get
            {
                return null;
            }
        }

        public void SetAttribute(string attributeId, object value)
        {
        }

        public void SetAttributeState(string attributeId, long state)
        {
        }

        public void SetStringAttribute(string attributeId, string value)
        {
        }

        public void SetTooltip(string attributeId, string tooltipText)
        {
        }

        public event DomainGridObjectEventHandler ObjectChangedEvent
        {
            add
            {
                // Subscription follows the transition from no listeners to some, so the variable
                // holds at most one handler for this item however many listeners are added.
                DomainGridObjectEventHandler oldEventHandler = m_ObjectChanged;
                m_ObjectChanged = (DomainGridObjectEventHandler)
                    Delegate.Combine(m_ObjectChanged, value);

                // Listen to the real IO variable, if present.
                if (m_ObjectChanged != null && oldEventHandler == null && m_IOVariable != null)
                {
                    m_IOVariable.ObjectChangedEvent += new EventHandler<DomainObjectChangedEventArgs>(IOVariable_ObjectChangedEvent);
                }
            }
            remove
            {
                DomainGridObjectEventHandler oldEventHandler = m_ObjectChanged;
                m_ObjectChanged = (DomainGridObjectEventHandler)
                    Delegate.Remove(m_ObjectChanged, value);

                // Unlisten to the real IO variable, if present.
                if (m_ObjectChanged == null && oldEventHandler != null && m_IOVariable != null)
                {
                    m_IOVariable.ObjectChangedEvent -= new EventHandler<DomainObjectChangedEventArgs>(IOVariable_ObjectChangedEvent);
                }
            }
        }

        // The ObjectDeleted event is never fired.
        public event DomainGridObjectEventHandler ObjectDeletedEvent
        {
            add
            {
            }
            remove
            {
            }
        }

        public void ResumeEvents()
        {
        }

        public void SuspendEvents()
        {
        }

        #endregion

        #region IServiceProvider

        public object GetService(Type serviceType)
        {
            // Property values are read through this item's own adapters, which wrap or forward to
            // the variable's.
            if (serviceType == typeof(IPropertyContainer)) return this;
            if (serviceType == typeof(IWorkingContextProvider)) return m_ParentCollection;
            if (serviceType == typeof(IDomainContext))
            {
                // A dummy gives a context without a variable or representative.
                return new DomainContext(m_IOVariable, m_IOVariable?.GetRepresentative(), "Interface", null).IfValid();
            }
            if (serviceType == typeof(IClipboardSource))
            {
                // A dummy has nothing to copy, drag or link, so it offers no clipboard source.
                return (m_IOVariable == null) ? null :
                    new DomainClipboardSource((IDomainObjectInternal)m_IOVariable, DragDropEffects.Copy | DragDropEffects.Move | DragDropEffects.Link, "Interface");
            }
            if (serviceType == typeof(IClipboardTarget))
            {
                return new InterfaceClipboardTarget(m_ParentCollection.WorkingContext);
            }
            if (serviceType == typeof(IStrongCommonObjectIdSupport))
            {
                // Object id support comes from the declaration that owns the parent collection.
                return ((IServiceProvider)m_ParentCollection.Parent).GetService(serviceType);
            }
            if (serviceType == typeof(IReplaceCommandObject)) return this;

            return null;
        }

        object IReplaceCommandObject.ReplaceCommandObject(object originalCommandObject, string commandId, NameObjectCollection arguments)
        {
            // Handle original objects used for online commands.
            if ((commandId == "Application.GoOnline") || (commandId == "Application.GoOffline") ||
                (commandId == "OnlineService.GoOnline") || (commandId == "OnlineService.GoOffline")
                )
            {
                // For the four online and offline commands the command acts on the target holding
                // the declaration instead of the grid row; if no target is found, the original
                // object is kept.
                ICoreObject target = Common.Tools.GetTarget(m_ParentCollection.Parent, false); // Get the target containing the variable item.
                return target ?? originalCommandObject;
            }
            return originalCommandObject;
        }

        #endregion

        #region Overridables

        public override IWorkingContext WorkingContext
        {
            get
            {
                return m_ParentCollection.WorkingContext;
            }
        }

        protected override IEnumerable<string> GetNames()
        {
            // Nine property names; CreateAdapter must handle each of them for the dummy case.
            return new[] { "FunctionCharts.Name", "FunctionCharts.Type",
                "FunctionCharts.Value", "FunctionCharts.Unit", "FunctionCharts.Comment",
                "FunctionCharts.Invisible", "FunctionCharts.ForTest", "FunctionCharts.Parameterizable", "FunctionCharts.Assignable"
            };
        }

        protected override IPropertyAdapter CreateAdapter(string name)
        {
            // With a real variable every adapter is the variable's own, and null if it exposes no
            // property container.
            if (m_IOVariable != null)
            {
                IPropertyContainer repository = Common.Tools.GetService<IPropertyContainer>(m_IOVariable);
                if (repository == null) return null;
                return repository[name];
            }

            switch (name)
            {
            case "FunctionCharts.Name":
                // Only Name and Type are writable on a dummy; Name also prompts. Entering either
                // triggers creation of the variable through the collection.
                return CreateEmptyItemAdapter(name, typeof(string), null, false, true);

            case "FunctionCharts.Type":
                // The collection's data type converter supplies the type names the grid can offer.
                return CreateEmptyItemAdapter(name, typeof(string), m_ParentCollection.DataTypes, false, false);

            case "FunctionCharts.Value":
            case "FunctionCharts.Unit":
            case "FunctionCharts.Comment":
                return CreateEmptyItemAdapter(name, typeof(string), null, true, false);

            case "FunctionCharts.Invisible":
            case "FunctionCharts.ForTest":
            case "FunctionCharts.Parameterizable":
            case "FunctionCharts.Assignable":
                return CreateEmptyItemAdapter(name, typeof(bool), null, true, false);

            default:
                return null;
            }
        }

        /// <summary>
        /// Arguments go in the order name, value type, converter, read-only, prompt.
        /// </summary>
        private IPropertyAdapter CreateEmptyItemAdapter(string name, Type type, System.ComponentModel.TypeConverter typeConverter, bool readOnly, bool prompt)
        {
            // The adapter is wrapped in a bridge, so that its source can be
            // replaced by the adapter of the variable once it is created.
            return new Common.PropertyAdapterBridge(name,
                new EmptyItemPropertyAdapter(name, type, this, typeConverter, readOnly, prompt));
        }

        private void OnObjectChanged()
        {
            // The event argument carries this item, so the grid can refresh just this row.
            m_ObjectChanged?.Invoke(this, new DomainGridObjectEventArgs(this));
        }

        private void IOVariable_ObjectChangedEvent(object sender, DomainObjectChangedEventArgs e)
        {
            // Only changes of the variable flags affect the item.
            if (e.Contains(20))
            {
                // The same flags attribute decides IsStructured, so the grid must re-query whether
                // this row can expand.
                OnObjectChanged();
            }
        }

        #endregion
    }
}
