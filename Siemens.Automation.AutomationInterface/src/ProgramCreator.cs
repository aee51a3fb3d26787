/*
 * Creates a chart block under the parent and, for partitioned charts, prepares where further
 * content is inserted. The body type comes from the specialized type name: "Cfc" gives body type
 * 10 and a partition, "Sfc" gives 11, and any other name fails before anything is created.
 * Non-parent relations are handled through the command processor. Relation 6501 runs SetTask with
 * the relation path as the task argument. Relation 10504 first resolves a target object by name
 * and then runs SetAsInsertPosition on it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Logic = Siemens.AutomationInterface.Logic;

namespace Siemens.Automation.AutomationInterface
{
	/// <summary>
	/// This class creates a block and inserts it in the deepest program.
	/// </summary>
	internal class ProgramCreator : DomainObjectCreator
	{
		/// <summary>
		/// Creates a block and inserts it in the deepest program.
		/// </summary>
		/// <returns>True, if the block has been created. False otherwise.</returns>
		protected override bool CreateObjectInternal (AutomationDomainObject parent, Logic.Interfaces.IAutomationEnvironment environment, AdapterType adapter, Logic.Interfaces.IAutomationObject master, AutomationObjectBase targetPredecessor, string specializedTypeName, ProjectManager projectManager, ProjectManager.ProjectHandle project, int folderIndex, out Logic.Interfaces.AutomationObjectSmartPointer createdObject)
		{
			bool isPartitioned = false;
			OrganizationUnitParams objectParams = new OrganizationUnitParams(adapter.Id);
			List<ObjectParams> objectParamsList = new List<ObjectParams>();
			IFunctionChartsFrame functionChartsFrame = Tools.LoadFunctionChartsFrame(Tools.GetWorkingContext(parent.DomainObject.GetRepresentative()));
			IDomainObjectType objectType = functionChartsFrame.GetObjectType(adapter.Id);
			// Resolved before creation through link 5504 and then 10504. The result is null if the
			// first link is missing or the object is not an IStatement.
			IStatement l_Node = parent.DomainObject.GetLinkedObject(5504)?.GetLinkedObject(10504) as IStatement;

			createdObject = new Logic.Interfaces.AutomationObjectSmartPointer();
			if (!this.AddAttributes(environment, parent, master, objectType, objectParams, adapter))
			{
				return false;
			}

			objectParams.Body = new ObjectParams();
			if (!objectParams.Attributes.Keys.Contains(5))
			{
				// Attribute 5 gets an empty string when the master's attributes did not supply it.
				objectParams.Attributes.Add(5, "");
			}

			// Fill special attributes.
			switch (specializedTypeName)
			{
				case "Cfc":
					objectParams.Body.TypeId = 10;
					isPartitioned = true;
					break;

				case "Sfc":
					objectParams.Body.TypeId = 11;
					break;

				default:
					// An unknown type name returns here, before Create, so no child is created.
					return false;
			}

			objectParamsList.Add(objectParams);

			if (!Create(parent, ref objectParamsList, projectManager, project, adapter, out createdObject))
			{
				return false;
			}

			// Sfc blocks are complete at this point; only Cfc goes on to the insert position and
			// partition steps.
			if (!isPartitioned)
			{
				return true;
			}

			if (l_Node != null)
			{
				// This runs only after the block exists, and is skipped when no statement was
				// found.
				l_Node.SetAsInsertPosition();
			}

			ContextObjects contextObjects = projectManager.ContextObjects;
			AutomationDomainObject parentAAObj = contextObjects.GetAutomationObject(createdObject) as AutomationDomainObject;
			if (parentAAObj == null)
			{
				// The block already exists even when this lookup fails and false is returned.
				return false;
			}

			return new DefaultPartitionHandler(parentAAObj.DomainObject).MarkPartition();
		}

		/// <summary>
		/// Creates a relation, that is not a parent-child relation.
		/// </summary>
		/// <returns>True, if the releation has been created. False otherwise.</returns>
		protected override bool CreateRelationInternal (Logic.Interfaces.IAutomationEnvironment environment, AutomationDomainObject automationDomainObject, IDomainObject origin, Logic.Interfaces.AutomationObjectSmartPointer master, AdapterInformation.RelatedObject relInfo, string relationPath)
		{
			Siemens.Automation.CommonServices.ICommand command;
			// The processor is loaded on each call from the origin's working context.
			ICommandProcessor commandProcessor = Tools.GetWorkingContext(origin).DlcManager.Load("Siemens.Automation.CommonServices.CommandProcessor") as ICommandProcessor;
			int relationId = relInfo.RelationId;

			// Only relation ids 6501 and 10504 are handled; any other id reaches the final false.
			if (relationId != 6501)
			{
				if (relationId == 10504)
				{
					IDomainObject targetObj = this.FindTargetObject(origin, relInfo.RelationId, relationPath);
					if (targetObj == null)
					{
						return false;
					}

					command = commandProcessor.CreateCommand("AutomationInterface.SetAsInsertPosition");
					command.CommandObjects = new List<object>();
					command.CommandObjects.Add(targetObj);
					command = commandProcessor.Execute(command);
					// Any return code other than Succeeded falls through to false.
					if (command.CommandResult.ReturnCode == CommandReturnCodes.Succeeded)
					{
						return true;
					}
				}
			}
			else
			{
				command = commandProcessor.CreateCommand("AutomationInterface.SetTask");
				command.CommandObjects = new List<object>();
				command.CommandObjects.Add(origin);

				// The target relation object is still missing when the command is created.
				command.Arguments = new NameObjectCollection();
				command.Arguments.Add("AssociatedTask", relationPath);

				command = commandProcessor.Execute(command);
				if (command.CommandResult.ReturnCode == CommandReturnCodes.Succeeded)
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Gets the target objects to which the new relation shall be build.
		/// </summary>
		private IDomainObject FindTargetObject(IDomainObject origin, int relationId, string relationPath)
		{

			// Two collections are searched in order: link 24501 of the object linked through 5502
			// from the origin's parent, then link 6504 of the origin's parent. The first name
			// match wins, so on a duplicate name the first collection has priority.
			if (relationId == 10504)
			{
				IDomainObject superordinateObj = origin.GetParent().GetLinkedObject(5502);
				// Link to LibraryEntity
				using (IDomainObjectCollection superordinateColl = superordinateObj.GetLinkedObjects(24501))
				{
					if (superordinateColl != null)
					{
						foreach (IDomainObject obj in superordinateColl)
						{
							if (obj.Name == relationPath)
							{
								return obj;
							}
						}
					}
				}

				// Link to SWProgrammableBlock
				using (IDomainObjectCollection superordinateColl = origin.GetParent().GetLinkedObjects(6504))
				{
					if (superordinateColl != null)
					{
						foreach (IDomainObject obj in superordinateColl)
						{
							if (obj.Name == relationPath)
							{
								return obj;
							}
						}
					}
				}
			}
			// Also reached for any relation id other than 10504.
			return null;
		}
	}
}
