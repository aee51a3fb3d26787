/*
 * Binds a GlobalPinId to a parameter number and to the kind of parameter it is; all three values
 * are fixed at construction.
 */
namespace Siemens.MC.Drives.Dcc.Ydb.PublicData
{
    public class PinParameter
    {
        #region Properties

        public GlobalPinId Pin { get; }

        public ushort ParameterNumber { get; }

        public ConnectPinParameterType ParameterType { get; }

        #endregion

        #region Constructor

        public PinParameter(GlobalPinId instanceId, ushort parameterNumber, ConnectPinParameterType parameterType)
        {
            Pin = instanceId;
            ParameterType = parameterType;
            ParameterNumber = parameterNumber;
        }

        #endregion

        #region ConnectPinParameterType enum

        /// <summary>
        /// Bico and Bus are aliases equal to BICO (0) and PARAMETER (1), so they compare equal to
        /// those members. UNKNOWN is 3, and no member has the value 2.
        /// </summary>
        public enum ConnectPinParameterType : int
        {
            BICO = 0,
            PARAMETER = 1,
            UNKNOWN = 3,
            Bico = BICO,
            Bus = PARAMETER
        }

        #endregion
    }
}
