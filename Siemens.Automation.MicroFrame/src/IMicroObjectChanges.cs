/*
 * Reports how one object changed: flags for creation, deletion and attribute or link changes, plus
 * the individual attribute and link changes.
 */
using System.Collections.Generic;

using Siemens.Automation.ObjectFrame;

namespace Siemens.Automation.MicroFrame
{
	public interface IMicroObjectChanges
	{
		#region ** Properties

		bool IsCreated { get;}
		bool IsDeleted { get;}
		bool IsChanged { get;}
		bool IsAttributeChanged { get;}
		bool IsLinkChanged { get;}
		#endregion
		#region ** Methods

		IEnumerable<IMicroAttributeChange> GetChangedAttributes();
		IEnumerable<IMicroLinkChange> GetChangedLinks();
		#endregion
	}
}
