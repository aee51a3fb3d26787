/*
 * Declares how BiCo connections are refreshed: for a set of changed sinks on one drive object, for
 * all connections at once, or for one sink against a given BiCo server adapter.
 */
using System.Collections.Generic;
using Siemens.Automation.ObjectFrame;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Bico;

namespace Siemens.MC.Drives.Dcc.DccLogic.Common.ESAdapter.Bico
{
    public interface IBicoConnectionRefresher
    {
        void RefreshConnectionsForGivenSinks(ICoreObject driveObject, IEnumerable<DccParameterIdentifier> changedBicoSinks);

        void RefreshAllBicoConnections();

        void RefreshConnectionForGivenSink(ICoreObject sinkDriveObject, DccParameterIdentifier sinkParameterId, IDccBicoServerAdapter bicoServer);
    }
}
