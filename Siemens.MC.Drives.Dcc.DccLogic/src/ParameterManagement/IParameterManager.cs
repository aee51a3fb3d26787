using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Bico;

namespace Siemens.MC.Drives.Dcc.DccLogic.ParameterManagement
{
    /// <summary>
    /// Writes parameter values of a drive object (offline, mirrored online, or silenced).
    /// </summary>
    internal interface IParameterManager
    {
        void ChangeParameterValue(DccBicoAddress bicoAddress, object value);

        bool ChangeParameterValue(DccParameterIdentifier paramId, object value);
    }
}
