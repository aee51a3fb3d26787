/*
 * Rather than creating a new domain object, this creator looks up an existing data block linked to
 * the parent and wraps it in a smart pointer, so the attribute mapping and Create step of the base
 * creator are not used here. The block is chosen by matching its name against the master's object
 * name, and the link searched depends on the parent's object type. When no block matches, an error
 * naming the nearest ancestor that is neither type 22 nor 23 is logged, and creation fails.
 */
using System;
using Siemens.Automation.Basics;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Logic = Siemens.AutomationInterface.Logic;

namespace Siemens.Automation.AutomationInterface
{
	/// <summary>
	/// The class creates I/O variable objects.
	/// </summary>
	internal class IOVariableCreator : DomainObjectCreator
	{
		/// <inheritdoc/>
		protected override bool CreateObjectInternal(AutomationDomainObject parent, Logic.Interfaces.IAutomationEnvironment environment, AdapterType adapter, Logic.Interfaces.IAutomationObject master, AutomationObjectBase targetPredecessor, string specializedTypeName, ProjectManager projectManager, ProjectManager.ProjectHandle project, int folderIndex, out Logic.Interfaces.AutomationObjectSmartPointer createdObject)
		{
			IDomainObject blockToUse = null;
			string dataPath;
			int linkId;

			// The out parameter is set first so that every false return hands back an empty
			// pointer.
			createdObject = new Logic.Interfaces.AutomationObjectSmartPointer();
			createdObject.AddressType = 0;

			if (master.GetObjectName(environment, out dataPath) != Logic.Interfaces.ResultCode.OK)
			{
				return false;
			}

			// Get data blocks (I/O variables) being children of the hardware item.
			if (DomainObjectTools.IsTypeOf(parent.DomainObject, 23))
			{
				// A parent of type id 23 reads its blocks through link 502, and any other parent
				// uses link 22501.
				linkId = 502;
			}
			else
			{
				linkId = 22501;
			}
			using (IDomainObjectCollection datablocks = parent.DomainObject.GetLinkedObjects(linkId))
			{
				if (datablocks != null)
				{
					// In case of Array[*] assume data block is reachable by only one link.
					if (dataPath == "Array[*]" && datablocks.Count == 1)
					{
						// With exactly one linked block, "Array[*]" takes that block whatever its
						// name. With zero or several blocks it falls through to the name match,
						// which then only succeeds for a block named "Array[*]".
						blockToUse = datablocks[0];
					}
					else
					{
						foreach (IDomainObject db in datablocks)
						{
							if (db.Name == dataPath)
							{
								blockToUse = db;
								break;
							}
						}
					}
				}
			}

			if (blockToUse == null)
			{
				IDomainObject tempObject = parent.DomainObject;
				// Climbs past parents of type 22 or 23 so the message names the first ancestor of
				// another type. If the parent is already of another type, it is used as it is.
				while (tempObject.GetObjectType().Id == 23 || tempObject.GetObjectType().Id == 22)
				{
					tempObject = tempObject.GetParent();
				}
				InformationService.LogMessage(default(Logic.Interfaces.AutomationObjectSmartPointer), InformationService.InformationMessageType.Error, InformationService.InformationMessageDevice.AIDialog, tempObject.GetObjectType().Name, tempObject.Name, "", "Existing block is different. Import not possible");
				return false;
			}

			// The pointer refers to the block that already exists, and the parent's handle is used
			// as its owner.
			createdObject = projectManager.ContextObjects.CreateSmartPointer(blockToUse, adapter.Name, adapter.SpecializedType, parent.Handle, project);
			return true;
		}
	}
}
