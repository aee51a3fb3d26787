using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.ObjectFrame;
using Siemens.AutomationInterface.Logic.Interfaces;
using Siemens.Welrator.ES.Interfaces;

namespace Siemens.Automation.AutomationInterface
{
	/// <summary>
	/// Supports write / read of the Partition attribute of an element in a CFC
	/// </summary>
	public class CfcPartitionMapper : AutomationDomainObject
	{
		private const string PartitionElement = "Partition";

		/// <summary> Gets the parent CFC </summary>
		private IDomainObject ParentCfc
		{
			get { return GetParentCfc(); }
		}

		/// <summary> Gets the object that is assigned to the selected element </summary>
		private IDomainObject ObjectAssociatedWithPartition
		{
			get { return GetAssignedObject(); }
		}

		/// <summary>
		/// The stored partition id is exported as the partition name. Id 0 means no partition, and
		/// the attribute is then left out entirely.
		/// </summary>
		public override ResultCode GetAttributes(IAutomationEnvironment environment, bool suppressNameAttribute, bool dependentOnForeignLanguage, bool addIndexToNameAttributeInCaseOfNonScalarAttributes, bool returnRelationAsID, out IList<ObjectAttribute> attributes, out IList<MultilingualObjectAttribute> multiLingualAttributes)
		{
			ResultCode resultCode = base.GetAttributes(environment, suppressNameAttribute, dependentOnForeignLanguage, addIndexToNameAttributeInCaseOfNonScalarAttributes, returnRelationAsID, out attributes, out multiLingualAttributes);
			if (ResultCode.OK != resultCode)
			{
				return resultCode;
			}

			// SingleOrDefault throws if more than one Partition entry exists. A missing entry
			// shows up as an empty name.
			ObjectAttribute attribute = attributes.SingleOrDefault(attr => attr.name == PartitionElement);
			if (string.IsNullOrEmpty(attribute.name))
			{
				return ResultCode.OK;
			}

			// Removed before the id check, so an id below 1 drops the attribute instead of
			// exporting a number.
			attributes.Remove(attribute);
			// Convert.ToByte throws for values above 255 or below 0.
			byte partitionId = Convert.ToByte(attribute.value);
			if (partitionId < 1)
			{
				return ResultCode.OK;
			}

			// If no partition in the chart carries this id, the value becomes null.
			attribute.value = GetPartitionName(partitionId);
			attributes.Add(attribute);

			return resultCode;
		}

		/// <summary>
		/// Partition is taken out before the base update, which does not handle it. It is written
		/// only after the base update returned OK.
		/// </summary>
		public override ResultCode UpdateAttributes(IAutomationEnvironment environment, AutomationObjectSmartPointer masterObject, IList<AutomationObjectAttribute> attributeValues, IList<MultilingualObjectAttribute> multiLingualAttributes, ref IDictionary<int, object> domainAttributes, ref IDictionary<string, object> targetAttributes)
		{
			bool isPartitionAttribute = false;
			AutomationObjectAttribute attribute = attributeValues.SingleOrDefault(attr => attr.Name == PartitionElement);
			if (!string.IsNullOrEmpty(attribute.Name))
			{
				isPartitionAttribute = true;
				attributeValues.Remove(attribute);
			}

			ResultCode resultCode = base.UpdateAttributes(environment, masterObject, attributeValues, multiLingualAttributes, ref domainAttributes, ref targetAttributes);

			if (ResultCode.OK == resultCode && isPartitionAttribute)
			{
				string partitionName = (string)attribute.Value;
				// Names are matched exactly against the partitions of the parent chart. 0 means no
				// partition has this name.
				byte partitionId = GetPartitionId(partitionName);
				if (partitionId < 1)
				{
					InformationService.LogMessage(Handle, InformationService.InformationMessageType.Error, InformationService.InformationMessageDevice.AIDialog, DomainObject, "The partition " + partitionName + " does not exist in chart " + ParentCfc.Name + ".");
					return ResultCode.Fail;
				}

				resultCode = SetPartitionId(partitionId);
				if (ResultCode.OK != resultCode)
				{
					InformationService.LogMessage(Handle, InformationService.InformationMessageType.Error, InformationService.InformationMessageDevice.AIDialog, DomainObject, "The partition " + partitionName + " could not be assigned to object " + DomainObject.Name + ".");
					return resultCode;
				}
			}

			return resultCode;
		}

		/// <summary> Gets the name of the partition by its id </summary>
		private string GetPartitionName(byte partitionId)
		{
			// Partitions are reached through link 5504 of the chart and then its links 10505.
			// Attribute 13001 holds the id and attribute 1 the name.
			IDomainObject cfcFolder = ParentCfc.GetLinkedObject(5504);
			using (var connectedPartition = cfcFolder.GetLinkedObjects(10505))
			{
				foreach (IDomainObject partition in connectedPartition)
				{
					// The unboxing cast requires the id to be stored as a byte.
					if (partitionId == (byte)partition.GetAttribute(13001))
					{
						return partition.GetAttribute(1).ToString();
					}
				}
			}
			return null;
		}

		/// <summary> Gets the id of the given partition name </summary>
		private byte GetPartitionId(string partitionName)
		{
			IDomainObject cfcFolder = ParentCfc.GetLinkedObject(5504);
			using (var connectedPartition = cfcFolder.GetLinkedObjects(10505))
			{
				foreach (IDomainObject partition in connectedPartition)
				{
					if (partitionName.Equals(partition.GetAttribute(1)))
					{
						return (byte)partition.GetAttribute(13001);
					}
				}
			}
			return 0;
		}

		/// <summary> Sets the PartitionId on the domain object </summary>
		private ResultCode SetPartitionId(byte PartitionId)
		{
			// The id goes into attribute 24 of the associated object. For types 6 and 26 that is
			// the linked operand, not this element.
			System.Collections.Generic.IDictionary<int, object> attributes = new System.Collections.Generic.Dictionary<int, object> { { 24, PartitionId } };
			return SetAttributeValues(ObjectAssociatedWithPartition, attributes, null);
		}

		/// <summary> Gets the object attached to the current object by object type</summary>
		private IDomainObject GetAssignedObject()
		{
			IDomainObject assignedObject = null;
			IDomainObjectType objectType = DomainObject.GetObjectType();
			switch (objectType.Id)
			{
				// OperandUse: returns the operand assigned to operand use
				case 6:
				{
					assignedObject = DomainObject.GetLinkedObject(6503);
					break;
				}
				// AssignedOperand: returns the operand assigned to data retention
				case 26:
				{
					assignedObject = DomainObject.GetLinkedObject(26501);
					break;
				}
				// All other object types don't need special handling
				default:
				{
					assignedObject = DomainObject;
					break;
				}
			}
			return assignedObject;
		}

		/// <summary> Gets the parent CFC by type </summary>
		private IDomainObject GetParentCfc()
		{
			// For type 6 the parent is used, or the element itself when it has no parent. Other
			// types use their representative.
			if (DomainObjectTools.IsTypeOf(DomainObject, 6))
			{
				IDomainObject parent = DomainObject.GetParent();
				return parent ?? DomainObject;
			}
			return DomainObject.GetRepresentative();
		}

	}
}
