// Stand-in for the drive-configuration host: Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Bico (BICO interconnections between drive parameters).
using System;
using System.Collections.Generic;
using Siemens.Automation.ObjectFrame;

namespace Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Bico
{
    /// <summary>
    /// A BICO address: drive object, parameter number and index (or bit), packed into one raw
    /// 32-bit value (drive object in bits 26-31, parameter number in bits 10-25, index in bits 0-9).
    /// </summary>
    public class DccBicoAddress
    {
        /// <summary>Drive object id that stands for "the drive object of the sink itself".</summary>
        public const ushort DoSelf = 63;

        public DccBicoAddress(uint rawAddress)
        {
            DriveObjectId = (ushort)(rawAddress >> 26);
            ParameterNumber = (ushort)((rawAddress >> 10) & 0xFFFF);
            BitOrArrayIndex = (ushort)(rawAddress & 0x3FF);
        }

        public DccBicoAddress(int driveObjectId, DccParameterIdentifier parameterIdentifier)
            : this(driveObjectId, parameterIdentifier.ParameterNumber, parameterIdentifier.HasBitNumber ? parameterIdentifier.BitNumber : parameterIdentifier.ParameterIndex)
        {
        }

        public DccBicoAddress(int driveObjectId, ushort parameterNumber)
            : this(driveObjectId, parameterNumber, 0)
        {
        }

        public DccBicoAddress(int driveObjectId, ushort parameterNumber, ushort bitOrArrayIndex)
        {
            if (driveObjectId < 0 || driveObjectId > DoSelf)
            {
                throw new ArgumentOutOfRangeException(nameof(driveObjectId));
            }

            if (bitOrArrayIndex > 0x3FF)
            {
                throw new ArgumentOutOfRangeException(nameof(bitOrArrayIndex));
            }

            DriveObjectId = (ushort)driveObjectId;
            ParameterNumber = parameterNumber;
            BitOrArrayIndex = bitOrArrayIndex;
        }

        public ushort DriveObjectId { get; set; }

        public ushort ParameterNumber { get; }

        public ushort BitOrArrayIndex { get; }

        /// <summary>An address without drive object and parameter stands for a fixed value.</summary>
        public bool IsFixed => DriveObjectId == 0 && ParameterNumber == 0;

        public uint RawAddress => ((uint)(DriveObjectId & 0x3F) << 26) | ((uint)ParameterNumber << 10) | (uint)(BitOrArrayIndex & 0x3FF);

        public override bool Equals(object obj) => obj is DccBicoAddress other && other.RawAddress == RawAddress;

        public override int GetHashCode() => (int)RawAddress;

        public override string ToString() => $"{DriveObjectId}:p{ParameterNumber}[{BitOrArrayIndex}]";
    }

    /// <summary>A parameter of a drive object (a BICO sink or the source parameter of a connection).</summary>
    public class DccParameterReference
    {
        public DccParameterReference(ICoreObject driveObject, ushort driveObjectNumber, DccParameterIdentifier parameterIdentifier)
        {
            DriveObject = driveObject;
            DriveObjectNumber = driveObjectNumber;
            DccParameterIdentifier = parameterIdentifier;
        }

        public ICoreObject DriveObject { get; }

        public ushort DriveObjectNumber { get; }

        public DccParameterIdentifier DccParameterIdentifier { get; }

        public override bool Equals(object obj)
        {
            return obj is DccParameterReference other && other.DriveObjectNumber == DriveObjectNumber && other.DccParameterIdentifier.Equals(DccParameterIdentifier)
                && ReferenceEquals(other.DriveObject, DriveObject);
        }

        public override int GetHashCode() => (DriveObjectNumber << 20) ^ DccParameterIdentifier.GetHashCode();
    }

    /// <summary>The source of a BICO connection: a parameter, or a fixed value.</summary>
    public class DccBicoSourceReference
    {
        public DccBicoSourceReference(DccParameterReference parameterReference)
        {
            DccParameterReference = parameterReference ?? throw new ArgumentNullException(nameof(parameterReference));
        }

