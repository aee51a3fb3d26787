/*
 * Gives names to the string keys and integer ids that block variable rows work with, so callers
 * use one constant instead of a literal. The string keys are plain literals, while every relation
 * and type id is an alias of a DomainObjectIds constant, so those ids follow the domain model when
 * it changes. Being const, each value is copied into the code that uses it at compile time.
 */
namespace Siemens.Welrator.FunctionCharts.Logic.Interfaces
{
    /// <summary>
    /// Property names (grid column ids) of a block variable row: "FunctionCharts.X", the first
    /// member variants "FunctionCharts.XFirstMember" (X1) and the control flow columns.
    /// </summary>
    internal static class FCAttributeType
    {
        /// <summary>
        /// These column ids have no FirstMember variant; only the value, unit, test and forcing
        /// groups below come in base and first-member pairs.
        /// </summary>
        public const string Name = "FunctionCharts.Name";
        public const string Type = "FunctionCharts.Type";
        public const string Comment = "FunctionCharts.Comment";
        public const string CommentInstanceOrType = "FunctionCharts.CommentInstanceOrType";
        public const string SectionType = "FunctionCharts.SectionType";
        public const string Address = "FunctionCharts.Address";
        public const string Family = "FunctionCharts.Family";
        public const string Negation = "FunctionCharts.Negation";
        public const string LogicalPath = "FunctionCharts.LogicalPath";
        public const string Invisible = "FunctionCharts.Invisible";
        public const string Value = "FunctionCharts.Value";
        public const string Value1 = "FunctionCharts.ValueFirstMember";
        public const string ValueInherited = "FunctionCharts.ValueInherited";
        public const string OnlineValue = "FunctionCharts.OnlineValue";
        public const string OfflineValue = "FunctionCharts.OfflineValue";
        public const string Unit = "FunctionCharts.Unit";
        public const string Unit1 = "FunctionCharts.UnitFirstMember";
        public const string ForTest = "FunctionCharts.ForTest";
        public const string ForTest1 = "FunctionCharts.ForTestFirstMember";
        public const string ForceValue = "FunctionCharts.ForceValue";
        public const string ForceValue1 = "FunctionCharts.ForceValueFirstMember";
        public const string ForcingActive = "FunctionCharts.ForcingActive";
        public const string ForcingActive1 = "FunctionCharts.ForcingActiveFirstMember";
        public const string ForcingEnabled = "FunctionCharts.ForcingEnabled";
        public const string ForcingEnabled1 = "FunctionCharts.ForcingEnabledFirstMember";
        /// <summary>
        /// The control flow columns use the ControlFlow prefix instead of FunctionCharts, so a
        /// check for the FunctionCharts prefix alone does not match them.
        /// </summary>
        public const string CFStatement = "ControlFlow.Statement";
        public const string CFProgram = "ControlFlow.Program";
        public const string CFTask = "ControlFlow.Task";
        public const string CFAdditionalTasks = "ControlFlow.AdditionalTasks";
        public const string CFVariableOperand = "ControlFlow.VariableOperand";
    }

    /// <summary>The relations a block variable row follows to its assignments and owners.</summary>
    internal static class FCRelationshipType
    {
        /// <summary>
        /// The first two are relations of a variable member to its IO assignments, as sink and as
        /// source; the next two lead from an IO assignment to its source and sink expressions.
        /// </summary>
        public const int VariableTableVariableDynamic = DomainObjectIds.VariableMember.Relations.IOAssignmentsAsSink;
        public const int AssignedOutputConnector = DomainObjectIds.VariableMember.Relations.IOAssignmentsAsSource;
        public const int AssignInInterconnection = DomainObjectIds.IOAssignment.Relations.SourceExpression;
        public const int InputVariableTableValue = DomainObjectIds.IOAssignment.Relations.SinkExpression;
        /// <summary>
        /// StatementOfStep reuses the Parent relation from DomainObjectIds.Common, and
        /// InstanceOfBlock the AssociatedStatement relation of a variable root.
        /// </summary>
        public const int StatementOfStep = DomainObjectIds.Common.Relations.Parent;
        public const int InstanceOfBlock = DomainObjectIds.VariableRoot.Relations.AssociatedStatement;
    }

    /// <summary>The resource tables the grid rows take their texts and images from.</summary>
    internal static class ResourceManagerName
    {
        /// <summary>
        /// Both names are namespace-qualified under Siemens.Welrator.FunctionCharts.Logic.Common
        /// and differ only in their last part.
        /// </summary>
        public const string GridResource = "Siemens.Welrator.FunctionCharts.Logic.Common.GridResource";
        public const string SharedResources = "Siemens.Welrator.FunctionCharts.Logic.Common.SharedResources";
    }
}

namespace Siemens.Welrator.FunctionCharts.Editor.Interfaces
{
    using DomainObjectIds = Siemens.Welrator.FunctionCharts.Logic.Interfaces.DomainObjectIds;

    /// <summary>The domain types a block variable row tells apart.</summary>
    internal static class FCObjectType
    {
        /// <summary>
        /// AssignInInterconnection here is the InputAssignment type id, while
        /// FCRelationshipType.AssignInInterconnection is an IOAssignment relation id; the two
        /// constants share a name but hold different kinds of id.
        /// </summary>
        public const int Block = DomainObjectIds.Invocation.Type;
        public const int TabView = DomainObjectIds.LoupeChart.Type;
        public const int BlockVariable = DomainObjectIds.VariableMember.Type;
        public const int ConnectorBoxPin = DomainObjectIds.HardReference.Type;
        public const int AssignExternal = DomainObjectIds.IOAssignment.Type;
        public const int AssignInInterconnection = DomainObjectIds.InputAssignment.Type;
        public const int AssignOut = DomainObjectIds.OutputAssignment.Type;
        public const int ChainStep = DomainObjectIds.Step.Type;
    }
}
