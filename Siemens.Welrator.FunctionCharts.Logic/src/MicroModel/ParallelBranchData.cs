/*
 * Holds the MicroFrame type id, a target attribute set and the Parent and Sequences relations for
 * this object kind. The set and relation numbers match AlternativeBranchData, and only the type id
 * differs between the two.
 */
using System.Diagnostics.CodeAnalysis;
using Siemens.Automation.MicroFrame;
using Siemens.Automation.MicroFrame.Internal;
using Siemens.Automation.ObjectFrame.Meta;

namespace Siemens.Welrator.FunctionCharts.MicroModel
{
    internal static class ParallelBranchData
    {
        public static readonly MicroTypeId TypeId = GeneratedCodeHelper.CreateTypeId(5304586);

        public static class AttributeSets
        {
            internal static readonly MicroAttributeSetId TargetAttributes = GeneratedCodeHelper.CreateAttributeSetId(1);
        }

        public static class Relations
        {
            public static readonly MicroRelationId Parent = GeneratedCodeHelper.CreateRelationId(-1);
            internal static readonly MicroRelationId Sequences = GeneratedCodeHelper.CreateRelationId(1);
        }
    }
}
