/*
 * Declares the fixed identifiers for one MicroFrame object kind: a type id, a target attribute set
 * and two relations. Each is created once into a static readonly field through
 * GeneratedCodeHelper.
 */
using System.Diagnostics.CodeAnalysis;
using Siemens.Automation.MicroFrame;
using Siemens.Automation.MicroFrame.Internal;
using Siemens.Automation.ObjectFrame.Meta;

namespace Siemens.Welrator.FunctionCharts.MicroModel
{
    internal static class AlternativeBranchData
    {
        public static readonly MicroTypeId TypeId = GeneratedCodeHelper.CreateTypeId(5304587);

        public static class AttributeSets
        {
            internal static readonly MicroAttributeSetId TargetAttributes = GeneratedCodeHelper.CreateAttributeSetId(1);
        }

        public static class Relations
        {
            /// <summary>
            /// Parent is the only public id here and uses -1, unlike the positive child relation
            /// ids.
            /// </summary>
            public static readonly MicroRelationId Parent = GeneratedCodeHelper.CreateRelationId(-1);
            internal static readonly MicroRelationId Sequences = GeneratedCodeHelper.CreateRelationId(1);
        }
    }
}
