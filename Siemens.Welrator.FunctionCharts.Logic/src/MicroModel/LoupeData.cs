/*
 * Gathers the identifiers for this object kind: its MicroFrame type id, eight LocalTypeId values
 * for the types listed under HostedTypes, and twelve relation ids. Each value is created once into
 * a static readonly field by a GeneratedCodeHelper call with a literal argument, so no field
 * depends on another or on the order of initialization.
 */
using System.Diagnostics.CodeAnalysis;
using Siemens.Automation.MicroFrame;
using Siemens.Automation.MicroFrame.Internal;
using Siemens.Automation.AdvancedProtection;
using Siemens.Automation.ObjectFrame.Meta;

namespace Siemens.Welrator.FunctionCharts.MicroModel
{
    internal static class LoupeData
    {
        public static readonly MicroTypeId TypeId = GeneratedCodeHelper.CreateTypeId(5304591);

        public static class HostedTypes
        {
            /// <summary>
            /// Hosted type numbers run from 1 to 8, and IOVariableData, declared last, holds 1.
            /// These numbers belong to this host, so TextBlockData is 4 here but 1 in
            /// SequencerData.
            /// </summary>
            internal static readonly LocalTypeId InputAssignmentData = GeneratedCodeHelper.CreateLocalTypeId(2);
            internal static readonly LocalTypeId OutputAssignmentData = GeneratedCodeHelper.CreateLocalTypeId(3);
            internal static readonly LocalTypeId TextBlockData = GeneratedCodeHelper.CreateLocalTypeId(4);
            internal static readonly LocalTypeId ParameterData = GeneratedCodeHelper.CreateLocalTypeId(5);
            internal static readonly LocalTypeId FcCallData = GeneratedCodeHelper.CreateLocalTypeId(6);
            internal static readonly LocalTypeId HardReferenceData = GeneratedCodeHelper.CreateLocalTypeId(7);
            internal static readonly LocalTypeId SymbolicReferenceData = GeneratedCodeHelper.CreateLocalTypeId(8);
            internal static readonly LocalTypeId IOVariableData = GeneratedCodeHelper.CreateLocalTypeId(1);
        }

        public static class Relations
        {
            /// <summary>
            /// Relation numbers are not contiguous: 1 to 4, 10 to 14, 20 and 21 are used, plus -1
            /// for Parent. A new relation needs a number not in this list, or it will share an id
            /// with an existing field.
            /// </summary>
            internal static readonly MicroRelationId Statements = GeneratedCodeHelper.CreateRelationId(20);
            internal static readonly MicroRelationId HardReferences = GeneratedCodeHelper.CreateRelationId(21);
            public static readonly MicroRelationId Parent = GeneratedCodeHelper.CreateRelationId(-1);
            internal static readonly MicroRelationId TextBlocks = GeneratedCodeHelper.CreateRelationId(2);
            internal static readonly MicroRelationId IOAssignmentsAsSource = GeneratedCodeHelper.CreateRelationId(3);
            internal static readonly MicroRelationId IOAssignmentsAsSink = GeneratedCodeHelper.CreateRelationId(4);
            internal static readonly MicroRelationId IOAssignments = GeneratedCodeHelper.CreateRelationId(1);
            internal static readonly MicroRelationId ForcedExpressions = GeneratedCodeHelper.CreateRelationId(11);
            internal static readonly MicroRelationId ReferencedExpressions = GeneratedCodeHelper.CreateRelationId(12);
            internal static readonly MicroRelationId SymbolicReferences = GeneratedCodeHelper.CreateRelationId(13);
            internal static readonly MicroRelationId WatchValues = GeneratedCodeHelper.CreateRelationId(14);
            internal static readonly MicroRelationId IOVariables = GeneratedCodeHelper.CreateRelationId(10);
        }
    }
}
