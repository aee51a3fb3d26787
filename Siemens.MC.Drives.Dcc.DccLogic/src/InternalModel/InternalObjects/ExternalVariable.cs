/*
 * Models the outer end of a connection, chosen by PartnerType. It can be a BICO reference, a pin
 * or global pin path, a chart interface port, a parameter that is not BICO, or free user text.
 * Each kind keeps its data in its own field, and ValidateType makes every kind-specific accessor
 * throw XmlImportException when PartnerType does not match. ConnectionString, DisplayText,
 * BicoParameterReference and DriveObjectId are all derived from those fields when they are read.
 * Because of this, PartnerType must be set before assigning Bico, PathToConnectableObject or
 * UserDefinedExternal.
 */
using System;
using System.Text;
using System.Collections.Generic;
using Siemens.MC.Drives.Dcc.DccLogic.Tools;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.DccLogic.Import;
using Siemens.MC.Drives.Dcc.DccLogic.InternalModel.InternalTools;


using System.Drawing;
namespace Siemens.MC.Drives.Dcc.DccLogic.InternalModel.InternalObjects
{
    internal class ExternalVariable : ConnectablePartner
    {
        private BicoReference m_BicoReference;
        private List<string> m_PathOfPin;
        private string m_UserDefinedReference;
        /// <summary>
        /// The two kinds that carry a BicoReference. Both the Bico accessors and the
        /// ConnectionString switch treat them alike.
        /// </summary>
        private static readonly ExternalVariableType[] s_ExternalVariableTypeParameters = new[]{
                ExternalVariableType.BicoReference,
                ExternalVariableType.KhpBicoReference
            };


        internal enum ExternalVariableType
        {
            BicoReference = 0,
            PinReference = 1,
            UserDefined = 2,
            GlobalPinReference = 3,
            ChartInterface = 4,
            KhpBicoReference = 5,
            /// <summary>A reference to a parameter that is no BICO parameter; written like a BICO reference.</summary>
            NotBico = 6
        }

        #region Properties

        /// <summary>
        /// Only BicoReference and KhpBicoReference are accepted. When nothing is stored, each read
        /// returns a new placeholder with drive object 0 and parameter number 21500. That
        /// placeholder is not kept.
        /// </summary>
        internal BicoReference Bico
        {
            get
            {
                ValidateType(s_ExternalVariableTypeParameters);
                if (null != m_BicoReference) return m_BicoReference;

                return new BicoReference { DriveObjectId = 0, ParameterNumber = 21500 };
            }
            set
            {
                ValidateType(s_ExternalVariableTypeParameters);
                m_BicoReference = value;
            }
        }

        /// <summary>
        /// For pin kinds the list holds chart path elements, then the block name, then the pin
        /// name. For ChartInterface it holds chart path elements, then the port name.
        /// </summary>
        internal List<string> PathToConnectableObject
        {
            get
            {
                ValidateType(ExternalVariableType.PinReference,
                            ExternalVariableType.GlobalPinReference,
                            ExternalVariableType.ChartInterface);
                return m_PathOfPin;
            }
            set
            {
                ValidateType(ExternalVariableType.PinReference,
                            ExternalVariableType.GlobalPinReference,
                            ExternalVariableType.ChartInterface);
                m_PathOfPin = value;
            }
        }

        internal string UserDefinedExternal
        {
            get
            {
                ValidateType(ExternalVariableType.UserDefined);
                return m_UserDefinedReference;

            }
            set
            {
                // Checks PartnerType directly instead of calling ValidateType, but throws the same
                // exception for any kind other than UserDefined.
                if (ExternalVariableType.UserDefined != PartnerType) throw new XmlImportException(SinamicsResultCode.Import_Error_ConnectionCreationNotSupported);
                m_UserDefinedReference = value;
            }
        }

