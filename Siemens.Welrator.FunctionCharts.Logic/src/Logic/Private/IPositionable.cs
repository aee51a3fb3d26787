/*
 * Declares what an object needs in order to be placed and moved: a display location and size, the
 * domain object behind it, its wiring chart, and operations for changing partition and for
 * copying.
 */
using System.Drawing;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    internal interface IPositionable
    {
        Point DisplayLocation { get; }

        Size DisplaySize { get; }

        IDomainObject DomainObject { get; }

        int LocationAttribute { get; }

        int SizeAttribute { get; }

        int PartitionIdAttribute { get; }

        IDomainObject GetWiringChart();

        IEsResult MoveToPartition(object partitionId);

        IDomainObject GetSourceForCopying();
        
        IPositionable CreatePositionableOfCopy(IDomainObject copy);
    }
}
