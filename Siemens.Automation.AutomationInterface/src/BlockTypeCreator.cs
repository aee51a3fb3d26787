/*
 * Builds a block-type domain object from a master automation object, or reuses one that a subclass
 * supplies. CreateObjectInternal first asks the overridable GetBlockType for an existing object. A
 * non-null result is wrapped in a smart pointer, a null result with success leads to
 * CreateBlockType, and failure returns an empty pointer with false. CreateBlockType collects the
 * master's attributes into an OrganizationUnitParams and locates the IOVarDeclaration child of the
 * master's enclosing unit. It turns each child of that container into an IOVariableParams through
 * AppendChild and hands the single-entry parameter list to Create.
 */
using System.Collections.Generic;
using Siemens.AutomationInterface.Logic.Interfaces;
using Siemens.Welrator.ES;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using ResultCode = Siemens.AutomationInterface.Logic.Interfaces.ResultCode;

namespace Siemens.Automation.AutomationInterface
{
    public abstract class BlockTypeCreator : DomainObjectCreator
    {
        /// <summary>
        /// The three outcomes of GetBlockType are kept apart. False aborts, true with null builds a
        /// new block type, and true with an object reuses it under this adapter's name and
        /// specialized type, with parent.Handle as owner.
        /// </summary>
        protected override bool CreateObjectInternal(AutomationDomainObject parent, IAutomationEnvironment environment, AdapterType adapter, IAutomationObject master, AutomationObjectBase targetPredecessor, string specializedTypeName, ProjectManager projectManager, ProjectManager.ProjectHandle project, int folderIndex, out AutomationObjectSmartPointer createdObject)
        {
            IDomainObject blockType;
            if (GetBlockType(parent, environment, adapter, master, targetPredecessor, specializedTypeName, projectManager, project, out blockType))
            {
                if (blockType == null)
                {
                    return CreateBlockType(parent, environment, adapter, master, targetPredecessor, specializedTypeName, projectManager, project, out createdObject);
                }
                createdObject = projectManager.ContextObjects.CreateSmartPointer(blockType, adapter.Name, adapter.SpecializedType, parent.Handle, project);
                return true;
            }
            createdObject = new AutomationObjectSmartPointer();
            return false;
        }

        /// <summary>
        /// This default hook reports success with no existing object. Unless a subclass overrides
        /// it, every call of CreateObjectInternal goes on to CreateBlockType.
        /// </summary>
        protected virtual bool GetBlockType(AutomationDomainObject parent, IAutomationEnvironment environment, AdapterType adapter, IAutomationObject master, AutomationObjectBase targetPredecessor, string specializedTypeName, ProjectManager projectManager, ProjectManager.ProjectHandle project, out IDomainObject blockType)
        {
            blockType = null;
            return true;
        }

