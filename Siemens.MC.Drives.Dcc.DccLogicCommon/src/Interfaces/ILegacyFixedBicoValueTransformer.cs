using System.Collections.Generic;

namespace Siemens.MC.Drives.Dcc.DccLogic.Common.Interfaces
{
    /// <summary>
    /// LegacyFixedBicoValueTransformer applies this only to formats up to 3.0, and only to BICO
    /// input parameters.
    /// </summary>
    public interface ILegacyFixedBicoValueTransformer
    {
        /// <summary>
        /// This interfaces shall be used for handling the legacy behavior that
        /// a fixed bico value specifically new BiCo (value equals 0) and bipolar (value equals 65536) old BiCo are imported as published flags.
        /// This interface shall give possibility to enable transformation for previous versions.
        /// Argument shall not be null
        /// </summary>
        /// <param name="parameters">Parameter list for the parameters to be transformed.</param>
        void Execute(IEnumerable<IParameter> parameters);
    }
}
