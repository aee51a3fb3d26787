/*
 * Rewrites fixed BICO input values from older import formats. Execute processes parameters only
 * when the stored format version is at most 3.0. BICO inputs holding address 0 or 65536 then get
 * the generic server values 0 or 1, any other BICO input value is replaced by its pin's default,
 * and other parameters stay untouched.
 */
using System;
using System.Collections.Generic;
using Siemens.MC.Drives.Dcc.Common.DataType;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.DccLogic.Common.Interfaces;

namespace Siemens.MC.Drives.Dcc.DccLogic.Common.Import
{
    public class LegacyFixedBicoValueTransformer : ILegacyFixedBicoValueTransformer
    {
        private readonly Version m_FormatVersion;

        public LegacyFixedBicoValueTransformer(Version formatVersion)
        {
            m_FormatVersion = formatVersion;
        }

        public void Execute(IEnumerable<IParameter> parameters)
        {
            ArgumentForSQ.VerifyNotNull(parameters, nameof(parameters));
            // The check counts 3.0 itself: for example 2.2 and 3.0 are processed, 3.1 and 4.0 are
            // not.
            Version minRequiredVersion = new Version(3, 0);

            if (IsExportVersionLessThan(minRequiredVersion))
            {
                foreach (IParameter parameter in parameters)
                {
                    Process(parameter);
                }
            }
        }

        private void Process(IParameter parameter)
        {
            ArgumentForSQ.VerifyNotNull(parameter, nameof(parameter));
            if (parameter.IsBico && parameter.IsInput)
            {
                // Values are compared as text, so the stored value's ToString form must equal "0"
                // or "65536" exactly.
                if (parameter.Value.ToString().Equals(DccConstants.s_BicoAddressZero.ToString()))
                {
                    parameter.Value = DataTypeHelper.GetCFCStringStorageFormat(DccConstants.s_ZeroForGenericBicoServer, parameter.DataType);
                }
                else if (parameter.Value.ToString().Equals(DccConstants.s_BicoAddressOne.ToString()))
                {
                    parameter.Value = DataTypeHelper.GetCFCStringStorageFormat(DccConstants.s_OneForGenericBicoServer, parameter.DataType);
                }
                else
                {
                    // Any other fixed value is discarded in favour of the pin's default.
                    parameter.Value = parameter.AssociatedPin.DefaultValue;
                }
            }
        }

        private bool IsExportVersionLessThan(Version requiredVersion)
        {
            // Only Major and Minor are compared; Build and Revision are ignored, so 3.0.5 is
            // treated like 3.0.
            if (m_FormatVersion.Major > requiredVersion.Major)
            {
                return false;
            }
            if (m_FormatVersion.Major == requiredVersion.Major && m_FormatVersion.Minor > requiredVersion.Minor)
            {
                return false;
            }
            return true;
        }
    }
}
