/*
 * Extension methods on IDccBicoServerAdapter that find, describe and reset the BICO connections of
 * sink parameters on drive objects. Most lookups first build a sink reference through the
 * adapter's DccBicoReferenceFactory and stop early when none is produced. The connection lookups
 * then ask the adapter for the sink's current source and fall back to the sink's default
 * connection. Source-side helpers check the source reference first, then collect connected sinks
 * either through a BicoConnectionsQuerier over the drive object's device or through the adapter's
 * batch query with a single source.
 */
namespace Siemens.MC.Drives.Dcc.DccLogic.Bico
{
    using global::System.Collections.Generic;
    using global::System.Linq;
    using Siemens.Automation.ObjectFrame;
    using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
    using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Bico;
    using Siemens.MC.Drives.Dcc.Common.Tools;
    using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;

    public static class BicoServerAdapterExtension
    {
        /// <summary>
        /// Returns the sink's current connection, or its default connection when the adapter
        /// reports none. Returns null when no sink reference can be built. Unlike the overload with
        /// an out parameter, the default is only fetched when no current connection exists.
        /// </summary>
        internal static DccBicoConnectionInfo GetBicoConnectionOnSinkParam(this IDccBicoServerAdapter bicoServer, UDriveObject sinkDriveObject, DccParameterIdentifier sinkParam)
        {
            var sinkReference = TryGetSinkReference(bicoServer, sinkDriveObject, sinkParam);
            if (sinkReference == null)
            {
                return null;
            }

            var sinktoSourceConnection = GetSourceParameterConnectedToSync(bicoServer, sinkReference);

            if (sinktoSourceConnection == null)
            {
                sinktoSourceConnection = GetDefaultConnection(bicoServer, sinkReference);
            }

            return sinktoSourceConnection;
        }

        /// <summary>
        /// Find the sink's current connection as well as the default connection. Current connection
        /// will be used for checking whether the sink is connected to a source in the drive object set.
        /// Default connection will be used to rewire the the connection if necessary.
        /// </summary>
        /// <param name="bicoServer">Bico Server object</param>
        /// <param name="sinkDriveObject">sink drive object</param>
        /// <param name="sinkParam">sink parameter of the sink drive object</param>
        /// <param name="defaultConnection">'out' parameter contains the default connection for the sink</param>
        /// <returns>sink's current connection, ie, where is the sink connected at the moment</returns>
        internal static DccBicoConnectionInfo GetBicoConnectionOnSinkParam(this IDccBicoServerAdapter bicoServer, UDriveObject sinkDriveObject, DccParameterIdentifier sinkParam, out DccBicoConnectionInfo defaultConnection)
        {
            var sinkReference = TryGetSinkReference(bicoServer, sinkDriveObject, sinkParam);
            if (sinkReference == null)
            {
                defaultConnection = null;
                return null;
            }

            // The default is fetched before the current connection and regardless of it, so the
            // caller always receives it for later rewiring whenever a sink reference exists.
            defaultConnection = GetDefaultConnection(bicoServer, sinkReference);

            var sinktoSourceConnection = GetSourceParameterConnectedToSync(bicoServer, sinkReference);

            if (sinktoSourceConnection == null)
            {
                // An unconnected sink reports its default as its current connection, so the return
                // value and defaultConnection are then the same object.
                sinktoSourceConnection = defaultConnection;
            }

            return sinktoSourceConnection;
        }

        internal static DccBicoSourceReference CreateSourceRefForOutputPublishedPin(this IDccBicoServerAdapter bicoServer, UBlockPin pin)
        {
            ArgumentForSQ.VerifyNotNull(bicoServer, "bicoServer");
            ArgumentForSQ.VerifyNotNull(pin, "pin");
            // Only a published output pin is accepted as a BICO source. The identifier lookup
            // below relies on these checks having passed.
            ArgumentForSQ.VerifyTrue(pin.IsOutput, "Pin is not output");
            ArgumentForSQ.VerifyTrue(pin.IsPublished, "Pin is not published");

            var paramIdentifier = ParameterHandler.GetParameterIdentifier(pin).Value;
            // The source reference is created on the pin's own drive object, using the parameter
            // identifier that ParameterHandler derives from the pin.
            return bicoServer.DccBicoReferenceFactory.CreateBicoSourceReference(pin.DriveObject.CoreObject, paramIdentifier);
        }

        internal static string GetBicoSinkDisplayTextRelative(this IDccBicoServerAdapter bicoServer, UDriveObject sinkDriveObject, DccParameterIdentifier sinkParam)
        {
            object googyForFormattingNames = null;
            // The sink is identified by the drive object's numeric ID rather than its core object,
            // and null is passed for the formatting argument.
            return bicoServer.GetBicoSinkDisplayText(sinkDriveObject.DriveObjectId, sinkParam, googyForFormattingNames);
        }

        internal static string GetBicoConnectionDisplayText(this IDccBicoServerAdapter bicoServer, UDriveObject sinkDriveObject, DccParameterIdentifier sinkParam)
        {
            // The text from the relative sink display is used as the left-hand side of the arrow.
            var sourceName = bicoServer.GetBicoSinkDisplayTextRelative(sinkDriveObject, sinkParam);
            if (sourceName != null)
            {
                // For example, adapter text "S", drive object "DO1" and parameter P give "S ->
                // DO1.P", with P formatted by its own ToString.
                return sourceName + " -> " + sinkDriveObject.Name + "." + sinkParam;
            }

            // Used when the adapter returns no text for the sink.
            return "??? --> Not exists: (" + sinkDriveObject.Name + "." + sinkParam + ")";
        }

