using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;

namespace Siemens.MC.Drives.Dcc.DccLogic.Gen2
{
    /// <summary>
    /// This class provides the data type of IO pins of current generation.
    /// </summary>
    internal class PinDataTypeProviderGen2 : PinDataTypeProviderBase
    {
        /// <summary>
        /// All behaviour comes from the base class; this generation adds none of its own.
        /// </summary>
        public PinDataTypeProviderGen2(UBlockPin pin) : base(pin)
        {
        }
    }
}
