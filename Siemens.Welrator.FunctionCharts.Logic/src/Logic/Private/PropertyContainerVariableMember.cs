/*
 * Serves the named properties of a variable member, the IVariable passed in, by turning each
 * property name into an adapter built against that object. GetNames reports the keys of one static
 * name-to-factory table. CreateAdapter resolves a name in three stages: that table, then the base
 * class's CreateTargetAdapter, then names starting with "FunctionCharts.NewConnectionToOperand."
 * that carry an operand type after the dot. Many factories fetch other properties back through the
 * container's indexer and wrap or combine them, so one lookup can trigger several more. Several
 * factories first ask the target container through GetAdapterFromTargetContainer and build a local
 * adapter only when that yields null.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    /// <summary>
    /// The adapter table is static and shared by every instance; each factory receives the
    /// requesting container as ctr, so the adapter it builds binds to that container's Owner and
    /// not to shared state.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity",
        Justification = "Dictionary with many delegates")]
    internal sealed class PropertyContainerVariableMember :
        PropertyContainerDomain<IVariable>
    {
        #region Class constructor

        /// <summary>
        /// The variable goes to the base container, and every factory and helper below reads it
        /// back through Owner.
        /// </summary>
        public PropertyContainerVariableMember(IVariable varMember)
            : base(varMember)
        {

        }

        #endregion

        #region Base class overrides

        /// <summary>
        /// Only the fixed table keys are reported here. Prefixed names such as
        /// "FunctionCharts.NewConnectionToOperand.Bool", and names that only CreateTargetAdapter
        /// resolves, can still be created but are never listed.
        /// </summary>
        protected override IEnumerable<string> GetNames()
        {
            return s_Adapters.Keys;
        }

        protected override IPropertyAdapter CreateAdapter(string name)
        {
            // The table is tried before the target adapter. If the table path yields null, for
            // example "FunctionCharts.Negation" on a source connector or
            // "FunctionCharts.BlockType" with no matching parent, CreateTargetAdapter gets a
            // chance with the same name.
            IPropertyAdapter result = CreateAdapter(s_Adapters, name, this) ??
                CreateTargetAdapter(name);
            // The prefix form is the last fallback and is compared ordinally, so case must match
            // exactly. For "FunctionCharts.NewConnectionToOperand.Bool" the operand type becomes
            // "Bool", and a name ending at the dot gives an empty operand type. The bare key
            // without the dot is in the table and passes "*" instead.
            if (result == null && name.StartsWith("FunctionCharts.NewConnectionToOperand.", StringComparison.Ordinal))
            {
                return GetNewConnectionAdapter(name,
                    name.Substring("FunctionCharts.NewConnectionToOperand.".Length));
            }
            return result;
        }

        #endregion
        
        #region Private methods

        /// <summary>
        /// Entries named ...FirstMember wrap the adapter of a sibling key, looked up again through
        /// ctr[...], in PropertyAdapterMainMember. Entries named ...Type forward to the same-named
        /// property of the linked data type. Aliases such as "ICoreAttributes.Name" and
        /// "ControlFlow.Statement" simply return the "FunctionCharts.Name" adapter. "BlockType"
        /// uses ?. and so yields null when FindParent finds no parent or that parent has no
        /// container. The Online, OnlineValueIgnoreForTest and Probe entries differ only in the
        /// cycle type and the two flags given to PropertyAdapterHybridValue.
        /// </summary>
        private static readonly AdapterDictionary<PropertyContainerVariableMember> s_Adapters =
            new AdapterDictionary<PropertyContainerVariableMember>
            {
                { "Siemens.Automation.ObjectFrame.ICoreAttributes.Name",(name, ctr) => ctr["FunctionCharts.Name"] },
                { "FunctionCharts.Name",(name, ctr) => ctr.GetNameAdapter(name) },
                { "FunctionCharts.LogicalPath",(name, ctr) => new PropertyAdapterLogicalPath(name,ctr.Owner) },
                { "FunctionCharts.BlockType",(name,ctr) => Tools.GetPropertyContainer(
                    DomainObjectTools.FindParent(ctr.Owner, 26, false))?["FunctionCharts.Type"] },
                { "FunctionCharts.ValueFirstMember",(name,ctr) => 
                    new PropertyAdapterMainMember(name, ctr.Owner, ctr["FunctionCharts.Value"]) },
                { "FunctionCharts.Value",
                    (name, ctr) => new PropertyAdapterHybridValue(
                        name,ctr.Owner, OnlineCycleType.Online, true, true) },
                { "FunctionCharts.OfflineValueFirstMember",(name,ctr) => 
                    new PropertyAdapterMainMember(name, ctr.Owner, ctr["FunctionCharts.OfflineValue"]) },
                { "FunctionCharts.OfflineValue",
                    (name, ctr) => new PropertyAdapterHybridValue(
                        name,ctr.Owner, OnlineCycleType.Offline, true, false) },
                { "FunctionCharts.OnlineValue",
                    (name, ctr) => new PropertyAdapterMainMember(name, ctr.Owner,
                        new PropertyAdapterHybridValue(name,ctr.Owner, OnlineCycleType.Online, false, true)) },
                { "FunctionCharts.OnlineValueIgnoreForTest",
                    (name, ctr) => new PropertyAdapterMainMember(name, ctr.Owner,
                        new PropertyAdapterHybridValue(name,ctr.Owner, OnlineCycleType.Online, false, false)) },
                { "FunctionCharts.ProbeValue",
                    (name, ctr) => new PropertyAdapterMainMember(name, ctr.Owner,
                        new PropertyAdapterHybridValue(name, ctr.Owner, 
                        OnlineCycleType.Probe, false, false)) },
                { "FunctionCharts.LabelTextValue",(name,ctr) => 
                    new PropertyAdapterLabelText(name,ctr.Owner,DomainObjectIds.VariableMember.Attributes.Value,"ControlTextValue")},
                { "FunctionCharts.LabelTextUnit",(name,ctr) =>
                    new PropertyAdapterLabelText(name,ctr.Owner,DomainObjectIds.VariableMember.Attributes.Unit,"ControlTextUnit")},
                { "FunctionCharts.UnitFirstMember",(name,ctr) => 
                    new PropertyAdapterMainMember(name, ctr.Owner, ctr["FunctionCharts.Unit"]) },
                { "FunctionCharts.Unit",(name,ctr) => new PropertyAdapterVariableUnit(name, ctr.Owner) },
                { "FunctionCharts.Invisible",(name, ctr) => 
                    new PropertyAdapterDomainConv(name, ctr.Owner, DomainObjectIds.VariableMember.Attributes.Invisible,typeof(bool), 
                        "UndoInvisible", new BoolToEmptyStringConverter()) },
                { "FunctionCharts.ForTest",(name,ctr) => new PropertyAdapterDomainConv(
                    name,ctr.Owner, DomainObjectIds.VariableMember.Attributes.ForTest,typeof(bool),
                    "UndoForTest", new BoolToEmptyStringConverter()) },
                { "FunctionCharts.ForTestFirstMember",(name,ctr) => 
                    new PropertyAdapterMainMember(name, ctr.Owner, ctr["FunctionCharts.ForTest"]) },
                { "FunctionCharts.Type", (name, ctr) => new PropertyAdapterDataType(name, ctr.Owner, null, null)},
                { "FunctionCharts.SectionType", (name, ctr) => new PropertyAdapterDomainConv(
                    name, ctr.Owner,
                    DomainObjectIds.VariableMember.Attributes.SectionType, typeof(SectionType), "UndoIdChangeTo",
                    new SectionTypeConverter())},
                { "FunctionCharts.SpecificHelp", (name, ctr) => new PropertyAdapterDataTypeHelp(name, ctr.Owner)},
                { "FunctionCharts.NewConnectionToOperand",(name, ctr) =>
                    ctr.GetNewConnectionAdapter(name, "*")},
                { "FunctionCharts.NewConnectionToChart",(name, ctr) => ctr.GetNewConnectionAdapter(name, null)},
                { "FunctionCharts.ValueInherited", (name, ctr) => new PropertyAdapterIsInherited(
                    name, ctr.Owner, DomainObjectIds.VariableMember.Attributes.Value,"UndoValueInherited")},
                { "FunctionCharts.UnitInherited", (name, ctr) => new PropertyAdapterIsInherited(
                    name, ctr.Owner, DomainObjectIds.VariableMember.Attributes.Unit,"UndoUnitInherited")},
                { "FunctionCharts.InvisibleInherited", (name, ctr) => new PropertyAdapterIsInherited(
                    name, ctr.Owner, DomainObjectIds.VariableMember.Attributes.Invisible,"UndoInvisible")},
                { "FunctionCharts.ForTestInherited", (name, ctr) => new PropertyAdapterIsInherited(
                    name, ctr.Owner, DomainObjectIds.VariableMember.Attributes.ForTest,"UndoForTest")},
                { "FunctionCharts.ValueInheritedImage", (name, ctr) => new PropertyAdapterIsInheritedImage(
                    name, ctr.Owner, DomainObjectIds.VariableMember.Attributes.Value)},
                { "FunctionCharts.UnitInheritedImage", (name, ctr) => new PropertyAdapterIsInheritedImage(
                    name, ctr.Owner, DomainObjectIds.VariableMember.Attributes.Unit)},
                { "FunctionCharts.InvisibleInheritedImage", (name, ctr) => new PropertyAdapterIsInheritedImage(
                    name, ctr.Owner, DomainObjectIds.VariableMember.Attributes.Invisible)},
                { "FunctionCharts.ForTestInheritedImage", (name, ctr) => new PropertyAdapterIsInheritedImage(
                    name, ctr.Owner, DomainObjectIds.VariableMember.Attributes.ForTest)},
                { "FunctionCharts.ForcingEnabled", (name, ctr) => new PropertyAdapterDomainConv(
                    name, ctr.Owner, DomainObjectIds.VariableMember.Attributes.ForcingEnabled,typeof(bool),
                    "UndoForcingEnabled", new BoolToEmptyStringConverter(),true) },
                { "FunctionCharts.ForcingEnabledFirstMember",(name, ctr) => 
                    new PropertyAdapterMainMember(name, ctr.Owner, ctr["FunctionCharts.ForcingEnabled"])},
                { "FunctionCharts.ForcingActive", (name, ctr) => new PropertyAdapterDomainConv(
                    name, ctr.Owner, DomainObjectIds.VariableMember.Attributes.ForcingActive,typeof(bool),
                    "UndoForcingActive", new BoolToEmptyStringConverter()) },
                { "FunctionCharts.ForcingActiveFirstMember",(name, ctr) => 
                    new PropertyAdapterMainMember(name, ctr.Owner, ctr["FunctionCharts.ForcingActive"])},
                { "FunctionCharts.ForceValue", (name, ctr) => new PropertyAdapterDomain(
                    name, ctr.Owner, DomainObjectIds.VariableMember.Attributes.ForceValue,typeof(string),"UndoForceValue")},
                { "FunctionCharts.ForceValueFirstMember",(name, ctr) => 
                    new PropertyAdapterMainMember(name, ctr.Owner, ctr["FunctionCharts.ForceValue"]) },
                { "FunctionCharts.LabelTextForceValue", (name, ctr) => new PropertyAdapterLabelText(
                    name, ctr.Owner, DomainObjectIds.VariableMember.Attributes.ForceValue,"ControlTextForceValue")},
                { "FunctionCharts.LabelTextForceValueFirstMember",(name, ctr) => 
                    new PropertyAdapterMainMember(name, ctr.Owner, ctr["FunctionCharts.LabelTextForceValue"]) },
                { "FunctionCharts.VariableFlags", (name, ctr) => new PropertyAdapterDomain(
                    name, ctr.Owner, DomainObjectIds.VariableMember.Attributes.VariableFlags,typeof(VariableFlags),null)},
                { "FunctionCharts.Comment",(name, ctr) =>
                        ctr.GetAdapterFromTargetContainer(name) ??
                        new PropertyAdapterComment(name, ctr.Owner, null, "UndoComment")},
                { "FunctionCharts.CommentInstanceOrType",
                    (name, ctr) => new PropertyAdapterInstanceOrType(name, ctr["FunctionCharts.Comment"],
                    ctr["FunctionCharts.CommentType"])},
                { "FunctionCharts.CommentInstanceOrTypeOrName",
                    (name, ctr) => new PropertyAdapterInstanceOrTypeOrName(name, ctr["FunctionCharts.Comment"],
                    ctr["FunctionCharts.CommentType"], ctr["FunctionCharts.Name"])},
                { "FunctionCharts.CommentType",(name,ctr) => ctr.GetTypeAdapter("FunctionCharts.Comment") },
                { "FunctionCharts.ValueType",
                    (name,ctr) => ctr.GetTypeAdapter("FunctionCharts.Value") },
                { "FunctionCharts.ValueTypeFirstMember",(name, ctr) => 
                    new PropertyAdapterMainMember(name, ctr.Owner, ctr["FunctionCharts.ValueType"]) },
                { "FunctionCharts.UnitType",
                    (name,ctr) => ctr.GetTypeAdapter("FunctionCharts.Unit") },
                { "FunctionCharts.ForTestType",
                    (name,ctr) => ctr.GetTypeAdapter("FunctionCharts.ForTest") },
                { "FunctionCharts.InvisibleType",
                    (name,ctr) => ctr.GetTypeAdapter("FunctionCharts.Invisible") },
                { "FunctionCharts.ParameterizableType",
                    (name,ctr) => (ctr.GetTypeAdapter("FunctionCharts.Parameterizable")) },
                { "FunctionCharts.ParameterizableTypeFirstMember",(name, ctr) => 
                    new PropertyAdapterMainMember(name, ctr.Owner, ctr["FunctionCharts.ParameterizableType"]) },
                { "FunctionCharts.AssignableType",
                    (name,ctr) => ctr.GetTypeAdapter("FunctionCharts.Assignable") },
                { "FunctionCharts.Negation", (name, ctr) => ConnectorHelper.IsSource(ctr.Owner) ? null :
                    new PropertyAdapterVariableNegation(name,ctr.Owner) },
                { "FunctionCharts.Layout",(name,ctr) =>
                    ctr.GetAdapterFromTargetContainer(name) ?? new PropertyAdapterObjectInfo(name,ctr.Owner,DomainObjectIds.VariableMember.ObjectInfo.Layout,
                    typeof(ObjectLayout), null) },
                { "FunctionCharts.VariableFirstMember",(name,ctr) => 
                    new PropertyAdapterMainMember(name, ctr.Owner, 
                        new PropertyAdapterConstant(name,ctr.Owner,typeof(IDomainObject),ctr.Owner)) },
                { "FunctionCharts.ReferencingVariable", (name,ctr) => ctr.GetAdapterFromTargetContainer(name) },
                { "ControlFlow.Statement", (name,ctr) => ctr["FunctionCharts.Name"]},
                { "ControlFlow.Position", (name,ctr) => new PropertyAdapterConstant(name,ctr.Owner,typeof(string),string.Empty)},
                { "ControlFlow.VariableOperand", (name,ctr) => 
                    new PropertyAdapterControlFlowOperand(name,ctr.Owner, ctr.Owner.GetRepresentative())},
                { "ControlFlow.OutputAssignments",(name,ctr) =>
                    new PropertyAdapterControlFlowOutputAssignments(name,ctr.Owner) },
                { "ControlFlow.IsInputAssignment",(name,ctr) =>
                    new PropertyAdapterIsInputAssignment(name,ctr.Owner) },
                { "Icon",(name,ctr) => ctr.GetAdapterFromTargetContainer(name) ??
                    new PropertyAdapterIcon(name, ctr.Owner) },
            };

        /// <summary>
        /// Builds the name property in three steps. An adapter from the target container, when
        /// present, wins over both local forms. Otherwise the variable's flags choose between a
        /// name taken from the parent object, used for array elements, and a plain string attribute
        /// on the variable with undo text "UndoName".
        /// </summary>
        private IPropertyAdapter GetNameAdapter(string name)
        {
            IPropertyAdapter adapter = GetAdapterFromTargetContainer(name);
            if (adapter != null)
            {
                return adapter;
            }
            // The test is bitwise, so other flags set alongside ArrayElement do not change the
            // outcome. Flags equal to 0 take the plain domain-attribute path.
            VariableFlags varFlags = (VariableFlags)Owner.GetAttribute(
                DomainObjectIds.VariableMember.Attributes.VariableFlags);
            if ((varFlags & VariableFlags.ArrayElement) != 0)
            {
                // For array elements the adapter is built on Owner.GetParent() rather than on the
                // variable itself.
                return new PropertyAdapterArrayElementName(name, Owner.GetParent(), 1);
            }
            return new PropertyAdapterDomain(name, Owner,
                1, typeof(string), "UndoName");
        }

        /// <summary>
        /// Follows the variable's DataType link to the type object and returns that object's
        /// property of the given name. Callers pass the instance property name, so
        /// "FunctionCharts.ValueType" resolves to the type's "FunctionCharts.Value".
        /// </summary>
        private IPropertyAdapter GetTypeAdapter(string name)
        {
            IDomainObject typeObj = Owner.GetLinkedObject(
                DomainObjectIds.VariableMember.Attributes.DataType);
            // The container is looked up as a service on the linked type object, not on Owner.
            IPropertyContainer container = Tools.GetService<IPropertyContainer>(typeObj);
            // When the type object offers no property container, every ...Type entry yields null,
            // and the same name can then fall through to CreateTargetAdapter in CreateAdapter.
            if (container == null)
            {
                return null;
            }
            // The property is created through the type's own container, so that container's
            // resolution rules apply, not this table's.
            return container[name];
        }

        /// <summary>
        /// Shared by the three new-connection names. The operand type is "*" for
        /// "NewConnectionToOperand", null for "NewConnectionToChart", and the text after the prefix
        /// for the dotted form. Whether the variable is a source is computed when the adapter is
        /// built, not each time it is read.
        /// </summary>
        private IPropertyAdapter GetNewConnectionAdapter(string name, string operandType)
        {
            return new PropertyAdapterDataFlowOperand(name,Owner,
                    ConnectorHelper.IsSource(Owner),Owner.GetRepresentative(),null,operandType, "UndoConnectorName");
        }

        #endregion
    }
}
