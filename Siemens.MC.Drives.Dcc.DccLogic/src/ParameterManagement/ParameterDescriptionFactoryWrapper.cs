/*
 * Adapts the parameter description factory to IParameterDescriptionFactory. One overload turns a
 * DCC pin data type into the acx data type, display type and decimal places and derives a
 * used-bits mask. The other passes acx-typed arguments straight through.
 */
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Dcc.Common.DataType;
using System.Collections.Generic;

namespace Siemens.MC.Drives.Dcc.DccLogic.ParameterManagement
{
    /// <summary>
    /// Converts the parameters in a data type independand description
    /// </summary>
    internal class ParameterDescriptionFactoryWrapper : IParameterDescriptionFactory
    {
        private readonly ParameterDescriptionFactory m_SdrParamDescFactory;

        public ParameterDescriptionFactoryWrapper(ParameterDescriptionFactory sdrFactory)
        {
            this.m_SdrParamDescFactory = sdrFactory;
        }

        /// <summary>
        /// The data type drives three DataTypeHelper lookups, and the mask is 1 only when
        /// HasParameterBitNumber holds, meaning the type is DccDataType.None and the pin is not
        /// both BiCo and input. For example, None with isBico true and isInput false gives mask 1,
        /// while None as a BiCo input, or any other data type, leaves the mask null.
        /// </summary>
        public DccParameterDescriptionHolder CreateDccParameterDescriptionHolder(ushort parameterNumber, 
            string description, DccDataType pinDataType, bool isBico, bool isInput, object defaultValue, object minValue, object maxValue, string unitDescription)
        {
            DccDataType dataType = pinDataType;

            acxdatatype acxType = DataTypeHelper.GetAcxDataType(dataType);
            acxdisplaytype acxDisplayType = DataTypeHelper.GetAcxDisplayType(dataType);
            sbyte acxDecimalPlaces = DataTypeHelper.GetAcxDecimalPlaces(dataType);
            uint? usedBitsMask = null;
            if(ParameterDefinition.HasParameterBitNumber(dataType, isBico, isInput))
            {
                usedBitsMask = 1;
            }
            var paramDesc = m_SdrParamDescFactory.CreateDccParameterDescriptionHolder(parameterNumber, description,
                acxType, acxDisplayType, acxDecimalPlaces, isBico, isInput, defaultValue, minValue, maxValue, usedBitsMask, unitDescription);

            return paramDesc;
        }
        #region Variant of IParameterDescriptionFactory.CreateDccParameterDescriptionHolder(...)
        // Variant of IParameterDescriptionFactory.CreateDccParameterDescriptionHolder(...)

        public DccParameterDescriptionHolder CreateDccParameterDescriptionHolder(ushort parameterNumber,
            string description, acxdatatype acxDataType, acxdisplaytype acxDisplayType, sbyte acxDecimalPlaces,
            bool isInput, BicoInputType bicoInputType, BicoOutputFlags bicoOutputFlags,
            object defaultValue, object minValue, object maxValue, uint? usedBitsMask = null, Dictionary<int, string> enumValuesAndTexts = null)
        {

            // Forwards every argument unchanged, including the optional mask and enum texts, so no
            // type conversion or mask derivation happens here.
            var paramDesc = m_SdrParamDescFactory.CreateDccParameterDescriptionHolder(parameterNumber, description,
                acxDataType, acxDisplayType, acxDecimalPlaces, isInput, bicoInputType, bicoOutputFlags,
                defaultValue, minValue, maxValue, usedBitsMask, enumValuesAndTexts);

            return paramDesc;
        }

        #endregion

    }
}
