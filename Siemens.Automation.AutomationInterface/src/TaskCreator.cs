/*
 * Resolves the task object for a parent by the master's name. It reuses an existing domain object
 * linked to the parent under RelRefProg if one has that name, and otherwise creates an internal
 * object carried by an InternalTaskAdapter. Either way a smart pointer is returned through
 * createdObject.
 */
using System.Linq;
using Siemens.AutomationInterface.Logic.Interfaces;

namespace Siemens.Automation.AutomationInterface
{
    public class TaskCreator : DomainObjectCreator
    {
        private const int RelRefProg = 1501;

        protected override bool CreateObjectInternal(AutomationDomainObject parent, IAutomationEnvironment environment, AdapterType adapter, IAutomationObject master, AutomationObjectBase targetPredecessor, string specializedTypeName, ProjectManager projectManager, ProjectManager.ProjectHandle project, int folderIndex, out AutomationObjectSmartPointer createdObject)
        {
            Siemens.Welrator.ES.Interfaces.IDomainObject linkedObject = null;
            // The out parameter is set before the name lookup, so it holds an empty pointer if
            // that lookup fails.
            createdObject = new AutomationObjectSmartPointer();

            createdObject.AddressType = 0;

            string name;

            if (master.GetObjectName(environment, out name) != 0)
                return false;

            using (Siemens.Welrator.ES.Interfaces.IDomainObjectCollection links = parent.DomainObject.GetLinkedObjects(RelRefProg))
            {
                // A null collection is treated like an empty one, which leads to the
                // internal-object branch.
                if (links != null)
                {
                    foreach (Siemens.Welrator.ES.Interfaces.IDomainObject obj in links)
                    {
                        // Only the first exact name match is used, and later duplicates are
                        // ignored.
                        if (obj.Name == name)
                        {
                            linkedObject = obj;
                            break;
                        }
                    }
                }
            }

            // When no match is found, an internal object is created instead of failing, so this
            // method returns false only when the master's name cannot be read.
            if (linkedObject == null)
            {
                // create internal object and setup the adapter
                createdObject = projectManager.ContextObjects.CreateSmartPointerForInternalObject(new InternalTaskAdapter(name, adapter), parent.Handle, adapter.Name, adapter.SpecializedType, project);
            }
            else
            {
                // create a smart pointer from the existing object
                createdObject = projectManager.ContextObjects.CreateSmartPointer(linkedObject, adapter.Name, adapter.SpecializedType, parent.Handle, project);
            }

            return true;
        }
    }
}