        /// <summary>
        /// Recomputed on each read from the stored fields. Any kind not listed in the switch goes
        /// through UserDefinedExternal. That accessor accepts only UserDefined, so a NotBico
        /// reference throws here.
        /// </summary>
        internal override string ConnectionString
        {
            get
            {
                switch (PartnerType)
                {
                    case ExternalVariableType.BicoReference:                        
                    case ExternalVariableType.KhpBicoReference:
                        return m_BicoReference.ConnectionString;

                    case ExternalVariableType.GlobalPinReference:
                    case ExternalVariableType.PinReference:
                        // For the path ["C1","Sub","Blk","Pin"], the pin is "Pin", the block is
                        // "Blk" and the chart path is "C1", the separator, then "Sub".
                        string pinName = PathToConnectableObject[PathToConnectableObject.Count - 1];
                        string nameOfBlockComponentContainingPin = PathToConnectableObject[PathToConnectableObject.Count - 2];
                        var stringOfTheChartPathOfLocalPin = GetChartPathConnectionString();
                        return string.Format(
                            InternalModelConstants.s_TextualPathToPinFormat,
                            stringOfTheChartPathOfLocalPin,
                            nameOfBlockComponentContainingPin,
                            pinName);
                    case ExternalVariableType.ChartInterface:
                        // For ["C1","Port"] the result is the separator, then "C1", then ".Port".
                        string textualPathToPortName = PathToConnectableObject[PathToConnectableObject.Count - 1];

                        var constringOfTheChartPath = GetChartPathConnectionString();
                        return InternalModelConstants.s_CfcElementSeparator
                               + constringOfTheChartPath
                               + '.'
                               + textualPathToPortName;
                    default:
                        return UserDefinedExternal;
                }
            }
        }

        /// <summary>
        /// The default is UserDefined, so a new instance accepts only UserDefinedExternal until the
        /// type is changed.
        /// </summary>
        internal ExternalVariableType PartnerType { get; set; } = ExternalVariableType.UserDefined;

        internal string ParameterText { get; set; }

        internal bool IsTextualReference { get; set; }

        internal Position Position { get; set; }

        internal Size Size { get; set; }

        /// <summary>
        /// Passed unchanged into every BicoParameterReference built below.
        /// </summary>
        internal BicoConnectionType BicoConnectionType { get; set; } = BicoConnectionType.CICONNECTION;

        /// <summary>
        /// Builds a full BicoParameterReference on every read, so non-BICO kinds report drive
        /// object 0.
        /// </summary>
        internal override UInt16 DriveObjectId { get { return BicoParameterReference.DriveObjectId; } }

        /// <summary>
        /// Non-BICO kinds get drive object 0 and identifier 21500. BICO kinds copy the stored
        /// reference's id, parameter, bit, index and header flags. The imported flag is false only
        /// when the stored id equals the local drive object id.
        /// </summary>
        internal BicoParameterReference BicoParameterReference
        {
            get
            {
                UInt16 driveObjectId = 0;
                DccParameterIdentifier parameterIdentifier;
                bool isDriveObjectIdImported=true; //<! used to determine if we have to map the real DoId during search and or clear the search cache.  SFB3008
                if ((ExternalVariableType.BicoReference != PartnerType) && (ExternalVariableType.KhpBicoReference != PartnerType))
                {
                    parameterIdentifier = new DccParameterIdentifier(21500);
                }
                else
                {
                    driveObjectId = m_BicoReference.DriveObjectId;
                    isDriveObjectIdImported = !(m_BicoReference.DriveObjectId == DccConstants.s_LocalDriveObjectId);
                    parameterIdentifier = DccParameterIdentifierHelper.BuildParameterIdentifier(
                        m_BicoReference.ParameterNumber, m_BicoReference.Bit, m_BicoReference.Index,
                        m_BicoReference.IsBit, m_BicoReference.HasIndex, m_BicoReference.IsBitfieldHeader,
                        m_BicoReference.IsArrayHeader);
                }

                return new BicoParameterReference(driveObjectId, parameterIdentifier,
                    BicoConnectionType, isDriveObjectIdImported);
            }
        }

        internal override Chart Chart
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }
        
