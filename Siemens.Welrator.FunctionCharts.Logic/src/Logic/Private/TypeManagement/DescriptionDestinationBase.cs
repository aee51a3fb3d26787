/*
 * Builds a tree of difference descriptions for the variables of the new type version: each node
 * wraps one new domain object and may be mapped to a source description of the old version. The
 * constructors recurse through member relations to build the whole tree. MergeInternal links a
 * destination to a source and computes its attribute and target-attribute differences;
 * SplitInternal undoes the link and clears those differences. GetMyDifferenceDetails then reports
 * New, Reordered, RealReorder and AttributesChanged from that mapping. The link is kept on both
 * sides, so SourceObject and the source's DestinationObject always change together.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Editor.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.TypeUpdate;

namespace Siemens.Welrator.FunctionCharts.Logic.Private.TypeManagement
{
	/// <summary>
	/// Handles description of destination objects, i.e. the objects of the new type version
	/// </summary>
	internal class DescriptionDestinationBase : DescriptionBase
	{
		#region Data fields 
		/// <summary>
		/// When the object's data is a DomainBuilder, NewObject is taken from the builder and
		/// m_DestinationObject stays null; otherwise the object itself is kept here.
		/// </summary>
		DomainBuilder m_DomainBuilder;
		IDomainObject m_DestinationObject;
		/// <summary>
		/// Index of this node within its parent's member list; -1 for the organization unit root.
		/// </summary>
		int m_NewPosition;
		List<DescriptionDestinationBase> m_Members;
		List<IAttributeDifference> m_AttributesDifferences;
		/// <summary>
		/// Null until a merge computes it and again after a split; TargetSystemAttributes maps null
		/// to an empty sequence.
		/// </summary>
		List<IAttributeDifference> m_TargetSystemAttributesDifferences;
		#endregion
		#region Construction & misc 
		public List<DescriptionDestinationBase> MyMembers => m_Members;

		public DescriptionSourceBase SourceObject { get; private set; }
						
		public DomainBuilder DomainBuilder => m_DomainBuilder;

		// destination is new if there is no matching source object 
		public bool IsNew => (SourceObject == null);

		/// <summary>
		/// Initializes a new instance of class DescriptionDestinationBase for an organization unit
		/// </summary>
		/// <param name="orgUnit">the organization type</param>
		/// <param name="context"></param>
		protected DescriptionDestinationBase(IDomainObject orgUnit, TypeManagementContext context) 
			: base(context, null)
		{
			// Whichever of m_DomainBuilder and m_DestinationObject is set decides what NewObject
			// returns.
			m_DomainBuilder = (orgUnit as DomainObject).GetData(false) as DomainBuilder; 
			if (m_DomainBuilder == null)
			{
				m_DestinationObject = orgUnit; 
			}
			m_NewPosition = -1; 
			m_AttributesDifferences = new List<IAttributeDifference>();
			// The root's members are read from the object linked by the IOVarDeclaration relation,
			// not from the organization unit itself.
			InitMembers(orgUnit.GetLinkedObject(DomainObjectIds.OrganizationUnit.Relations.IOVarDeclaration)); 
		}

		/// <summary>
		/// Initializes a new instance of class DescriptionDestinationBase for an IO variable
		/// </summary>
		/// <param name="ioVariable">the IO variable</param>
		/// <param name="index">position of this IO variable within its parent (=list of IO variables)</param>
		/// <param name="context"></param>
		/// <param name="parent"></param>
		DescriptionDestinationBase(IDomainObject ioVariable, int index, TypeManagementContext context, DescriptionDestinationBase parent)
			: base(context, parent)
		{
			m_DomainBuilder = (ioVariable as DomainObject).GetData(false) as DomainBuilder;
			if (m_DomainBuilder == null)
			{
				m_DestinationObject = ioVariable;
			}
			m_NewPosition = index;
			m_AttributesDifferences = new List<IAttributeDifference>();
			// Recursion: each member constructor calls InitMembers again, so the whole member tree
			// is built at construction.
			InitMembers(ioVariable); 
		}

		/// <summary>
		/// Initialize IO variable members
		/// </summary>
		/// <param name="ioVariableParent">the parent of the IO variables</param>
		void InitMembers(IDomainObject ioVariableParent)
		{
			// first, create descriptions for existing object in the new organization 
			using (var members = ioVariableParent.GetLinkedObjects(DomainObjectIds.IOVariable.Relations.Members))
			{
				// The list is sized to the member count, and the loop index becomes each child's
				// new position.
				m_Members = new List<DescriptionDestinationBase>(members.Count);
				for (int i = 0; i < members.Count; ++i)
				{
					var member = members[i];
					// A member with a nonzero maximum instance count marks the whole context as
					// having extensible IOs, even if nothing else differs.
					if ((int)member.GetAttribute(DomainObjectIds.IOVariable.Attributes.MaxInstanceCount) != 0)
					{
						Context.SetExtensibleIOs();
					}

					var dest = new DescriptionDestinationBase(member, i, Context, this);
					m_Members.Add(dest);
				}
			}
		}

		public override string ToString()
		{
			return string.Format("{0}({1})", GetType().Name, NewObject);
		}
		#endregion
		#region Merge & split 
		/// <summary>
		/// Merge destination with another source object (while merging descriptions)
		/// </summary>
		public virtual void MergeInternal(DescriptionSourceBase source)
		{
			SourceObject = source;
			source.DestinationObject = this;
			// Differences are computed only here, so the Has...Changed queries and
			// AttributesChanged stay empty until a merge.
			CalcMyAttributeDifferences(); 
		}

		/// <summary>
		/// Split destination from its source object
		/// </summary>
		/// <returns>true if successful, false if destination was already a new object (with no source object)</returns>
		public bool SplitInternal()
		{
			if (SourceObject == null)
			{
				return false;
			}

			// Both directions of the link are cleared so neither side still points at the other.
			SourceObject.DestinationObject = null;
			SourceObject = null;
			m_AttributesDifferences.Clear();
			m_TargetSystemAttributesDifferences = null;
			return true; 
		}

		/// <summary>
		/// Checks if instance has datatype difference.
		/// </summary>
		/// <returns>True if instance has datatype difference</returns>
		public bool HasDataTypeChanged()
		{
			// Any one of the three data type attributes counts; it reads the differences stored by
			// the last merge.
			return m_AttributesDifferences.Any(diff => diff.Id == DomainObjectIds.IOVariable.Attributes.DataType || diff.Id == DomainObjectIds.IOVariable.Attributes.BaseDataType || diff.Id == DomainObjectIds.IOVariable.Attributes.DataTypeDisplayName); 
		}

		/// <summary>
		/// Checks if instance has invisible attribute difference.
		/// </summary>
		/// <returns>True if instance has invisible attribute difference</returns>
		public bool HasInvisibleChanged()
		{
			return m_AttributesDifferences.Any(diff => diff.Id == DomainObjectIds.IOVariable.Attributes.Invisible);
		}

		/// <summary>
		/// Calculate difference between attributes values of Source & destinations model and store them locally.
		/// </summary>
		void CalcMyAttributeDifferences()
		{
			// A new destination has no old object to compare with, so it keeps no differences.
			if (!IsNew)
			{
				var oldModel = SourceObject.OldObject;
				var newModel = NewObject;

				var oldTypeInfo = Tools.GetService<IIecTypeInfo>(oldModel);
				var newTypeInfo = Tools.GetService<IIecTypeInfo>(newModel);

				// Only attributes of the new object's type are visited, and only those named in
				// the switch below are compared.
				var attInfos = NewObject.GetObjectType().GetAttributes();
				foreach (var info in attInfos)
				{
					switch (info.Id)
					{
						case DomainObjectIds.IOVariable.Attributes.CommentDictionary:
							// special treatment for this attribute; if A and B both contain a comment, but in a different language, standard compare doesn't detect the difference 
							var oldDict = oldModel.GetAttribute(DomainObjectIds.IOVariable.Attributes.CommentDictionary) as IDictionary<CultureInfo, string>;
							var newDict = newModel.GetAttribute(DomainObjectIds.IOVariable.Attributes.CommentDictionary) as IDictionary<CultureInfo, string>;
							// The sum of both counts bounds the number of distinct cultures, so
							// neither result dictionary has to grow.
							int max = (oldDict != null ? oldDict.Count : 0) + (newDict != null ? newDict.Count : 0);
							var dictOld = new Dictionary<CultureInfo, string>(max);  
							var dictNew = new Dictionary<CultureInfo, string>(max);  

							var diffs = EnumerableHelper.Differences(oldDict, newDict);
							foreach (var diff in diffs)
							{
								var culture = diff.Item3;
								// A missing text is treated as empty, so a culture that is absent
								// on one side and empty on the other is not a difference.
								var txt1 = diff.Item1 ?? string.Empty;
								var txt2 = diff.Item2 ?? string.Empty;
								if (!txt1.Equals(txt2))
								{
									dictOld.Add(culture, txt1);
									dictNew.Add(culture, txt2); 
								}
							}
							// The attribute is reported once, carrying only the cultures whose
							// texts differ, e.g. old {en:"A"} and new {de:"A"} gives old {en:"A",
							// de:""} and new {en:"", de:"A"}.
							if (dictOld.Count > 0)
							{
								AddAttributeDifference(info, dictOld, dictNew);
							}
							break;

						case DomainObjectIds.IOVariable.Attributes.DataType:
							// Type info is compared by one aspect, but the difference stores the
							// raw attribute values through the object overload.
							if (!TypeDef.Compare(oldTypeInfo, newTypeInfo, TypeInfoAspects.DataType))
							{
								AddAttributeDifference(info, oldModel, newModel);
							}
							break;
							
						case DomainObjectIds.IOVariable.Attributes.BaseDataType:
							if (!TypeDef.Compare(oldTypeInfo, newTypeInfo, TypeInfoAspects.TypeDefinition))
							{
								AddAttributeDifference(info, oldModel, newModel);
							}
							break;
							
						case DomainObjectIds.IOVariable.Attributes.DataTypeDisplayName:
							if (!TypeDef.Compare(oldTypeInfo, newTypeInfo, TypeInfoAspects.StructuredName))
							{
								AddAttributeDifference(info, oldModel, newModel);
							}
							break;
							
						case DomainObjectIds.IOVariable.Attributes.DataTypeBounds:
							if (!TypeDef.Compare(oldTypeInfo, newTypeInfo, TypeInfoAspects.Bounds))
							{
								AddAttributeDifference(info, oldModel, newModel);
							}
							break;

						case DomainObjectIds.IOVariable.Attributes.Parameterizable:
							{
								IList<string> oldValue = oldModel.GetAttribute(info.Id) as IList<string>;
								IList<string> newValue = newModel.GetAttribute(info.Id) as IList<string>;
								// Lists are compared with ListsEqual rather than object.Equals,
								// which would only test reference equality.
								if (!Siemens.Welrator.FunctionCharts.Logic.Common.Tools.ListsEqual(oldValue, newValue))
								{
									AddAttributeDifference(info, oldValue, newValue);
								}
							}
							break;
							
						case DomainObjectIds.IOVariable.Attributes.DataTypeSubrange:
							{
								// special treatment for subrange: if bounds or datatype are unknown do a plain compare otherwise normalize the value first
								object oldValue = IsArrayMember(oldModel) ? null : oldModel.GetAttribute(info.Id);
								// Array members yield null on either side, and the check below
								// then reports no subrange difference for them.
								object newValue = IsArrayMember(newModel) ? null : newModel.GetAttribute(info.Id);

								if (oldValue != null)
								{
									var ti = TypeDef.Lookup(oldTypeInfo.DataType);
									string normalized;
									// Only the old value is normalized against the old data type,
									// bounds and subrange; on failure or an invalid type it stays
									// as read.
									if (ti.IsValid && ti.NormalizeValue(oldValue as string, oldTypeInfo.GetBounds(), oldTypeInfo.GetSubrange(), out normalized).IsOK)
									{
										oldValue = normalized;
									}
								}
								
								// A subrange that is null on either side is never reported, unlike
								// the default treatment below.
								if (oldValue != null && newValue != null && !oldValue.Equals(newValue))
								{
									AddAttributeDifference(info, oldValue, newValue);
								}
							}
							break;

						case DomainObjectIds.IOVariable.Attributes.Name:
						case DomainObjectIds.IOVariable.Attributes.Unit:
						case DomainObjectIds.IOVariable.Attributes.ForTest:
						case DomainObjectIds.IOVariable.Attributes.ForcingEnabled:
						case DomainObjectIds.IOVariable.Attributes.MinInstanceCount:
						case DomainObjectIds.IOVariable.Attributes.MaxInstanceCount:
						case DomainObjectIds.IOVariable.Attributes.FirstInstanceNumber:
						case DomainObjectIds.IOVariable.Attributes.Value:
						case DomainObjectIds.IOVariable.Attributes.VariableKind:
						case DomainObjectIds.IOVariable.Attributes.Assignable:
						case DomainObjectIds.IOVariable.Attributes.Invisible:
						case DomainObjectIds.IOVariable.Attributes.SectionType: 
						case DomainObjectIds.IOVariable.Attributes.ForcingActive: 
						case DomainObjectIds.IOVariable.Attributes.ForceValue:
						case DomainObjectIds.IOVariable.Attributes.Location:
						case DomainObjectIds.IOVariable.Attributes.Size:
						case DomainObjectIds.IOVariable.Attributes.Comment:
						case DomainObjectIds.IOVariable.Attributes.VariableFlags:
							{
								// default attribute treatment
								object oldValue = oldModel.GetAttribute(info.Id);
								object newValue = newModel.GetAttribute(info.Id);
								// A value that appears or disappears (null on one side) is
								// reported. Attributes not listed in this switch are never
								// compared.
								if (!object.Equals(oldValue, newValue))
								{
									AddAttributeDifference(info, oldValue, newValue);
								}
							}
							break;
					}
				}

				{ // Compare target system attributes (BlockIconDefinitionReference)
					var oldSet = oldModel.GetCustomAttributeSet(DomainObjectIds.IOVariable.AttributeSets.TargetAttributes);
					var newSet = newModel.GetCustomAttributeSet(DomainObjectIds.IOVariable.AttributeSets.TargetAttributes);
					// A missing attribute set is handled as having no names, so every key of the
					// other set shows up as a difference against null.
					IEnumerable<string> oldKeys = oldSet?.Names ?? Enumerable.Empty<string>();
					IEnumerable<string> newKeys = newSet?.Names ?? Enumerable.Empty<string>();

					var compared = new Dictionary<string, Object>();
					m_TargetSystemAttributesDifferences = new List<IAttributeDifference>();

					// Keys that appear in both sets are visited twice; only differing keys are
					// recorded in compared, so each is reported once, while an equal key is just
					// checked again with the same result.
					foreach (var key in oldKeys.Concat(newKeys))
					{
						if (!compared.ContainsKey(key))
						{
							object oldValue = null;
							object newValue = null;
							if (oldSet != null)
							{
								oldValue = oldSet.GetAttribute(key);
							}
							if (newSet != null)
							{
								newValue = newSet.GetAttribute(key);
							}

							if (!object.Equals(oldValue, newValue))
							{
								// key/value pair sorting doesn't matter, the difference does
								compared.Add(key, null);
								var diff = new DifferenceAttribute(DomainObjectIds.IOVariable.AttributeSets.TargetAttributes, key, oldValue, newValue);
								m_TargetSystemAttributesDifferences.Add(diff);
							}
						}
					}
				}
			}
		}
		#endregion
		/// <summary>
		/// Combines this node's own state with the flags of its source; a destination without a
		/// source is only ever New, plus AttributesChanged if it has differences.
		/// </summary>
		protected override DifferenceDetails GetMyDifferenceDetails()
		{
			DifferenceDetails details = DifferenceDetails.None;
			if (SourceObject == null)
			{
				details |= DifferenceDetails.New;
			}
			else
			{
				details |= SourceObject.Details;
				// A changed index alone gives Reordered; RealReorder is added only if the shift is
				// not explained by removed or added siblings.
				if (SourceObject.OldPosition != m_NewPosition)
				{
					details |= DifferenceDetails.Reordered;
					if (CalcAdjustedPosition() != m_NewPosition)
					{
						details |= DifferenceDetails.RealReorder;
					}
				}
			}
			if (m_AttributesDifferences.Count > 0)
			{
				details |= DifferenceDetails.AttributesChanged;
			}
			return details;
		}

		/// <summary>
		/// Starts from the old index, subtracts removed siblings before it in the old parent and
		/// adds new siblings before it in the new parent. Example: old index 2 with a removed
		/// sibling at 0 gives 1, and a new sibling at new index 1 before new position 2 gives 2,
		/// which equals the new position, so no real reorder. With old index 3, one removal before
		/// it and no additions, the result 2 against new position 3 is a real reorder.
		/// </summary>
		int CalcAdjustedPosition()
		{
			int position = SourceObject.OldPosition;
			DescriptionSourceBase old = SourceObject.Parent as DescriptionSourceBase;
			if (old != null)
			{
				for (int i = SourceObject.OldPosition - 1; i >= 0; --i)
				{
					if (old.MyMembers[i].IsRemoved)
					{
						position--;
					}
				}
			}

			DescriptionDestinationBase parent = Parent as DescriptionDestinationBase;
			if (parent != null)
			{
				for (int i = m_NewPosition - 1; i >= 0; --i)
				{
					if (parent.MyMembers[i].IsNew)
					{
						position++;
					}
				}
			}

			return position;
		}

		/// <summary>
		/// Only members that were mapped are split further down; the subtree under a new member is
		/// left untouched.
		/// </summary>
		void SplitMembers()
		{
			foreach (var m in m_Members)
			{
				if (m.SplitInternal())
				{
					m.SplitMembers(); 
				}
			}
		}

		void AddAttributeDifference(DomainIdInfo info, object oldValue, object newValue)
		{
			var diff = new DifferenceAttribute(info.Id, info.Name, oldValue, newValue);
			m_AttributesDifferences.Add(diff);
		}

		/// <summary>
		/// Forwarder, see other overload
		/// </summary>
		void AddAttributeDifference(DomainIdInfo info, IDomainObject oldObject, IDomainObject newObject)
		{
			// Reads the same attribute id from both objects and stores the values as they are.
			AddAttributeDifference(info, oldObject.GetAttribute(info.Id), newObject.GetAttribute(info.Id));
		}

		/// <summary>
		/// Checks whether the passed variable belongs to an array
		/// </summary>
		/// <param name="ioVariable">IO variable</param>
		/// <returns>whether the passed variable belongs to an array</returns>
		static bool IsArrayMember(IDomainObject ioVariable)
		{
			// Unboxes the flags attribute and tests only the IsArrayMember bit.
			var flags = (VariableFlags)ioVariable.GetAttribute(DomainObjectIds.IOVariable.Attributes.VariableFlags);
			return (flags & VariableFlags.IsArrayMember) != 0;
		}

		#region Abstract members implementation 
		public override IDomainObject OldObject => SourceObject?.OldObject;

		public override IDomainObject NewObject => m_DomainBuilder != null ? m_DomainBuilder.DomainObject : m_DestinationObject; 

		public override IEnumerable<IDomainObject> Instances
		{
			get 
			{
				// Instances exist only for mapped objects in the new core model; each parent
				// instance contributes its member at this node's new position.
				if (Context.NewCoreModel && !IsNew)
				{
					foreach (var e in Parent.Instances)
					{
						// The linked object collection is disposed after each item is yielded,
						// once the caller moves on.
						using (var members = e.GetLinkedObjects(DomainObjectIds.IOVariable.Relations.Members))
						{
							yield return members[NewPosition];
						}
					}
				}
			}
		}

		/// <summary>
		/// Null when the object was not wrapped by a DomainBuilder.
		/// </summary>
		public override ObjectParams ObjectParams => m_DomainBuilder?.ObjectParams;

		public override int OldPosition
		{
			get
			{
				// -1 marks a new object that has no old position.
				int position = -1;
				if (SourceObject != null)
				{
					position = SourceObject.OldPosition;
				}
				return position;
			}
		}

		public override int NewPosition => m_NewPosition;

		public override IEnumerable<IAttributeDifference> Attributes => m_AttributesDifferences;

		public override IEnumerable<IAttributeDifference> TargetSystemAttributes
		{
			get
			{
				if (m_TargetSystemAttributesDifferences != null)
				{
					return m_TargetSystemAttributesDifferences;
				}

				return Enumerable.Empty<IAttributeDifference>(); 
			}
		}

		/// <summary>
		/// Yields this node's destination members first, then the members of its source if mapped,
		/// so source-side entries appear alongside them.
		/// </summary>
		public override IEnumerable<IObjectDifference> Members
		{
			get
			{
				foreach (var m in m_Members)
				{
					yield return m;
				}

				if (SourceObject != null)
				{					
					foreach (DescriptionSourceBase o in SourceObject.Members)
					{
						yield return o;
					}
				}
			}
		}

		public override void Merge(IObjectDifference partner)
		{
			DescriptionSourceBase src = partner as DescriptionSourceBase; 
			// Only a new destination can be merged, and only with a removed source.
			if (src == null || !src.IsRemoved || !IsNew)
			{
				throw new ArgumentException("One of the merge partners must denote a newly added object, the other one a removed object"); 
			}

			// The partners count as siblings when this node's parent is mapped to the partner's
			// parent.
			if ((Parent as DescriptionDestinationBase).SourceObject != partner.Parent)
			{
				throw new ArgumentException("The merge partners must have the same parent"); 
			}

			// Both section types are unboxed from the attribute and must be equal, so an entry
			// cannot be merged into a different section.
			SectionType srcType = (SectionType)src.OldObject.GetAttribute(DomainObjectIds.IOVariable.Attributes.SectionType);
			SectionType destType = (SectionType)NewObject.GetAttribute(DomainObjectIds.IOVariable.Attributes.SectionType);
			if (srcType != destType)
			{
				throw new ArgumentException("The merge partners must have the same SectionType");
			}

			MergeInternal(src);
		}

		public override void Split(out IObjectDifference removed, out IObjectDifference added)
		{
			// The outputs are taken before SplitInternal, which clears SourceObject.
			removed = SourceObject; 
			added = this;
			if (!SplitInternal())
			{
				throw new InvalidOperationException("Difference must denote a mapped object (neither added nor removed)"); 
			}
			// Members are split only after this node is split, so an unmapped node throws before
			// any member changes.
			SplitMembers();
		}
		#endregion
	}
}
