using System;
using System.Collections.Generic;
using Siemens.Automation.Basics;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Logic = Siemens.AutomationInterface.Logic;

namespace Siemens.Automation.AutomationInterface
{
	/// <summary>
	/// This class is a helper class for all object creators, that relate to Siemens.Welrator.ES-Domain-Scheme / StandardModel.
	/// </summary>
	public class DomainObjectCreator : ObjectCreator
	{
		/// <summary>
		/// Finds the corresponding creator class and calls the method CreateRelationInternal
		/// </summary>
		/// <returns>True, if the releation has been created. False otherwise.</returns>
		internal static bool CreateRelation (Logic.Interfaces.IAutomationEnvironment environment, AutomationDomainObject automationDomainObject, IDomainObject origin, Logic.Interfaces.AutomationObjectSmartPointer master, AdapterType adapterType, AdapterInformation.RelatedObject relInfo, string relationPath)
		{
			// A creator class that does not derive from DomainObjectCreator supports no relations,
			// so the call reports false instead of failing.
			DomainObjectCreator domObjCreator = InstantiateClass(adapterType.CreatorClassIndex) as DomainObjectCreator;
			if (domObjCreator == null)
			{
				return false;
			}
			return domObjCreator.CreateRelationInternal(environment, automationDomainObject, origin, master, relInfo, relationPath);
		}

		/// <summary>
		/// Finds the corresponding creator class and calls the method RemoveRelationInternal
		/// </summary>
		/// <returns>True, if the releation has been removed. False otherwise.</returns>
		internal static bool RemoveRelation (IDomainObject domObj, AdapterType adapterType, AdapterInformation.RelatedObject relInfo, string relationPath)
		{
			DomainObjectCreator domObjCreator = InstantiateClass(adapterType.CreatorClassIndex) as DomainObjectCreator;
			if (domObjCreator == null)
			{
				return false;
			}
			return domObjCreator.RemoveRelationInternal(domObj, adapterType, relInfo, relationPath);
		}

		/// <inheritdoc/>
		protected override bool CreateObject (AutomationObjectBase parent, Logic.Interfaces.IAutomationEnvironment environment, AdapterType adapter, Logic.Interfaces.IAutomationObject master, AutomationObjectBase targetPredecessor, string specializedTypeName, ProjectManager projectManager, ProjectManager.ProjectHandle project, int folderIndex, out Logic.Interfaces.AutomationObjectSmartPointer createdObject)
		{
			// The parent must be an AutomationDomainObject; any other AutomationObjectBase makes
			// this cast throw InvalidCastException.
			return this.CreateObjectInternal((AutomationDomainObject)parent, environment, adapter, master, targetPredecessor, specializedTypeName, projectManager, project, folderIndex, out createdObject);
		}

		/// <summary>
		/// Creates an object being a child of the specified parent
		/// Pre-condition: ProjectManagementScope must have been created before without disposing.
		/// </summary>
		/// <returns>True, if the object has been created. False otherwise.</returns>
		protected virtual bool CreateObjectInternal (AutomationDomainObject parent, Logic.Interfaces.IAutomationEnvironment environment, AdapterType adapter, Logic.Interfaces.IAutomationObject master, AutomationObjectBase targetPredecessor, string specializedTypeName, ProjectManager projectManager, ProjectManager.ProjectHandle project, int folderIndex, out Logic.Interfaces.AutomationObjectSmartPointer createdObject)
		{
			List<ObjectParams> objectParamsList = new List<ObjectParams>();
			IFunctionChartsFrame functionChartsFrame = Tools.LoadFunctionChartsFrame(Tools.GetWorkingContext(parent.DomainObject.GetRepresentative()));
			IDomainObjectType objectType = functionChartsFrame.GetObjectType(adapter.Id);

			// Only this single entry is filled by AddAttributes, and Create later reads the
			// created object back from entry 0.
			objectParamsList.Add(new ObjectParams(adapter.Id));

			// The out parameter gets an empty pointer first because the attribute step can return
			// before Create runs.
			createdObject = new Logic.Interfaces.AutomationObjectSmartPointer();
			if (!this.AddAttributes(environment, parent, master, objectType, objectParamsList[0], adapter))
			{
				return false;
			}

			return Create(parent, ref objectParamsList, projectManager, project, adapter, 
				out createdObject);
		}

		/// <summary>
		/// Creates objects to the domain by using object params.
		/// </summary>
		/// <returns>True if successful; otherwise false.</returns>
		protected bool Create(AutomationDomainObject parent, ref List<ObjectParams> objectParams, ProjectManager projectManager, ProjectManager.ProjectHandle project, AdapterType adapter, out Logic.Interfaces.AutomationObjectSmartPointer createdObject)
		{
			createdObject = new Logic.Interfaces.AutomationObjectSmartPointer();

			if (parent.DomainObject == null)
			{
				return false;
			}

            IEsResult result;
			// One entry goes through CreateChild and several through CreateChildren. The list must
			// not be empty, because entry 0 is read below either way.
			if (objectParams.Count == 1)
			{
                result = parent.DomainObject.CreateChild(objectParams[0]);
			}
			else
			{
                result = parent.DomainObject.CreateChildren(objectParams);
			}

            if (!EsResultHelper.IsNullOrOK(result))
			{
				return false;
			}

			// The returned pointer always wraps the object created for the first entry, even when
			// several children were created together.
			createdObject = projectManager.ContextObjects.CreateSmartPointer(objectParams[0].CreatedObject, adapter.Name, 
				adapter.SpecializedType, parent.Handle, project);
			return true;
		}