        /// <summary>
        /// Compares against the id from BicoParameterReference, so it depends on PartnerType as
        /// well as on the stored reference.
        /// </summary>
        internal bool IsLocalReference
        {
            get { return DriveObjectId == DccConstants.s_LocalDriveObjectId; }
        }
        #endregion

        /// <summary>
        /// Hashes only ConnectionString. Equal instances share it because Equals compares it.
        /// </summary>
        public override int GetHashCode()
        {
            return HashCodeHelper.GetXor(new List<object>
                                             {        
                                                 ConnectionString
                                             });
        }


        /// <summary>
        /// Parameter Display text with 'param[index].Bit' as first, followed by comment/Text
        /// </summary>
        internal string DisplayText
        {
            get
            {
                // For the connection text "p2050[3]" the result is that text, then the comment
                // separator, then ParameterText. A null ParameterText adds nothing after the
                // separator.
                return string.Format("{0}{1}{2}", ConnectionString,DccConstants.s_ParameterCommentSeparator, ParameterText);
            }
        }

        /// <summary>
        /// Drops the trailing block and pin names for pin kinds, or the trailing port name for
        /// ChartInterface, then joins what remains. A pin path with fewer than two elements makes
        /// GetRange throw. Any other kind throws XmlImportException.
        /// </summary>
        internal string GetChartPathConnectionString()
        {
            List<string> valueOfPin = PathToConnectableObject;

            if (ExternalVariableType.GlobalPinReference == PartnerType
                || ExternalVariableType.PinReference == PartnerType)
            {
                return GenerateChartPath(valueOfPin.GetRange(0, valueOfPin.Count - 2));
            }

            if (ExternalVariableType.ChartInterface == PartnerType)
            {
                return GenerateChartPath(valueOfPin.GetRange(0, valueOfPin.Count - 1));
            }

            throw new XmlImportException(SinamicsResultCode.Import_Error_ConnectionCreationNotSupported);
        }

        /// <summary>
        /// Compares Size and ConnectionString only, so Position and ParameterText do not affect
        /// equality.
        /// </summary>
        public override bool Equals(ConnectablePartner other)
        {
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            ExternalVariable o = other as ExternalVariable;
            if (o == null)
            {
                return false;
            }
            if (!Size.Equals(o.Size))
                return false;
            if (!Equals(ConnectionString, other.ConnectionString))
                return false;

            return true;
        }

        /// <summary>
        /// Both branches end in the ConnectablePartner overload. A partner of another subclass
        /// fails the ExternalVariable cast there and returns false.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            ExternalVariable exVarObj = obj as ExternalVariable;

            if (exVarObj != null)
            {
                return Equals(exVarObj);
            }
            ConnectablePartner o = obj as ConnectablePartner;

            if (o != null)
            {
                return Equals(o);
            }
            return false;
        }

        /// <summary>
        /// Passes if PartnerType appears anywhere in the given list. An empty list always throws.
        /// </summary>
        private void ValidateType(params ExternalVariableType[] extVarType)
        {
            bool isValid = false;

            foreach (ExternalVariableType externalVariableType in extVarType)
            {
                if (externalVariableType == PartnerType)
                {
                    isValid = true;
                    break;
                }
            }
            if (!isValid)
                throw new XmlImportException(SinamicsResultCode.Import_Error_ConnectionCreationNotSupported);

        }


        /// <summary>
        /// Joins the elements with the CFC separator between them: ["A","B"] becomes "A", then the
        /// separator, then "B". An empty list gives an empty string.
        /// </summary>
        private string GenerateChartPath(List<string> pinPathElements)
        {
            StringBuilder strBuilder = new StringBuilder();

            for (int i = 0; i < pinPathElements.Count; i++)
            {
                if (i > 0)
                {
                    strBuilder.Append(InternalModelConstants.s_CfcElementSeparator);
                }
                strBuilder.Append(pinPathElements[i]);
            }
            return strBuilder.ToString();

        }
    }
}
