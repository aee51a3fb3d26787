namespace Siemens.Automation.MicroFrame
{
	/// <summary>
	/// Cardinalities a relation's Cardinality can be compared with; "*" (unbounded) is -1.
	/// </summary>
	internal static class MicroRelationCardinality
	{
		public const int One = 1;
	}
}
