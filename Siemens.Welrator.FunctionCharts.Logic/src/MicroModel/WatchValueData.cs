/*
 * Gives the type id of one model type and two relation ids, Expression with argument 1 and Parent
 * with argument -1, read through the nested Relations class.
 */
using Siemens.Automation.MicroFrame;
using Siemens.Automation.MicroFrame.Internal;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.FunctionCharts.Logic;

namespace Siemens.Welrator.FunctionCharts.MicroModel
{
    internal static class WatchValueData 
    {
        public static readonly MicroTypeId TypeId = GeneratedCodeHelper.CreateTypeId(5304344);

        public static class Relations 
        {
            internal static readonly MicroRelationId Expression = GeneratedCodeHelper.CreateRelationId(1);

            public static readonly MicroRelationId Parent = GeneratedCodeHelper.CreateRelationId(-1);
        }
    }
}
