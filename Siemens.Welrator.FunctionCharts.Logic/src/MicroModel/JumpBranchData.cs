/*
 * Defines the MicroFrame type id, one target attribute set and three relation ids for this object
 * kind, each held in a static readonly field created by GeneratedCodeHelper.
 */
using System.Diagnostics.CodeAnalysis;
using Siemens.Automation.MicroFrame;
using Siemens.Automation.MicroFrame.Internal;
using Siemens.Automation.ObjectFrame.Meta;

namespace Siemens.Welrator.FunctionCharts.MicroModel
{
    internal static class JumpBranchData
    {
        public static readonly MicroTypeId TypeId = GeneratedCodeHelper.CreateTypeId(5304589);

        public static class AttributeSets
        {
            internal static readonly MicroAttributeSetId TargetAttributes = GeneratedCodeHelper.CreateAttributeSetId(1);
        }

        public static class Relations
        {
            /// <summary>
            /// Step and Jumps take 1 and 2. Parent keeps -1, the value every class in this
            /// namespace uses for Parent.
            /// </summary>
            internal static readonly MicroRelationId Step = GeneratedCodeHelper.CreateRelationId(1);
            internal static readonly MicroRelationId Jumps = GeneratedCodeHelper.CreateRelationId(2);
            public static readonly MicroRelationId Parent = GeneratedCodeHelper.CreateRelationId(-1);
        }
    }
}
