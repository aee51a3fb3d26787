/*
 * Declares the contract of a micro object: its context, the core host object it belongs to, its
 * local and micro ids, name and deletion state, plus type checks, deletion, attribute access and
 * links to other objects grouped by relation id. Because it extends IServiceProvider, every
 * implementation must also answer GetService requests.
 */
using System;
using System.Collections.Generic;

using Siemens.Automation.ObjectFrame;

namespace Siemens.Automation.MicroFrame
{
	public interface IMicroObject : IServiceProvider
	{
		#region ** Properties

		IMicroContext Context
		{
			get;
		}

		ICoreObject Host
		{
			get;
		}

		LocalObjectId LocalId
		{
			get;
		}

		MicroObjectId Id
		{
			get;
		}

		bool IsHost
		{
			get;
		}

		bool IsDeleted
		{
			get;
		}

		string Name
		{
			get;
		}
		#endregion
		#region ** Methods

		IMicroTypeInfo GetObjectType();
		bool IsTypeOf(MicroTypeId typeId);

		void Delete();

		object GetAttribute(MicroAttributeId attributeId);
		void SetAttribute(MicroAttributeId attributeId, object value);

		/// <summary>
		/// Attribute sets are addressed by set id plus attribute name, unlike the single-id
		/// overloads above.
		/// </summary>
		object GetAttribute(MicroAttributeSetId attributeSetId, string attributeName);
		void SetAttribute(MicroAttributeSetId attributeSetId, string attributeName, object value);
		IMicroAttributeSet GetAttributeSet(MicroAttributeSetId attributeSetId);

		IMicroObject GetParent();

		IMicroObject GetLinkedObject(MicroRelationId relationId);
		/// <summary>
		/// The index selects one target among several linked through the same relation.
		/// </summary>
		IMicroObject GetLinkedObject(MicroRelationId relationId, int index);

		IMicroObjectCollection GetLinkedObjects(MicroRelationId relationId);
		IMicroObjectCollection GetLinkedObjects(MicroRelationId relationId, MicroCollectionOptions options);
		IMicroObjectCollection TryGetLinkedObjects(MicroRelationId relationId);
		IMicroObjectCollection TryGetLinkedObjects(MicroRelationId relationId, MicroCollectionOptions options);
		int IndexOfLink(MicroRelationId relationId, IMicroObject linkTarget);
		int InsertLink(MicroRelationId relationId, IMicroObject linkTarget, int index);
		int AddLink(MicroRelationId relationId, IMicroObject linkTarget);
		void RemoveLink(MicroRelationId relationId, IMicroObject linkTarget);
		void RemoveLinks(MicroRelationId relationId);
		/// <summary>
		/// Moves the links at fromIndices to toIndex within one relation.
		/// </summary>
		bool RearrangeLinks(MicroRelationId relationId, IList<int> fromIndices, int toIndex, bool toEffective);
		#endregion
	}
}
