/*
 * Presents IO variables for import and export, with unnamed elements inside arrays reported and
 * identified as "Array[*]". Reads go through GetAttributes, GetObjectName, GetNameSubstitute and
 * GetIdentifier. GetSpecialAttribute computes the DataTypeInfo string, and IsArrayMember decides
 * whether the Name attribute is rewritten. Writes are refused: UpdateAttributes logs an error and
 * fails, and DeleteObject does nothing but report success.
 */
using System;
using System.Collections.Generic;
using Siemens.Automation.ObjectFrame;
using Siemens.AutomationInterface.Logic.Interfaces;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic;
using Siemens.Welrator.FunctionCharts.Logic.AdvancedServices;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using ResultCode = Siemens.AutomationInterface.Logic.Interfaces.ResultCode;

namespace Siemens.Automation.AutomationInterface
{
	// adapter for correct encoding of array names
	public class IOVariableAdapter : AutomationDomainObject
	{
		public override ResultCode GetAttributes(IAutomationEnvironment environment, bool suppressNameAttribute, bool dependentOnForeignLanguage, bool addIndexToNameAttributeInCaseOfNonScalarAttributes, bool returnRelationAsID, out IList<ObjectAttribute> attributes, out IList<MultilingualObjectAttribute> multiLingualAttributes)
		{
			ResultCode result = ResultCode.OK;

			result = base.GetAttributes(environment, suppressNameAttribute, dependentOnForeignLanguage, addIndexToNameAttributeInCaseOfNonScalarAttributes, returnRelationAsID, out attributes, out multiLingualAttributes);

			// The base list is built first and then patched; for an unnamed array member the first
			// Name entry is swapped for "Array[*]". The base result is returned unchanged.
			if (IsArrayMember(DomainObject))
			{
				if (!suppressNameAttribute)
				{
					if (DomainObject.Name.Length == 0)
					{
						foreach (var attr in attributes)
						{
							if (attr.name == "Name")
							{
								attributes.Remove(attr);
								break;
							}
						}
						// The name is empty on this path, so the conditional always yields
						// "Array[*]".
						var Attribute = new ObjectAttribute { name = "Name", value = DomainObject.Name.Length > 0 ? DomainObject.Name : "Array[*]" };
						Attribute.isRelation = false;
						attributes.Add(Attribute);
					}
				}
			}

			return result;
		}

        // translate empty name to "Array[*]" as written
		public override ResultCode GetObjectName(IAutomationEnvironment environment, out string name)
		{
			// An empty name under a parent whose attribute 9 is the IEC Array type becomes
			// "Array[*]"; everything else goes to the base.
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
			// Only DataTypeInfo is computed locally; other names, or a null result, use the base
			// lookup.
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

		/// <summary>
		/// Nothing is deleted and targetRootObject is not used; OK is returned in every case.
		/// </summary>
		public override ResultCode DeleteObject(IAutomationEnvironment environment,  AutomationObjectSmartPointer targetRootObject)
		{
			// deleting can't fail 
			return ResultCode.OK;
		}

		/// <summary>
		/// Pieces from the adapter's identifier list are concatenated in order, and the prefix is
		/// added last. A failing piece sets InvalidArgument but the loop continues, so a partial
		/// identifier is still returned with that code.
		/// </summary>
		public override ResultCode GetIdentifier(IAutomationEnvironment environment, out string identifier)
		{
			identifier = "";
			ResultCode result = ResultCode.OK;

			// try to correctly encode array members to PT identifier strings
			foreach (AdapterInformation.IdentificationItem item in m_AdapterType.Identification.Identifiers)
			{
				switch (item.Type)
				{
					case AdapterInformation.IdentifierType.AttributeName:
						{
							object specialAttribute = GetSpecialAttribute(environment, DomainObject, item.Value);
							if (specialAttribute == null)
								result = ResultCode.InvalidArgument;
							else
								identifier += specialAttribute.ToString();
						}
						break;
					case AdapterInformation.IdentifierType.AttributeId:
						{
							int attributeId = System.Convert.ToInt32(item.Value);
							var attribute = DomainObject.GetAttribute(attributeId);
							// A missing attribute 1 replaces everything built so far with
							// "Array[*]" instead of appending, while later pieces still append.
							// For example, pieces String "A." then AttributeId 1 with no value
							// give the prefix plus "Array[*]".
							if (attribute == null)
							{
								if (attributeId == 1)
								{
									identifier = "Array[*]";
								}
								else
									result = ResultCode.InvalidArgument;
							}
							else
								identifier += attribute.ToString();
						}
						break;

					case AdapterInformation.IdentifierType.LinkedObjectName:
						{
							int relationId = System.Convert.ToInt32(item.Value);
							var linkedObject = DomainObject.GetLinkedObject(relationId);
							if (linkedObject == null)
								result = ResultCode.InvalidArgument;
							else
								identifier = identifier + linkedObject.Name;
						}
						break;

					case AdapterInformation.IdentifierType.String:
						identifier += item.Value;
						break;
					case AdapterInformation.IdentifierType.ObjectPath:
						identifier += AutomationDomainObject.GetObjectPath(DomainObject, System.Convert.ToInt32(item.ToParent));
						break;
					case AdapterInformation.IdentifierType.LinkedObjectPath:
						{
							int relationId = System.Convert.ToInt32(item.Value);
							var linkedObject = DomainObject.GetLinkedObject(relationId);
							if (linkedObject == null)
								result = ResultCode.InvalidArgument;
							else
								identifier = identifier + AutomationDomainObject.GetObjectPath(linkedObject, System.Convert.ToInt32(item.ToParent));
						}
						break;
				}

			}

			identifier = m_AdapterType.Identification.IdentifierPrefix + identifier;
			return result;
		}

		public override ResultCode UpdateAttributes(IAutomationEnvironment environment, AutomationObjectSmartPointer masterObject, IList<AutomationObjectAttribute> attributeValues, IList<MultilingualObjectAttribute> multiLingualAttributes, ref System.Collections.Generic.IDictionary<int, object> domainAttributes, ref IDictionary<string, object> targetAttributes)
		{
			// Every update is rejected: an error goes to the dialog and Fail is returned without
			// calling the base, so no attributes are written.
			InformationService.LogMessage(m_Handle, InformationService.InformationMessageType.Error, InformationService.InformationMessageDevice.AIDialog, DomainObject.GetObjectType().Name, DomainObject.Name, "", "Interface of block has changed. Import rejected.");
			return ResultCode.Fail;
		}

		private bool IsArrayMember (IDomainObject domainObject)
		{
			// Same parent walk as in ForceFunctionSupport, except that a type 27 parent is not
			// followed and ends the search with false.
			var super = domainObject.GetParent();

			if (super == null)
				return false;

			int superType = super.GetObjectType().Id;
			if (superType == 15
			 || superType == 23
			 || superType == 25)
			{
				if (IecDataType.Array.Equals(super.GetAttribute(9)))
					return true;

				return IsArrayMember(super);
			}

			return false;
		}

	}
}
