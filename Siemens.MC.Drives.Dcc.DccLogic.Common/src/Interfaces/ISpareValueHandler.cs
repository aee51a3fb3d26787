using System;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;

namespace Siemens.MC.Drives.Dcc.DccLogic.Common.ESAdapter.Interfaces
{
    /// <summary>
    /// Spare value handler to set spare value in a single place
    /// </summary>
    public interface ISpareValueHandler
    {
        /// <summary>
        /// Gets spare value
        /// </summary>
        /// <returns>Spare value</returns>
        object GetSpareValue(DccParameterIdentifier inputDccParameterIdentifier);
        /// <summary>
        /// Sets Spare Value
        /// </summary>
        /// <param name="value"></param>
        void SetSpareValue(DccParameterIdentifier inputDccParameterIdentifier, ValueType value);
    }
}
