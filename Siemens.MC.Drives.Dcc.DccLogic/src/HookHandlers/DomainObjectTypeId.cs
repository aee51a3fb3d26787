/*
 * Maps the chart-editor terms the hook handlers use onto the type ids of function-chart domain
 * objects, so a domain object's type id can be cast to a value of this enum.
 */
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.MC.Drives.Dcc.DccLogic.HookHandlers
{
    /// <summary>
    /// The chart objects the hooks react to, by their domain object type.
    /// </summary>
    internal enum DomainObjectTypeId
    {
        ChartContainer = DomainObjectIds.Resource.Type,
        Declarations = DomainObjectIds.Declarations.Type,
        Chart = DomainObjectIds.Program.Type,
        ChartInterface = DomainObjectIds.IOVariable.Type,
        ChartBlock = DomainObjectIds.VariableRoot.Type,
        BlockPin = DomainObjectIds.VariableMember.Type,
        /// <summary>
        /// A connection is an input assignment, while a chart's inbound connection is an output
        /// assignment.
        /// </summary>
        Connection = DomainObjectIds.InputAssignment.Type,
        ChartInConnection = DomainObjectIds.OutputAssignment.Type,
        TextBlock = DomainObjectIds.TextBlock.Type
    }
}
