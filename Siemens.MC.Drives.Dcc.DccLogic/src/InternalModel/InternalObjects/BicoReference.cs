/*
 * Describes one BICO parameter reference and turns it into the text used to connect it. The
 * constructor reads the drive object id and parameter number from a DccBicoAddress. A caller's
 * flags decide whether the address's combined bit-or-array index is kept as a bit, an index or
 * both. ConnectionString then builds the reference text from those fields and adds a drive object
 * prefix when the reference is not local.
 */
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Bico;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.DccLogic.Import;

namespace Siemens.MC.Drives.Dcc.DccLogic.InternalModel.InternalObjects
{
    internal class BicoReference
    {
        #region Properties

        internal string DriveObjectName { get; set; }

        internal ushort DriveObjectId { get; set; }

        internal ushort ParameterNumber { get; set; }

        internal byte Bit { get; set; }

        internal ushort Index { get; set; }

        internal bool HasIndex { get; set; }

        internal bool IsBit { get; set; }

        internal bool IsBitfieldHeader { get; set; }

        internal bool IsArrayHeader { get; set; }

        internal bool IsHeader { get; set; }

        internal bool IsInput { get; set; }

        internal bool HasBitNumber { get; set; }

        /// <summary>
        /// Built on every read. For an input with parameter 2050, HasIndex with Index 3 and IsBit
        /// with Bit 1, the text is "p2050[3].1". An output gives "r2050[3].1". When the drive
        /// object is not the local one, a drive object prefix is added in front.
        /// </summary>
        internal string ConnectionString
        {
            get
            {
                string cstStepOneentationString = string.Empty;
                cstStepOneentationString += IsInput ? 'p' : 'r'; //<! SFB4033, requires always lowrcase letter
                cstStepOneentationString += this.ParameterNumber.ToString();
                if (this.HasIndex)
                    cstStepOneentationString += '[' + this.Index.ToString() + ']';
                if (this.IsBit)
                    cstStepOneentationString += '.' + this.Bit.ToString();
                // With DriveObjectName "Drive_1" the result is "Drive_1: p2050[3].1". The
                // constructor never sets DriveObjectName, so the resource format with the numeric
                // id is used unless a name is assigned later.
                if (this.DriveObjectId != DccConstants.s_LocalDriveObjectId)
                {
                    if (!string.IsNullOrEmpty(this.DriveObjectName))
                    {
                        return string.Format("{0}{1}{2}", this.DriveObjectName, ": ", cstStepOneentationString);
                    }
                    return string.Format(ImportResource.Format_UnknownDriveObjectTextRef.ToString(), DriveObjectId, cstStepOneentationString); //<! special format used for CFC SFB2457 Always local drive oject on inport
                }
                return cstStepOneentationString;
            }
        }
        #endregion

        #region constructors
        internal BicoReference()
        { }

        /// <summary>
        /// One address value feeds both Bit and Index. If isBool and hasIndex are both true, the
        /// two fields hold the same number.
        /// </summary>
        internal BicoReference(DccBicoAddress bicoAddress, bool isInput, bool isBool, bool hasIndex, bool isHeader, bool isArrayHeader, bool isBitfieldHeader, bool hasBitNumber)
        {
            DriveObjectId = bicoAddress.DriveObjectId;
            ParameterNumber = bicoAddress.ParameterNumber;
            IsInput = isInput;
            // HasIndex is reset here so that it is true only when hasIndex asks for it.
            HasIndex = false;
            if (isBool)
            {
                IsBit = true;
                // The cast keeps only the low byte of the shared index value.
                Bit = (byte)bicoAddress.BitOrArrayIndex;
            }
            if (hasIndex)
            {
                HasIndex = true;
                Index = bicoAddress.BitOrArrayIndex;
            }

            IsHeader = isHeader;
            IsBitfieldHeader = isBitfieldHeader;
            IsArrayHeader = isArrayHeader;
            HasBitNumber = hasBitNumber;
        }

        #endregion
    }
}
