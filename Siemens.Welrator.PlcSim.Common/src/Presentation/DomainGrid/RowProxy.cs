using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using SieImage = Siemens.Automation.Basics.ImageResource;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.CommonServices;
using Siemens.Automation.DomainServices;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.BusinessLogic;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Welrator.PlcSim.Common.Presentation.BrowsableGrid;
using Siemens.Welrator.PlcSim.Common.PropertyAdapters;
using WelratorObjectModel = Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Action = System.Action;


namespace Siemens.Welrator.PlcSim.Common.Presentation.DomainGrid
{
    /// <summary>
    /// A IDomainGridObject based on an abstract proxy pattern, used for empty rows of BrowsableGridS.
    /// Maintains a AdapterFrame representation of an empty row and a real row.
    /// </summary>
    /// <typeparam name="T">Type of the real row.</typeparam>
    public abstract class RowProxy<T> : IDomainGridObject, IDomainGridObjectEvents, IDomainGridObjectAutoFill, IServiceProvider, IPropertyContainer
        where T : class, IDomainGridObject, IDomainGridObjectEvents, IServiceProvider, IPropertyContainer
    {
        /// <summary>
        /// Gets corresponding PropertyContainer. Is used if RealRow == null.
        /// </summary>
        protected abstract PropertyContainerComposition PropertyContainer { get; }

        /// <summary>
        /// Gets read-only GridTable.
        /// </summary>
        protected readonly IDomainGridObjectCollection Grid;

        /// <summary>
        /// PLC instance type of real row.
        /// </summary>
        protected T RealRow;

        /// <summary>
        /// Gets value of ErrorState of empty row.
        /// </summary>
        protected abstract int EmptyRowState { get; }

        /// <summary>
        /// GridEvent handling.
        /// </summary>
        private readonly GridEvent Events = new GridEvent(null);

        /// <summary>
        /// Constructor of RowProxy.
        /// </summary>
        /// <param name="grid">Grid to which the row is bound.</param>
        protected RowProxy(IDomainGridObjectCollection grid)
        {
            // Grid is where this proxy's position is looked up, and its core object becomes the
            // parent of the real row.
            Grid = grid;
        }

        /// <summary>
        /// Gets the service object of the specified type.
        /// </summary>
        /// <param name="serviceType">Type of the requested service.</param>
        /// <returns>The service object or <c>null</c>.</returns>
        public abstract object GetService(Type serviceType);

        /// <summary>
        /// Sets attribute. If this is an empty row, the content of the proxy bl object is passed to the created real row.
        /// </summary>
        /// <param name="attributeId">ID of the attribute whose value is to be set.</param>
        /// <param name="value">New value of the attribute.</param>
        public void SetAttribute(string attributeId, object value)
        {
            // On an empty row the first edit creates the business object and sets the value on it
            // in one undoable transaction.
            if (IsEmptyRow)
            {
                CreateRealRow(attributeId, value);
            }
            else
            {
                RealRow.SetAttribute(attributeId, value);
            }

            // Fired on both paths. On a first edit CreateRealRow has already raised a change, and
            // changes of the real row are forwarded as well, so listeners can get several
            // notifications for one edit.
            FireObjectChangedEvent(this, new DomainGridObjectEventArgs(this));
        }

        /// <summary>
        /// Delete the proxy object. To delete a real row please delete the Parent (<c>Project</c>).
        /// </summary>
        public void Delete()
        {
            if (IsEmptyRow)
            {
                // For an empty row, nothing is removed from Grid here. Only ObjectDeletedEvent is
                // raised, and only when this is not the grid's last entry.
                int iRow = Grid.IndexOf(this);
                if (iRow + 1 == Grid.Count) // Don't delete the last empty row
                { return; }

                Events.Fire(() => ObjectDeletedEvent(this, new DomainGridObjectEventArgs(this)));
            }
            else
            {
                // The real row's deletion comes back through FireObjectDeletedEvent, which
                // re-raises it with this proxy as sender.
                RealRow.Delete();
            }
        }

        /// <summary>
        /// Gets the children of the real row. If RealRow == null, <c>null</c> will be returned.
        /// </summary>
        /// <param name="policy">Strategy that guides how the settings are collected.</param>
        /// <param name="domainGridContext">Defines additional information when the children are retrieved.</param>
        /// <returns>The children of the real row.</returns>
        public IDomainGridObjectCollection GetChildren(string policy, IDomainGridObjectCollectionContext domainGridContext)
            => Get(() => RealRow.GetChildren(policy, domainGridContext), null);
        
        /// <summary>
        /// Checks if this type of proxy object has an attribute of the specified type.
        /// </summary>
        /// <param name="attributeId">ID of the attribute to be queried.</param>
        /// <returns><c>True</c> if the attribute with the specified name belongs to this proxy row type.</returns>
        public bool IsAttributeSupported(string attributeId)
            => Get(() => RealRow.IsAttributeSupported(attributeId), true);

        /// <summary>
        /// Queries if an attribute is readonly.
        /// </summary>
        /// <param name="attributeId">ID of the attribute.</param>
        /// <returns><c>True</c> if the attribute is read only.</returns>
        public bool IsAttributeReadOnly(string attributeId)
            => Get(() => RealRow.IsAttributeReadOnly(attributeId), false);

        /// <summary>
        /// Gets a generic attribute value of the specified attribute by its id. If RealRow == null, null will be returned.
        /// </summary>
        /// <param name="attributeId">ID of the attribute.</param>
        /// <returns>Attribute value of the specified type.</returns>
        public object GetAttribute(string attributeId)
            => Get(() => RealRow.GetAttribute(attributeId), null);

        /// <summary>
        /// Gets a string attribute by its id. If RealRow == null, <c>null</c> <c>string</c> will be returned.
        /// </summary>
        /// <param name="attributeId">ID of the attribute.</param>
        /// <returns>A string attribute that contains localized or nonlocalized text and which can be handled by the grid row.</returns>
        public string GetStringAttribute(string attributeId)
            => Get(() => RealRow.GetStringAttribute(attributeId), null);

        /// <summary>
        /// Sets a string attribute. If this is an empty row, the real row will be created.
        /// </summary>
        /// <param name="attributeId">ID of the attribute.</param>
        /// <param name="value">String attribute that contains localized or nonlocalized text. If <c>null</c> is given,
        /// the non-localized <c>null</c> <c>string</c> will be created.</param>
        public void SetStringAttribute(string attributeId, string value)
        {
            // After SetAttribute the row is no longer empty, so the string setter below also runs
            // on the newly created row. On a first edit the value is applied through both setters.
            if (IsEmptyRow)
            {
                SetAttribute(attributeId, value);
            }

            RealRow.SetStringAttribute(attributeId, value);
        }

        /// <summary>
        /// Gets the state bit mask an attribute by its id. If RealRow == null, <see cref="EmptyRowState"/> will be returned.
        /// </summary>
        /// <param name="attributeId">ID of the attribute.</param>
        /// <returns>A bit mask indicating the state of the attribute.</returns>
        public long GetAttributeState(string attributeId)
            => Get(() => RealRow.GetAttributeState(attributeId), EmptyRowState);

        /// <summary>
        /// Sets the state bit mask of an attribute. If RealRow == null, nothing will happen.
        /// </summary>
        /// <param name="attributeId">ID of the attribute.</param>
        /// <param name="state">A bit mask indicating the state of the attribute.</param>
        public void SetAttributeState(string attributeId, long state)
        {
            // An empty row holds no attribute state, so the call is dropped.
            if (IsEmptyRow)
            {
                return;
            }

            RealRow.SetAttributeState(attributeId, state);
        }

        /// <summary>
        /// Gets the type of the specified attribute.
        /// </summary>
        /// <param name="attributeId"> ID of the attribute. </param>
        /// <returns>The type of the specified attribute. If <c>RealRow == null</c>, <c>string</c> type object will be returned.</returns>
        public Type GetAttributeType(string attributeId)
            => Get(() => RealRow.GetAttributeType(attributeId), typeof(string));

        /// <summary>
        /// Gets a list of values a certain attribute of the row can take.
        /// </summary>
        /// <param name="attributeId"> ID of the attribute. </param>
        /// <returns><c>List</c> of possible values or <c>null</c> if there are no restrictions to the values of an attribute.</returns>
        public IList GetSupportedAttributeValues(string attributeId)
            => Get(() => RealRow.GetSupportedAttributeValues(attributeId), null);

        /// <summary>
        /// Gets the tooltip belonging to the specified attribute. Valid only for the attibutes supported by this row. If RealRow == null, <c>empty</c> <c>string</c> will be returned.
        /// </summary>
        /// <param name="attributeId">ID of the attribute. </param>
        /// <returns>The tooltip for the specified attribute.</returns>
        public string GetTooltip(string attributeId)
            => Get(() => RealRow.GetTooltip(attributeId), "");

        /// <summary>
        /// Gets the tooltip belonging to the specified attribute or to its cascaded attribute (e.g. input range and numeric type). If RealRow == null, <c>empty</c> <c>string</c> will be returned. 
        /// </summary>
        /// <param name="attributeId">ID of the attribute.</param>
        /// <returns>The tooltip for the specified attribute.</returns>
        public string GetCascadedTooltip(string attributeId)
            => Get(() => RealRow.GetCascadedTooltip(attributeId), "");

        /// <summary>
        /// Sets the tooltip belonging to the specified attribute. If RealRow == null, nothing will happen.
        /// </summary>
        /// <param name="attributeId">ID of the attribute.</param>
        /// <param name="tooltipText">The tooltip for the specified attribute.</param>
        public void SetTooltip(string attributeId, string tooltipText)
        {
            // Tooltips are likewise dropped for an empty row.
            if (IsEmptyRow)
            {
                return;
            }

            RealRow.SetTooltip(attributeId, tooltipText);
        }

        /// <summary>
        /// Gets the current state of the row. If RealRow == null, <c>0</c> will be returned.
        /// </summary>
        public long ErrorState
            => Get(() => RealRow.ErrorState, 0);

        /// <summary>
        /// Gets the read-only status of the Grid-Row.
        /// </summary>
        public bool IsReadOnly
            => Get(() => RealRow.IsReadOnly, false);

        /// <summary>
        /// Gets information about whether row is compound (ex.: row Parameter in TIA). If RealRow == null, <c>false</c> will be returned.
        /// </summary>
        public bool IsStructured
            => Get(() => RealRow.IsStructured, false);

        /// <summary>
        /// Gets information about whether compound row can be extended with new sub rows. Always <c>false</c> for a non-structured row. 
        /// If RealRow == null, <c>true</c> will be returned.
        /// </summary>
        public bool IsStructureReadOnly
            => Get(() => RealRow.IsStructureReadOnly, true);

        /// <summary>
        /// Gets information about whether row is root. If RealRow == null, <c>true</c> will be returned. 
        /// </summary>
        public bool IsRoot
            => Get(() => RealRow.IsRoot, true);

        /// <summary>
        /// Gets information about whether row represents a category. If RealRow == null, <c>false</c> will be returned.
        /// </summary>
        public bool IsCategory
            => Get(() => RealRow.IsCategory, false);

        /// <summary>
        /// Gets the ID of the row. If RealRow == null, <c>null</c> will be returned.
        /// </summary>
        public object Id
            => Get(() => RealRow.Id, null);

        /// <summary>
        /// Gets the parent item of the row. If RealRow == null, <c>null</c> will be returned.
        /// </summary>
        public IDomainGridObject ParentItem
            => Get(() => RealRow.ParentItem, null);

        /// <summary>
        /// Gets a value indicating whether this is the empty row.
        /// </summary>
        public bool IsEmptyRow => RealRow == null;

        /// <summary>
        /// Provides autofill/replicate functionality for TIA GridCell and GridRow.
        /// 
        /// This Method fills attributes of <c>current row</c> by using data of <paramref name="source"/> <see cref="IDomainGridObject"/>. 
        /// It maps data of attributes with attributeIds specified in <paramref name="attributeIds"/>. 
        /// Additional parameter <paramref name="repetitionCount"/> determines the index of the specific repetition.
        /// Caller should make sure that autofill is allowed (see IsAutoFillAllowed method for details, return true).
        /// </summary>
        /// <param name="source">TIA grid row, which contains reference object for copying data.
        /// It could be a position SourceMarkerBox in Top/Bottom category of TIA grid,
        /// in this case we will have single source row.
        /// Or it could be a SourceMarkerBox spreaded over few rows, in this case we will have multiple source rows.
        /// If multiple source rows are provided, <paramref name="repetitionCount"/> will determine the row index for copying.
        /// </param>
        /// <param name="repetitionCount">index of the repetition.
        /// For example, if it filling left to right, it means index of the column in the source.</param>
        /// <param name="attributeIds">List of TIA grid attributeIds to handle automatic filling for them.
        /// Method shoud make sure that attributeIds values are valid for autofilling. 
        /// </param>
        public void FillAttributes(IDomainGridObject source, int repetitionCount, IList<string> attributeIds)
        {
            // A copy, so the caller's list is never altered.
            var attributesWithMandatories = new List<string>(attributeIds);

            // Create first child to get the object context.
            if (IsEmptyRow)
            {
                // Mandatory attributes are added only when the row is created here, not when it
                // already existed.
                CreateRealRow();
                // Distinct drops attributes that appear both in the caller's list and in the
                // mandatory list.
                attributesWithMandatories = attributeIds.Concat(GetMandatoryFillAttributes()).Distinct().ToList();
            }

            RealRow.GetService<IDomainGridObjectAutoFill>()?.FillAttributes(source, repetitionCount, attributesWithMandatories);
        }

        /// <summary>
        /// Checks, whether autofill is possible.
        /// </summary>
        public bool IsAutoFillAllowed(IList<IDomainGridObject> sourceObjects, IList<IDomainGridObject> targetObjects,
            IList<string> attributeIds, int rowCountMarginGrid, bool insertMode)
        {
            // UndoRedo of Replicate/AutoFill depends on the reference object; this reference object has to be one of the existing objects
            if (IsEmptyRow)
                return false;
            IDomainGridObjectAutoFill autoFillAdapter = RealRow.GetService<IDomainGridObjectAutoFill>();
            // A real row without an autofill service refuses autofill.
            if (autoFillAdapter == null)
                return false;
            return autoFillAdapter.IsAutoFillAllowed(sourceObjects, targetObjects, attributeIds, rowCountMarginGrid, insertMode);
        }

        /// <summary>
        /// Suspends events. E.g. needed for the table construction process.
        /// </summary>
        public void SuspendEvents() => Events.Suspend();

        /// <summary>
        /// Resumes the events.
        /// </summary>
        public void ResumeEvents() => Events.Resume();

        /// <summary>
        /// Gets the property adapter of the corresponding row presentation.
        /// </summary>
        public IPropertyAdapter this[string name] => PropertyContainer[name];

        /// <summary>
        /// Gets list of corresponding PropertyContainer. Is used if RealRow == null.
        /// </summary>
        public IList<string> Properties => PropertyContainer.Properties;

        /// <summary>
        /// Event that is fired when the row was changed.
        /// </summary>
        public event DomainGridObjectEventHandler ObjectChangedEvent = delegate { };

        /// <summary>
        /// Event that is fired when an object was deleted.
        /// </summary>
        public event DomainGridObjectEventHandler ObjectDeletedEvent = delegate { };

        /// <summary>
        /// Event that is fired when an existing object was altered.
        /// </summary>
        public event EventHandler ObjectChanged
        {
            // Handlers attach to the property container, not to this proxy.
            add { PropertyContainer.ObjectChanged += value; }
            remove { PropertyContainer.ObjectChanged -= value; }
        }

        /// <summary>
        /// getReal is invoked only when RealRow is set, so the lambdas may dereference RealRow. The
        /// fallback values are what an empty row reports.
        /// </summary>
        private TProp Get<TProp>(Func<TProp> getReal, TProp emptyValue)
            => IsEmptyRow ? emptyValue : getReal();

        private void CreateRealRow(string attributeId, object value)
        {
            // Grid must also be an IBusinessLogicObject, or this cast throws. Its core object
            // supplies the command processor.
            ICommandProcessor processor = ((IBusinessLogicObject)Grid).CoreObject.GetDlc<ICommandProcessor>(null);
            ICoreObject newRow = null;

            // The action runs in one transaction, so a single undo reverts the created object, the
            // inserted grid entry and the first value together. CreateRealRow must run first: the
            // SetAttribute call below needs RealRow set.
            var undoAction = new Action(() =>
            {
                // newRow is assigned only inside the action. The description lambda reads it and
                // runs lazily after the action.
                newRow = CreateRealRow();
                int iRow = Grid.IndexOf(this);
                // Adds a null entry right after this row, which has just stopped being the empty
                // row.
                Grid.Insert(iRow + 1, null);
                RealRow.SetAttribute(attributeId, value);
            });
            // RequiresInputValidation is passed as the string "false", as it is for the create
            // command.
            var parameters = new NameObjectCollection { { "RequiresInputValidation", "false" } };
            processor.InTransaction(
                undoAction,
                TargetUndoBehavior.AllObjectsInUndoPath,
                null,
                parameters,
                " ",
                // If no empty row exists, it will be added and the setAttribute behavior will trigger 
                // RefreshGridTables which will recreate the descriptions of all records. Therefore the below 
                // lambda expression is evaluated lazily.
                c => GetUndoDescription(attributeId, value, newRow));
        }

        /// <summary>
        /// Gets a list of attribute that must all be compatible attributes that can be cell-filled to create a first child.
        /// </summary>
        protected virtual IEnumerable<string> GetMandatoryFillAttributes()
        {
            // No mandatory attributes by default. Derived rows yield the attributes that autofill
            // must also set when it creates the row.
            yield break;
        }

        /// <summary>
        /// Creates corresponding sub-row in business logic.
        /// </summary>
        /// <returns>Created business logic object of the corresponding row type.</returns>
        protected ICoreObject CreateRealRow()
        {
            // The new object is created as a child of the grid's core object by the Common.Create
            // command. The type comes from the derived class.
            ICoreObject parentObject = ((IBusinessLogicObject)Grid).CoreObject;
            var processor = parentObject.GetDlc<ICommandProcessor>(null);
            var cmd = processor.CreateCommand("Common.Create");
            cmd.CommandObjects = new List<ICoreObject> { parentObject };
            cmd.Arguments = new NameObjectCollection
            {
                {"Type", GetRowObjectModelType()},
                {"RequiresInputValidation", "false"}
            };
            processor.Execute(cmd);

            // The command result must be an ICoreObject. GetRowBl turns it into the typed row.
            var newRow = (ICoreObject)cmd.CommandResult.ReturnValue;
            RealRow = GetRowBl(newRow);
            // Subscribed before the change event below, so every later change or deletion of the
            // real row is re-raised with this proxy as sender. Nothing in this class sets RealRow
            // back to null.
            RealRow.ObjectChangedEvent += FireObjectChangedEvent;
            RealRow.ObjectDeletedEvent += FireObjectDeletedEvent;

            // The property container now also holds the real row. Indexer, Properties and
            // ObjectChanged keep using the container whether the row is empty or real.
            PropertyContainer.Add(RealRow);
            FireObjectChangedEvent(this, new DomainGridObjectEventArgs(this));
            return newRow;
        }

        /// <summary>
        /// Returns object model type of real row.
        /// </summary>
        /// <returns>The object model type of real row.</returns>
        protected abstract string GetRowObjectModelType();

        /// <summary>
        /// Checks if cast is possible and return <see cref="RealRow"/>.
        /// </summary>
        /// <returns>Casted <c>parameter</c>.</returns>
        protected abstract T GetRowBl(ICoreObject co);
        /// <summary>
        /// Method for handling change event of real rows.
        /// </summary>
        private void FireObjectChangedEvent(object sender, DomainGridObjectEventArgs e)
        {
            // Goes through Events, so nothing is raised while events are suspended. Attributes and
            // the update lock flag are taken from the real row's arguments.
            Events.Fire(() => ObjectChangedEvent(this,
                new DomainGridObjectEventArgs(this, e.Attributes, e.LockUpdate)));
        }

        /// <summary>
        /// Method for handling delete event of the real row.
        /// </summary>
        private void FireObjectDeletedEvent(object sender, DomainGridObjectEventArgs e)
        {
            // Like the change event, this is held back while events are suspended.
            Events.Fire(() => ObjectDeletedEvent(this,
                new DomainGridObjectEventArgs(this, e.Attributes, e.LockUpdate)));
        }

        /// <summary>
        /// Determines the undo description in a language neutral way.
        /// </summary>
        private MultiLanguageString GetUndoDescription(string attributeId, object userInput, ICoreObject newRow)
        {
            // With no real row there is nothing to describe, so the description is empty.
            if (RealRow == null)
            { return ""; }

            // For a Name or Address edit, the description names Name if the new object's tag is
            // not empty, and Address otherwise.
            if (attributeId == "Name" || attributeId == "Address")
            {
                attributeId = newRow.GetAttributes<WelratorObjectModel.IAddress>().Tag.Length > 0 ? "Name" : "Address";
            }

            IPropertyAdapter propertyAdapter = this[attributeId];
            // The input goes through the property's converter and back, so the undo text shows the
            // converted form. With an Int32Converter, for example, "007" becomes 7 and then "7".
            // Input the converter cannot parse throws here.
            string sCanonicalString = GetCanonicalString(userInput, propertyAdapter.TypeConverter);
            MultiLanguageString attributeName
                = propertyAdapter.GetService<IPropertyLocalization>().GetAttributeName(null);
            return MultiLanguage.Load(() => RowProxyResources.CreateRow, attributeName, sCanonicalString);
        }

        /// <summary>
        /// Converts a value to it's canonical string representation.
        /// </summary>
        /// <exception cref="FormatException">Conversion failed.</exception>
        private string GetCanonicalString(object userInput, TypeConverter converter)
        {
            object canonicalInput = converter.ConvertFrom(userInput);
            if (canonicalInput == null)
            {
                return "";
            }

            return converter.ConvertToString(canonicalInput);
        }
    }
}
