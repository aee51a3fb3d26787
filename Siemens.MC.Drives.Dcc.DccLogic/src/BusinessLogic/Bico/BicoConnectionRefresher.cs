using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.ObjectFrame;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Bico;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.DccLogic.Bico;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.DccLogic.ESAdapter;
using Siemens.MC.Drives.Dcc.DccLogic.Common.ESAdapter.Bico;
using Siemens.MC.Drives.Dcc.DccLogic.ParameterManagement;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;

namespace Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic.Bico
{
    /// <summary>
    /// Refreshes the chart's view of bico connections from the drive's actual connection state, one
    /// sink parameter at a time.
    /// </summary>
    internal class BicoConnectionRefresher : IBicoConnectionRefresher
    {
        public BicoConnectionRefresher(IWorkingContext workingContext, UDevice device)
        {
            WorkingContext = workingContext;
            UDevice = device;
            // The bico handler is resolved once per refresher, for the device's underlying object.
            BicoHandler = BusinessLogic.BicoHandler.GetHandler(workingContext, device.Device);
        }

        protected BicoHandler BicoHandler { get; }
        protected UDevice UDevice { get; }
        protected IWorkingContext WorkingContext { get; }

        public void RefreshAllBicoConnections()
        {
            Dictionary<ICoreObject, IEnumerable<IDccParameter>>
                bicoSinksToNotifyOn = BicoHandler.GatherBicoSinksFromDevice(UDevice);

            // Parameter handlers are created for every drive object of the device before any sink
            // is refreshed. They therefore exist before BicoHandler.ConnectionChanged runs for any
            // drive object.
            InitParamHandlerForEveryDO();

            foreach (var bicoSinkToNotifyOn in bicoSinksToNotifyOn)
            {
                var driveObject = bicoSinkToNotifyOn.Key;
                // This is a lazy projection. It is enumerated once by Any() in
                // RefreshConnectionsForGivenSinks and again by the loop in UpdateConnections.
                var givenSinks = bicoSinkToNotifyOn.Value.Select(
                        parameter =>
                    {
                        return parameter.DccParameterIdentifier;
                    });
               
                RefreshConnectionsForGivenSinks(driveObject, givenSinks);
            }
        }

        /// <summary>
        /// Updates bico connections on desired sinks.
        /// The method takes all the bico sinks passed to it for @driveObject.
        /// Each sink reference is then used to retrieve the current state of the connection
        /// from bico - this has to be done since a change notification doesn't provide the actual
        /// state of the connection.
        /// </summary>
        /// <param name="driveObject">Core object representing a drive object for which we want to 
        ///         update bico connections.</param>
        /// <param name="givenSinks">Collection of DCC bico parameters that needs to be updated.</param>
        public void RefreshConnectionsForGivenSinks(
            ICoreObject driveObject,
            IEnumerable<DccParameterIdentifier> givenSinks)
        {
            // A null or empty sink collection does nothing; no bico server is fetched.
            if (givenSinks == null || !givenSinks.Any())
            {
                return;
            }

            UpdateConnections(driveObject, givenSinks);
        }

        /// <summary>
        /// Updates bico connection on given desired sink.
        /// </summary>
        /// <param name="sinkDriveObject">Core object representing a sink drive object.</param>
        /// <param name="sinkParameter">Sink parameter for which we want to update bico connections.</param>
        /// <param name="bicoServer">Bico server used for communication with drive.</param>
        public void RefreshConnectionForGivenSink(ICoreObject sinkDriveObject,
            DccParameterIdentifier sinkParameter, IDccBicoServerAdapter bicoServer)
        {
            var driveObject = new UDriveObject(sinkDriveObject);
            // A sink without a connection reported by the bico server is skipped, and the handler
            // is not notified.
            var bicoConnection = bicoServer.GetBicoConnectionOnSinkParam(driveObject, sinkParameter);
            if (bicoConnection == null)
            {
                return;
            }

            ConnectionChanged(sinkDriveObject, bicoConnection, bicoServer.DccBicoReferenceFactory);
        }

        private void InitParamHandlerForEveryDO()
        {
            foreach (UDriveObject driveObject in UDevice.DriveObjects)
            {
                ParameterHandler.GetInstance(WorkingContext, driveObject.CoreObject, true);
            }
        }

        /// <summary>
        /// For the drive object <paramref name="sinkDriveObject"/> updates bico connections on desired bico sinks.
        /// </summary>
        /// <param name="sinkDriveObject">Core object representing a sink drive object.</param>
        /// <param name="changedBicoSinks">DCC parameters that needs to be updated.</param>
        private void UpdateConnections(ICoreObject sinkDriveObject,
            IEnumerable<DccParameterIdentifier> changedBicoSinks)
        {
            // One bico server is fetched per drive object and reused for all of its sinks.
            var bicoServer = Utilities.GetDriveObjectService<IDccBicoServerAdapter>(sinkDriveObject, WorkingContext);
            foreach (DccParameterIdentifier sinkParameterId in changedBicoSinks)
            {
                RefreshConnectionForGivenSink(sinkDriveObject, sinkParameterId, bicoServer);
            }
        }

