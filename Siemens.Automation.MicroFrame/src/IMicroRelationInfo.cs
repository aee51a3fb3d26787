/*
 * Metadata for a relation between two object types: name, id, cardinality, kind, source and target
 * types, its inverse, and flags.
 */
namespace Siemens.Automation.MicroFrame
{
	public interface IMicroRelationInfo
	{
		#region ** Properties

		string Name					{ get;}
		MicroRelationId Id			{ get;}

		int Cardinality				{ get;}
		MicroRelationKind Kind		{ get;}

		IMicroTypeInfo SourceType	{ get;}
		IMicroTypeInfo TargetType	{ get;}

		IMicroRelationInfo Inverse	{ get;}

		bool IsDefinedAtTarget		{ get;}
		bool IsPrivate				{ get;}
		bool IsObsolete				{ get;}
		#endregion
	}
}
