/*
 * Groups charts under one drive object; chart navigation reads the drive object here.
 */
using System.Collections.Generic;

namespace Siemens.MC.Drives.Dcc.DccLogic.Common
{
    public interface IChartContainer : IDccObject, ILayeredLogic<IChartContainer>
    {
        IDriveObject DriveObject { get; }
        IEnumerable<IChart> Charts { get; }
    }
}
