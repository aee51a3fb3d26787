/*
 * Abstract base for a grid object factory that is also loaded as a DLC. Attach stores the working
 * context, PreDetach drops every held reference, and Initialize stores the policy that drives
 * editor ids. It remembers a grid action row number, which defaults to "0", and the last added
 * object. A double click on the VariableName or Path column runs the GotoDataFlow command on the
 * grid's primary selection. The selection and command helpers dereference DomainGridContext, so it
 * must be set before they are called.
 */
using System;
using System.Collections;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.CommandProcessing.Metadata;
using Siemens.Automation.DomainServices;
using Siemens.Automation.DomainServices.DomainGrid;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Editor.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;


namespace Siemens.Welrator.FunctionCharts.Logic.Common
{
    public abstract class DomainGridFactoryBase : IDlc, IDomainGridObjectFactory
    {
        internal IWorkingContext m_WorkingContext;
        internal string m_policy;
        /// <summary>
        /// Written by the object overload of SetGridActionRowNumber and read by
        /// GridActionGetAddedObject.
        /// </summary>
        internal object m_AddedObject;
        IDomainGridObjectCollectionContext m_DomainGridContext;
        object m_RootItemsContext;

        public string Policy
        {
            get { return m_policy; }
        }

        public IDomainGridObjectCollectionContext DomainGridContext
        {
            get { return m_DomainGridContext; }
            set { m_DomainGridContext = value; }
        }

        public object RootItemsContext
        {
            get { return m_RootItemsContext; }
            set { m_RootItemsContext = value; }
        }

        /// <summary>
        /// Kept as a string; GridActionGetRowNumber returns "0" until
        /// SetGridActionRowNumber(string) replaces it.
        /// </summary>
        internal string m_GridActionRowNumber = "0";
        protected DomainGridFactoryBase(
        )
        {
        }

        public IWorkingContext WorkingContext
        {
            get { return m_WorkingContext; }
        }
        #region IDlc Members
        public void PostAttach()
        {
        }

        /// <summary>
        /// Only stores the context and never refuses, so attaching always reports success.
        /// </summary>
        public bool Attach(IWorkingContext workingContext)
        {
            m_WorkingContext = workingContext;
            return true;
        }

        public IDlc Clone(Siemens.Automation.Basics.IWorkingContext workingContext)
        {
            return null;
        }

        /// <summary>
        /// Clears the context, policy, added object, grid context and root context, but
        /// m_GridActionRowNumber keeps its last value.
        /// </summary>
        public virtual void PreDetach() 
        {
            m_WorkingContext = null;
            m_policy = null;
            m_AddedObject = null;

            m_DomainGridContext = null;
            m_RootItemsContext = null;
        }

        public Siemens.Automation.Basics.PreDetachResults CanUnload
        {
            get
            {
                return Siemens.Automation.Basics.PreDetachResults.Unload;
            }
        }

        /// <summary>
        /// Clears only the working context; the other references survive unless PreDetach ran
        /// first.
        /// </summary>
        public void Detach()
        {
            m_WorkingContext = null;
        }

        /// <summary>
        /// Uses the runtime type, so each derived factory reports its own full name.
        /// </summary>
        public string ClassName
        {
            get { return GetType().FullName; }
        }

        #endregion

        /// <summary>
        /// Determines whether this DomainGridObject factory (and therefore also
        /// its DomainGridCollection) is responsible for this domain grid object.
        /// </summary>
        /// <param name="item">The domain grid object.</param>
        /// <returns>true, if the IDomainGridObjectFactory and its
        /// IDomainGridObjectCollection is responsible for the IDomainGridObject</returns>
        public virtual bool IsResponsibleForItem(IDomainGridObject item)
        {
            return true;
        }
        #region IDomainGridObjectFactory Members

        public abstract IDomainGridObjectCollection GetRootItems(object context, string policy, IDomainGridObjectCollectionContext domainGridContext);

        public virtual IDomainGridObject Lookup(object context, object id)
        {
            return null;
        }

        /// <summary>
        /// The stored policy is what Policy returns and what GetEditorId builds its id from.
        /// </summary>
        public virtual void Initialize(string policy)
        {
            m_policy = policy;
        }

        /// <summary>
        /// Returns the array unchanged, which is the form DomainGridCollectionBase.SortCondition
        /// accepts.
        /// </summary>
        public virtual object CreateSortCondition(SortOrder[] sortOrders, object context, string policy)
        {
            return sortOrders;
        }

        #endregion

        public virtual string GridActionGetRowNumber()
        {
            return m_GridActionRowNumber;
        }

        public virtual object GridActionGetAddedObject()
        {
            return m_AddedObject;
        }

        #region External Evens
        
