/*
 * Represents a variable in a function chart, either a block I/O or a local variable, as a domain
 * object whose attributes are stored in a micro object. Nested attribute classes each validate a
 * requested value, and most of them supply a MicroAttributeAccess that maps the value to a
 * micro-data field. Variables nest through the Members relation to model STRUCT and ARRAY types,
 * so many validators inspect the parent chain: nesting, array-element status, inherited section
 * type and flags. Change listeners are attached to this variable and to every IOVariable ancestor,
 * so a reference change anywhere above a member re-raises type, value and name hints on that
 * member. Editor services, tooltips and positioning hand out ChartIOConnector wrappers, which are
 * free connectors when the representative is a Loupe.
 */
using System;
using AttributeId = Siemens.Welrator.FunctionCharts.Logic.Interfaces.DomainObjectIds.IOVariable.Attributes;
using System.Drawing;
using System.Collections.Generic;
using System.IO;
using Siemens.Welrator.ES;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.ES.Util;
using Siemens.Automation.CommonServices.ClipboardService;
using Siemens.Welrator.FunctionCharts.Editor.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.DataExchange;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Private.DomainMeta;
using Siemens.Welrator.FunctionCharts.MicroModel;
using Siemens.Welrator.FunctionCharts.Targets;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.CommonServices.CommonObjectIdService.Provider;
namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
	/// <summary>
	/// Variables in function charts (block I/Os and local variables).
	/// </summary>
	internal sealed class IOVariable : Expression, IIecTypeInfo, IIecTypeMemberInfo
	{
		/// <summary>
		/// Common object ID for an I/O variable's associated block connector.
		/// </summary>
		/// <seealso cref="ChartIOConnector"/>
		public const byte CommonObjectId_BlockConnector = 1;

		/// <summary>
		/// Common object ID for an I/O variable's associated free connector.
		/// </summary>
		/// <seealso cref="ChartIOConnector"/>
		public const byte CommonObjectId_FreeConnector = 2;

		/// <summary>
		/// Parameterless constructor used by Builder.CreateDomainObject, which initializes the new
		/// instance through InitDomainObject.
		/// </summary>
		public IOVariable()
		{
		}

		/// <summary>
		/// Maps the dependent-type byte of a common object ID back to a connector.
		/// CommonObjectId_BlockConnector (1) yields a ChartIOConnector with the free flag false,
		/// and CommonObjectId_FreeConnector (2) yields one with the free flag true. Each call wraps
		/// this variable in a new connector, and any other code is passed to the base class.
		/// </summary>
		public override object ResolveCommonObjectId(ICommonObjectIdReader reader, byte dependentType)
		{
			switch (dependentType)
			{
				case CommonObjectId_BlockConnector:
					return new ChartIOConnector(this, false);
				case CommonObjectId_FreeConnector:
					return new ChartIOConnector(this, true);
			}
			return base.ResolveCommonObjectId(reader, dependentType);
		}

		// DomainObject

		public override bool IsDeleteEnabled()
		{
			// Deletion requires both conditions. The variable kind must be Subvariable or
			// UserSection (see IsSystemDefined), and no enclosing IOVariable may be referenced by
			// a source or sink assignment, because the parent's data type is then treated as
			// read-only.
			return !IsSystemDefined(this.ReadValue(AttributeId.VariableKind)) &&
				!IsParentDataTypeReadOnly(this);
		}

		public override IEsResult PrepareDelete(DeleteSet deleteSet)
		{
			// Trend-watch values recorded against this variable's micro object are removed before
			// deletion. The method always returns OK, so this step never blocks the delete.
			TrendWatchHelper.DeleteWatchValuesOfVariable(this.MicroObject);

			return EsResult.OK;
		}

		public override IDomainContext GetNavigatorDestination(object contextObject)
		{
			// Navigation only targets a Program that directly holds the representative. Any other
			// parent, or a missing representative, yields no destination.
			Program program = GetRepresentative().Parent as Program;
			if (program == null)
			{
				return null;
			}
			return new DomainContext(this, program, null, null);
		}

		// Expression

		/// <summary>
		/// Returns this.
		/// </summary>
		public override IIecTypeInfo GetTypeInfo()
		{
			return this;
		}

		/// <summary>
		/// Only the removal of a sink assignment matters here, and only when hooks are enabled. It
		/// starts an implicit change job on Value so the value is re-evaluated. ValueAttribute
		/// treats the value as not applicable while the variable is referenced, so the value needs
		/// a fresh look once the reference is gone.
		/// </summary>
		public override void OnReferenceRemoved(RefTypes type, bool hooksEnabled)
		{
			switch (type)
			{
				case RefTypes.SinkAssignment:
					if (hooksEnabled)
					{
						new AttributeJob(this, AttributeId.Value).ImplicitChange();
					}
					break;
			}
		}

		/// <summary>
		/// Finds the chart object at which a reference to this variable is drawn, and the order of
		/// the checks matters. Invisibility hides the variable first, when respected. A Loupe
		/// representative always gets a free connector. Variables under Declarations get none.
		/// Source and sink assignments must match the variable's role. Otherwise the Program's
		/// statement is used.
		/// </summary>
		public override IPositionable GetAssociatedPositionable(RefTypes type, bool respectVisibility)
		{
			if (respectVisibility && (bool)GetAttribute(AttributeId.Invisible))
			{
				return null;
			}

			// The representative can be a Loupe, a Program or an object under Declarations, and
			// each of these takes a different branch below.
			DomainObject rep = GetRepresentative(); // local variable
			if (rep is Loupe)
			{
				return new ChartIOConnector(this, true);
			}

			// no free connector for local variables and function block parameterizable inputs
			if (rep?.Parent is Declarations)
			{
				return null;
			}

			VariableFlags flags;
			switch (type)
			{
				// CorrespondsToRole receives true for a source assignment and false for a sink.
				// When the variable flags don't fit that role, there is no positionable. Other
				// reference types skip this check and fall through to the statement lookup.
				case RefTypes.SourceAssignment:
				case RefTypes.SinkAssignment:
					flags = (VariableFlags)GetAttribute(AttributeId.VariableFlags);
					if (!ConnectorHelper.CorrespondsToRole(flags, type == RefTypes.SourceAssignment))
					{
						return null;
					}
					break;
			}

			// Null when the representative is not a Program, including when there is no
			// representative at all.
			return (rep as Program)?.GetStatement();
		}

		// IOVariable

		/// <summary>
		/// Creates an IOVariable-specific property container.
		/// </summary>
		protected override IPropertyContainer CreatePropertyContainer()
		{
			return new PropertyContainerIOVariable(this);
		}

		/// <summary>
		/// Looks up a member variable by name.
		/// </summary>
		protected override IDomainObject LookupChild(int[] typeIds, object id)
		{
			return DomainHelper.FindObjectByName(this, DomainObjectIds.IOVariable.Relations.Members, typeIds, id);
		}

		public override DomainBuilder GetChildBuilder(ObjectParams objectParams)
		{
			// Only IOVariable children are built here. They are attached through the Members
			// relation in Init mode, and every other type id goes to the base builder.
			switch (objectParams.TypeId)
			{
				case DomainObjectIds.IOVariable.Type:
					return new Builder(objectParams, this, DomainObjectIds.IOVariable.Relations.Members, AttributeMode.Init);
			}
			return base.GetChildBuilder(objectParams);
		}

		protected override IBrowsableCollection GetRelatedBrowsables(string[] relationNames, IBrowsingFilter filter, IBrowsingSorter sorter, string[] preloadAttributes, BrowsableCollectionBehavior collectionBehavior)
		{
			// Only the first relation name is looked at, and unknown names yield null.
			switch (relationNames[0])
			{
				case "Parent":
				case "LogicalPathParent":
					// For a member, Parent resolves to the enclosing IOVariable. Otherwise it
					// resolves to the representative, so browsing upward climbs one member level
					// at a time before reaching the owning object.
					return BrowsableHelper.MakeCollection(Parent as IOVariable ?? // local aggregation!

						GetRepresentative(), collectionBehavior);

				case "Members":
					{
						int aggregationId = DomainObjectIds.IOVariable.Relations.Members; // local variable
						// A collection behavior of 0 lists members including invalid ones, and any
						// other behavior reads them from the cache.
						DomainCollectionParams collectionParams = collectionBehavior == 0 ? DomainCollectionParams.IncludeInvalid :
							DomainCollectionParams.UseCache;

						IDomainObjectCollection linkedObjects = GetLinkedObjects(aggregationId, collectionParams);
						IBrowsableCollection linkedBrowsables = BrowsableHelper.WrapDomainCollection(linkedObjects);
						// The caller's filter and sorter are applied on top of the wrapped member
						// collection, within this object's working context.
						return new WrappedBrowsableCollection(linkedBrowsables, null, filter, sorter, WorkingContext);
					}
			}

			return null;
		}

		/// <summary>
		/// Enables event listeners in all IOVariables in the local aggregation.
		/// </summary>
		protected override void EnableEvent()
		{
			// The base listeners are enabled first. OnLinkChanged is then attached to this
			// variable and to each IOVariable ancestor, so a reference change on any enclosing
			// variable refreshes this member's type hints.
			base.EnableEvent();

			for (IOVariable ioVariable = this; ioVariable != null; ioVariable = ioVariable.Parent as IOVariable)
			{
				ioVariable.AddDataEventListener(OnLinkChanged); // local aggregation!
			}
		}

		/// <summary>
		/// Disables event listeners in all IOVariables in the local aggregation.
		/// </summary>
		protected override void DisableEvent()
		{
			// Walks the same parent chain as EnableEvent and removes the handler from each
			// variable. This happens before the base listeners are disabled, which is the reverse
			// of the enabling order.
			for (IOVariable ioVariable = this; ioVariable != null; ioVariable = ioVariable.Parent as IOVariable)
			{
				ioVariable.RemoveDataEventListener(OnLinkChanged); // local aggregation!
			}

			base.DisableEvent();
		}

		public int GetIOIndex()
		{
			// Without a parent there is no link list to search, so -1 is returned.
			if (Parent == null)
			{
				return -1;
			}
			// Looks this variable's micro object up in the parent's IOVariables link list, which
			// is the list that MembersRelation's data access stores members in.
			return Parent.MicroObject.IndexOfLink(IOVariableParentData.Relations.IOVariables, MicroObject);
		}

		// DomainObject

		public override object GetService(Type serviceType) // used by editor compoment
		{
			// All three wiring-editor interfaces get a ChartIOConnector whose free flag is true
			// only inside a Loupe.
			if (serviceType == typeof(IWiringEditorBase) ||
				serviceType == typeof(IWiringEditorObject) ||
				serviceType == typeof(IWiringEditorConnector))
			{
				return new ChartIOConnector(this, InLoupe(this));

			}
			else if (serviceType == typeof(IPositionable))
			{
				// IPositionable is only offered inside a Loupe. Elsewhere the variable has no
				// position of its own and is located through its block.
				if (!InLoupe(this))
				{ // hide position
					return null;
				}
				return new ChartIOConnector(this, true);

			}
			else if (serviceType == typeof(IEsVariableTooltipItem))
			{
				// The tooltip item is built from the representative as well as from this variable.
				return EsVariableTooltipItem.Create(this, GetRepresentative(), false);
			}
			else if (serviceType == typeof(IClipboardSource))
			{
				// Clipboard support allows copy, move and link drag effects. Every other service
				// type falls through to the base class.
				return new DomainClipboardSource(this, System.Windows.Forms.DragDropEffects.Copy |
				                                                   System.Windows.Forms.DragDropEffects.Move |
				                                                   System.Windows.Forms.DragDropEffects.Link, null);
			}
			return base.GetService(serviceType);
		}

		/// <summary>
		/// Returns basic data type.
		/// </summary>
		public IecDataType DataType
		{
			get
			{
				object dataType = this.ReadValue(AttributeId.DataType); // local variable
				// A missing DataType value maps to IecDataType.None. Reading the property before a
				// type is set therefore returns None instead of failing on the enum cast.
				if (dataType == null)
				{
					return IecDataType.None;
				}
				return (IecDataType)dataType;
			}
		}

		/// <summary>
		/// Returns data type display name.
		/// </summary>
		public string DisplayName
		{
			get
			{
				// Unlike DataType, there is no substitution here, so a missing display name is
				// returned as null.
				return (string)this.ReadValue(AttributeId.DataTypeDisplayName);
			}
		}

		/// <summary>
		/// Returns subrange from/to values.
		/// </summary>
		/// <returns>
		/// The list containing the subrange from/to values
		/// or null if there is no subrange specified.
		/// </returns>
		public IList<string> GetSubrange()
		{
			// DataTypeSubrangeAttribute only ever sets null or a two-element (from, to) array,
			// whose unspecified bounds are empty strings.
			return (IList<string>)this.ReadValue(AttributeId.DataTypeSubrange);
		}

		/// <summary>
		/// Returns data type bounds.
		/// </summary>
		/// <returns>
		/// A list containing the bound values of the data type
		/// or null if there are no arrays i.e. the  type is not a array type.
		/// </returns>
		public IList<int> GetBounds()
		{
			// This is a plain cast of whatever list passed TypeDef.CheckBounds in
			// DataTypeBoundsAttribute.
			return (IList<int>)this.ReadValue(AttributeId.DataTypeBounds);
		}

		// IIecTypeInfo

		IList<IIecTypeMemberInfo> IIecTypeInfo.GetMembers()
		{
			// Members are copied into a new array before the collection is disposed, so the
			// returned list outlives the using block. The array follows the collection's order.
			using (IDomainObjectCollection memberCollection = // local variable
				GetLinkedObjects(DomainObjectIds.IOVariable.Relations.Members, null))
			{
				IOVariable[] members = new IOVariable[memberCollection.Count]; // local variable
				memberCollection.CopyTo(members, 0);
				return members;
			}
		}

		// IIecTypeMemberInfo

		string IIecTypeMemberInfo.Name
		{
			get
			{
				// Array elements have a null name, because NameAttribute forces one.
				return Name;
			}
		}

		IIecTypeInfo IIecTypeMemberInfo.GetTypeInfo()
		{
			// A member describes its own type, in the same way as GetTypeInfo above.
			return this;
		}

		/// <summary>
		/// Handles changes on this variable and on each IOVariable ancestor, because EnableEvent
		/// registered it along that chain. A reference change on the sender queues hints for data
		/// type, bounds, subrange and value. The sender itself also gets Assignable and attribute
		/// 504. An ancestor's change adds Name instead. Member-list changes are only reported when
		/// this object is the sender, and all hints go out in one scheduled event.
		/// </summary>
		private void OnLinkChanged(IDomainObject obj, DataEventSource.Reasons reasons, IEnumerable<DomainAttributeEventArgs> attributeChanges, IEnumerable<int> linkChanges)
		{
			// The cast holds because the handler is only ever registered on IOVariables.
			IOVariable ioVariable = (IOVariable)obj; // local variable (event instance)

			List<DomainAttributeEventArgs> hints = GetScheduledHints(); // local variable

			if (ioVariable.HaveReferencesChanged(reasons, linkChanges))
			{
				DomainHelper.AddAttributeHint(hints, new DomainAttributeEventArgs(AttributeId.DataType));
				DomainHelper.AddAttributeHint(hints, new DomainAttributeEventArgs(AttributeId.DataTypeBounds));
				DomainHelper.AddAttributeHint(hints, new DomainAttributeEventArgs(AttributeId.DataTypeSubrange));
				DomainHelper.AddAttributeHint(hints, new DomainAttributeEventArgs(AttributeId.Value));

				// This branch separates a change on this object itself from a change on an
				// ancestor.
				if (Equals(ioVariable))
				{
					DomainHelper.AddAttributeHint(hints, new DomainAttributeEventArgs(AttributeId.Assignable));
					DomainHelper.AddAttributeHint(hints, new DomainAttributeEventArgs(504));
				}
				else
				{
					DomainHelper.AddAttributeHint(hints, new DomainAttributeEventArgs(AttributeId.Name));
				}
			}

			if (Equals(ioVariable))
			{
				if (HaveMembersChanged(reasons, linkChanges))
				{
					DomainHelper.AddAttributeHint(hints, new DomainAttributeEventArgs(DomainObjectIds.IOVariable.Relations.Members));
				}
			}

			ScheduleEvent(hints);
		}

		// static

		private static bool IsNestedIOVariable(DomainObject ioVariable)
		{
			// True when the parent is another IOVariable, that is, for a member rather than a
			// top-level I/O of the owning object.
			return ioVariable.Parent is IOVariable;
		}

		private static bool IsArrayElement(DomainObject ioVariable)
		{
			// Only a direct child of an ARRAY variable counts. A member of a STRUCT inside an
			// array element returns false, whereas the ArrayMember flag is inherited at every
			// depth.
			IOVariable parent = ioVariable.Parent as IOVariable; // local variable
			if (parent != null)
			{
				return (IecDataType)parent.GetAttribute(AttributeId.DataType) == IecDataType.ARRAY;
			}
			return false;
		}

		private static bool IsArrayMember(AttributeContext context)
		{
			// ArrayMember is set by VariableFlagsAttribute on every variable whose parent is an
			// ARRAY or itself an array member. Reading the effective value from the context lets
			// validators see flags recomputed in the same operation.
			VariableFlags flags = (VariableFlags)context.GetEffectiveValue(AttributeId.VariableFlags); // local variable
			return (flags & VariableFlags.ArrayMember) != VariableFlags.None;
		}

		private static bool IsDataTypeReadOnly(IOVariable ioVariable)
		{
			// The data type counts as read-only while this variable itself is referenced by a
			// source or sink assignment. A null variable yields false.
			return ioVariable != null && ((Expression)ioVariable).IsReferenced(RefTypes.SourceAssignment | RefTypes.SinkAssignment, RefTargets.Self, null);
		}

		private static bool IsParentDataTypeReadOnly(IOVariable ioVariable)
		{
			// The same check, applied to the enclosing variables. It is used for the rename and
			// delete decisions.
			return ioVariable != null && ((Expression)ioVariable).IsReferenced(RefTypes.SourceAssignment | RefTypes.SinkAssignment, RefTargets.Parents, null);
		}

		private static bool InLoupe(DomainObject ioVariable)
		{
			// A Loupe representative selects free connectors, exposes IPositionable, and makes
			// Location and Size applicable.
			return ioVariable.GetRepresentative() is Loupe;
		}

		private static bool IsSystemDefined(object variableKind)
		{
			// A null kind is treated as Input and is therefore protected.
			VariableKind kind = (variableKind != null) ?
				 (VariableKind)variableKind : // not yet initialized?
				VariableKind.Input;

			// Only Subvariable and UserSection are editable. Every other kind is protected against
			// renaming, data-type changes and deletion.
			switch (kind)
			{
				case VariableKind.Subvariable:
				case VariableKind.UserSection:
					return false; // non-protected variables
				default:
					return true; // protected variables
			}
		}

		// nested classes

		public sealed class Builder : IOVariableParentBuilder
		{
			public Builder(ObjectParams objectParams, DomainObject parent, int aggregationId, AttributeMode mode) : base(objectParams, parent, aggregationId, mode)
			{
			}

			public override IEsResult CreateDomainObject(CreateHookContext hookContext)
			{
				// The variable is created and initialized first. A failed initialization aborts
				// before any member is created.
				IEsResult result = InitDomainObject(new IOVariable(), hookContext);
				if (!EsResultHelper.IsNullOrOK(result))
				{
					return result; // abort
				}

				// Members listed in IOVariableParams are then built recursively under the new
				// object. Params of another type pass null as the member list.
				return CreateIOVariables((ObjectParams as IOVariableParams)?.Members, this.DomainObject, hookContext);
			}
		}

		// attribute classes

		/// <summary>
		/// Variable name.
		/// </summary>
		[Implements(AttributeId.Name)]
		private sealed class NameAttribute : NameAttributeBase
		{
			public override AccessArea Area
			{
				get
				{
					return AccessArea.OfflOnln;
				}
			}

			/// <summary>
			/// GetPreset reads SectionType and ValidateValue reads VariableKind, so both are
			/// declared as dependencies.
			/// </summary>
			public override int[] DependsOn()
			{
				return new int[]
				{
					AttributeId.SectionType,
					AttributeId.VariableKind
				};
			}

			public override IEsResult ValidateValue(AttributeContext context, object value)
			{
				// The name is computed through this context's object, which is always an
				// IOVariable.
				IOVariable variable = (IOVariable)context.Object;

				// array elements have no name
				if (IsArrayElement(variable))
				{
					// Array elements never carry a name. A non-empty name is rejected with
					// ElementHasNoValue, and otherwise null is stored.
					if (context.ViolatesNoValue(value, string.Empty))
					{
						return EsResult.ElementHasNoValue;
					}
					return SetValue(context, null);
				}

				// Only an explicit Set is blocked for system-defined or parent-referenced
				// variables. Init and other modes can still assign names to protected I/Os.
				if (context.Mode == AttributeMode.Set)
				{
					// system defined (In/Out/InOut/Result) or data type read-only
					if (IsSystemDefined(context.GetEffectiveValue(AttributeId.VariableKind)) || IsParentDataTypeReadOnly(variable))
					{
						return EsResult.ElementIsReadOnly;
					}
				}

				return base.ValidateValue(context, value);
			}

			public override AttributeDataAccess CreateDataAccess(IWorkingContext workingContext)
			{
				// The name is stored as is, with no converters in either direction.
				return new MicroAttributeAccess(IOVariableData.Attributes.Name, null, null);
			}

			// preset name

			protected override string GetPreset(AttributeContext context)
			{
				// The preset name comes from the target's string resources, keyed by section type.
				// For example, an Output variable looks up NameNewOutput, and section types
				// without a case leave the key null.
				SectionType sectionType = (SectionType)context.GetEffectiveValue(AttributeId.SectionType); // local variable

				string stringId = null; // local variable
				switch (sectionType)
				{
					case SectionType.Input:
						stringId = "NameNewInput";
						break;
					case SectionType.InOut:
						stringId = "NameNewInOut";
						break;
					case SectionType.Output:
						stringId = "NameNewOutput";
						break;
					case SectionType.Result:
						stringId = "NameNewResult";
						break;
				}

				// If there is no target meta, or no resource for the key, the lookup falls through
				// to the fixed name below.
				TargetMeta targetMeta = context.Object.Factory.TargetBroker.GetTargetMeta(context.Object); // local variable
				MultiLanguageString mlsPreset = targetMeta?.GetStringResource(stringId); // local variable
				if (mlsPreset != null)
				{
					return mlsPreset.ToString();
				}

				return "IO_1"; // fall back name
			}
		}

		/// <summary>
		/// Variable comment.
		/// </summary>
		[Implements(AttributeId.Comment)]
		private sealed class CommentAttribute : CommentAttributeBase
		{
			/// <summary>
			/// Storage and validation come from CommentAttributeBase, and only the access area is
			/// set here.
			/// </summary>
			public override AccessArea Area
			{
				get
				{
					return AccessArea.OfflOnln;
				}
			}
		}

		/// <summary>
		/// Localized comments.
		/// </summary>
		[Implements(AttributeId.CommentDictionary)]
		private sealed class CommentDictionaryAttribute : CommentDictionaryAttributeBase
		{
			public override AccessArea Area
			{
				get
				{
					return AccessArea.OfflOnln;
				}
			}

			public override int[] DependsOn()
			{
				// VariableFlags is a dependency because validation asks whether the variable is an
				// array member.
				return new int[]
				{
					AttributeId.VariableFlags
				};
			}

			public override IEsResult ValidateValue(AttributeContext context, object value)
			{
				// Array members at any depth may not hold localized comments, and a supplied value
				// is refused. Other variables use the base validation.
				if (context.ViolatesNoValue(value) &&
				    IsArrayMember(context))
				{
					return EsResult.ElementHasNoValue;
				}
				return base.ValidateValue(context, value);
			}

			public override AttributeDataAccess CreateDataAccess(IWorkingContext workingContext)
			{
				// The converters translate between the multilingual value and the core text
				// attribute kept in micro data.
				return new MicroAttributeAccess(IOVariableData.Attributes.Comment, DataHelper.MultilingualValueToCoreTextAttribute, DataHelper.CoreTextAttributeToMultilingualValue);
			}
		}

		/// <summary>
		/// Data type (IEC 61131-3).
		/// </summary>
		[Implements(AttributeId.DataType)]
		private sealed class DataTypeAttribute : DomainAttribute
		{
			public override AccessArea Area
			{
				get
				{
					return AccessArea.OfflOnln;
				}
			}

			public override int[] DependsOn()
			{
				return new int[]
				{
					AttributeId.VariableKind
				};
			}

			public override IEsResult ValidateValue(AttributeContext context, object value)
			{
				// In Set mode, a system-defined kind or a variable referenced by an assignment
				// blocks the change. Init paths skip this check.
				if (context.Mode == AttributeMode.Set)
				{
					IOVariable ioVariable = (IOVariable)context.Object; // local variable
					if (IsSystemDefined(context.GetEffectiveValue(AttributeId.VariableKind)) || IsDataTypeReadOnly(ioVariable))
					{
						return EsResult.ElementIsReadOnly;
					}
				}

				if (value != null)
				{
					IecDataType dataType = (IecDataType)value; // local variable (new data type)
					// Because && binds tighter than ||, this reads (ARRAY on an array element) or
					// (type invalid in TypeDef). Arrays therefore cannot directly contain arrays.
					// A null value passes validation here, but CommitValue then refuses it.
					if (dataType == IecDataType.ARRAY && IsArrayElement(context.Object) || !TypeDef.Lookup(dataType).IsValid)
					{
						return new EsResult(ResultCode.InvalidDataType, value);
					}
				}
				return SetValue(context, value);
			}

			public override IEsResult CommitValue(AttributeContext context, object value)
			{
				// The data type is mandatory at commit, even though ValidateValue lets null
				// through.
				if (value == null)
				{
					return new EsResult(ResultCode.MandatoryAttribute);
				}

				// Outside Init and InitNested, an actual type change deletes all existing members
				// first, with hooks enabled and as an automatic call. A failed delete aborts the
				// commit, so the new type is not written. Setting the same type again keeps the
				// members.
				if (context.Mode != AttributeMode.Init && context.Mode != AttributeMode.InitNested)
				{
					object oldValue = DataAccess.ReadValue(context.Object); // local variable
					if (!Object.Equals(oldValue, value))
					{
						const Boolean HooksEnabled = true;

						using (IDomainObjectCollection subvariables = // local variable
							context.Object.GetLinkedObjects(DomainObjectIds.IOVariable.Relations.Members, null))
						{
							IEsResult result = context.Object.Frame.Delete(subvariables, HooksEnabled, HookCallContext.Automatic, null);
							if (!result.IsOK)
							{
								return result; // abort
							}
						}
					}
				}

				return base.CommitValue(context, value);
			}

			public override AttributeDataAccess CreateDataAccess(IWorkingContext workingContext)
			{
				// The type is stored as a byte. Reading back maps a null micro value to null
				// instead of casting it.
				return new MicroAttributeAccess(IOVariableData.Attributes.DataType, value => (byte)(IecDataType)value, value => value != null ? (object)(IecDataType)(byte)value : null);
			}
		}

		/// <summary>
		/// Data type bounds. List of unsigned integers =&gt; SetBetween n becomes SetValue {n}.
		/// </summary>
		[Implements(AttributeId.DataTypeBounds)]
		private sealed class DataTypeBoundsAttribute : DomainAttribute
		{
			public override AccessArea Area
			{
				get
				{
					return AccessArea.OfflOnln;
				}
			}

			public override int[] DependsOn()
			{
				return new int[]
				{
					AttributeId.DataType
				};
			}

			public override IEsResult ValidateValue(AttributeContext context, object value)
			{
				// While the variable is referenced, its bounds cannot be changed through Set, just
				// like its data type.
				if (context.Mode == AttributeMode.Set)
				{
					IOVariable ioVariable = (IOVariable)context.Object; // local variable
					if (IsDataTypeReadOnly(ioVariable))
					{
						return EsResult.ElementIsReadOnly;
					}
				}

				// The bounds are checked against the effective data type, which is a declared
				// dependency. A failing CheckBounds result is returned unchanged and nothing is
				// stored.
				IecDataType dataType = (IecDataType)context.GetEffectiveValue(AttributeId.DataType);  // local variable
				IList<int> bounds = (IList<int>)value; // local variable

				TypeDef typeDef = TypeDef.Lookup(dataType); // local variable
				IEsResult result = typeDef.CheckBounds(bounds);
				if (!result.IsOK)
				{
					return result;
				}

				return SetValue(context, value);
			}

			public override bool ValuesEqual(object value1, object value2)
			{
				// Compares list contents rather than references, so an equal list from another
				// instance does not count as a change.
				return Tools.ListsEqual((IList<int>)value1, (IList<int>)value2);
			}

			public override AttributeDataAccess CreateDataAccess(IWorkingContext workingContext)
			{
				// A converter is passed for writing the list into a core array, but no reverse
				// converter is given.
				return new MicroAttributeAccess(IOVariableData.Attributes.Bounds, DataHelper.IntListToCoreArray, null);
			}
		}

		/// <summary>
		/// Data type subrange as a list of strings. List of strings =&gt; SetBetween min|max.
		/// </summary>
		[Implements(AttributeId.DataTypeSubrange)]
		private sealed class DataTypeSubrangeAttribute : DomainAttribute
		{
			public override AccessArea Area
			{
				get
				{
					return AccessArea.OfflOnln;
				}
			}

			public override int[] DependsOn()
			{
				return new int[]
				{
					AttributeId.DataType,
					AttributeId.DataTypeBounds
				};
			}

			public override IEsResult ValidateValue(AttributeContext context, object value)
			{
				// Like the bounds, the subrange is read-only in Set mode while the variable is
				// referenced.
				if (context.Mode == AttributeMode.Set)
				{
					IOVariable ioVariable = (IOVariable)context.Object; // local variable
					if (IsDataTypeReadOnly(ioVariable))
					{
						return EsResult.ElementIsReadOnly;
					}
				}

				IList<string> subrange = (IList<string>)value; // local variable
				string[] normalizedValues = null; // normalized subrange values
				// Null or empty input skips every check and stores null.
				if (subrange != null && subrange.Count > 0)
				{
					// Exactly two entries, from and to, are required.
					if (subrange.Count != 2)
					{
						return EsResult.InvalidArgument("Invalid subrange (must be 2 elements)");
					}

					IecDataType dataType = (IecDataType)context.GetEffectiveValue(AttributeId.DataType); // local variable
					IList<int> bounds = (IList<int>)context.GetEffectiveValue(AttributeId.DataTypeBounds); // local variable

					bool normalize = false; // local variable
					normalizedValues = new string[2];
					for (int i = 0; i < 2; i++)
					{
						string element = subrange[i]; // local variable
						// An empty or null entry marks that end as unspecified, and it is stored
						// as an empty string.
						if (string.IsNullOrEmpty(element))
						{
							element = String.Empty; // preset string representation of unspecified value
						}
						else
						{
							TypeDef typeDef = TypeDef.Lookup(dataType);
							// A specified end is only accepted when the data type is
							// parameterizable and not generic.
							if (!typeDef.IsParameterizable || typeDef.IsGeneric)
							{
								return EsResult.ElementHasNoValue; // specified value on a non-relevant attribute
							}

							// Normalization also takes the effective bounds. Its output replaces
							// the element, and a failing result aborts the validation.
							IEsResult result = typeDef.NormalizeValue(element, bounds, null, out element);
							if (!result.IsOK)
							{
								return result; // abort
							}

							normalize = true; // local variable
						}
						normalizedValues[i] = element;
					}
					// If both ends are unspecified, null is stored instead of two empty strings.
					// For example, {"", ""} stores null, while {"", "10"} stores two entries with
					// the second one normalized.
					if (!normalize)
					{
						normalizedValues = null; // null instead of empty array
					}
				}

				return SetValue(context, normalizedValues);
			}

			public override bool ValuesEqual(object value1, object value2)
			{
				return Tools.ListsEqual((IList<string>)value1, (IList<string>)value2);
			}

			public override AttributeDataAccess CreateDataAccess(IWorkingContext workingContext)
			{
				return new MicroAttributeAccess(IOVariableData.Attributes.Subrange, DataHelper.StringListToCoreArray, null);
			}
		}

		/// <summary>
		/// The data type display name.
		/// </summary>
		[Implements(AttributeId.DataTypeDisplayName)]
		private sealed class DataTypeDisplayNameAttribute : DomainAttribute
		{
			public override AccessArea Area
			{
				get
				{
					return AccessArea.OfflOnln;
				}
			}

			public override IEsResult ValidateValue(AttributeContext context, object value)
			{
				// There are no checks beyond SetStringValue.
				return SetStringValue(context, value, 128);
			}

			public override AttributeDataAccess CreateDataAccess(IWorkingContext workingContext)
			{
				// The value is kept in the micro TypeName field.
				return new MicroAttributeAccess(IOVariableData.Attributes.TypeName, null, null);
			}
		}

		/// <summary>
		/// The IO variable's section type (In/InOut/Out/Result/LocalVariable).
		/// </summary>
		[Implements(AttributeId.SectionType)]
		private sealed class SectionTypeAttribute : DomainAttribute
		{
			public override AccessArea Area
			{
				get
				{
					return AccessArea.OfflOnln;
				}
			}

			public override IEsResult ValidateValue(AttributeContext context, object value)
			{
				// The section type can never be changed through Set, only supplied during
				// creation.
				if (context.Mode == AttributeMode.Set)
				{
					return EsResult.ElementIsReadOnly;
				}

				// A missing section type on a nested variable is copied from the parent, which
				// keeps members in their parent's section as MembersRelation.CanInsert demands.
				// Top-level variables keep the given value, even null.
				SectionType sectionType = value != null ?
					(SectionType)value : SectionType.Sentinel; // local variable (new section type)
				if (sectionType == SectionType.Sentinel && IsNestedIOVariable(context.Object))
				{
					value = context.Object.Parent.GetAttribute(AttributeId.SectionType); // adopt from parent
				}
				return SetValue(context, value);
			}

			public override AttributeDataAccess CreateDataAccess(IWorkingContext workingContext)
			{
				// The section type is stored as a byte in both directions, and reading has no null
				// handling.
				return new MicroAttributeAccess(IOVariableData.Attributes.SectionType, v => (byte)(SectionType)v, v => (SectionType)(byte)v);
			}
		}

		/// <summary>
		/// Default value formatted according to the IEC data type, optionally
		/// including subrange and engineering unit. Can also be expressed
		/// symbolically by F_ symbol, use from IO at the end of a chart
		/// for a variable in the local aggregation (leading double underscore) or
		/// reference to a symbolic constant preceded by the '#' sign.
		/// </summary>
		[Implements(AttributeId.Value)]
		private sealed class ValueAttribute : DomainAttribute
		{
			public override AccessArea Area
			{
				get
				{
					// Value is Online, unlike most attributes here, which are OfflOnln.
					return AccessArea.Online;
				}
			}

			public override int[] DependsOn()
			{
				// The value's format depends on the type, bounds, subrange and array membership,
				// so all four are dependencies.
				return new int[]
				{
					AttributeId.DataType,
					AttributeId.DataTypeBounds,
					AttributeId.DataTypeSubrange,
					AttributeId.VariableFlags
				};
			}

			public override object GetValue(DomainObject obj)
			{
				// A stored value is returned unchanged.
				object value = base.GetValue(obj); // local variable

				if (value == null)
				{
					// parameterizable data type without value ("variable" function block)
					TypeDef typeDef = TypeDef.Lookup(obj.GetAttribute(AttributeId.DataType));
					// A generic, parameterizable type with no stored value and no source or sink
					// reference reports an empty string instead of null. Once referenced it stays
					// null, which matches ValidateValue refusing a value then.
					if (typeDef.IsGeneric && typeDef.IsParameterizable && !((IOVariable)obj).IsReferenced(RefTypes.SourceAssignment | RefTypes.SinkAssignment, RefTargets.Self, null))
					{
						value = String.Empty;
					}
				}

				return value;
			}

			public override IEsResult ValidateValue(AttributeContext context, object value)
			{
				string newValue = (string)value; // local variable (value to be stored)

				IOVariable ioVariable = (IOVariable)context.Object; // local variable

				IecDataType dataType = (IecDataType)context.GetEffectiveValue(AttributeId.DataType); // local variable
				TypeDef typeDef = TypeDef.Lookup(dataType); // local variable
				// Types that are not parameterizable hold no value. A non-empty value is rejected,
				// and otherwise null is stored.
				if (!typeDef.IsParameterizable)
				{
					// not appropriate for this primitive data type
					if (context.ViolatesNoValue(newValue, string.Empty))
					{
						return EsResult.ElementHasNoValue; // cannot store empty value
					}
					return SetValue(context, null);
				}

				// During a state check, a variable referenced by an assignment reports the value
				// as not applicable.
				if (context.IsStateCheck(value) && ioVariable.IsReferenced(RefTypes.SourceAssignment | RefTypes.SinkAssignment, RefTargets.Self, null))
				{
					return EsResult.ElementHasNoValue; // "variable" function block with reference enforces attribute value as not applicable
				}

				// An array member cannot drop its value.
				if (context.ViolatesNoValue(newValue, string.Empty) &&
				    IsArrayMember(context))
				{
					return EsResult.ElementHasNoValue; // array elements need to have a value
				}

				IList<int> bounds = (IList<int>)context.GetEffectiveValue(AttributeId.DataTypeBounds); // local variable
				IList<string> subrange = (IList<string>)context.GetEffectiveValue(AttributeId.DataTypeSubrange); // local variable

				// In Adjust mode, the stored value is converted from the current stored type to
				// the effective new type, using the new bounds and subrange. A changed result is
				// stored, and an unchanged one needs no action. If the conversion yields null,
				// newValue is now null and the formatting path below runs with null.
				if (context.Mode == AttributeMode.Adjust)
				{
					string oldValue = (string)DataAccess.ReadValue(ioVariable); // local variable
					newValue = ValueFormatter.ConvertValue(ioVariable.DataType, oldValue, dataType, bounds, subrange);
					if (newValue != null)
					{
						if (oldValue != newValue)
						{
							return SetValue(context, newValue); // convert value
						}
						return null; // no action needed
					}
				}

				// Formatting takes two steps. PreformatValue may rewrite the string in place and
				// lets a null or OK result continue. NormalizeValue then checks the string against
				// bounds and subrange and yields the stored form.
				IEsResult result = ValueFormatter.PreformatValue(dataType, ioVariable, ref newValue); // local variable
				if (!EsResultHelper.IsNullOrOK(result))
				{
					return result;
				}
				result = typeDef.NormalizeValue(newValue, bounds, subrange, out newValue);
				if (!result.IsOK)
				{
					return result; // abort
				}
				return SetValue(context, newValue);
			}

			public override AttributeDataAccess CreateDataAccess(IWorkingContext workingContext)
			{
				return new MicroAttributeAccess(IOVariableData.Attributes.Value, null, null);
			}
		}

		/// <summary>
		/// Engineering unit. Null if the data type does not support engineering units.
		/// </summary>
		[Implements(AttributeId.Unit)]
		private sealed class UnitAttribute : DomainAttribute
		{
			public override AccessArea Area
			{
				get
				{
					return AccessArea.OfflOnln;
				}
			}

			public override int[] DependsOn()
			{
				return new int[]
				{
					AttributeId.DataType,
					AttributeId.VariableFlags
				};
			}

			public override IEsResult ValidateValue(AttributeContext context, object value)
			{
				bool useUnit;
				IecDataType dataType = (IecDataType)context.GetEffectiveValue(AttributeId.DataType); // local variable
				// Units only apply to types that TypeDef reports as having units, and never to
				// array members. In those cases a non-empty value is rejected and null is stored.
				if (!TypeDef.HasUnit(dataType) || IsArrayMember(context))
				{
					useUnit = false; // not appropriate for data type or array member

					if (context.ViolatesNoValue(value, string.Empty))
					{
						return EsResult.ElementHasNoValue; // cannot store empty value
					}
				}
				else
				{
					useUnit = true;
				}

				// When a unit applies, the given value is passed on to SetStringValue.
				return SetStringValue(context, useUnit ? value : null, 128);
			}

			public override AttributeDataAccess CreateDataAccess(IWorkingContext workingContext)
			{
				return new MicroAttributeAccess(IOVariableData.Attributes.Unit, null, null);
			}
		}

		/// <summary>
		/// Determines whether the variable is invisible to the engineer or not.
		/// </summary>
		[Implements(AttributeId.Invisible)]
		private sealed class InvisibleAttribute : DomainAttribute
		{
			public override AccessArea Area
			{
				get
				{
					return AccessArea.Online;
				}
			}

			public override int[] DependsOn()
			{
				return new int[]
				{
					AttributeId.VariableFlags
				};
			}

			public override IEsResult ValidateValue(AttributeContext context, object value)
			{
				// Array members cannot change Invisible.
				if (context.ViolatesReadOnly(value) && IsArrayMember(context))
				{
					return EsResult.ElementIsReadOnly;
				}

				// For nested variables a missing value becomes true, so members are hidden unless
				// they are explicitly shown.
				if (value == null && IsNestedIOVariable(context.Object))
				{
					value = true; // enforce automatic default value
				}

				return SetValue<bool>(context, value);
			}

			public override IEsResult CommitValue(AttributeContext context, object value)
			{
				// After a successful explicit Set, the block connectors are re-evaluated.
				// Visibility decides whether GetAssociatedPositionable returns anything.
				IEsResult result = base.CommitValue(context, value);

				if (EsResultHelper.IsNullOrOK(result))
				{
					if (context.Mode == AttributeMode.Set)
					{
						// re-evaluate block connectors
						ConnectorHelper.UpdateConnectors(context.Object);
					}
				}

				return result;
			}

			public override AttributeExportInfo GetExportInfo(DomainObject obj)
			{
				bool? invisible = (bool?)DataAccess.ReadValue(obj); // local variable

				// Export marks the value as redundant when it equals the automatic default, which
				// is true for nested variables and false otherwise. It is marked individual when
				// it differs or is null. For example, true on a top-level variable is exported
				// individually, while true on a member is redundant.
				if (!Object.Equals(invisible, IsNestedIOVariable(obj)))
				{
					return new AttributeExportInfo(AttributeExportQuality.IndividualValue, invisible);
				}
				return new AttributeExportInfo(AttributeExportQuality.Redundant, invisible);
			}

			public override AttributeDataAccess CreateDataAccess(IWorkingContext workingContext)
			{
				return new MicroAttributeAccess(IOVariableData.Attributes.Invisible, null, null);
			}
		}

		/// <summary>
		/// Determines whether the variable is an invisible online testing variable or not.
		/// </summary>
		[Implements(AttributeId.ForTest)]
		private sealed class ForTestAttribute : DomainAttribute
		{
			public override AccessArea Area
			{
				get
				{
					return AccessArea.Online;
				}
			}

			public override int[] DependsOn()
			{
				return new int[]
				{
					AttributeId.DataType,
					AttributeId.VariableFlags
				};
			}

			public override IEsResult ValidateValue(AttributeContext context, object value)
			{
				// A value checked against false as the no-value form is only allowed on types that
				// TypeDef reports as having a value, and not on array members.
				if (context.ViolatesNoValue(value, false))
				{
					IecDataType dataType = (IecDataType)context.GetEffectiveValue(AttributeId.DataType); // local variable
					if (!TypeDef.HasValue(dataType) || IsArrayMember(context))
					{
						return EsResult.ElementHasNoValue;
					}
				}

				return SetValue<bool>(context, value);
			}

			public override AttributeDataAccess CreateDataAccess(IWorkingContext workingContext)
			{
				return new MicroAttributeAccess(IOVariableData.Attributes.ForTest, null, null);
			}
		}

		/// <summary>
		/// Determines whether the variable can be assigned at the call interface.
		/// </summary>
		[Implements(AttributeId.Assignable)]
		private sealed class AssignableAttribute : DomainAttribute
		{
			public override AccessArea Area
			{
				get
				{
					return AccessArea.OfflOnln;
				}
			}

			public override int[] DependsOn()
			{
				return new int[]
				{
					AttributeId.VariableFlags
				};
			}

			public override object DefaultValue
			{
				get
				{
					// Variables are assignable unless told otherwise.
					return true; // default value
				}
			}

			public override IEsResult ValidateValue(AttributeContext context, object value)
			{
				// Array members may not carry their own Assignable value.
				if (context.ViolatesNoValue(value) && IsArrayMember(context))
				{
					return EsResult.ElementHasNoValue;
				}

				// Once the variable is referenced as a source, Assignable can no longer be changed
				// through Set.
				if (context.Mode == AttributeMode.Set)
				{
					IOVariable variable = (IOVariable)context.Object; // local variable
					if (variable.IsReferenced(RefTypes.SourceAssignment, null))
					{
						return EsResult.ElementIsReadOnly; // referenced as a source
					}
				}

				return SetValue<bool>(context, value);
			}

			public override AttributeDataAccess CreateDataAccess(IWorkingContext workingContext)
			{
				return new MicroAttributeAccess(IOVariableData.Attributes.Assignable, null, null);
			}
		}

		/// <summary>
		/// Determines whether or not the variable supports block parameterization.
		/// </summary>
		[Implements(AttributeId.Parameterizable)]
		private sealed class ParameterizableAttribute : DomainAttribute
		{
			public override AccessArea Area
			{
				get
				{
					return AccessArea.OfflOnln;
				}
			}

			public override int[] DependsOn()
			{
				return new int[]
				{
					AttributeId.VariableFlags
				};
			}

			public override object DefaultValue
			{
				get
				{
					return true; // default value
				}
			}

			public override IEsResult ValidateValue(AttributeContext context, object value)
			{
				// The same array-member rule as Assignable applies, but there is no reference
				// check.
				if (context.ViolatesNoValue(value) && IsArrayMember(context))
				{
					return EsResult.ElementHasNoValue;
				}
				return SetValue<bool>(context, value);
			}

			public override AttributeDataAccess CreateDataAccess(IWorkingContext workingContext)
			{
				return new MicroAttributeAccess(IOVariableData.Attributes.Parameterizable, null, null);
			}
		}

		/// <summary>
		/// Port object position relative to the local origin.
		/// Null if not owned by a Loupe.
		/// </summary>
		[Implements(AttributeId.Location)]
		private sealed class LocationAttribute : DomainAttribute
		{
			public override object DefaultValue
			{
				get
				{
					return null; // default value
				}
			}

			public override IEsResult ValidateValue(AttributeContext context, object value)
			{
				// Location only applies inside a Loupe. Elsewhere a supplied value is refused, and
				// the default stays null.
				if (context.ViolatesNoValue(value) && !IOVariable.InLoupe(context.Object))
				{
					return EsResult.ElementHasNoValue; // location not applicable here
				}

				return SetValue<Point>(context, value);
			}

			public override AttributeDataAccess CreateDataAccess(IWorkingContext workingContext)
			{
				// The point is packed into an unsigned long for storage and unpacked when read.
				return new MicroAttributeAccess(IOVariableData.Attributes.Location, DataHelper.PointToULong, DataHelper.ULongToPoint);
			}
		}

		/// <summary>
		/// Port object size.
		/// </summary>
		[Implements(AttributeId.Size)]
		private sealed class SizeAttribute : DomainAttribute
		{
			public override object DefaultValue
			{
				get
				{
					return null; // default value
				}
			}

			public override IEsResult ValidateValue(AttributeContext context, object value)
			{
				// As with Location, size only applies inside a Loupe.
				if (context.ViolatesNoValue(value) && !IOVariable.InLoupe(context.Object))
				{
					return EsResult.ElementHasNoValue; // size not applicable here
				}

				return SetValue<Size>(context, value);
			}

			public override AttributeDataAccess CreateDataAccess(IWorkingContext workingContext)
			{
				// The size is packed into an unsigned long for storage and unpacked when read.
				return new MicroAttributeAccess(IOVariableData.Attributes.Size, DataHelper.SizeToULong, DataHelper.ULongToSize);
			}
		}

		/// <summary>
		/// Additional variable flags.
		/// </summary>
		[Implements(AttributeId.VariableFlags)]
		private sealed class VariableFlagsAttribute : DomainAttribute
		{
			public override int[] DependsOn()
			{
				return new int[]
				{
					AttributeId.DataType,
					AttributeId.SectionType,
					AttributeId.VariableKind
				};
			}

			public override IEsResult ValidateValue(AttributeContext context, object value)
			{
				// Flags are computed here rather than taken from the caller, and a value that
				// violates read-only is refused.
				if (context.ViolatesReadOnly(value))
				{
					return EsResult.ElementIsReadOnly;
				}

				// 1) section type specific flag

				VariableFlags flags; // local variable
				// The section type gives the base flag. Section types without a case, such as
				// local variables, start from None.
				SectionType sectionType = (SectionType)context.GetEffectiveValue(AttributeId.SectionType); // local variable
				switch (sectionType)
				{
					case SectionType.Input:
						flags = VariableFlags.Input; // local variable
						break;
					case SectionType.InOut:
						flags = VariableFlags.InOut; // local variable
						break;
					case SectionType.Output:
						flags = VariableFlags.Output; // local variable
						break;
					case SectionType.Result:
						flags = VariableFlags.Result; // local variable
						break;
					default:
						flags = VariableFlags.None; // local variable
						break;
				}

				// 2) special data type flags

				IecDataType dataType = (IecDataType)context.GetEffectiveValue(AttributeId.DataType); // local variable
				// STRUCT and ARRAY are mutually exclusive here, so at most one of Struct and Array
				// is added.
				if (dataType == IecDataType.STRUCT)
				{
					flags |= VariableFlags.Struct;
				}
				else if (dataType == IecDataType.ARRAY)
				{
					flags |= VariableFlags.Array;
				}

				// 3) member flags

				if (IsNestedIOVariable(context.Object))
				{
					// The parent's stored flags are already computed. StructMember and ArrayMember
					// propagate to every level, while ArrayElement only reaches direct children of
					// an ARRAY. For example, an INT inside a STRUCT element of an Input ARRAY gets
					// Input | StructMember | ArrayMember.
					VariableFlags parentFlags = (VariableFlags)context.Object.Parent.GetAttribute(AttributeId.VariableFlags); // local variable = no detour via value member
					if ((parentFlags & (VariableFlags.Struct | VariableFlags.StructMember)) != VariableFlags.None)
					{
						flags |= VariableFlags.StructMember;
					}
					if ((parentFlags & (VariableFlags.Array | VariableFlags.ArrayMember)) != VariableFlags.None)
					{
						flags |= VariableFlags.ArrayMember;
					}
					if ((parentFlags & (VariableFlags.Array)) != VariableFlags.None)
					{
						flags |= VariableFlags.ArrayElement;
					}
				}

				// 4) command type flag

				VariableKind kind = (VariableKind)context.GetEffectiveValue(AttributeId.VariableKind); // local variable
				// Local variables also get Command.
				if (kind == VariableKind.LocalVariable)
				{
					flags |= VariableFlags.Command;
				}

				return SetValue(context, flags);
			}

			public override AttributeExportInfo GetExportInfo(DomainObject obj)
			{
				// not stored in microdata and therefore restored automatically
				return new AttributeExportInfo(AttributeExportQuality.Redundant, null);
			}

			public override AttributeDataAccess CreateDataAccess(IWorkingContext workingContext)
			{
				// The flags are converted to bits for storage and back to VariableFlags when read.
				return new MicroAttributeAccess(IOVariableData.Attributes.Flags, DataHelper.VariableFlagsToBits, DataHelper.BitsToVariableFlags);
			}
		}

		/// <summary>
		/// The variable kind i.e. input, output, etc.
		/// </summary>
		[Implements(AttributeId.VariableKind)]
		private sealed class VariableKindAttribute : DomainAttribute
		{
			public override IEsResult ValidateValue(AttributeContext context, object value)
			{
				// The kind must lie within the range Subvariable to UserSection, and
				// InitValueInRange handles values outside it.
				return InitValueInRange(context, value, VariableKind.Subvariable, VariableKind.UserSection);
			}

			public override AttributeDataAccess CreateDataAccess(IWorkingContext workingContext)
			{
				return new MicroAttributeAccess(IOVariableData.Attributes.Kind, v => (byte)(VariableKind)v, v => (VariableKind)(byte)v);
			}
		}

		/// <summary>
		/// Calculated instance count. For subvariables of STRUCT only.
		/// </summary>
		[Implements(AttributeId.MinInstanceCount)]
		private sealed class MinInstanceCountAttribute : DomainAttribute
		{
			public override int[] DependsOn()
			{
				return new int[]
				{
					AttributeId.VariableFlags
				};
			}

			public override IEsResult ValidateValue(AttributeContext context, object value)
			{
				// Nested variables are fixed at 0, while top-level ones allow 0 to 255.
				if (IsNestedIOVariable(context.Object))
				{
					return InitValueInRange(context, value, 0, 0);
				}
				return InitValueInRange(context, value, 0, 255);
			}

			public override AttributeDataAccess CreateDataAccess(IWorkingContext workingContext)
			{
				return new MicroAttributeAccess(IOVariableData.Attributes.MinInstances, null, null);
			}
		}

		/// <summary>
		/// Maximum instance count i.e. fixed size (= minimum, MinInstanceCount) or extensible (&gt; minimum).
		/// For subvariables of STRUCT only.
		/// </summary>
		[Implements(AttributeId.MaxInstanceCount)]
		private sealed class MaxInstanceCountAttribute : DomainAttribute
		{
			public override int[] DependsOn()
			{
				return new int[]
				{
					AttributeId.MinInstanceCount
				};
			}

			public override IEsResult ValidateValue(AttributeContext context, object value)
			{
				// The maximum is only supplied at creation, never through Set.
				if (context.Mode == AttributeMode.Set)
				{
					return EsResult.ElementIsReadOnly;
				}

				// check value/range
				int newValue = value != null ? (int)value : 0; // local variable (new value)
				int minimum = (int)context.GetEffectiveValue(AttributeId.MinInstanceCount); // local variable
				int maximum = (minimum == 0 ? 0 : 255); // local variable
				if (newValue < minimum || newValue > maximum)
				{
					return new EsResult(ResultCode.NumberNotInRange, minimum, maximum); // not within valid range
				}
				// A nonzero maximum, meaning an extensible I/O, is refused when the representative
				// OrganizationUnit has a Body.
				if (newValue != 0 && ((OrganizationUnit)context.Object.GetRepresentative()).Body != null)
				{
					return EsResult.InvalidArgument("Extensible I/Os are not supported on this OrganizationUnit");
				}

				return SetValue(context, value);
			}

			public override AttributeDataAccess CreateDataAccess(IWorkingContext workingContext)
			{
				return new MicroAttributeAccess(IOVariableData.Attributes.MaxInstances, null, null);
			}
		}

		/// <summary>
		/// First instance number. Applicable for subvariables in IN/OUT sections of SFC charts only.
		/// </summary>
		[Implements(AttributeId.FirstInstanceNumber)]
		private sealed class FirstInstanceNumberAttribute : DomainAttribute
		{
			public override object DefaultValue
			{
				get
				{
					return 1; // default value
				}
			}

			public override IEsResult ValidateValue(AttributeContext context, object value)
			{
				// Accepts 0 or 1, and the default is 1.
				return InitValueInRange(context, value, 0, 1); // not valid => revert to default value
			}

			public override AttributeDataAccess CreateDataAccess(IWorkingContext workingContext)
			{
				return new MicroAttributeAccess(IOVariableData.Attributes.FirstNumber, null, null);
			}
		}

		/// <summary>
		/// Base data type to resolve overloaded generic blocks.
		/// </summary>
		[Implements(AttributeId.BaseDataType)]
		private sealed class BaseDataTypeAttribute : DomainAttribute
		{
			public override IEsResult ValidateValue(AttributeContext context, object value)
			{
				// Null and None are accepted, and any other base type must be generic.
				if (value != null)
				{
					IecDataType dataType = (IecDataType)value;
					if (dataType != IecDataType.None && !TypeDef.Lookup(dataType).IsGeneric)
					{
						return new EsResult(ResultCode.InvalidDataType, value);
					}
				}
				return SetValue(context, value);
			}

			public override AttributeDataAccess CreateDataAccess(IWorkingContext workingContext)
			{
				// The base type is stored as a byte, and reading has no null handling.
				return new MicroAttributeAccess(IOVariableData.Attributes.BaseDataType, v => (byte)(IecDataType)v, v => (IecDataType)(byte)v);
			}
		}

		// public relations //

		/// <summary>
		/// I/O variables. Variable -> Subvariables; only one instance of a STRUCT-variable is shown in the editor while the calculation can handle more than one subvariable
		/// </summary>
		[Implements(DomainObjectIds.IOVariable.Relations.Members)]
		private class MembersRelation : DomainRelation
		{
			public override int SequenceId
			{
				get
				{
					return DomainObjectIds.IOVariable.Relations.Members;
				}
			}

			/// <summary>
			/// The checks run in this order. A referenced parent is read-only. A parent that is not
			/// STRUCT or ARRAY is refused. A parent with 15 or more IOVariable ancestors is
			/// refused, while 14 still accepts members. An ARRAY parent refuses more than one
			/// member per call. More than 1000 in one call is refused. Each previewed child must
			/// carry the parent's section type.
			/// </summary>
			public override IEsResult CanInsert(DomainObject obj, IEnumerable<IDomainObject> preview, int count)
			{
				IOVariable parent = obj as IOVariable; // "parent object" is either a real parent or some sort of data type

				if (IsDataTypeReadOnly(parent))
				{
					return EsResult.ElementIsReadOnly; // not to change member by member
				}

				IecDataType dataType = (IecDataType)parent.GetAttribute(AttributeId.DataType); // local variable (of that particular IOVariable)!
				if (dataType != IecDataType.STRUCT && dataType != IecDataType.ARRAY)
				{
					return EsResult.InvalidArgument("Only structured I/Os can have members");
				}
				if (GetNestingLevel(parent) >= 15)
				{
					return EsResult.InvalidArgument("Maximum I/O nesting level exceeded");
				}

				if (dataType == IecDataType.ARRAY && count > 1)
				{
					return EsResult.InvalidArgument("Array I/Os can only have 1 member");
				}

				if (count > 1000)
				{
					return EsResult.InvalidArgument("Too many IOVariables");
				}

				object sectionType = parent.GetAttribute(AttributeId.SectionType);
				foreach (IDomainObject child in preview)
				{
					if (!Object.Equals(sectionType, child.GetAttribute(AttributeId.SectionType)))
					{
						return EsResult.InvalidArgument("SectionType mismatch");
					}
				}

				return EsResult.OK;
			}

			public override RelationDataAccess CreateDataAccess(IWorkingContext workingContext)
			{
				// Members live in the micro IOVariables link list, the same list GetIOIndex
				// searches.
				return new MicroRelationAccess(IOVariableData.Relations.IOVariables);
			}

			private static int GetNestingLevel(IOVariable ioVariable)
			{
				// Counts only IOVariable ancestors, so a top-level variable is at level 0.
				int level = 0;
				while ((ioVariable = ioVariable.Parent as IOVariable) != null)
				{
					level++;
				}
				return level;
			}
		}

		// private relations //

		[Implements(DomainObjectIds.IOVariable.Relations.PersistedMembers)]
		private sealed class PersistedMembersRelation : MembersRelation
		{
			/// <summary>
			/// Reports Members as the relation this one aliases, and inherits its insert checks and
			/// data access.
			/// </summary>
			public override int IsAliasOf
			{
				get
				{
					return DomainObjectIds.IOVariable.Relations.Members;
				}
			}
		}
	}
}
