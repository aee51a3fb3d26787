/*
 * Kinds of relation; None is zero, the default of an unset value.
 */
namespace Siemens.Automation.MicroFrame
{
	public enum MicroRelationKind
	{
		None		=0,

		Parent,
		Aggregation,
		Local,
		Global,
		GlobalLocal,
	}
}
