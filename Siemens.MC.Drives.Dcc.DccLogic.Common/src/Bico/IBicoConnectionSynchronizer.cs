/*
 * Declares the callbacks that receive parameter value changes, parameter structure changes (with a
 * separate write-mode variant) and BiCo changes, given either as parameter identifiers or as a
 * reasoned notification.
 */
using System.Collections.Generic;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;

namespace Siemens.MC.Drives.Dcc.DccLogic.Common.ESAdapter.Bico
{
    public interface IBicoConnectionSynchronizer
    {
        void OnParameterValueChanged(IEnumerable<DccParameterIdentifier> getFilterParameters);

        void OnParameterStructureChanged(DccAcxReasonedNotification structChangeNotification);

        void OnBicoChanged(IEnumerable<DccParameterIdentifier> changedParameters);

        void OnParameterStructureChangedWriteMode(DccAcxReasonedNotification structChangeNotification);
    }
}
