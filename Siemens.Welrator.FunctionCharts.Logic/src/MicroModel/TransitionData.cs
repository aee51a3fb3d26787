/*
 * Declares the type id, three attribute ids, a target attribute set and the Parent relation for
 * this object kind, each built once into a static readonly field.
 */
using System.Diagnostics.CodeAnalysis;
using Siemens.Automation.MicroFrame;
using Siemens.Automation.MicroFrame.Internal;
using Siemens.Automation.AdvancedProtection;
using Siemens.Automation.ObjectFrame.Meta;

namespace Siemens.Welrator.FunctionCharts.MicroModel
{
    internal static class TransitionData
    {
        public static readonly MicroTypeId TypeId = GeneratedCodeHelper.CreateTypeId(5304585);

        public static class Attributes
        {
            /// <summary>
            /// Name and Comment use 1 and 2 here, as in StepData, but 3 and 4 in CallData. Equal
            /// names therefore do not imply equal numbers across classes.
            /// </summary>
            internal static readonly MicroAttributeId Name = GeneratedCodeHelper.CreateAttributeId(1);
            internal static readonly MicroAttributeId Comment = GeneratedCodeHelper.CreateAttributeId(2);
            internal static readonly MicroAttributeId ConditionLoupe = GeneratedCodeHelper.CreateAttributeId(3);
        }

        public static class AttributeSets
        {
            internal static readonly MicroAttributeSetId TargetAttributes = GeneratedCodeHelper.CreateAttributeSetId(1);
        }

        public static class Relations
        {
            public static readonly MicroRelationId Parent = GeneratedCodeHelper.CreateRelationId(-1);
        }
    }
}
