/*
 * Provides the type id of one model type, its ParameterInfo attribute id, the Parent and
 * Parameters relation ids, and one hosted local type id.
 */
using Siemens.Automation.MicroFrame;
using Siemens.Automation.MicroFrame.Internal;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.FunctionCharts.Logic;

namespace Siemens.Welrator.FunctionCharts.MicroModel
{
    internal static class InvocationData 
    {
        public static readonly MicroTypeId TypeId = GeneratedCodeHelper.CreateTypeId(5304334);

        public static class Attributes 
        {
            internal static readonly MicroAttributeId ParameterInfo = GeneratedCodeHelper.CreateAttributeId(31);

        }

        public static class Relations 
        {
            public static readonly MicroRelationId Parent = GeneratedCodeHelper.CreateRelationId(-1);

            internal static readonly MicroRelationId Parameters = GeneratedCodeHelper.CreateRelationId(1);
        }

        public static class HostedTypes 
        {
            /// <summary>
            /// Inside HostedTypes the simple name ParameterData binds to this field, not to the
            /// ParameterData class in the same namespace, so code here must qualify the class to
            /// reach it.
            /// </summary>
            internal static readonly LocalTypeId ParameterData = GeneratedCodeHelper.CreateLocalTypeId(1);
        }
    }
}
