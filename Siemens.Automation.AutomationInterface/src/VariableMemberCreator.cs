/*
 * Finds an existing variable member under the parent's domain object that matches the master and
 * wraps it in a smart pointer. Unlike task creation, nothing is created when no member matches,
 * and the method returns false. Compare decides a match: members with a name go to the base
 * comparison, and unnamed members match only a master named by the array wildcard.
 */
using System;
using Siemens.AutomationInterface.Logic.Interfaces;
using Siemens.Welrator.ES.Interfaces;

namespace Siemens.Automation.AutomationInterface
{
    class VariableMemberCreator : CreatedDomainObjectHandler
    {
        private const int RelVarBlockMembers = 502;
        private const string NameArrayWildcard = "Array[*]";

        protected override bool CreateObjectInternal(AutomationDomainObject parent, IAutomationEnvironment environment, AdapterType adapter, IAutomationObject master, AutomationObjectBase targetPredecessor, string specializedTypeName, ProjectManager projectManager, ProjectManager.ProjectHandle project, int folderIndex, out AutomationObjectSmartPointer createdObject)
        {
            IDomainObject linkedObject = null;
            createdObject = new AutomationObjectSmartPointer();
            // The pointer is preset so that the out parameter is valid on the false return.
            createdObject.AddressType = 0;

            using (IDomainObjectCollection variableMembers = parent.DomainObject.GetLinkedObjects(RelVarBlockMembers))
            {
                if (variableMembers != null)
                {
                    foreach (IDomainObject variableMember in variableMembers)
                    {
                        // A null adapter is passed here, and the override forwards it to the base
                        // comparison only for named members.
                        if (Compare(variableMember, environment, master, specializedTypeName, null))
                        {
                            linkedObject = variableMember;
                            break;
                        }
                    }
                }
            }

            if (linkedObject == null)
                return false;

            createdObject = projectManager.ContextObjects.CreateSmartPointer(linkedObject, adapter.Name, adapter.SpecializedType, parent.Handle, project);
            return true;
        }

        protected override bool Compare(IDomainObject obj, IAutomationEnvironment environment, IAutomationObject master, string specializedTypeName, AdapterType adapter)
        {
            if(obj.Name.Length > 0)
                return base.Compare(obj, environment, master, specializedTypeName, adapter);
            
            // For an unnamed member, a master named "Array[*]" gives true, and a master named
            // "Speed" gives false. Failing to read the name also gives false.
            string name;
            if (master.GetObjectName(environment, out name) != 0)
                return false;

            return name == NameArrayWildcard;
        }
    }
}
