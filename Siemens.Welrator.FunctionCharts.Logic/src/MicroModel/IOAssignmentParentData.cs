/*
 * Gives the type id of one model type and its two relation ids, IOAssignments with argument 1 and
 * Parent with argument -1, as static readonly fields read through the nested Relations class.
 */
using Siemens.Automation.MicroFrame;
using Siemens.Automation.MicroFrame.Internal;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.FunctionCharts.Logic;

namespace Siemens.Welrator.FunctionCharts.MicroModel
{
    internal static class IOAssignmentParentData 
    {
        public static readonly MicroTypeId TypeId = GeneratedCodeHelper.CreateTypeId(5304337);

        public static class Relations 
        {
            internal static readonly MicroRelationId IOAssignments = GeneratedCodeHelper.CreateRelationId(1);

            public static readonly MicroRelationId Parent = GeneratedCodeHelper.CreateRelationId(-1);
        }
    }
}
