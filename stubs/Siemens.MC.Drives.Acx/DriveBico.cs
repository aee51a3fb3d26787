// Stand-in for the drive-configuration host's BICO server of a device (Siemens.MC.Drives.Acx, outside host): the
// interconnections of the device's drive-object parameters, each sink taking a source parameter or a fixed value. The
// stand-in's drives have no factory interconnections, so a sink has no default connection.
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.ObjectFrame;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Bico;

namespace Siemens.MC.Drives.Acx
{
    public class DccBicoServer : IDccBicoServerAdapter, IDccBicoReferenceFactory
    {
        private readonly Dictionary<DccParameterReference, DccBicoSourceReference> m_Connections = new Dictionary<DccParameterReference, DccBicoSourceReference>();
        private readonly List<DccBicoConnectionInfo> m_Pending = new List<DccBicoConnectionInfo>();

        public IDccBicoReferenceFactory DccBicoReferenceFactory => this;

        public DccParameterReference CreateBicoSinkReference(ICoreObject driveObject, DccParameterIdentifier parameterIdentifier) =>
            new DccParameterReference(driveObject, AcxObjectModel.NumberOf(driveObject), parameterIdentifier);

        public DccBicoSourceReference CreateBicoSourceReference(ICoreObject driveObject, DccParameterIdentifier parameterIdentifier, ValueType spareValue = null) =>
            new DccBicoSourceReference(CreateBicoSinkReference(driveObject, parameterIdentifier));

        public DccBicoSourceReference CreateBicoSourceReference(ValueType fixedValue) => new DccBicoSourceReference(fixedValue);

        /// <summary>The sink takes the source; a null source removes its connection.</summary>
        public void SetConnection(DccParameterReference sinkReference, DccBicoSourceReference sourceReference)
        {
            if (sourceReference == null) m_Connections.Remove(sinkReference);
            else m_Connections[sinkReference] = sourceReference;
        }

        public void AddToPendingChanges(DccParameterReference sinkReference, DccBicoSourceReference sourceReference) =>
            m_Pending.Add(new DccBicoConnectionInfo(sinkReference, sourceReference));

        public bool ExecutePendingChanges()
        {
            m_Pending.ForEach(change => SetConnection(change.SinkReference, change.SourceReference));
            m_Pending.Clear();
            return true;
        }

        public DccBicoConnectionInfo GetDefaultConnection(DccParameterReference sinkReference) => null;

        public DccBicoConnectionInfo GetSourceParameterConnectedToSync(DccParameterReference sinkReference) =>
            m_Connections.TryGetValue(sinkReference, out DccBicoSourceReference source) ? new DccBicoConnectionInfo(sinkReference, source) : null;

        public Tuple<ICoreObject, IDccParameter> GetSourceParameterConnectedToSync(ICoreObject sinkCoreObject, DccParameterIdentifier sinkParameterIdentifier, DccBicoAddress sourceBicoAddress = null)
        {
            DccParameterReference source = GetSourceParameterConnectedToSyncGeneric(sinkCoreObject, sinkParameterIdentifier)?.SourceReference.DccParameterReference;
            return source == null ? null : Tuple.Create(source.DriveObject, ParameterOf(source));
        }

        public DccBicoConnectionInfo GetSourceParameterConnectedToSyncGeneric(ICoreObject sinkCoreObject, DccParameterIdentifier sinkParameterIdentifier) =>
            GetSourceParameterConnectedToSync(CreateBicoSinkReference(sinkCoreObject, sinkParameterIdentifier));

        public Dictionary<DccParameterIdentifier, Dictionary<ICoreObject, List<IDccParameter>>> GetSinkParametersConnectedTo(ICoreObject sourceCoreObject, IEnumerable<DccParameterIdentifier> sourceParameters)
        {
            return sourceParameters.ToDictionary(source => source, source => m_Connections
                .Where(c => !c.Value.IsFixed && ReferenceEquals(c.Value.DccParameterReference.DriveObject, sourceCoreObject) && c.Value.DccParameterReference.DccParameterIdentifier.Equals(source))
                .GroupBy(c => c.Key.DriveObject)
                .ToDictionary(sinks => sinks.Key, sinks => sinks.Select(c => ParameterOf(c.Key)).Where(p => p != null).ToList()));
        }

        public IDictionary<DccBicoSourceReference, IEnumerable<DccBicoConnectionInfo>> GetSinkParametersConnectedToSync(IEnumerable<DccBicoSourceReference> sourceReferences)
        {
            return sourceReferences.Distinct().ToDictionary(source => source,
                source => (IEnumerable<DccBicoConnectionInfo>)m_Connections.Where(c => c.Value.Equals(source)).Select(c => new DccBicoConnectionInfo(c.Key, c.Value)).ToList());
        }

        /// <summary>What the sink reads: the fixed value or the source parameter's value it is connected to, else its own value.</summary>
        public object GetBicoSinkValue(ICoreObject driveObject, DccParameterIdentifier sinkParameterIdentifier)
        {
            DccBicoSourceReference source = GetSourceParameterConnectedToSyncGeneric(driveObject, sinkParameterIdentifier)?.SourceReference;
            return source == null ? ParameterOf(CreateBicoSinkReference(driveObject, sinkParameterIdentifier))?.Value
                : source.IsFixed ? source.FixedValue : ParameterOf(source.DccParameterReference)?.Value;
        }

        public string GetUnitOfSink(ICoreObject driveObject, DccParameterIdentifier sinkParameterIdentifier) =>
            ParameterOf(CreateBicoSinkReference(driveObject, sinkParameterIdentifier))?.DccParameterDescription.UnitDescription ?? string.Empty;

        public string GetBicoSinkDisplayText(ushort sinkDriveObjectNumber, DccParameterIdentifier sinkParameterIdentifier, object value) => Convert.ToString(value);

        public string GetBicoSinkDisplayTextInAbsoluteFormat(ICoreObject driveObject, DccParameterIdentifier parameterIdentifier) =>
            new DccBicoAddress(AcxObjectModel.NumberOf(driveObject), parameterIdentifier).ToString();

        public string GetBicoSourceDisplayText(ushort sinkDriveObjectNumber, bool appendDriveObjectName, IDccParameterDescription parameterDescription) =>
            "r" + parameterDescription.ParameterNumber;

        private static IDccParameter ParameterOf(DccParameterReference reference) =>
            DriveHost.Services.GetDriveObjectAs<IDccParameterManager>(reference.DriveObject)?.GetParameter(reference.DccParameterIdentifier);
    }
}
