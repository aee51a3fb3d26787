/*
 * Finds, checks and assigns attribute values that must be unique, either against a scope object
 * with attribute metadata or for an instance by attribute id.
 */
using Siemens.Automation.ObjectFrame;

namespace Siemens.Automation.MicroFrame.NameService
{
	public interface IMicroNameService
	{
		#region ** Methods

		object GetUniqueValue(IMicroObject scopeObject, IMicroAttributeInfo attribute, object suggestedValue);
		object GetUniqueValue(IMicroObject instance, MicroAttributeId attributeId, object suggestedValue);
		bool IsUniqueValue(IMicroObject instance, MicroAttributeId attributeId, object suggestedValue);
		object SetUniqueValue(IMicroObject instance, MicroAttributeId attributeId, object suggestedValue);
		#endregion
	}
}
