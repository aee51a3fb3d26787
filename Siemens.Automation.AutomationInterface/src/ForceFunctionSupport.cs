/*
 * Adapts IO variables for forcing. Members nested in arrays appear as synthetic objects, and a
 * textual data type is turned into domain attributes on import. On reads, an unnamed element under
 * an array parent is reported as "Array[*]", and its DataType value is computed through
 * GetSpecialAttribute. On writes, UpdateAttributes has SetDataType parse the DataType entry into
 * attributes 9, 10 and 21, then runs the base update. After that it either runs the
 * DeleteAssignments command for a forced operand whose update holds attribute 12 or 13, or it
 * drops attributes 15003 and 15002 for any other variable.
 */
using System.Collections.Generic;
using Siemens.AutomationInterface.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic;
using Siemens.Welrator.FunctionCharts.Logic.AdvancedServices;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Automation.CommonServices;
using ResultCode = Siemens.AutomationInterface.Logic.Interfaces.ResultCode;

namespace Siemens.Automation.AutomationInterface
{
	// adapter for Usage of IOVariables for Forceing
	//  simulates data type for array types

	public class ForceFunctionSupport : AutomationDomainObject
	{
		/// <summary>
		/// Array members bypass the base entirely: the attribute list is rebuilt from scratch with
		/// only the adapter's DataType entries and a Name entry, and the multilingual list stays
		/// empty.
		/// </summary>
		public override ResultCode GetAttributes(IAutomationEnvironment environment, bool suppressNameAttribute, bool dependentOnForeignLanguage, bool addIndexToNameAttributeInCaseOfNonScalarAttributes, bool returnRelationAsID, out IList<ObjectAttribute> attributes, out IList<MultilingualObjectAttribute> multiLingualAttributes)
		{
			var result = ResultCode.OK;

			if (!IsArrayMember(DomainObject))
				result = base.GetAttributes(environment, suppressNameAttribute, dependentOnForeignLanguage, addIndexToNameAttributeInCaseOfNonScalarAttributes, returnRelationAsID, out attributes, out multiLingualAttributes);
			else
			{
				attributes = new List<ObjectAttribute>();
				multiLingualAttributes = new List<MultilingualObjectAttribute>();

				foreach (AdapterInformation.AttributeInformation attr in m_AdapterType.Attributes)
				{
					if (attr.Name == "DataType")
					{
						// The value is the computed IEC type name from GetSpecialAttribute, not a
						// stored attribute.
						var Attribute = new ObjectAttribute { name = attr.Name, value = GetSpecialAttribute(environment, DomainObject, "DataTypeInfo").ToString() };
						Attribute.isRelation = false;
						attributes.Add(Attribute);
					}
				}

				if (!suppressNameAttribute)
				{
					var Attribute = new ObjectAttribute { name = "Name", value = DomainObject.Name.Length > 0 ? DomainObject.Name : "Array[*]" };
					Attribute.isRelation = false;
					attributes.Add(Attribute);
				}
			}

			return result;
		}


        // translate empty name to "Array[*]" as written
		public override ResultCode GetObjectName(IAutomationEnvironment environment, out string name)
		{
			// Only an empty name is replaced, and only when the parent's attribute 9 compares
			// equal to the IEC Array type; every other case falls to the base implementation.
			if (DomainObject.Name == "")
			{
				if (IecDataType.Array.CompareTo(DomainObject.GetParent().GetAttribute(9)) == 0)
				{
					name = "Array[*]";
					return ResultCode.OK;
				}
			}

			return base.GetObjectName(environment, out name);
		}

        // translate empty name to "Array[*]" as written
		public override ResultCode GetNameSubstitute(IAutomationEnvironment environment, out string nameSubstitute)
		{
			if (DomainObject.Name == "")
			{
				if (IecDataType.Array.CompareTo(DomainObject.GetParent().GetAttribute(9)) == 0)
				{
					nameSubstitute = "Array[*]";
					return ResultCode.OK;
				}
			}

			return base.GetNameSubstitute(environment, out nameSubstitute);
		}

		public override object GetSpecialAttribute(IAutomationEnvironment environment, IDomainObject domainObject, string attributeName)
		{
			object value = null;
			// Only DataTypeInfo is computed here, from the IEC type info service of the given
			// object, naming its data type and bit aspects; any other name, or a null result,
			// falls back to the base lookup.
			if (attributeName == "DataTypeInfo")
			{
				// get service provider to dm and create type info service based on it
				IIecTypeInfo IecTypeInfoService = Siemens.Welrator.FunctionCharts.Logic.Common.Tools.GetService<IIecTypeInfo>(domainObject);

				// get dataType information
				value = Siemens.Welrator.FunctionCharts.Logic.AdvancedServices.DataTypeInfo.GetName(IecTypeInfoService, TypeInfoAspects.DataType | TypeInfoAspects.Bit);
			}

			if (value == null)
				return base.GetSpecialAttribute(environment, domainObject, attributeName);

			return value;
		}


