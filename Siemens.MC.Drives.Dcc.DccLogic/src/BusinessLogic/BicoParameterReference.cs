using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Bico;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.DccLogic.Common.ESAdapter;
using Siemens.MC.Drives.Dcc.DccLogic.Tools;
using Siemens.Welrator.ES.Interfaces;
using System.Diagnostics;

namespace Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic
{
    /// <summary>
    /// Reference to a BICO parameter. Includes settings how to interpret the BICO information provided via 
    /// byte stream/messages if necessary.
    /// </summary>
    [DebuggerDisplay("{ToDebugDisplay(), nq}")]
    struct BicoParameterReference
    {
        /// <summary>
        /// Drive object from which this parameter reference came.
        /// </summary>
        readonly ushort m_DriveObjId;
        /// <summary>
        /// Identifier of the BICO parameter.
        /// </summary>
        DccParameterIdentifier m_ParameterId;
        /// <summary>
        /// Meaning of the parameter as seen from TA program (source, destination)
        /// </summary>
        readonly BicoConnectionType m_ConnectionType;
        /// <summary>
        /// This is "self drive object indicator", as seen in the SDR but with opposite boolean -> "global connection"
        /// </summary>
        readonly bool m_GlobalConnection;

        public bool IsGlobalConnection
        {
            get { return m_GlobalConnection; }
        }

        /// <summary>
        /// Creates a BICO parameter reference from its parts.
        /// </summary>
        public BicoParameterReference(ushort driveObjId, DccParameterIdentifier paramId, BicoConnectionType connectionType, bool globalConnection = false)
        {
            m_DriveObjId = driveObjId;
            m_ParameterId = paramId;
            m_ConnectionType = connectionType;
            m_GlobalConnection = globalConnection;
        }

        /// <summary>
        /// Creates a BICO parameter reference to parameter 0 ("Fixed 0")
        /// </summary>
        public static BicoParameterReference CreateFixed0Ref(BicoConnectionType connectionType)
        {
            // Fixed references always use drive object 0 with no header and are never global.
            return new BicoParameterReference(0, new DccParameterIdentifier(0, DccParameterIdentifier.HeaderType.None), connectionType, globalConnection: false);
        }

        /// <summary>
        /// Creates a BICO parameter reference to parameter 1 ("Fixed 1")
        /// </summary>
        public static BicoParameterReference CreateFixed1Ref(BicoConnectionType connectionType)
        {
            return new BicoParameterReference(0, new DccParameterIdentifier(1, DccParameterIdentifier.HeaderType.None), connectionType, globalConnection: false);
        }

        /// <summary>
        /// Creates a BICO parameter reference based on a PIN TA instance declaration.
        /// </summary>
        public BicoParameterReference(ICustomAttributeSet targetAttributes, ushort selfDriveObjectId)
        {
            // Unboxing needs the exact stored type: uint for the connection type, ushort for the
            // parameter number. This matches the casts in PersistToAttribSet.
            m_ConnectionType = (BicoConnectionType)(uint)targetAttributes.GetAttribute(SinamicsTargetAttributes.s_ExtVarConnectionType);

            var paramNr = (ushort)targetAttributes.GetAttribute(SinamicsTargetAttributes.s_ExtVarParameterNumber);

            // For fixed 0/1 no other attribute is read. The drive object id becomes 0 and the
            // reference is not global.
            if(paramNr == DccParameterIdentifierHelper.c_Fixed0ParameterNr ||
               paramNr == DccParameterIdentifierHelper.c_Fixed1ParameterNr)
            {
                m_DriveObjId = 0;
                m_GlobalConnection = false;
                m_ParameterId = new DccParameterIdentifier(paramNr, DccParameterIdentifier.HeaderType.None);
            }
            else
            {
                bool paramIsArray = (bool)targetAttributes.GetAttribute(SinamicsTargetAttributes.s_ExtVarIsArray);
                bool paramIsBit = (bool)targetAttributes.GetAttribute(SinamicsTargetAttributes.s_ExtVarIsBitIndexed);
                bool isBitfieldHeader = (bool)targetAttributes.GetAttribute(SinamicsTargetAttributes.s_ExtVarHeaderIsBitfield);
                bool isArrayHeader = (bool)targetAttributes.GetAttribute(SinamicsTargetAttributes.s_ExtVarHeaderIsArray);

                // Read as nullable because PersistToAttribSet writes these only when IsBit or
                // HasIndex holds.
                byte? bitIndex = (byte?)targetAttributes.GetAttribute(SinamicsTargetAttributes.s_ExtVarBitIndex);
                ushort? arrayIndex = (ushort?)targetAttributes.GetAttribute(SinamicsTargetAttributes.s_ExtVarArrayIndex);

                m_ParameterId = DccParameterIdentifierHelper.BuildParameterIdentifier(paramNr, bitIndex, arrayIndex,
                                                                                      paramIsBit, paramIsArray,
                                                                                      isBitfieldHeader, isArrayHeader);

                // The attribute named IsSelfDriveObject holds the global-connection flag. When it
                // is false, selfDriveObjectId is used and the stored drive object id is ignored.
                m_GlobalConnection = (bool)targetAttributes.GetAttribute(SinamicsTargetAttributes.s_ExtVarIsSelfDriveObject);
                if(!m_GlobalConnection)
                {
                    m_DriveObjId = selfDriveObjectId;
                }
                else
                {
                    m_DriveObjId = (ushort)targetAttributes.GetAttribute(SinamicsTargetAttributes.s_ExtVarDriveObjectId);
                }
            }
        }

