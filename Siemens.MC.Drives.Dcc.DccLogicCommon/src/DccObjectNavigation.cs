/*
 * Extension methods that find the drive object owning a pin or a chart.
 */
using Siemens.MC.Drives.Dcc.Common.Tools;

namespace Siemens.MC.Drives.Dcc.DccLogic.Common
{
    public static class DccObjectNavigation
    {

        public static IDriveObject GetDriveObject(this IPin pin)
        {
            ArgumentForSQ.VerifyNotNull(pin, nameof(pin));

            // Goes from pin to block to chart, then from chart to container to drive object; only
            // the argument itself is checked.
            return pin.Block.Chart.GetDriveObject();
        }

        public static IDriveObject GetDriveObject(this IChart chart)
        {
            ArgumentForSQ.VerifyNotNull(chart, nameof(chart));

            return chart.ChartContainer.DriveObject;
        }
    }
}
