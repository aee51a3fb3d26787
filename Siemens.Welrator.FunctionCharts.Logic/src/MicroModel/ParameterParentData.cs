/*
 * Defines the type id of one model type and its ParameterInfo attribute id, with argument 31 as in
 * InvocationData and ParameterData. It also holds the Parameters and Parent relation ids, with
 * arguments 1 and -1.
 */
using Siemens.Automation.MicroFrame;
using Siemens.Automation.MicroFrame.Internal;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.FunctionCharts.Logic;

namespace Siemens.Welrator.FunctionCharts.MicroModel
{
    internal static class ParameterParentData 
    {
        public static readonly MicroTypeId TypeId = GeneratedCodeHelper.CreateTypeId(5304335);

        public static class Attributes 
        {
            internal static readonly MicroAttributeId ParameterInfo = GeneratedCodeHelper.CreateAttributeId(31);

        }

        public static class Relations 
        {
            internal static readonly MicroRelationId Parameters = GeneratedCodeHelper.CreateRelationId(1);

            public static readonly MicroRelationId Parent = GeneratedCodeHelper.CreateRelationId(-1);
        }
    }
}