        /// <summary>
        /// Persists this instance as an attribute set. Can be used for TIA V14 SP2 TA instance declarations.
        /// </summary>
        public void PersistToAttribSet(Siemens.Welrator.ES.Interfaces.ICustomAttributeSet targetAttributes)
        {
            // Written as uint so the constructor's unboxing cast succeeds on read-back.
            targetAttributes.SetAttribute(SinamicsTargetAttributes.s_ExtVarConnectionType, (uint)m_ConnectionType);

            targetAttributes.SetAttribute(SinamicsTargetAttributes.s_ExtVarHeaderIsBitfield, m_ParameterId.IsBitfieldHeader);
            targetAttributes.SetAttribute(SinamicsTargetAttributes.s_ExtVarHeaderIsArray, m_ParameterId.IsArrayHeader);

            targetAttributes.SetAttribute(SinamicsTargetAttributes.s_ExtVarParameterNumber, m_ParameterId.ParameterNumber);
            targetAttributes.SetAttribute(SinamicsTargetAttributes.s_ExtVarIsBitIndexed, m_ParameterId.IsBit);
            if(m_ParameterId.IsBit)
            {
                targetAttributes.SetAttribute(SinamicsTargetAttributes.s_ExtVarBitIndex, m_ParameterId.BitNumber);
            }

            targetAttributes.SetAttribute(SinamicsTargetAttributes.s_ExtVarIsArray, m_ParameterId.HasIndex);
            if(m_ParameterId.HasIndex)
            {
                targetAttributes.SetAttribute(SinamicsTargetAttributes.s_ExtVarArrayIndex, m_ParameterId.ParameterIndex);
            }

            // Writes m_GlobalConnection under the IsSelfDriveObject name, mirroring the read in
            // the constructor.
            targetAttributes.SetAttribute(SinamicsTargetAttributes.s_ExtVarIsSelfDriveObject, m_GlobalConnection);
            // Always written, even for non-global references, where the constructor replaces it
            // with selfDriveObjectId.
            targetAttributes.SetAttribute(SinamicsTargetAttributes.s_ExtVarDriveObjectId, m_DriveObjId);
        }

        /// <summary>
        /// For fixed 0/1 parameters is true.
        /// </summary>
        public bool IsFixed
        {
            get
            {
                var paramNumber = m_ParameterId.ParameterNumber;
                return paramNumber == DccParameterIdentifierHelper.c_Fixed0ParameterNr ||
                       paramNumber == DccParameterIdentifierHelper.c_Fixed1ParameterNr;
            }
        }

        /// <summary>
        /// Id of referenced drive object. This is the absolute drive object id. See
        /// the IsGlobalConnection for more details on the meaning.
        /// </summary>
        public ushort DriveObjectId
        {
            get { return m_DriveObjId; }
        }

        /// <summary>
        /// Number and drill down information to a specific BICO parameter.
        /// </summary>
        public DccParameterIdentifier ParameterIdentifier
        {
            get { return m_ParameterId; }
        }

        public BicoConnectionType ConnectionType
        {
            get { return m_ConnectionType; }
        }

        public bool IsDccBicoParameter
        {
            get { return ParameterHandler.IsDccParameterNumber(m_ParameterId.ParameterNumber); }
        }

        public string ToDebugDisplay()
        {
            // Used by the DebuggerDisplay attribute on this struct.
            return "DoId=" + DriveObjectId + " ParamId=" + ParameterIdentifier;
        }

