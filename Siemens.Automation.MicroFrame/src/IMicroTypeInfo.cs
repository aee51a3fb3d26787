using System.Collections.Generic;

using Siemens.Automation.ObjectFrame.Meta;

namespace Siemens.Automation.MicroFrame
{
	/// <summary>
	/// Metadata for a micro object type: its naming, id, flags, package and meta info, its base
	/// types, and the attributes, attribute sets and relations it carries.
	/// </summary>
	public interface IMicroTypeInfo
	{
		#region ** Properties

		string FullName				{ get;}
		string Namespace			{ get;}
		string Name					{ get;}
		MicroTypeId Id				{ get;}

		bool IsAbstract				{ get;}
		bool IsPrivate				{ get;}
		bool IsObsolete				{ get;}

		IMicroPackageInfo Package	{ get;}
		IMicroMetaInfo Meta			{ get;}
		#endregion
		#region ** Methods

		ICollection<IMicroTypeInfo> GetBaseTypes();
		ICollection<IMicroAttributeInfo> GetAttributes();
		ICollection<IMicroAttributeSetInfo> GetAttributeSets();
		ICollection<IMicroRelationInfo> GetRelations();

		/// <summary>
		/// Each kind of member can be looked up either by its typed id or by its name.
		/// </summary>
		IMicroAttributeInfo GetAttribute(MicroAttributeId id);
		IMicroAttributeInfo GetAttribute(string name);
		IMicroAttributeSetInfo GetAttributeSet(MicroAttributeSetId id);
		IMicroAttributeSetInfo GetAttributeSet(string name);
		IMicroRelationInfo GetRelation(MicroRelationId id);
		IMicroRelationInfo GetRelation(string name);

		/// <summary>
		/// Checks this type against a type id; the same check is offered on objects through
		/// IMicroObject.IsTypeOf.
		/// </summary>
		bool IsTypeOf(MicroTypeId typeId);
		#endregion
	}
}