		public override ResultCode UpdateAttributes(IAutomationEnvironment environment, AutomationObjectSmartPointer masterObject,
												IList<AutomationObjectAttribute> attributeValues, IList<MultilingualObjectAttribute> multiLingualAttributes,
												ref System.Collections.Generic.IDictionary<int, object> domainAttributes,
												ref IDictionary<string, object> targetAttributes)
		{
			// validate input and convert to data type and value infos
			if (!SetDataType(environment, masterObject, ref attributeValues, ref domainAttributes))
				return ResultCode.Fail;      // failed conversion

			// A variable counts as a forced operand when it has a linked object on relation 15502
			// or, failing that, on 15501.
			bool IsForceOperand = false;
			if (DomainObjectTools.GetFirstLinkedObject(DomainObject, 15502) != null)
				IsForceOperand = true;
			else if (DomainObjectTools.GetFirstLinkedObject(DomainObject, 15501) != null)
				IsForceOperand = true;

			// peform base update
			ResultCode result = base.UpdateAttributes(environment, masterObject, attributeValues, multiLingualAttributes, ref domainAttributes, ref targetAttributes);
			if (result != ResultCode.OK)
				return result;

			// conversion within this class
			if (IsForceOperand)
			{
				bool IsArray = false;
				// IsArray latches on the first key 12 or 13 in domainAttributes after the base
				// update; the assignments are then deleted once and the loop stops.
				foreach (int attributeId in domainAttributes.Keys)
				{
					if (attributeId == 12 || attributeId == 13)
						IsArray = true;

					if (IsArray)
					{
						// toggling between normal and array create variables deletes previous assignments as well as usage.
						// delete assignments

						var CommandProcessor = Siemens.Welrator.FunctionCharts.Logic.Common.Tools.GetWorkingContext(DomainObject).DlcManager.Load("Siemens.Automation.CommonServices.CommandProcessor") as ICommandProcessor;
						
						// The command runs with this domain object as its only command object; any
						// return code other than OK aborts the update with InvalidArgument.
						var Command = CommandProcessor.CreateCommand("AutomationInterface.DeleteAssignments");
						Command.CommandObjects = new List<object>();
						Command.CommandObjects.Add(DomainObject);
						Command = CommandProcessor.Execute(Command);
						if (Command.CommandResult.ReturnCode != CommandReturnCodes.RetCode_OK)
						{
							return ResultCode.InvalidArgument;
						}

						break;
					}
				}
			}
			else
			{
				// The removal reaches the caller because domainAttributes is passed by ref.
				domainAttributes.Remove(15003);
				domainAttributes.Remove(15002);
			}

			return result;
		}


        // get data type and value unsing IEC type service
		private bool SetDataType(IAutomationEnvironment environment, AutomationObjectSmartPointer masterObject, ref IList<AutomationObjectAttribute> attributeValues, ref System.Collections.Generic.IDictionary<int, object> domainAttributes)
		{
			// Only the first DataType entry is handled. It is removed so the base update does not
			// see it, and the method returns right after, so enumeration does not resume after the
			// removal.
			foreach (var attr in attributeValues)
			{
				if (attr.Name == "DataType")
				{
					attributeValues.Remove(attr);

					IEsResult<IIecTypeInfo> parseResult = DataTypeInfo.ParseName(attr.Value);
					// A null result, a result that is not OK, or a missing type info makes
					// UpdateAttributes return Fail.
					if (parseResult == null || !EsResultHelper.IsNullOrOK(parseResult) || parseResult.ReturnValue == null)
						return false;
					domainAttributes.Add(9, parseResult.ReturnValue.DataType);

					domainAttributes.Add(10, parseResult.ReturnValue.GetBounds());

					domainAttributes.Add(21, parseResult.ReturnValue.GetSubrange());

					// The parse outcome decides success; a missing or failed result has already returned false.
					return EsResultHelper.IsNullOrOK(parseResult);
				}
			}
			return true;
		}

        // check for array
		private bool IsArrayMember (IDomainObject domainObject)
		{
			// Walks up the parents while they have type id 15, 23, 25 or 27. It returns true at
			// the first such ancestor whose attribute 9 equals the IEC Array type, and false at
			// the root or at a parent of another type. For example, a non-array type 23 parent
			// under an array type 15 grandparent gives true.
			var super = domainObject.GetParent();

			if (super == null)
				return false;

			int superType = super.GetObjectType().Id;
			if (superType == 15
			 || superType == 23
			 || superType == 25
			 || superType == 27)
			{
				if (IecDataType.Array.Equals(super.GetAttribute(9)))
					return true;

				return IsArrayMember(super);
			}

			return false;
		}

        // support for create df variable based on IEC variable, with arrays and subtype information in dataType info
		internal static bool AddMemberDataType(System.Collections.Generic.IList<IIecTypeMemberInfo> members, IOVariableParams varParams)
		{
			// Any existing member list is replaced. Each type member becomes one IOVariableParams
			// holding attribute 1 for its name and 9, 10 and 21 for data type, bounds and
			// subrange, the same ids SetDataType writes; the result is true in every case.
			varParams.Members = new List<ObjectParams>();

			foreach (var info in members)
			{
				// create a dummy as submember
				IOVariableParams varParam = new IOVariableParams();

				varParams.Members.Add(varParam);

				var attributes = new Dictionary<int, object>(5);
				varParam.Attributes = attributes;
				attributes[1] = info.Name;
				attributes[9] = info.GetTypeInfo().DataType;
				attributes[10] = info.GetTypeInfo().GetBounds();
				attributes[21] = info.GetTypeInfo().GetSubrange();
			}

			return true;
		}
	}
}