        internal void ConnectionChanged(
            ICoreObject sinkDriveObject,
            DccBicoConnectionInfo actualConnectionOnSink,
            IDccBicoReferenceFactory bicoReferenceFactory
            )
        {
            // The sink parameter id is taken from the connection reported by the bico server.
            var sinkParameterId = actualConnectionOnSink.SinkReference.DccParameterIdentifier;
            ICoreObject sourceDriveObject = DetermineSourceDriveObject(actualConnectionOnSink, sinkDriveObject);
            DccBicoSourceReference sourceReference = PreprocessSourceReferenceAsWorkaround(sinkDriveObject,
                bicoReferenceFactory, sinkParameterId, actualConnectionOnSink.SourceReference);
            BicoHandler.ConnectionChanged(sinkDriveObject, sinkParameterId, sourceDriveObject, sourceReference);

        }

        /// <summary>
        /// Brings a fixed bico source value into the type and range of the sink parameter.
        /// </summary>
        /// <remarks>
        /// Fixed value changed in the parameter access (PaFB) parameterizer is understood as an Absolute fixed value. This fixed value has to be between the min and max values.
        /// </remarks>
        private DccBicoSourceReference PreprocessSourceReferenceAsWorkaround(ICoreObject sinkDriveObject,
            IDccBicoReferenceFactory bicoReferenceFactory,
            DccParameterIdentifier sinkParameterId,
            DccBicoSourceReference sourceReference)
        {
            // ** BUGFIX/WARORUND WWMC_CFC_HACK1 BEGIN **
            //
            if (sourceReference.IsFixed)
            {
                IDccParameterDescription parameterDescription =
                    new ParameterManager(WorkingContext, sinkDriveObject).
                        GetParameterDescription(sinkParameterId);

                var bicoFixedValue = (IComparable)sourceReference.FixedValue;
                var squeezedFixedValue = DucktapeFixedValue(bicoFixedValue, parameterDescription.Minimum, parameterDescription.Maximum); // Fixed Value on bico is between range of Destination parameter.
                if (bicoFixedValue != squeezedFixedValue)
                {
                    sourceReference = bicoReferenceFactory.CreateBicoSourceReference((ValueType)squeezedFixedValue);
                }
            }
            //
            // ** BUGFIX/WARORUND WWMC_CFC_HACK1 END **
            return sourceReference;
        }

        private static object DucktapeFixedValue(IComparable decreedFixedValue, object minValue, object maxValue) 
        {
            object squeezedFixedValue = decreedFixedValue;

            var desiredType = minValue.GetType();
            if (!decreedFixedValue.GetType().Equals(desiredType))
            {
                if (desiredType.Equals(DccConstants.s_BicoAddressType))
                {
                    if (IsPossiblyGen2FixedBico(decreedFixedValue))
                    {
                        return decreedFixedValue;
                    }
                }
                squeezedFixedValue = TypeDescriptor.GetConverter(desiredType).ConvertFrom(decreedFixedValue.ToString());
            }

            squeezedFixedValue = ParameterHandler.EnsureValueIsBetweenMinMax(squeezedFixedValue, minValue, maxValue); // Fixed Value on bico is between range of Destination parameter.
            return squeezedFixedValue;
        }

        private static bool IsPossiblyGen2FixedBico(IComparable decreedFixedValue)
        {
            ushort associatedParameterNumber = FixedValueAsParameterNumber(decreedFixedValue);
            return associatedParameterNumber == 0 || associatedParameterNumber == 1;
        }

        private static ushort FixedValueAsParameterNumber(IComparable decreedFixedValue) => Convert.ToUInt16(
            decreedFixedValue);

        private ICoreObject DetermineSourceDriveObject(DccBicoConnectionInfo connection,
            ICoreObject sinkDriveObject)
        {
            ICoreObject sourceDriveObject;

            // Example: a sink on drive object A with a fixed connection has A as both sink and
            // source.
            if (connection.ConnectionState == DccConnectionState.Fixed)
            {
                // If value is fixed then source drive object cannot be initialized from
                // connection info - fixed value connection provides just designated parameter number
                // on the drive object to which should sink be connected. Its value is then interpreted
                // within the context of sink drive object.
                sourceDriveObject = sinkDriveObject;
            }
            else
            {
                // The source drive object is looked up by its number within the sink's device. If
                // no drive object has that number, the source passed on is null.
                sourceDriveObject = new UDriveObject(sinkDriveObject).
                    UDevice.GetDriveObjectById(
                        connection.SourceReference.DccParameterReference.DriveObjectNumber,
                        new UDriveObject(sinkDriveObject))?.CoreObject;
            }

            return sourceDriveObject;
        }
    }
}
