/*
 * Holds attributes for domain objects that are being built rather than read. UpdateAttributes only
 * buffers incoming values into m_Attributes. SetRealAttributes later writes them to a real
 * IDomainObject by running SetDomainAttributes, SetTargetAttributes and SetAttributeValues in that
 * order. GetAttributes reports empty lists. InternalAssignmentAdapter records the two paths of a
 * connection, matches them against an object pair and can log an error naming both paths.
 */
using System.Collections;
using System.Collections.Generic;
using Siemens.AutomationInterface.Logic.Interfaces;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.ObjectFrame.Meta;
using Siemens.Automation.Basics;


namespace Siemens.Automation.AutomationInterface
{
	internal abstract class InternalDomainAdapter : AutomationDomainObject
	{
		/// <summary>
		/// This list grows with each UpdateAttributes call and is not cleared here, so repeated
		/// updates append entries that SetRealAttributes passes on in full.
		/// </summary>
		protected IList<AutomationObjectAttribute> m_Attributes;
		private AutomationObjectSmartPointer m_CreatedObjectHandle;
		public abstract void LogMessage(IAutomationLogMessageService lms, IAutomationWorkingContext workingContext);

		public AutomationObjectSmartPointer CreatedObjectHandle
		{
			get { return m_CreatedObjectHandle; }
			set { m_CreatedObjectHandle = value; }
		}

		public InternalDomainAdapter(AdapterType adapter)
		{
			m_Attributes = new List<AutomationObjectAttribute>();
			// The handle starts as NoObject until a caller assigns CreatedObjectHandle.
			m_CreatedObjectHandle = new AutomationObjectSmartPointer();
			m_CreatedObjectHandle.AddressType = AutomationObjectAddressType.NoObject;
			m_AdapterType = adapter;
		}

		public override ResultCode GetAttributes(IAutomationEnvironment environment, bool suppressNameAttribute, bool dependentOnForeignLanguage, bool addIndexToNameAttributeInCaseOfNonScalarAttributes, bool returnRelationAsID, out IList<ObjectAttribute> attributes, out IList<MultilingualObjectAttribute> multiLingualAttributes)
		{
			attributes = new List<ObjectAttribute>();
			multiLingualAttributes = new List<MultilingualObjectAttribute>();
			return ResultCode.OK;
		}


		public virtual ResultCode SetRealAttributes(IDomainObject domObj)
		{
			ResultCode lResult = ResultCode.OK;
			int iAttrIdx = 0;
			int iMultiAttrIdx = 0;
			IDictionary<int, object> domainAttributes = new Dictionary<int, object>();
			IDictionary<string, object> targetAttributes = new Dictionary<string, object>();

			// Both index counters are passed by ref, so SetTargetAttributes receives them as
			// SetDomainAttributes left them. A non-OK result from either pass returns at once, and
			// nothing is written to domObj.
			lResult = SetDomainAttributes(domObj, m_AdapterType, m_Attributes, null, ref iAttrIdx, ref iMultiAttrIdx, ref domainAttributes);
			if (lResult != ResultCode.OK)
			{
				return lResult;
			}

			lResult = SetTargetAttributes(domObj, m_AdapterType, m_Attributes, null, ref iAttrIdx, ref iMultiAttrIdx, ref targetAttributes);
			if (lResult != ResultCode.OK)
			{
				return lResult;
			}

			// This is reached only when both passes returned OK; the two dictionaries they filled
			// are applied to domObj in one call.
			return SetAttributeValues(domObj, domainAttributes, targetAttributes);
		}

		public override ResultCode UpdateAttributes(IAutomationEnvironment environment, AutomationObjectSmartPointer masterObject, IList<AutomationObjectAttribute> attributeValues, IList<MultilingualObjectAttribute> multiLingualAttributes, ref IDictionary<int, object> domainAttributes, ref IDictionary<string, object> targetAttributes)
		{
			// The multilingual list and both ref dictionaries are ignored; values are only stored,
			// and the method always returns OK.
			foreach (AutomationObjectAttribute attr in attributeValues)
				m_Attributes.Add(attr);

			return ResultCode.OK;
		}
	}


	internal class InternalAssignmentAdapter : InternalDomainAdapter
	{
		string m_PartnerPath;
		string m_OrgPath;
		AutomationDomainObject m_Parent;
		AutomationObjectSmartPointer m_MasterParent;

		public AutomationDomainObject Parent
		{
			get { return m_Parent; }
		}

		public AutomationObjectSmartPointer MasterParent
		{
			get { return m_MasterParent; }
		}

		public InternalAssignmentAdapter(string orgPath, string partnerPath, AdapterType adapter, AutomationDomainObject parent, AutomationObjectSmartPointer masterParent)
			: base(adapter)
		{
			m_OrgPath = orgPath;
			m_PartnerPath = partnerPath;
			m_Parent = parent;
			m_MasterParent = masterParent;
		}

		/// <summary>
		/// Order matters: index 0 must equal the partner path and index 1 the origin path, compared
		/// via ToString. Any list that does not hold exactly two items yields false.
		/// </summary>
		public bool ContainsObjects(IList<object> testObjects)
		{
			if (testObjects.Count != 2)
				return false;

			return (testObjects[0].ToString() == m_PartnerPath && testObjects[1].ToString() == m_OrgPath);
		}

		public override void LogMessage(IAutomationLogMessageService lms, IAutomationWorkingContext workingContext)
		{
			// The message is logged against an empty smart pointer, so it is not tied to any
			// object.
			lms.LogMessage(workingContext, new AutomationObjectSmartPointer(), LogMessageType.Error, "IOAssignment", "", "", "Connection between " + m_OrgPath + " and " + m_PartnerPath + " was not created", "");
		}
	}
}
