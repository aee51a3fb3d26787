using System.Collections.Generic;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Dcc.Common.DataType;

namespace Siemens.MC.Drives.Dcc.DccLogic.ParameterManagement
{
    /// <summary>
    /// Builds the description of a DCC parameter, from a pin's DCC data type or from the drive's
    /// own types.
    /// </summary>
    internal interface IParameterDescriptionFactory
    {
        DccParameterDescriptionHolder CreateDccParameterDescriptionHolder(ushort parameterNumber,
            string description, DccDataType pinDataType, bool isBico, bool isInput, object defaultValue, object minValue, object maxValue, string unitDescription);

        DccParameterDescriptionHolder CreateDccParameterDescriptionHolder(ushort parameterNumber,
            string description, acxdatatype acxDataType, acxdisplaytype acxDisplayType, sbyte acxDecimalPlaces,
            bool isInput, BicoInputType bicoInputType, BicoOutputFlags bicoOutputFlags,
            object defaultValue, object minValue, object maxValue, uint? usedBitsMask = null, Dictionary<int, string> enumValuesAndTexts = null);
    }
}
