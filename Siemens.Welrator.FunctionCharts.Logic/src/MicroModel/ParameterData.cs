/*
 * Collects the identifiers for one model type: its type id, fourteen attribute ids, a
 * TargetAttributes set id and seven relation ids. The System import serves the Obsolete attributes
 * on the first two attribute ids. The relations combine Parent, the 11 to 15 group shared with
 * ExpressionData, and a Parameters relation.
 */
using System;
using Siemens.Automation.MicroFrame;
using Siemens.Automation.MicroFrame.Internal;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.FunctionCharts.Logic;

namespace Siemens.Welrator.FunctionCharts.MicroModel
{
    internal static class ParameterData 
    {
        public static readonly MicroTypeId TypeId = GeneratedCodeHelper.CreateTypeId(5304336);

        public static class Attributes 
        {
            /// <summary>
            /// IOIndex is marked Obsolete, so any code that reads it gets a build warning; the
            /// field still yields argument 1 if used.
            /// </summary>
            [Obsolete("This element is marked as 'obsolete' in the meta model and will possibly be removed in a future version. Its use should be avoided.")]
            internal static readonly MicroAttributeId IOIndex = GeneratedCodeHelper.CreateAttributeId(1);

            /// <summary>
            /// Number carries the same Obsolete mark as IOIndex; the unmarked attributes begin at
            /// Comment, argument 3.
            /// </summary>
            [Obsolete("This element is marked as 'obsolete' in the meta model and will possibly be removed in a future version. Its use should be avoided.")]
            internal static readonly MicroAttributeId Number = GeneratedCodeHelper.CreateAttributeId(2);

            internal static readonly MicroAttributeId Comment = GeneratedCodeHelper.CreateAttributeId(3);

            internal static readonly MicroAttributeId TypeName = GeneratedCodeHelper.CreateAttributeId(4);

            internal static readonly MicroAttributeId Value = GeneratedCodeHelper.CreateAttributeId(5);

            internal static readonly MicroAttributeId Unit = GeneratedCodeHelper.CreateAttributeId(6);

            internal static readonly MicroAttributeId Invisible = GeneratedCodeHelper.CreateAttributeId(7);

            internal static readonly MicroAttributeId ForTest = GeneratedCodeHelper.CreateAttributeId(8);

            internal static readonly MicroAttributeId Flags = GeneratedCodeHelper.CreateAttributeId(9);

            internal static readonly MicroAttributeId Disabled = GeneratedCodeHelper.CreateAttributeId(10);

            internal static readonly MicroAttributeId ForcingEnabled = GeneratedCodeHelper.CreateAttributeId(11);

            internal static readonly MicroAttributeId ForcingActive = GeneratedCodeHelper.CreateAttributeId(12);

            internal static readonly MicroAttributeId ForceValue = GeneratedCodeHelper.CreateAttributeId(13);

            /// <summary>
            /// ParameterInfo jumps to argument 31, the same argument that InvocationData and
            /// ParameterParentData use for their own ParameterInfo; arguments 14 to 30 are not
            /// declared here.
            /// </summary>
            internal static readonly MicroAttributeId ParameterInfo = GeneratedCodeHelper.CreateAttributeId(31);

        }

        public static class AttributeSets 
        {
            internal static readonly MicroAttributeSetId TargetAttributes = GeneratedCodeHelper.CreateAttributeSetId(1);
        }

        public static class Relations 
        {
            public static readonly MicroRelationId Parent = GeneratedCodeHelper.CreateRelationId(-1);

            internal static readonly MicroRelationId IOAssignmentsAsSource = GeneratedCodeHelper.CreateRelationId(11);

            internal static readonly MicroRelationId IOAssignmentsAsSink = GeneratedCodeHelper.CreateRelationId(12);

            internal static readonly MicroRelationId ForcedUnit = GeneratedCodeHelper.CreateRelationId(13);

            internal static readonly MicroRelationId ReferencedUnit = GeneratedCodeHelper.CreateRelationId(14);

            internal static readonly MicroRelationId HardReferences = GeneratedCodeHelper.CreateRelationId(15);

            /// <summary>
            /// Parameters is declared last but takes argument 1, below the 11 to 15 group, so the
            /// order of fields in the class does not set the id.
            /// </summary>
            internal static readonly MicroRelationId Parameters = GeneratedCodeHelper.CreateRelationId(1);
        }
    }
}
