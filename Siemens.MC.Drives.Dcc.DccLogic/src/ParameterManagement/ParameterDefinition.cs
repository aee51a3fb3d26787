using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Dcc.Common.DataType;

namespace Siemens.MC.Drives.Dcc.DccLogic.ParameterManagement
{
    /// <summary>
    /// Struct to store a mapping between a parameter an a dcc parameter description.
    /// </summary>
    public struct ParameterDefinition
    {
        /// <summary>
        /// A default-constructed value holds a null description, so ParameterNumber then
        /// dereferences null.
        /// </summary>
        private DccParameterDescriptionHolder m_DccParameter;
        
        /// <summary>
        /// Specifies a parameter definiton for the given parameter description.
        /// </summary>
        /// <param name="parameterDescription"></param>
        public ParameterDefinition(DccParameterDescriptionHolder parameterDescription)
        {
            this.m_DccParameter = parameterDescription;
        }

        public DccParameterDescriptionHolder DccParameter
        {
            get
            {
                return m_DccParameter;
            }
        }

        public ushort ParameterNumber
        {
            get
            {
                return m_DccParameter.ParameterNumber;
            }
        }

        /// <summary>
        /// True only for DccDataType.None when the pin is not an interconnectable input. None as a
        /// plain input or output gives true, None as an interconnectable input gives false, and any
        /// other data type gives false.
        /// </summary>
        internal static bool HasParameterBitNumber(DccDataType pinDataType, bool isBico, bool isInput)
        {
            return (pinDataType == DccDataType.None) && !(isBico && isInput);
        }
    }
}