        internal static void ResetConnectionOnSink(this IDccBicoServerAdapter bicoServer, UDriveObject sinkDriveObject, DccParameterIdentifier sinkParam)
        {
            var sinkReference = bicoServer.DccBicoReferenceFactory.CreateBicoSinkReference(sinkDriveObject.CoreObject, sinkParam);
            if (sinkReference == null)
            {
                return;
            }

            // Resetting means wiring the sink back to the source named in its default connection.
            var sinkDefConnection = bicoServer.GetDefaultConnection(sinkReference);
            // A sink without a default connection is rejected here, before SetConnection is
            // called.
            ArgumentForSQ.VerifyNotNull(sinkDefConnection, "sinkDefConnection");
            bicoServer.SetConnection(sinkReference, sinkDefConnection.SourceReference);
        }

        internal static bool IsSinkReferringToADccSourceInTheDrvObjSet(this IDccBicoServerAdapter bicoServer, UDriveObject sinkDriveObject, IDccParameter sinkParameter, List<ushort> drvObjIdSet)
        {
            // The parameter value is read as a BICO address, from which the connected drive object
            // ID and parameter number are taken.
            DccBicoAddress bicoAddress = new DccBicoAddress((uint)sinkParameter.Value);
            // True only when both hold: the parameter number is a DCC parameter number, and the
            // drive object ID is in the given set.
            return ParameterHandler.IsDccParameterNumber(bicoAddress.ParameterNumber) && drvObjIdSet.Contains(bicoAddress.DriveObjectId);
        }

        internal static IEnumerable<DccParameterReference> GetAllSinksConntectedToSource(this IDccBicoServerAdapter bicoServer, UDriveObject sourceDrvObj, DccBicoSourceReference dccBicoSourceReference)
        {
            ArgumentForSQ.VerifyNotNull(dccBicoSourceReference, "dccBicoSourceReference");
            // A source must be valid and not fixed, because its DCC parameter identifier is read
            // next.
            ArgumentForSQ.VerifyTrue(dccBicoSourceReference.IsValid, "Source ref should be valid");
            ArgumentForSQ.VerifyTrue(!dccBicoSourceReference.IsFixed, "Should not be fixed");

            var dccParamId = dccBicoSourceReference.DccParameterReference.DccParameterIdentifier;
            var querier = new BicoConnectionsQuerier(sourceDrvObj.Device);
            // The querier takes a sequence of identifiers, so a single-element sequence is passed
            // and its entry is read back. That entry maps each sink drive object's core object to
            // its connected sink parameters.
            var connectedSinksGroupedByDO = querier.GetSinksConnectedTo(sourceDrvObj.CoreObject, Enumerable.Repeat<DccParameterIdentifier>(dccParamId, 1))[dccParamId];

            var list = new List<DccParameterReference>();
            foreach (var data in connectedSinksGroupedByDO)
            {
                ICoreObject sinkDriveObject = data.Key;
                foreach (var item in data.Value)
                {
                    // Each sink is turned back into a reference through the factory on its own
                    // drive object, and the result is added as returned.
                    var sinkRef = TryGetSinkReference(bicoServer, new UDriveObject(sinkDriveObject), item.DccParameterIdentifier);
                    list.Add(sinkRef);
                }
            }

            return list;
        }

        internal static IEnumerable<DccBicoConnectionInfo> GetConnectionsToSource(this IDccBicoServerAdapter bicoServer, DccBicoSourceReference dccBicoSourceReference)
        {
            ArgumentForSQ.VerifyNotNull(dccBicoSourceReference, "dccBicoSourceReference");

            // The adapter's batch query is called with a one-element sequence, and its result is
            // indexed by that same source reference.
            var connectionInfos = bicoServer.GetSinkParametersConnectedToSync(Enumerable.Repeat<DccBicoSourceReference>(dccBicoSourceReference, 1));
            return connectionInfos[dccBicoSourceReference];
        }

        private static DccBicoConnectionInfo GetSourceParameterConnectedToSync(IDccBicoServerAdapter bicoServer, DccParameterReference sinkReference)
        {
            return bicoServer.GetSourceParameterConnectedToSync(sinkReference);
        }

        private static DccBicoConnectionInfo GetDefaultConnection(IDccBicoServerAdapter bicoServer, DccParameterReference sinkReference)
        {
            return bicoServer.GetDefaultConnection(sinkReference);
        }

        /// <summary>
        /// The factory result can be null. Each caller checks for null, except
        /// GetAllSinksConntectedToSource.
        /// </summary>
        private static DccParameterReference TryGetSinkReference(IDccBicoServerAdapter bicoServer, UDriveObject sinkDriveObject, DccParameterIdentifier sinkParam)
        {
            return bicoServer.DccBicoReferenceFactory.CreateBicoSinkReference(sinkDriveObject.CoreObject, sinkParam);
        }
    }
}