		/// <summary>
		/// Add attributes to the ObjectParams by using the attributes of the master object
		/// </summary>
		/// <returns>True, if the attributes have been successfully added. False otherwise.</returns>
		protected bool AddAttributes(Logic.Interfaces.IAutomationEnvironment environment, AutomationDomainObject domObj, Logic.Interfaces.IAutomationObject master, IDomainObjectType objType, ObjectParams objectParams,
			AdapterType adapter)
		{
			IList<Logic.Interfaces.ObjectAttribute> attributes;
			ICollection<DomainAttributeInfo> domAttInfos;
			object value;
			bool found = false;
			if (master.GetAttributes(environment, false, false, false, true, out attributes) != Logic.Interfaces.ResultCode.OK)
			{
				return false;
			}

			// This runs before the mapping and gets the list by ref, so a subclass can change, add
			// or remove attributes before they are matched.
			if (!SetSpecialAttributes(ref attributes, ref objectParams))
			{
				return false;
			}

			domAttInfos = objType.GetAttributes();
			foreach (Logic.Interfaces.ObjectAttribute att in attributes)
			{
				// This is reset for each attribute so that only attributes with no domain match
				// fall through to the target-attribute pass.
				found = false;

				switch (att.name)
				{
					// Skip attributes which are created by AML during SimpleImport, to avoid side effect (causing errors).
					case "LocationX":
					case "LocationY":
					case "SizeWidth":
					case "SizeHeight":
						// Marking these as found also keeps them out of the target-attribute pass
						// below.
						found = true;
						break;

					default:
						// Attributes are matched to domain attributes by exact, case-sensitive
						// name, and the first match wins.
						foreach (DomainAttributeInfo domAttInfo in domAttInfos)
						{
							if (att.name == domAttInfo.Name)
							{
								value = domObj.ConvertValue(domAttInfo.Id, domAttInfo.Type, att.value);
								if (value == null)
								{
									InformationService.LogMessage(domObj.Handle, InformationService.InformationMessageType.Warning, InformationService.InformationMessageDevice.AIDialog, domObj.DomainObject, "Value " + att.value + " of attribute " + att.name + " is invalid.");
									// A value that cannot be converted ends processing with
									// success. Later attributes are not mapped, and the caller
									// still creates the object with the values set so far.
									return true;
								}

								objectParams.SetAttribute(domAttInfo.Id, value);
								found = true;
								break;
							}
						}
						break;
				}

				// After parsing the automation attributes, parse the target attributes
				if (!found && adapter.TargetAttributes.Count > 0)
				{
					if (objectParams.TargetAttributes == null)
					{
						// The dictionary is created only when an attribute is left unmatched and
						// the adapter declares target attributes. Otherwise it stays null.
						objectParams.TargetAttributes = new Dictionary<string, object>();
					}

					foreach (AdapterInformation.AttributeInformation attInfo in adapter.TargetAttributes)
					{
						if (attInfo.Name == att.name)
						{
							// This converts with the data type the adapter declares, because no
							// domain attribute exists for the name.
							value = domObj.ConvertValue(-1, attInfo.DataType, att.value);
							if (value == null)
							{
								InformationService.LogMessage(domObj.Handle, InformationService.InformationMessageType.Warning, InformationService.InformationMessageDevice.AIDialog, domObj.DomainObject, "Value " + att.value + " of attribute " + att.name + " is invalid.");
								return true;
							}
							// Dictionary.Add throws if the same name arrives twice, for example
							// from a duplicate master attribute or a name the adapter lists twice.
							objectParams.TargetAttributes.Add(att.name, value);
						}
					}
				}
			}

			return true;
		}

		/// <summary>
		/// Sets attributes, that need special treatment.
		/// </summary>
		/// <returns>True, if the special attributes have been set. False otherwise.</returns>
		protected virtual bool SetSpecialAttributes (ref IList<Logic.Interfaces.ObjectAttribute> attributes, ref ObjectParams objectParams)
		{
			// By default every attribute is passed to the generic mapping unchanged.
			return true;
		}

		/// <summary>
		/// Creates a relation, that is not a parent-child relation.
		/// </summary>
		/// <returns>True, if the releation has been created. False otherwise.</returns>
		protected virtual bool CreateRelationInternal (Logic.Interfaces.IAutomationEnvironment environment, AutomationDomainObject automationDomainObject, IDomainObject origin, Logic.Interfaces.AutomationObjectSmartPointer master, AdapterInformation.RelatedObject relInfo, string relationPath)
		{
			// Creators without relation support report that no relation was created.
			return false;
		}

		/// <summary>
		/// Removes a relation, that is not a parent-child relation.
		/// </summary>
		/// <returns>True, if the releation has been removed. False otherwise.</returns>
		protected virtual bool RemoveRelationInternal (IDomainObject domObj, AdapterType adapterType, AdapterInformation.RelatedObject relInfo, string relationPath)
		{
			return false;
		}
	}
}
