/*
 * Chart container with no charts. It reports the drive object it was built with, and PeelAs
 * succeeds only for types this class satisfies. The availability proxy hands it out while no real
 * container exists.
 */
using System.Collections.Generic;
using Siemens.MC.Drives.Dcc.DccLogic.Common;

namespace Siemens.MC.Drives.Dcc.Openness
{
    internal class DummyChartContainer: IChartContainer
    {
        private readonly IDriveObject m_DriveObject;

        public DummyChartContainer(IDriveObject driveObject)
        {
            m_DriveObject = driveObject;
        }

        public IDriveObject DriveObject
        {
            get { return m_DriveObject; }
        }

        public IEnumerable<IChart> Charts
        {
            // An iterator with yield break gives an empty, non-null sequence.
            get { yield break; }
        }

        public TSoughtImplementation PeelAs<TSoughtImplementation>() where TSoughtImplementation : class, IChartContainer
        {
            return this as TSoughtImplementation;
        }
    }

}