        /// <summary>
        /// Column ids are compared through ToString with exact, case-sensitive matches, so any
        /// other column does nothing, and the command's return code is discarded.
        /// </summary>
        public virtual void OnGridDoubleClick(object ClickedDomainGridObject, object selectedColId)
        {
            if (ClickedDomainGridObject == null || selectedColId == null)
                return;
            string columnName = selectedColId.ToString();
            if (columnName == "VariableName" 
                || columnName == "Path")
            {
                ExecuteCommandGotoDataFlow(ClickedDomainGridObject);
            }
        }

        public virtual void SetGridActionRowNumber(string rowNumber)
        {
            m_GridActionRowNumber = rowNumber;
        }

        /// <summary>
        /// This overload stores the added object, not a row number; the compile-time argument type
        /// picks the overload, so a string passed through an object-typed variable lands here.
        /// </summary>
        public virtual void SetGridActionRowNumber(object addedObject)
        {
            m_AddedObject = addedObject;
        }

        /// <summary>
        /// The result depends only on the policy and the target features. For example, policy
        /// "Variables" gives "Variables.All", and "BlockInstances" gives "BlockInstances.All"
        /// unless the target reports reference-only chart instancing, in which case the result is
        /// empty.
        /// </summary>
        public virtual string GetEditorId(string segment, string colId, int rowId)
        {
            string policy = m_policy;
            if (policy == "BlockInstances")
            {
                // The target meta service is looked up from RootItemsContext; when none is found,
                // the feature check is skipped and the normal id is returned.
                ITargetMeta targetMetaService = Tools.GetService<ITargetMeta>(RootItemsContext);
                if (targetMetaService != null && (targetMetaService.Features & TargetFeatures.ChartInstancingByReferenceOnly) != 0)
                    return string.Empty;
            }
            return m_policy + "." +"All";

        }

        #endregion

        public virtual ILocalSelectionProvider GetLocalSelectionProvider()
        {
            // The result is null when the associated grid is not an IDomainGrid, does not
            // implement IServiceProvider, or has no ILocalSelectionProvider registered.
            IDomainGrid domainGrid = DomainGridContext.AssociatedDomainGrid as IDomainGrid;
            ILocalSelectionProvider localSelectionProvider = null;

            if (domainGrid != null)
            {
                IServiceProvider serviceProvider = domainGrid as IServiceProvider;
                if (serviceProvider != null)
                    localSelectionProvider = serviceProvider.GetService(typeof(ILocalSelectionProvider)) as ILocalSelectionProvider;
            }

            return localSelectionProvider;

        }

        public virtual System.Collections.ICollection GetFilteredSelection(string column)
        {
            System.Collections.ICollection collection = null;
            // Returns null when the associated grid is not an IDomainGrid or not a service
            // provider; otherwise it asks the grid's selection helper for the given column.
            IDomainGrid domainGrid = DomainGridContext.AssociatedDomainGrid as IDomainGrid;
            if (domainGrid != null)
            {
                IServiceProvider serviceProvider = domainGrid as IServiceProvider;
                if (serviceProvider != null)
                {
                    IDomainGridSelectionHelper sm = serviceProvider.GetService(typeof(IDomainGridSelectionHelper)) as IDomainGridSelectionHelper;
                    collection = sm.GetFilteredSelection(column);
                }
            }


            return collection;
        }

        internal CommandReturnCodes ExecuteCommandGotoDataFlow(object DomainObject)
        {
            // The working context comes from the associated grid, not from m_WorkingContext stored
            // by Attach.
            IWorkingContext wc = Tools.GetService<IWorkingContext>(DomainGridContext.AssociatedDomainGrid);

            ICommandProcessor cp = Tools.LoadCommandProcessor(wc);
            ICommand goToDataFlowCommand = cp.CreateCommand("FunctionCharts.GotoDataFlow");
            goToDataFlowCommand.WorkingContext = wc;
            ILocalSelectionProvider localSelectionProvider = GetLocalSelectionProvider();
            
            goToDataFlowCommand.ContextObject = DomainObject; 
            // Without a primary selection, the already created command is never executed and
            // CannotBeProcessed is returned.
            if (localSelectionProvider == null || localSelectionProvider.DomainSelection == null || localSelectionProvider.DomainSelection.PrimarySelection == null)
                return CommandReturnCodes.CannotBeProcessed;  

            goToDataFlowCommand.CommandObjects = new ArrayList() as IList;      //Keep the cast here
            // The command objects hold only the primary selection, while the clicked grid object
            // travels separately as the context object.
            goToDataFlowCommand.CommandObjects.Add(localSelectionProvider.DomainSelection.PrimarySelection); 
            NameObjectCollection arguments = new NameObjectCollection(1);
            MultiLanguageString multilingText = new MultiLanguageString("Goto Data Flow");
            arguments.Add("UndoText", multilingText);
            goToDataFlowCommand.Arguments = arguments;
            // The return value is read from the command instance that Execute hands back, not from
            // the one built above.
            ICommand commandIns = cp.Execute(goToDataFlowCommand); 
            return commandIns.CommandResult.ReturnCode;
        }
    }

}
