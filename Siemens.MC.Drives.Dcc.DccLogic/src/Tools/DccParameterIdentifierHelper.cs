namespace Siemens.MC.Drives.Dcc.DccLogic.Tools
{
    using System;
    using System.Collections.Generic;
    using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;

    /// <summary>
    /// Represents the DccParameterIdentifierHelper
    /// </summary>
    public static class DccParameterIdentifierHelper
    {
        /// <summary>Parameter numbers of the fixed BICO sources 0 and 1.</summary>
        internal const ushort c_Fixed0ParameterNr = 0;
        internal const ushort c_Fixed1ParameterNr = 1;

        /// <summary>
        /// Build a DCC Parameter identifier.
        /// </summary>
        /// <param name="parameterNumber">The parameter number.</param>
        /// <param name="bitIndex">Index of the bit.</param>
        /// <param name="arrayIndex">Index of the array.</param>
        /// <param name="isBitIndexed">If true, bit index must contain a valid value</param>
        /// <param name="isArrayIndexed">If true, array index must contain a valid value</param>
        /// <param name="isBitfieldHeader">If true, parameter is a header of type bit field, arrayIndex and bitIndex are ignored</param>
        /// <param name="isArrayHeader">If true, parameter is a header of type array, arrayIndex and bitIndex are ignored</param>
        /// <returns>Built DccParameterIdentifier</returns>
        /// <exception cref="System.NotSupportedException">A parameter can either be bitIndexed or arrayIndexed, not both</exception>
        internal static DccParameterIdentifier BuildParameterIdentifier(ushort parameterNumber, byte? bitIndex, ushort? arrayIndex, bool isBitIndexed, bool isArrayIndexed, bool isBitfieldHeader, bool isArrayHeader)
        {
            // Bit and array indexing exclude each other, so setting both flags throws
            // NotSupportedException.
            if (isBitIndexed && isArrayIndexed)
            {
                throw new NotSupportedException();
            }

            DccParameterIdentifier identifier;

            if (isBitIndexed)
            {
                // bitIndex must have a value here, otherwise Value throws
                // InvalidOperationException.
                identifier = new DccParameterIdentifier(parameterNumber, bitIndex.Value);
            }
            else if (isArrayIndexed)
            {
                // An array element may carry the bitfield header type; isArrayHeader is ignored in
                // this branch, and arrayIndex must have a value.
                DccParameterIdentifier.HeaderType headerType = isBitfieldHeader ? DccParameterIdentifier.HeaderType.BitfieldHeader : DccParameterIdentifier.HeaderType.NoHeader;
                identifier = new DccParameterIdentifier(parameterNumber, arrayIndex.Value, headerType);
            }
            else
            {
                // Without indexing, the bitfield header takes precedence when both header flags
                // are set.
                DccParameterIdentifier.HeaderType headerType = DccParameterIdentifier.HeaderType.NoHeader;
                
                // it is impossible that both headers are in here.
                if (isBitfieldHeader)
                {
                    headerType = DccParameterIdentifier.HeaderType.BitfieldHeader;
                }
                else if (isArrayHeader)
                {
                    headerType = DccParameterIdentifier.HeaderType.ArrayHeader;
                }

                identifier = new DccParameterIdentifier(parameterNumber, headerType);
            }

            return identifier;
        }

        /// <summary>
        /// Build a list of DccParameterIdentifier for DccParameter from DccParameterDescriptionHolder.
        /// </summary>
        /// <param name="parameterDescHolder">The DccParameterDescriptionHolder</param>
        /// <returns>List of DccParameterIdentifier</returns>
        internal static List<DccParameterIdentifier> BuildParameterIdentifiersForDccParameter(DccParameterDescriptionHolder parameterDescHolder)
        {
            List<DccParameterIdentifier> paraIds = new List<DccParameterIdentifier>();
            if (parameterDescHolder.ArrayProperties != null)
            {
                // Array properties take precedence over a bit mask. The header comes first, then
                // one identifier per element; e.g. StaticArraySize 3 gives the header plus indices
                // 0, 1 and 2.
                paraIds.Add(new DccParameterIdentifier(parameterDescHolder.ParameterNumber, DccParameterIdentifier.HeaderType.ArrayHeader));
                int arrayDim = parameterDescHolder.ArrayProperties.StaticArraySize;
                for (int i = 0; i < arrayDim; i++)
                {
                    paraIds.Add(new DccParameterIdentifier(parameterDescHolder.ParameterNumber, (ushort)i, DccParameterIdentifier.HeaderType.NoHeader));
                }
            }
            else if (parameterDescHolder.UsedBitsMask != null)
            {
                // Bits are emitted from the least significant upward after the header; e.g. mask
                // 0x05 gives the header, bit 0 and bit 2. A zero mask gives only the header.
                uint bitMask = parameterDescHolder.UsedBitsMask.Value;
                paraIds.Add(new DccParameterIdentifier(parameterDescHolder.ParameterNumber, DccParameterIdentifier.HeaderType.BitfieldHeader));
                
                // check all 32 possible bits starting from the least significant
                for (int i = 0; i < 32; i++)
                {
                    // check if the position is 1(true) in bit mask
                    if ((bitMask & (1 << i)) != 0)
                    {
                        paraIds.Add(new DccParameterIdentifier(parameterDescHolder.ParameterNumber, (byte)i));
                    }
                }
            }
            else
            {
                // A plain parameter gets exactly one identifier.
                paraIds.Add(new DccParameterIdentifier(parameterDescHolder.ParameterNumber, DccParameterIdentifier.HeaderType.NoHeader));
            }

            return paraIds;
        }
    }
}
