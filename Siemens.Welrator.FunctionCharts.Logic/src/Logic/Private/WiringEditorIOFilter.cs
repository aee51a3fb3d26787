/*
 * Filters a domain collection of variables and expressions for the wiring editor and keeps that
 * collection refreshed. IsMatch hides disabled objects and some objects whose attribute 14 is set.
 * Include subscribes to each object's change event and to data events of the objects it links
 * through relation 15503. Those linked objects are kept per object in a dictionary so Exclude can
 * unsubscribe them. All change handlers call OnCollectionChanged on the collection passed to
 * Attach, so Attach must run before any event arrives. GetLayoutDefaultType is a static mapping
 * from variable flags to layout type names.
 */
using System;
using System.Collections.Generic;
using Siemens.Automation.Basics;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
	internal sealed class WiringEditorIOFilter : DomainCollectionFilter
	{
		private DomainCollection m_Collection;
		private Dictionary<IDomainObject, IDomainObjectInternal[]> m_HardReferences;

		private WiringEditorIOFilter()
		{
		}

		public override bool IsMatch(IDomainObject obj)
		{
			// Comparing with true.Equals means a null or non-boolean attribute value counts as not
			// set.
			if(true.Equals(obj.GetAttribute(DomainObjectIds.VariableMember.Attributes.Disabled)))
			{
				return false;
			}
			if(true.Equals(obj.GetAttribute(14)))
			{
				// This is an AT, do not show local only instances when it is not an interface type
				VariableFlags flags = (VariableFlags) obj.GetAttribute(20);
				// With LocalOnly alone the object is hidden; with LocalOnly plus Edit, or without
				// LocalOnly, it is shown.
				if((flags & (VariableFlags.LocalOnly | VariableFlags.Edit)) == VariableFlags.LocalOnly)
				{
					return false;
				}
			}
			return true;
		}

		public override void Attach(DomainCollection collection)
		{
			m_Collection = collection;
		}

		public override void Include(IDomainObject obj)
		{
			obj.ObjectChangedEvent += DomainObject_ObjectChangedEvent;
			IncludeHardReferences(obj);
		}

		public override void Exclude(IDomainObject obj)
		{
			// Exclude undoes Include in reverse order.
			ExcludeHardReferences(obj);
			obj.ObjectChangedEvent -= DomainObject_ObjectChangedEvent;
		}

		/// <summary>
		/// Returns the default layout type name for the given variable flags and visibility.
		/// </summary>
		public static string GetLayoutDefaultType(VariableFlags flags, bool invisible)
		{
			// Flags are reduced to the access bits plus ReadOnly. ReadOnly selects an "In" name,
			// Access_StructOfAny adds "Struct", Access_Simple adds "Child", and invisible adds the
			// "Invisible" prefix. For example, Access_Simple | ReadOnly with invisible false gives
			// "ChildInParameter".
			switch ((VariableFlags.AccessMask | VariableFlags.ReadOnly) & flags)
			{
				case VariableFlags.ReadOnly:
					return invisible ? "InvisibleInParameter" : "InParameter";

				case VariableFlags.Access_StructOfAny | VariableFlags.ReadOnly:
					return invisible ? "InvisibleStructInParameter" : "StructInParameter";

				case VariableFlags.Access_Simple | VariableFlags.ReadOnly:
					return invisible ? "InvisibleChildInParameter" : "ChildInParameter";

				case VariableFlags.Access_StructOfAny | VariableFlags.Access_Simple | VariableFlags.ReadOnly:
					return invisible ? "InvisibleChildStructInParameter" : "ChildStructInParameter";

				// The position of default among the cases has no effect; it applies only to masked
				// combinations that match no case.
				default: // Preferred layout for all unknown types
					return invisible ? "InvisibleOutParameter" : "OutParameter";

				case VariableFlags.Access_StructOfAny:
					return invisible ? "InvisibleStructOutParameter" : "StructOutParameter";

				case VariableFlags.Access_Simple:
					return invisible ? "InvisibleChildOutParameter" : "ChildOutParameter";

				case VariableFlags.Access_StructOfAny | VariableFlags.Access_Simple:
					return invisible ? "InvisibleChildStructOutParameter" : "ChildStructOutParameter";
			}
		}

		private void IncludeHardReferences(IDomainObject expression)
		{
			// The linked objects are copied into an array, so the same set can be unsubscribed
			// later even if the links have changed by then. The entry is stored only when at least
			// one object is linked, and the dictionary is created on first use.
			using (var references = expression.GetLinkedObjects(15503))
			{
				if(references.Count > 0)
				{
					IDomainObjectInternal[] referencedVariables = new IDomainObjectInternal[references.Count];
					references.CopyTo(referencedVariables, 0);
					foreach(IDomainObjectInternal obj in referencedVariables)
					{
						obj.AddDataEventListener(OnHardReferenceChanged);
					}
					if(m_HardReferences == null)
					{
						m_HardReferences = new Dictionary<IDomainObject, IDomainObjectInternal[]>();
					}
					m_HardReferences[expression] = referencedVariables;
				}
			}
		}

		private void ExcludeHardReferences(IDomainObject expression)
		{
			// Only a non-null array found for the object is unsubscribed and then removed from the
			// dictionary.
			IDomainObjectInternal[] referencedVariables = Tools.GetValue(m_HardReferences, expression);
			if(referencedVariables != null)
			{
				foreach(IDomainObjectInternal obj in referencedVariables)
				{
					obj.RemoveDataEventListener(OnHardReferenceChanged);
				}
				m_HardReferences.Remove(expression);
			}
		}

		private void DomainObject_ObjectChangedEvent(object sender, DomainObjectChangedEventArgs e)
		{
			// Only the first matching branch runs. A change to attribute 504 rebuilds the
			// hard-reference subscriptions, because the linked set may have changed, before it
			// refreshes the collection.
			if(e.Contains(14))
			{
				m_Collection.OnCollectionChanged(true);
			}
			else if(e.Contains(504))
			{
				ExcludeHardReferences(e.Object);
				IncludeHardReferences(e.Object);
				m_Collection.OnCollectionChanged(true);
			}
			else if(e.Contains(DomainObjectIds.VariableMember.Attributes.Disabled))
			{
				m_Collection.OnCollectionChanged(false);
			}
		}

		private void OnHardReferenceChanged(IDomainObject obj, DataEventSource.Reasons reasons, IEnumerable<DomainAttributeEventArgs> attributeChanges, IEnumerable<int> linkChanges)
		{
			// On hard-referenced objects only link changes trigger a refresh; attribute-only
			// changes are ignored.
			if((reasons & DataEventSource.Reasons.LinkChanged) != 0)
			{
				m_Collection.OnCollectionChanged(true);
			}
		}

		public sealed class Condition : SpecialCondition
		{
			public override DomainCollectionFilter CreateFilter(IDomainObject anchor, IDomainObjectType contentType)
			{
				// The anchor is not used. Content types other than those listed throw
				// NotSupportedException.
				switch(contentType.Id)
				{
					case 22:
					case 23:
					case 25:
					case 26:
					case 27:
						return new WiringEditorIOFilter();
				}
				throw new NotSupportedException();
			}
		}
	}
}
