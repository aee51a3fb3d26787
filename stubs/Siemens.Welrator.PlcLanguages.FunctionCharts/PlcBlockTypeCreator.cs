// Stand-in for the controller's function-chart target system (Siemens.Welrator.PlcLanguages.FunctionCharts): the
// block-type creator the data-exchange adapter's description (082, model S7TIA) names for a block type and a function.
// A type the controller has (by name and type among the declarations' types) is taken; else 082's BlockTypeCreator makes it.
using Siemens.Automation.AutomationInterface;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Logic = Siemens.AutomationInterface.Logic.Interfaces;

namespace Siemens.Welrator.PlcLanguages.FunctionCharts
{
    /// <summary>Finds the controller's block type or function of the master's name.</summary>
    public class PlcBlockTypeCreator : BlockTypeCreator
    {
        protected override bool GetBlockType(AutomationDomainObject parent, Logic.IAutomationEnvironment environment, AdapterType adapter, Logic.IAutomationObject master, AutomationObjectBase targetPredecessor, string specializedTypeName, ProjectManager projectManager, ProjectManager.ProjectHandle project, out IDomainObject blockType)
        {
            blockType = null;
            string name;
            if (master.GetObjectName(environment, out name) != Logic.ResultCode.OK)
                return false;
            using (IDomainObjectCollection types = parent.DomainObject.GetLinkedObjects(DomainObjectIds.Declarations.Relations.OrganizationUnits))
                if (types != null)
                    foreach (IDomainObject type in types)
                        if (type.Name == name && type.GetObjectType().Id == adapter.Id)
                            blockType = type;
            return true;
        }
    }
}