        public override bool Equals(object obj)
        {
            if(!(obj is BicoParameterReference))
            {
                return false;
            }
            return Equals((BicoParameterReference)obj);
        }

        public override int GetHashCode()
        {
            // Hashes the parameter identifier, drive object id and global flag. ConnectionType is
            // left out, so references differing only in it collide but stay unequal.
            if(IsFixed)
            {
                // Fixed references compare only by parameter number and global flag.
                return HashCodeHelper.CombineHashCode(
                           HashCodeHelper.CombineHashCode(0, ParameterIdentifier.ParameterNumber.GetHashCode()),
                           IsGlobalConnection);
            }
            return HashCodeHelper.CombineHashCode(
                       HashCodeHelper.CombineHashCode(
                           HashCodeHelper.CombineHashCode(0, ParameterIdentifier.GetHashCode()),
                           DriveObjectId),
                       IsGlobalConnection);
        }

        public bool Equals(BicoParameterReference other)
        {
            // Connection type and global flag must match before the identifiers are compared.
            if(ConnectionType != other.ConnectionType)
            {
                return false;
            }

            if(IsGlobalConnection != other.IsGlobalConnection)
            {
                return false;
            }

            // Two fixed references compare only by parameter number. Drive object id and header
            // are ignored.
            if(IsFixed && other.IsFixed)
            {
                return ParameterIdentifier.ParameterNumber == other.ParameterIdentifier.ParameterNumber;
            }
            else if(ParameterIdentifier.Equals((IDccParameterIdentifier)other.ParameterIdentifier))
            {
                return DriveObjectId.Equals(other.DriveObjectId);
            }
            return false;
        }

        /// <summary>
        /// Calculates relative BICO address for this parameter reference. Relative to the drive object in which this
        /// instance is used.
        /// </summary>
        /// <param name="driveObjectId">Locking drive object for adressing, i.e. the TA instance that will access this instance</param>
        /// <returns>Relative BICO address</returns>
        internal DccBicoAddress CalculateRelativeBicoAddress(ushort driveObjectId)
        {
            // lockingDriveObjectId is the drive object whose TA instance accesses this reference.
            return CalculateBicoAddressForAccessingFromDriveObject(driveObjectId);
        }

        /// <summary>
        /// Calculates absolute BICO address for this parameter reference, i.e. usable for accessing the parameter for any 
        /// drive object.
        /// </summary>
        /// <returns>Absolute BICO address</returns>
        internal DccBicoAddress CalculateAbsoluteBicoAddress()
        {
            // With no locking drive object, a non-global reference still resolves to
            // DccBicoAddress.DoSelf.
            return CalculateBicoAddressForAccessingFromDriveObject(lockingDriveObjectId: null);
        }

        /// <summary>
        /// Calculates the BICO address of this parameter reference as seen from the given drive object.
        /// </summary>
        /// <param name="lockingDriveObjectId">Drive object accessing this instance, or null</param>
        /// <returns>BICO address</returns>
        private DccBicoAddress CalculateBicoAddressForAccessingFromDriveObject(ushort? lockingDriveObjectId)
        {
            // For a non-global reference with drive object 3: accessed from 3 it gives DoSelf,
            // from 5 it gives 3, and from null it gives DoSelf. A global reference always uses its
            // stored id, and fixed 0/1 always uses 0.
            ushort doId = 0;
            if(ParameterIdentifier.ParameterNumber == DccParameterIdentifierHelper.c_Fixed0ParameterNr ||
               ParameterIdentifier.ParameterNumber == DccParameterIdentifierHelper.c_Fixed1ParameterNr)
            {
                // Fixed 0/1. Is the same for every Drive Object.
                // DO Id is not relevant
                doId = 0;
            }
            else if(IsGlobalConnection || ( lockingDriveObjectId != null && lockingDriveObjectId != DriveObjectId))
            {
                doId = DriveObjectId;
            }
            else
            {
                // The global connection flag is not set, so the self DO is referred to.
                doId = DccBicoAddress.DoSelf;
            }


            // An array index takes precedence over a bit number, and with neither the index is 0.
            // For example, bit 5 of a non-indexed parameter gives adjacent index 5.
            ushort adjacentIndex = 0;
            if(this.ParameterIdentifier.HasIndex)
            {
                adjacentIndex = this.ParameterIdentifier.ParameterIndex;
            }
            else if(this.ParameterIdentifier.IsBit)
            {
                adjacentIndex = this.ParameterIdentifier.BitNumber;
            }

            return new DccBicoAddress((int)doId, this.ParameterIdentifier.ParameterNumber, adjacentIndex);
        }

      
    }
}