        public DccBicoSourceReference(ValueType fixedValue)
        {
            FixedValue = fixedValue ?? throw new ArgumentNullException(nameof(fixedValue));
        }

        public DccParameterReference DccParameterReference { get; }

        public ValueType FixedValue { get; }

        public bool IsFixed => DccParameterReference == null;

        public bool IsValid => DccParameterReference != null || FixedValue != null;

        public override bool Equals(object obj)
        {
            return obj is DccBicoSourceReference other && Equals(other.DccParameterReference, DccParameterReference) && Equals(other.FixedValue, FixedValue);
        }

        public override int GetHashCode() => DccParameterReference?.GetHashCode() ?? FixedValue.GetHashCode();
    }

    public enum DccConnectionState
    {
        Connected,
        Fixed,
    }

    /// <summary>A BICO connection: sink, its source, and whether the source is a fixed value.</summary>
    public class DccBicoConnectionInfo
    {
        public DccBicoConnectionInfo(DccParameterReference sinkReference, DccBicoSourceReference sourceReference)
        {
            SinkReference = sinkReference;
            SourceReference = sourceReference;
        }

        public DccParameterReference SinkReference { get; }

        public DccBicoSourceReference SourceReference { get; }

        public DccConnectionState ConnectionState => SourceReference != null && SourceReference.IsFixed ? DccConnectionState.Fixed : DccConnectionState.Connected;
    }

    /// <summary>Creates sink and source references of a drive object.</summary>
    public interface IDccBicoReferenceFactory
    {
        DccParameterReference CreateBicoSinkReference(ICoreObject driveObject, DccParameterIdentifier parameterIdentifier);

        DccBicoSourceReference CreateBicoSourceReference(ICoreObject driveObject, DccParameterIdentifier parameterIdentifier, ValueType spareValue = null);

        DccBicoSourceReference CreateBicoSourceReference(ValueType fixedValue);
    }

    /// <summary>The host's BICO server of a drive object: reads and changes interconnections.</summary>
    public interface IDccBicoServerAdapter
    {
        IDccBicoReferenceFactory DccBicoReferenceFactory { get; }

        void SetConnection(DccParameterReference sinkReference, DccBicoSourceReference sourceReference);

        void AddToPendingChanges(DccParameterReference sinkReference, DccBicoSourceReference sourceReference);

        bool ExecutePendingChanges();

        DccBicoConnectionInfo GetDefaultConnection(DccParameterReference sinkReference);

        DccBicoConnectionInfo GetSourceParameterConnectedToSync(DccParameterReference sinkReference);

        Tuple<ICoreObject, IDccParameter> GetSourceParameterConnectedToSync(ICoreObject sinkCoreObject, DccParameterIdentifier sinkParameterIdentifier,
            DccBicoAddress sourceBicoAddress = null);

        DccBicoConnectionInfo GetSourceParameterConnectedToSyncGeneric(ICoreObject sinkCoreObject, DccParameterIdentifier sinkParameterIdentifier);

        Dictionary<DccParameterIdentifier, Dictionary<ICoreObject, List<IDccParameter>>> GetSinkParametersConnectedTo(ICoreObject sourceCoreObject,
            IEnumerable<DccParameterIdentifier> sourceParameters);

        IDictionary<DccBicoSourceReference, IEnumerable<DccBicoConnectionInfo>> GetSinkParametersConnectedToSync(IEnumerable<DccBicoSourceReference> sourceReferences);

        object GetBicoSinkValue(ICoreObject driveObject, DccParameterIdentifier sinkParameterIdentifier);

        string GetUnitOfSink(ICoreObject driveObject, DccParameterIdentifier sinkParameterIdentifier);

        string GetBicoSinkDisplayText(ushort sinkDriveObjectNumber, DccParameterIdentifier sinkParameterIdentifier, object value);

