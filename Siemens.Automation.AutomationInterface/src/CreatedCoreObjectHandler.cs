using System;
using System.Collections;
using Siemens.Automation.ObjectFrame;
using Siemens.AutomationInterface.Logic.Interfaces;

namespace Siemens.Automation.AutomationInterface
{
	/// <summary>
	/// Creates nothing. It finds the child core object of the parent that matches the master (by
	/// name) in the parent adapter's child relations and wraps it in a pointer, failing when no match
	/// is found; the core-object counterpart of CreatedDomainObjectHandler.
	/// </summary>
	public class CreatedCoreObjectHandler : CoreObjectCreator
	{
		protected override bool CreateObjectInternal(AutomationCoreObject parent, IAutomationEnvironment environment, AdapterType childType, IAutomationObject master, AutomationObjectBase targetPredecessor, string specializedTypeName, ProjectManager projectManager, ProjectManager.ProjectHandle project, int folderIndex, out AutomationObjectSmartPointer createdObject)
		{
			createdObject = new AutomationObjectSmartPointer();
			createdObject.AddressType = AutomationObjectAddressType.AT_NULL;
			string name;
			if (master.GetObjectName(environment, out name) != ResultCode.SUCCEED)
				return false;

			foreach (AdapterInformation.ChildRelation childRelation in parent.AdapterType.ChildRelations)
			{
				using (ICoreObjectCollection children = parent.CoreObject.GetLinkedObjects((Siemens.Automation.ObjectFrame.Meta.RelationId)childRelation.RelationId))
				{
					if (children == null)
						continue;
					foreach (ICoreObject child in (IEnumerable)children)
					{
						if ((child.GetAttributeSet(typeof(ICoreAttributes)) as ICoreAttributes).Name == name)
						{
							createdObject = projectManager.ContextObjects.CreateSmartPointer(child, childType.Name, childType.SpecializedType, parent.Handle, project);
							return true;
						}
					}
				}
			}
			return false;
		}
	}
}
