/*
 * Bundles an object with the attribute, attribute set, attribute name and relation metadata that
 * describe one element of it.
 */
namespace Siemens.Automation.MicroFrame
{
	public interface IMicroObjectElementInfo
	{
		IMicroObject Object  { get; }

		IMicroAttributeInfo Attribute  { get; }
		IMicroAttributeSetInfo AttributeSet  { get; }
		string AttributeName  { get; }

		IMicroRelationInfo Relation  { get; }
	}
}
