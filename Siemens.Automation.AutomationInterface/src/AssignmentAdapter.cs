/*
 * Exposes one end of a connection as attributes. AddAttributes follows the first object linked to
 * DomainObject through the relation id that m_ConnectionType picks. For two object type ids it
 * adds a ConnectionType tag, and it then adds the path under the connection-kind name.
 * GetAttributes appends these after the base attributes, and GetAttribute searches them before
 * falling back to the base. GetSpecialAttribute serves the Source and Sink names through
 * GetAttribute. Subclass constructors fix m_ConnectionType, and the three type-name methods return
 * the adapter type's Name.
 */
using System.Collections;
using System.Collections.Generic;
using Siemens.AutomationInterface.Logic.Interfaces;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.ObjectFrame.Meta;
using Siemens.Welrator.FunctionCharts.Logic.Common;


namespace Siemens.Automation.AutomationInterface
{
	public class AssignmentAdapter : AutomationDomainObject
	{
		public enum ConnectionKind { Sink, Source };
		/// <summary>
		/// Set by the subclass constructor; it decides which linked object AddAttributes reads and,
		/// via ToString, whether the path attribute is named Sink or Source.
		/// </summary>
		protected ConnectionKind m_ConnectionType;
		public const string ConnectionType = "ConnectionType";
				public const string ExternalVariable = "ExternalVariable";
		public const string SymbolicReference = "SymbolicReference";

		public override ResultCode GetAttributes(IAutomationEnvironment environment, bool suppressNameAttribute, bool dependentOnForeignLanguage, bool addIndexToNameAttributeInCaseOfNonScalarAttributes, bool returnRelationAsID, out IList<ObjectAttribute> attributes, out IList<MultilingualObjectAttribute> multiLingualAttributes)
		{
			ResultCode lResult = base.GetAttributes(environment, suppressNameAttribute, dependentOnForeignLanguage, addIndexToNameAttributeInCaseOfNonScalarAttributes, returnRelationAsID, out attributes, out multiLingualAttributes);

			if (lResult != ResultCode.OK)
				return lResult;

			// The computed attributes are appended after the base list, and the result of
			// AddAttributes replaces the OK returned by the base.
			lResult = AddAttributes(ref attributes);

			return lResult;
		}

		public override ResultCode GetAttribute(IAutomationEnvironment environment, string attributeName, out string value)
		{
			ResultCode lResult;
			// A fresh list is built on every call, so the computed values always reflect the
			// current links and nothing is cached.
			IList<ObjectAttribute> attributes = new List<ObjectAttribute>();
			value = null;
			lResult = AddAttributes(ref attributes);
			// A computed attribute wins over a base attribute with the same name; only names not
			// found here fall through to base.GetAttribute.
			foreach (ObjectAttribute attr in attributes)
			{
				if (attributeName == attr.name)
				{
					value = attr.value;
					return ResultCode.OK;
				}
			}
			return base.GetAttribute(environment, attributeName, out value);
		}

		public override ResultCode GetDisplayTypeName(IAutomationEnvironment environment, string specializedTypeName, out string displayName)
		{
			displayName = m_AdapterType.Name;

			return ResultCode.OK;
		}

		public override ResultCode GetTypeName(IAutomationEnvironment environment, bool dependentOnForeignLanguage, out string typeName)
		{
			typeName = m_AdapterType.Name;

			return ResultCode.OK;
		}

		public override ResultCode GetNameSubstitute(IAutomationEnvironment environment, out string nameSubstitute)
		{
			nameSubstitute = m_AdapterType.Name;
			return ResultCode.OK;
		}

		public override object GetSpecialAttribute(IAutomationEnvironment environment, IDomainObject domainObject, string attributeName)
		{
			string value = null;
			// Only Source and Sink are handled, and any other name returns null. With
			// m_ConnectionType set to Sink, asking for Source finds no computed match and goes to
			// base.GetAttribute.
			switch (attributeName)
			{
				case "Source":
					if(GetAttribute(environment, "Source", out value) != ResultCode.OK)
						return null;
					break;
				case "Sink":
					if (GetAttribute(environment, "Sink", out value) != ResultCode.OK)
						return null;
					break;
			}
			return value;
		}

		private ResultCode AddAttributes(ref IList<ObjectAttribute> attributes)
		{
			IDomainObject obj = null;
			ObjectAttribute attr;
			string path = "";
			// An enum value other than Sink or Source returns ERROR and leaves the list untouched.
			switch (m_ConnectionType)
			{
				case ConnectionKind.Sink: obj = DomainObjectTools.GetFirstLinkedObject(DomainObject, 30504); break;
				case ConnectionKind.Source: obj = DomainObjectTools.GetFirstLinkedObject(DomainObject, 30503); break;
				default: return ResultCode.ERROR;
			}
			// Type id 21 takes the object's Name and type id 46 reads its attribute 46001; both
			// also add the ConnectionType entry. Any other type gets its path from
			// PathHelper.GetPath and gets no ConnectionType entry.
			switch(obj.GetObjectType().Id)
			{
				case 21:
					attr = new ObjectAttribute();
					attr.name = ConnectionType;
					attr.value = ExternalVariable;
					attr.isRelation = false;
					attributes.Add(attr);
					path = obj.Name;
					break;
				case 46:
					attr = new ObjectAttribute();
					attr.name = ConnectionType;
					attr.value = SymbolicReference;
					attr.isRelation = false;
					attributes.Add(attr);
					path = obj.GetAttribute(46001).ToString();
					break;
					default:
					path = PathHelper.GetPath(obj);
					break;
			}
			// An empty path adds no entry named after the connection kind, but a ConnectionType
			// entry added above stays in the list.
			if (path.Length > 0)
			{
				attr = new ObjectAttribute();
				attr.name = m_ConnectionType.ToString();
				attr.value = path;
				attr.isRelation = false;
				attributes.Add(attr);
			}

			return ResultCode.OK;
		}
	}
}
