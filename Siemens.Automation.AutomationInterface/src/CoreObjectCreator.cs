/*
 * Supplies a creator for children of core objects. The abstract creation hook casts the parent to
 * AutomationCoreObject and forwards to an overridable method, whose base version returns a default
 * smart pointer and reports success.
 */
namespace Siemens.Automation.AutomationInterface
{
    using Siemens.AutomationInterface.Logic.Interfaces;
    using Siemens.Automation.ObjectFrame;

    public class CoreObjectCreator : ObjectCreator
    {
        protected override bool CreateObject(AutomationObjectBase parent, IAutomationEnvironment environment, AdapterType adapter, IAutomationObject master, AutomationObjectBase targetPredecessor, string specializedTypeName, ProjectManager projectManager, ProjectManager.ProjectHandle project, int folderIndex, out AutomationObjectSmartPointer createdObject)
        {
            // A parent of any other type makes this cast throw InvalidCastException.
            return CreateObjectInternal((AutomationCoreObject)parent, environment, adapter, master, targetPredecessor, specializedTypeName, projectManager, project, folderIndex, out createdObject);
        }

        /// <summary>
        /// Implements the creation of a subObject. Overrides must call CreateObjectInternal of the base class.
        /// </summary>
        protected virtual bool CreateObjectInternal(AutomationCoreObject parent, IAutomationEnvironment environment, AdapterType childType, IAutomationObject master, AutomationObjectBase targetPredecessor, string specializedTypeName, ProjectManager projectManager, ProjectManager.ProjectHandle project, int folderIndex, out AutomationObjectSmartPointer createdObject)
        {
            // The base version creates nothing, so the caller gets a default pointer together with
            // a success result.
            createdObject = new AutomationObjectSmartPointer();
            return true;
        }
    }
}