        /// <summary>
        /// The steps depend on each other in order. Attributes fill orgUnitParams first, then the
        /// enclosing unit is resolved before its children are read, and the IOVarDeclaration
        /// container must be found before its variables can be copied. Any result code other than
        /// SUCCEED ends the build with false.
        /// </summary>
        protected virtual bool CreateBlockType(AutomationDomainObject parent, IAutomationEnvironment environment, AdapterType adapter, IAutomationObject master, AutomationObjectBase targetPredecessor, string specializedTypeName, ProjectManager projectManager, ProjectManager.ProjectHandle project, out AutomationObjectSmartPointer createdObject)
        {
            OrganizationUnitParams orgUnitParams = new OrganizationUnitParams();
            IFunctionChartsFrame frame = Tools.LoadFunctionChartsFrame(Tools.GetWorkingContext(parent.DomainObject.GetRepresentative()));
            IDomainObjectType ouType = frame.GetObjectType(adapter.Id);

            ServiceProvider sp = new ServiceProvider();

            IDataExchangeService des = sp.GetService(typeof(IDataExchangeService)) as IDataExchangeService;
            AutomationObjectSmartPointer enclosingOuMaster = new AutomationObjectSmartPointer();

            ICollection<AutomationObjectSmartPointer> children;
            IAutomationObjectFactory aof = sp.GetService(typeof(IAutomationObjectFactory)) as IAutomationObjectFactory;
            IAutomationObject automationChild;
            AdapterType adapterChild;
            AutomationObjectSmartPointer iovarDecl = new AutomationObjectSmartPointer();

            List<ObjectParams> oparams = new List<ObjectParams>();

            createdObject = new AutomationObjectSmartPointer();

            string type;
            string specType;

            // fill OU data, intitialize by IDE
            switch (adapter.Name)
            {
                // Only the adapter names FunctionBlock and Function choose a TypeId. For any other
                // name, TypeId keeps whatever value the OrganizationUnitParams constructor gave
                // it.
                case "FunctionBlock":
                    orgUnitParams.TypeId = DomainObjectIds.FunctionBlock.Type;
                    break;
                case "Function":
                    orgUnitParams.TypeId = DomainObjectIds.Function.Type;
                    break;
            }

            // create OU params            
            if (AddAttributes(environment, parent, master, ouType, orgUnitParams, adapter) == false)
                return false;
            // The list is assigned after AddAttributes and before the loops below, so AppendChild
            // has a list to add to. The I/O variables end up being only those copied from the
            // master's declaration container.
            orgUnitParams.IOVariables = new List<Siemens.Welrator.FunctionCharts.Logic.Interfaces.ObjectParams>();

            // find blocktype
            if (master.GetAutomationObjectSmartPointer(environment, ref enclosingOuMaster) != ResultCode.SUCCEED)
                return false;

            // find container for io variables
            children = des.GetChildObjectsService(
                environment.Transaction, environment.WorkingContext, enclosingOuMaster, ObjectCreator.Unattended);

            // The first child whose type name is IOVarDeclaration is taken, and later ones are
            // ignored. A child whose type name cannot be read aborts the whole creation, even if a
            // matching child would follow.
            foreach (AutomationObjectSmartPointer child in children)
            {

                automationChild = aof.GetAutomationObject(environment.WorkingContext, child);
                if (automationChild.GetTypeName(environment, false, out type) != ResultCode.SUCCEED)
                    return false;
                if (type == "IOVarDeclaration")
                {
                    iovarDecl = child;
                    break;
                }
            }

            // Creation stops here when the selected container pointer has the AT_NULL address
            // type, so no parameters are built without a container.
            if (iovarDecl.AddressType == AutomationObjectAddressType.AT_NULL)
                return false;

            // append children to the OU params
            children = des.GetChildObjectsService(
                environment.Transaction, environment.WorkingContext, iovarDecl, ObjectCreator.Unattended);

            // Each declared variable is mapped in order. Its adapter is looked up by the
            // variable's own type name and specialized type, so variables of different kinds get
            // their own attribute handling in AppendChild.
            foreach (AutomationObjectSmartPointer child in children)
            {
                automationChild = aof.GetAutomationObject(environment.WorkingContext, child);

                if (automationChild.GetTypeName(environment, false, out type) != ResultCode.SUCCEED)
                    return false;

                if (automationChild.GetSpecializedTypeName(environment, out specType) != ResultCode.SUCCEED)
                    return false;

                adapterChild = adapter.AdapterInformation.GetAdapter(type, specType, true);

                if (AppendChild(parent, orgUnitParams, automationChild, environment, adapterChild) == false)
                    return false;

            }

            oparams.Add(orgUnitParams);
            return Create(parent, ref oparams, projectManager, project, adapter, out createdObject);
        }

        /// <summary>
        /// Adds one IOVariableParams to orgUnitParams.IOVariables, filled by AddAttributes from the
        /// child using object type 23 of the parent representative's function-charts frame. The
        /// frame is loaded again for each child. If AddAttributes fails, the list is left unchanged
        /// and CreateBlockType fails.
        /// </summary>
        private bool AppendChild(AutomationDomainObject parent, OrganizationUnitParams orgUnitParams, IAutomationObject child, IAutomationEnvironment environment, AdapterType adapter)
        {

            #region Create variable params
            IOVariableParams variableParams = new IOVariableParams();
            IFunctionChartsFrame frame = Tools.LoadFunctionChartsFrame(Tools.GetWorkingContext(parent.DomainObject.GetRepresentative()));
            IDomainObjectType variableType = frame.GetObjectType(23);

            if (AddAttributes(environment, parent, child, variableType, variableParams, adapter) == false)
                return false;

            orgUnitParams.IOVariables.Add(variableParams);
            #endregion

            return true;
        }
    }
}
