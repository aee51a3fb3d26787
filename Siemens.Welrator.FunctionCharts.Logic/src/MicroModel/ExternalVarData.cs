/*
 * Supplies the type id of one model type and its relation ids: Parent, plus five relations
 * numbered 11 to 15 that match ExpressionData's set by name and argument.
 */
using Siemens.Automation.MicroFrame;
using Siemens.Automation.MicroFrame.Internal;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.FunctionCharts.Logic;

namespace Siemens.Welrator.FunctionCharts.MicroModel
{
    internal static class ExternalVarData 
    {
        public static readonly MicroTypeId TypeId = GeneratedCodeHelper.CreateTypeId(5304342);

        public static class Relations 
        {
            /// <summary>
            /// Parent is declared public while its siblings are internal. ExternalVarData itself is
            /// internal, so none of these fields is visible outside the assembly.
            /// </summary>
            public static readonly MicroRelationId Parent = GeneratedCodeHelper.CreateRelationId(-1);

            internal static readonly MicroRelationId IOAssignmentsAsSource = GeneratedCodeHelper.CreateRelationId(11);

            internal static readonly MicroRelationId IOAssignmentsAsSink = GeneratedCodeHelper.CreateRelationId(12);

            internal static readonly MicroRelationId ForcedUnit = GeneratedCodeHelper.CreateRelationId(13);

            internal static readonly MicroRelationId ReferencedUnit = GeneratedCodeHelper.CreateRelationId(14);

            internal static readonly MicroRelationId HardReferences = GeneratedCodeHelper.CreateRelationId(15);
        }
    }
}