        string GetBicoSinkDisplayTextInAbsoluteFormat(ICoreObject driveObject, DccParameterIdentifier parameterIdentifier);

        string GetBicoSourceDisplayText(ushort sinkDriveObjectNumber, bool appendDriveObjectName, IDccParameterDescription parameterDescription);
    }

    /// <summary>What a BICO sink accepts.</summary>
    public class BicoSinkProperties
    {
        public BicoSinkProperties(BicoInputType inputType, bool acceptsRawConnectorOnly, int connectorSize)
        {
            InputType = inputType;
            AcceptsRawConnectorOnly = acceptsRawConnectorOnly;
            ConnectorSize = connectorSize;
        }

        public BicoSinkProperties(IDccParameterDescription description, int connectorSize)
            : this(InputTypeOf(description), false, connectorSize)
        {
        }

        public BicoInputType InputType { get; }

        public bool AcceptsRawConnectorOnly { get; }

        public int ConnectorSize { get; }

        private static BicoInputType InputTypeOf(IDccParameterDescription description)
        {
            if (description == null)
            {
                throw new ArgumentNullException(nameof(description));
            }

            if (description is DccParameterDescriptionHolder holder)
            {
                return holder.BicoInputType;
            }

            if (!description.IsBicoSink)
            {
                return BicoInputType.NotABico;
            }

            return BicoSourceProperties.IsBoolType(description.AcxType) ? BicoInputType.Bool : BicoInputType.Connector;
        }
    }

    /// <summary>What a BICO source offers.</summary>
    public class BicoSourceProperties
    {
        public BicoSourceProperties(bool isBinector, bool isConnector, bool isRawConnector, bool connectableIntAsFloat, bool isTraceable)
        {
            IsBinector = isBinector;
            IsConnector = isConnector;
            IsRawConnector = isRawConnector;
            ConnectableIntAsFloat = connectableIntAsFloat;
            IsTraceable = isTraceable;
        }

        public BicoSourceProperties(IDccParameterDescription description)
            : this(IsBoolType(description?.AcxType ?? throw new ArgumentNullException(nameof(description))),
                  !IsBoolType(description.AcxType),
                  description.AcxType == acxdatatype.ACX_DCC_CONNECTOR,
                  description.CONNECTABLE_INT_AS_FLOAT,
                  description.TRACEABLE)
        {
        }

        public bool IsBinector { get; }

        public bool IsConnector { get; }

        public bool IsRawConnector { get; }

        public bool ConnectableIntAsFloat { get; }

        public bool IsTraceable { get; }

        internal static bool IsBoolType(acxdatatype dataType)
        {
            return dataType == acxdatatype.ACX_DATA_BOOL || dataType == acxdatatype.ACX_DCC_BOOL || dataType == acxdatatype.boolean;
        }
    }

    /// <summary>The host's rules which BICO source may feed which sink.</summary>
    public static class BicoConnectionRulesWrapper
    {
        /// <summary>
        /// Binectors feed boolean sinks (and control-word bits), connectors feed integer, analog and
        /// connector sinks; a raw connector feeds only connector sinks, and a sink that takes raw
        /// connectors only takes nothing else.
        /// </summary>
        public static bool IsConnectable(BicoSourceProperties source, BicoSinkProperties sink)
        {
            if (source == null || sink == null)
            {
                return false;
            }

            switch (sink.InputType)
            {
                case BicoInputType.Bool:
                case BicoInputType.OnlyCtrlWordBitsStatusWordBits:
                    return source.IsBinector && !sink.AcceptsRawConnectorOnly;
                case BicoInputType.Integer:
                case BicoInputType.Analog:
                    return source.IsConnector && !source.IsRawConnector && !sink.AcceptsRawConnectorOnly;
                case BicoInputType.Connector:
                    return source.IsConnector && (source.IsRawConnector || !sink.AcceptsRawConnectorOnly);
                default:
                    return false;
            }
        }
    }
}
