/*
 * Supplies a domain grid with its root item collection and answers grid menu and command queries
 * for the current selection. GetRootItems maps the context to a domain object and builds a
 * DomainGridCollection when that works; for the watch table and trend view policies, or when
 * mapping fails, it builds a DomainGridCollectionCoreObjects instead. The factory owns that one
 * collection: it disposes the old one before building a new one and disposes it again on
 * PreDetach. Initialize stores the policy, and GetEditorId prefixes it to every editor id it
 * returns. The set, reset and inherit commands read or write boolean properties of the selected
 * objects through property adapters, either flipping one adapter directly or sending one
 * FunctionCharts.SetProperty command for the whole filtered selection.
 */
#region Usings

using System;
using Siemens.Automation.DomainServices;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Automation.CommonServices;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using System.Collections;
using System.Collections.Generic;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.Basics;

#endregion Usings

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    /// <summary>
    /// Holds at most one root collection at a time; m_policy drives the editor ids, while the
    /// inherited m_WorkingContext, DomainGridContext and RootItemsContext are used to build
    /// collections and load services.
    /// </summary>
    internal sealed class DomainGridFactory : DomainGridFactoryBase, IDisposable
    {
        #region Attributes

        /// <summary>
        /// The collection most recently returned by GetRootItems; this factory owns it, so Dispose
        /// disposes it and resets the field to null.
        /// </summary>
        private DomainGridCollectionBase m_DomainGridCollectionBase;

        #endregion Attributes

        #region Constructors

        public DomainGridFactory()
        {
        }

        #endregion Constructors

        #region Methods

        #region IDisposable

        /// <summary>
        /// Can be called more than once: after the first call the field is null and later calls do
        /// nothing. A caller still holding the returned collection sees it disposed.
        /// </summary>
        public void Dispose()
        {
            if (m_DomainGridCollectionBase != null)
            {
                m_DomainGridCollectionBase.Dispose();
                m_DomainGridCollectionBase = null;
            }
        }

        #endregion IDisposable

        /// <summary>
        /// Releases the root collection before the base class detaches, so the collection is
        /// disposed while the factory is still attached.
        /// </summary>
        public override void PreDetach()
        {
            Dispose();
            base.PreDetach();
        }

        /// <summary>
        /// Returns true for every item, whatever its type or content.
        /// </summary>
        public override bool IsResponsibleForItem(IDomainGridObject item)
        {
            return true;
        }

        /// <summary>
        /// Lookup by id returns null for every context and id.
        /// </summary>
        public override IDomainGridObject Lookup(object context, object id)
        {
            return null;
        }

        /// <summary>
        /// Only stores the policy; GetEditorId builds its ids from this value, so Initialize has to
        /// run first.
        /// </summary>
        public override void Initialize(string policy)
        {
            m_policy = policy;
        }

        public override IDomainGridObjectCollection GetRootItems(object context, string policy, IDomainGridObjectCollectionContext domainGridContext)
        {
            // Stored on the factory so later calls can use them; GetEditorId reads
            // RootItemsContext to find the target meta.
            DomainGridContext = domainGridContext;
            RootItemsContext = context;

            // A repeated call disposes the previous collection first, so only the newest
            // collection returned stays live.
            if (m_DomainGridCollectionBase != null)
            {
                Dispose();
            }

            IDomainObject dobj;
            // Watch table and trend view contexts are never mapped to a domain object, which
            // forces the core-object collection below.
            if (policy != "PolicyWatchTable" && policy != "PolicyTrendView")
            { 
                dobj = Tools.MapToDomainObject(context);
            }
            else
            {
                dobj = null;
            }

            if (dobj != null)
            {
                m_DomainGridCollectionBase = new DomainGridCollection(m_WorkingContext, policy, domainGridContext, this, null);
            }
            else
            {
                m_DomainGridCollectionBase = new DomainGridCollectionCoreObjects(m_WorkingContext, policy, domainGridContext, this);
            }
            
            // The collection gets the raw context, not the mapped domain object.
            m_DomainGridCollectionBase.Context = context;
            return m_DomainGridCollectionBase;
        }

        /// <summary>
        /// return the editor Id (context filter) for the colId
        /// </summary>
        /// <param name="colId">The column Id</param>
        public override string GetEditorId(string segment, string colId, int rowId)
        {
            // Row header cells skip the per-column menus and fall through to the policy-level id
            // below. Example: with policy "PolicyTrendView" and column "Value" in a normal segment
            // the result is "PolicyTrendView.MenuColValue"; "ObjectType" maps to ".MenuColType".
            if(segment != "RowHeader")
            {
                switch (colId)
                {
                    case "ForTest":
                        return m_policy + ".MenuColForTest";

                    case "Invisible":
                        return m_policy + ".MenuColInvisible";

                    case "Value":
                        return m_policy + ".MenuColValue";

                    case "Unit":
                        return m_policy + ".MenuColUnit";

                    case "ObjectType":
                        return m_policy + ".MenuColType";

                    case "Statement":
                        return m_policy + ".MenuColStatement";

                    case "VariableOperand":
                        return m_policy + ".MenuColVariableOperand";

                    case "ForcingEnabled":
                        return m_policy + ".MenuColForcingEnable";

                    case "ForcingActive":
                        return m_policy + ".MenuColForcingActive";

                    case "OptimizeChartEnable":
                        return m_policy + ".MenuOptimizeChartEnable";
                }
            }

            // For the four listed policies, a target whose features include SupportsStaOnServer
            // gets an empty editor id. When no target meta is found, or for any other policy, the
            // id ends in ".All".
            switch (m_policy)
            {
                case "PolicyProgramSequence":
                case "PolicyTaskSequence":
                case "PolicyTrendView":
                case "PolicyWatchTable":
                    // The target meta is looked up for the context stored by the last GetRootItems
                    // call.
                    ITargetBroker targetBroker = Tools.LoadTargetBroker(m_WorkingContext);
                    ITargetMeta targetMeta = targetBroker.GetTargetMeta(RootItemsContext);
                    if (targetMeta != null)
                    {
                        if ((targetMeta.Features & TargetFeatures.SupportsStaOnServer) != 0)
                        {
                            return string.Empty;
                        }
                    }
                    break;
            }
            return m_policy + ".All";
        }


        /// <summary>
        /// Sets the visible, enabled and checked state of the four inherit-from-type commands from
        /// the primary selection. Every other command id is shown and enabled unconditionally and
        /// returns true.
        /// </summary>
        public bool CanDisplayCommand(string commandId, ICommandUIUpdate ui)
        {
            StatusValueCheckBox statusValueCheckBox = StatusValueCheckBox.Unknown;
            string propertyName = null;

            switch (commandId)
            {
                case "FunctionCharts.InheritValueFromType":
                    propertyName = "FunctionCharts.ValueInherited";
                    break;
                case "FunctionCharts.InheritUnitFromType":
                    propertyName = "FunctionCharts.UnitInherited";
                    break;
                case "FunctionCharts.InheritForTestFromType":
                    propertyName = "FunctionCharts.ForTestInherited";
                    break;
                case "FunctionCharts.InheritInvisibleFromType":
                    propertyName = "FunctionCharts.InvisibleInherited";
                    break;
            }

            if (propertyName != null)
            {
                statusValueCheckBox = StatusValueCheckBoxForSelection(propertyName);
                // A status carrying the Unknown flag makes the method return false and leaves ui
                // unchanged. Unknown is what StatusValueCheckBoxForSelection returns when no
                // single selected object exposes an adapter for the name.
                if ((statusValueCheckBox & StatusValueCheckBox.Unknown) == StatusValueCheckBox.Unknown)
                {
                    return false;
                }

                if (propertyName == "FunctionCharts.Negation")
                {
                    ui.Checked = (statusValueCheckBox & StatusValueCheckBox.Value) == StatusValueCheckBox.Value;
                    ui.Enabled = (statusValueCheckBox & StatusValueCheckBox.Enable) == StatusValueCheckBox.Enable;
                }
                else
                {
                    // Inherit commands are never shown checked, and they are enabled only while
                    // the inherited flag is currently false.
                    ui.Checked = false;
                    ui.Enabled = !((statusValueCheckBox & StatusValueCheckBox.Value) == StatusValueCheckBox.Value);
                }
                ui.Visible = (statusValueCheckBox & StatusValueCheckBox.Visible) == StatusValueCheckBox.Visible;

                // The return value mirrors the Visible flag, which is set only for browsable
                // adapters.
                return ui.Visible;
            }
            ui.Enabled = true;
            ui.Visible = true;
            return true;
        }

        /// <summary>
        /// SetAllToTrue and ResetAllToFalse differ only in the value they pass on. Columns without
        /// a mapped property are ignored.
        /// </summary>
        public void SetAllToTrue(string columnId)
        {
            SetAllToTrueOrFalse(columnId, true);
        }

        public void ResetAllToFalse(string columnId)
        {
            SetAllToTrueOrFalse(columnId, false);
        }

        /// <summary>
        /// Maps a column to its inherited flag and flips that flag on the single primary selection.
        /// Other columns do nothing.
        /// </summary>
        public void SetInheritFromType(string columnId)
        {
            switch (columnId)
            {
                case "Value":
                    ToggleValueCheckBoxForSelection("FunctionCharts.ValueInherited");
                    break;

                case "Unit":
                    ToggleValueCheckBoxForSelection("FunctionCharts.UnitInherited");
                    break;

                case "ForTest":
                    ToggleValueCheckBoxForSelection("FunctionCharts.ForTestInherited");
                    break;

                case "Invisible":
                    ToggleValueCheckBoxForSelection("FunctionCharts.InvisibleInherited");
                    break;
            }  
        }

        /// <summary>
        /// Returns a domain object only when exactly one item is selected. It first tries the
        /// generic mapping, then falls back to the DomainObject of a grid row object. With zero or
        /// several selected items, or an item that cannot be mapped, the result is null.
        /// </summary>
        private IDomainObject GetPrimaryLocalSelection()
        {
            IDomainObject domainObject = null;
            ILocalSelectionProvider selectionProvider = GetLocalSelectionProvider();
            if (selectionProvider != null && selectionProvider.SelectionCount == 1)
            {
                object selectedObject = selectionProvider.PrimarySelection;
                domainObject = Tools.MapToDomainObject(selectedObject);
                if (domainObject == null)
                {
                    var domainObjectBase = selectedObject as DomainGridObjectBase;
                    if (domainObjectBase != null)
                    {
                        domainObject = domainObjectBase.DomainObject;
                    }
                }
            }
            return domainObject;
        }

        #endregion Methods

        #region Implementation
        /// <summary>
        /// Translates a column id into the property written for the whole selection, for example
        /// "ForTest" into "FunctionCharts.ForTestFirstMember". Other columns, including "Value" and
        /// "Unit", return without doing anything.
        /// </summary>
        private void SetAllToTrueOrFalse(string columnId, bool value)
        {
            string propertyName;
            switch (columnId)
            {
                case "ForTest":
                    propertyName = "FunctionCharts.ForTestFirstMember";
                    break;

                case "Invisible":
                    propertyName = "FunctionCharts.Invisible";
                    break;

                case "ForcingEnabled":
                    propertyName = "FunctionCharts.ForcingEnabledFirstMember";
                    break;

                case "ForcingActive":
                    propertyName = "FunctionCharts.ForcingActiveFirstMember";
                    break;

                case "OptimizeChartEnable":
                    propertyName = "FunctionCharts.OptimizeChartEnable";
                    break;

                default:
                    return;
            }
            SetPropertyValuesForSelection(value, propertyName, columnId);
        }

        /// <summary>
        /// Builds flags from the property adapter of the primary selection. A browsable adapter
        /// gives Visible, plus Value when its value is true, plus ReadOnly and Enable copied from
        /// the adapter; a non-browsable adapter gives ReadOnly only. With no selection, service,
        /// container or adapter the result stays Unknown. Example: a browsable, true, writable,
        /// enabled adapter gives Visible|Value|Enable.
        /// </summary>
        private StatusValueCheckBox StatusValueCheckBoxForSelection(string property)
        {
            StatusValueCheckBox result = StatusValueCheckBox.Unknown;

            IDomainObject domainObject = GetPrimaryLocalSelection();
            if(domainObject != null)
            {
                IServiceProvider provider = domainObject as IServiceProvider;
                if (provider != null)
                {
                    IPropertyContainer propertyContainer = provider.GetService(typeof(IPropertyContainer)) as IPropertyContainer;
                    if (propertyContainer != null)
                    {
                        IPropertyAdapter adapter = propertyContainer[property];
                        if (adapter != null)
                        {
                            if (adapter.Browsable == true)
                            {
                                result = StatusValueCheckBox.Visible;
                                // The value is cast to bool, so the adapter must hold a boolean.
                                if ((bool)adapter.PropertyValue)
                                {
                                    result |= StatusValueCheckBox.Value;
                                }
                                if (adapter.ReadOnly)
                                {
                                    result |= StatusValueCheckBox.ReadOnly;
                                }
                                if (adapter.Enable)
                                {
                                    result |= StatusValueCheckBox.Enable;
                                }
                            }
                            else
                            {
                                result = StatusValueCheckBox.ReadOnly;
                            }
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Flips the named boolean property on the single primary selection and skips read-only
        /// adapters. The change is written straight to the adapter, not through the command
        /// processor that SetPropertyValuesForSelection uses.
        /// </summary>
        private void ToggleValueCheckBoxForSelection(string property)
        {
            IDomainObject domainObject = GetPrimaryLocalSelection();
            if (domainObject != null)
            {
                IPropertyContainer propertyContainer = Tools.GetService<IPropertyContainer>(domainObject);
                if (propertyContainer != null)
                {
                    IPropertyAdapter adapter = propertyContainer[property];
                    if (adapter != null)
                    {
                        if (adapter.ReadOnly == false)
                        {
                            bool value = (bool)adapter.PropertyValue;
                            adapter.PropertyValue = !value;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Collects domain objects from the selection, filtered for the column, and applies the
        /// value to all of them with one FunctionCharts.SetProperty command. The undo text is the
        /// set-all or reset-all resource, depending on the value.
        /// </summary>
        private void SetPropertyValuesForSelection(bool value, string property, string columId)
        {
            ICollection selection = GetFilteredSelection(columId);

            if (selection != null)
            {
                List<IDomainObject> selectedObjects = new List<IDomainObject>(selection.Count);
                IDomainObject domainObject;
                foreach (var selectedObject in selection)
                {
                    domainObject = null;
                    // Grid rows contribute their domain object directly; any other item is treated
                    // as a core object or as a CoreObjectSelection wrapping one, and its watched
                    // variable is used.
                    if (selectedObject is DomainGridObjectBase domainGridObject)
                    {
                        domainObject = domainGridObject.DomainObject;
                    }
                    else
                    {
                        ICoreObject co = selectedObject as ICoreObject;

                        if (co == null)
                        {
                            CoreObjectSelection cos = selectedObject as CoreObjectSelection;
                            co = cos.SelectedObject;
                        }

                        if (co != null)
                        {
                            domainObject = TrendWatchHelper.WatchValueGetVariable(co);
                        }
                        // An axis object contributes the variables of all its child curves instead
                        // of its own; continue then skips the single-object add at the end of the
                        // loop.
                        if (TrendWatchHelper.IsAxisObject(co))
                        {
                            // The curve collection is disposed when the using block ends.
                            using (ICoreObjectCollection curves = TrendWatchHelper.GetChildCurves(co))
                            {
                                foreach (ICoreObject coCurve in curves)
                                {
                                    domainObject = TrendWatchHelper.WatchValueGetVariable(coCurve);
                                    if (domainObject != null)
                                    {
                                        selectedObjects.Add(domainObject);
                                    }

                                    domainObject = null;
                                }
                                continue;
                            }
                        }

                        if (co != null)
                        {
                            domainObject = TrendWatchHelper.WatchValueGetVariable(co);
                        }
                    }

                    if (domainObject != null)
                    {
                        selectedObjects.Add(domainObject);
                    }
                }

                ICommandProcessor commandProcessor = Tools.LoadCommandProcessor(m_WorkingContext);
                // The list may be empty when nothing could be mapped; SkipReadOnly is passed as
                // true together with the property name and value.
                ICommand command = commandProcessor.CreateCommand("FunctionCharts.SetProperty", selectedObjects,
                                     new NameObjectCollection {["Name"] = property,
                                                               ["Value"] = value,
                                                               ["SkipReadOnly"] = true,
                                                               ["UndoText"] = GridResource.GetString(value ? "UndoTextSetAll" : "UndoTextResetAll")});
                commandProcessor.Execute(command);
            }
        }

        #endregion Implementation
    }
}
