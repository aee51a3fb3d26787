using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Dcc.DccLogic.Common.ESAdapter.Interfaces;
using System;

namespace Siemens.MC.Drives.Dcc.DccLogic.Gen2.ESAdapter.Bico
{
   /// <summary>
   /// Gen2 keeps no spare values. GetSpareValue always returns an empty string, never null, and
   /// SetSpareValue discards its input.
   /// </summary>
   internal class SpareValueHandlerGen2 : ISpareValueHandler
    {
        /// <summary>
        /// Gets the spare value.
        /// </summary>
        /// <param name="inputDccParameterIdentifier">The dcc parameter.</param>
        /// <returns>The spare value.</returns>
        public object GetSpareValue(DccParameterIdentifier inputDccParameterIdentifier)
        {
            return String.Empty; // this is Gen1 implemantion, in gen 2 we do not need it.
        }

        /// <summary>
        /// Sets the spare value.
        /// </summary>
        /// <param name="inputDccParameterIdentifier">The dcc parameter.</param>
        /// <param name="value">The value.</param>
        public void SetSpareValue(DccParameterIdentifier inputDccParameterIdentifier, ValueType value)
        {
            //Not needed for Gen2 at the moment. Only used by Gen1
        }
    }
}
