/*
 * Repairs the external BICO connections of a pin after it has been copied from a source drive
 * object to a destination drive object. The constructor unwraps both drive objects, takes the
 * working context from the destination, and builds a silent BICO server adapter for each side,
 * sharing one adapter when both sides are the same core object. ResolveExternalBicoConnections
 * picks a case from the copied pin's direction and connection state. Connected outputs go through
 * ResolveRealOutputReference into either the overwrite (APC strategy) path or the no-overwrite
 * path. Both paths end in ConnectParameterWithFixedOrDefaultValueToBicoPin, or in deleting the
 * external variable or marking it as textual.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.Utilities.Messaging;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Bico;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.DccLogic.Bico;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.DccLogic.Common.ESAdapter;
using Siemens.MC.Drives.Dcc.DccLogic.Common.Interfaces;
using Siemens.MC.Drives.Dcc.DccLogic.CopyPaste.CopyHandlers;

using UBlock = Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic.UBlock;
using UBlockPin = Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic.UBlockPin;
using UChart = Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic.UChart;
using UDevice = Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic.UDevice;
using UDriveObject = Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic.UDriveObject;
using UExternalVariable = Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic.UExternalVariable;

namespace Siemens.MC.Drives.Dcc.DccLogic.CopyPaste
{
    /// <summary>
    /// The public resolve method is virtual, so a derived class can replace the case selection
    /// while reusing the private resolve helpers.
    /// </summary>
    public class CopyResolutionLogicBase : ICopyResolutionLogic
    {
        /// <summary>
        /// Comes from the destination drive object's core object, so handler lookups, parameter
        /// managers and feedback messages act in the destination's context.
        /// </summary>
        protected readonly IWorkingContext m_WorkingContext;

        /// <summary>
        /// Wraps the source drive object's BICO server together with the shared notification
        /// controller and the source device.
        /// </summary>
        protected readonly IDccBicoServerAdapter m_SourceSilentBicoServer;
        /// <summary>
        /// Read in CheckIfExtvarParameterIsAlreadyConnectedToOutputPinOnSdrSide. It is the same
        /// instance as the source adapter when both drive objects share one core object.
        /// </summary>
        protected readonly IDccBicoServerAdapter m_DestinationSilentBicoServer;

        /// <summary>
        /// Both arguments must be non-null and must unwrap to UDriveObject. Otherwise a
        /// verification failure or a NotImplementedException ends construction.
        /// </summary>
        public CopyResolutionLogicBase(IDriveObject sourceDriveObject, IDriveObject destinationDriveObject)
        {
            ArgumentForSQ.VerifyNotNull(sourceDriveObject, "sourceDriveObject");
            ArgumentForSQ.VerifyNotNull(destinationDriveObject, "destinationDriveObject");

            UDriveObject sourceDriveObjectInstance = sourceDriveObject.PeelAs<UDriveObject>() ?? throw new NotImplementedException("The separation is not complete yet, and a legacy type had to be assumed, which " + sourceDriveObject.GetType().Name + " does not satisfy!");
            UDriveObject destinationDriveObjectInstance = destinationDriveObject.PeelAs<UDriveObject>() ?? throw new NotImplementedException("The separation is not complete yet, and a legacy type had to be assumed, which " + destinationDriveObject.GetType().Name + " does not satisfy!");

            // This must come before the next line, because GetSilentBicoServers loads the
            // notification controller from m_WorkingContext.
            m_WorkingContext = Utilities.GetWorkingContextOfCoreObject(destinationDriveObjectInstance.CoreObject);
            (m_SourceSilentBicoServer, m_DestinationSilentBicoServer) = GetSilentBicoServers(sourceDriveObjectInstance.CoreObject,destinationDriveObjectInstance.CoreObject);
        }

        /// <summary>
        /// The copied pin picks one of three cases. The original pin only decides whether an
        /// unconnected input had an external link before the copy. A pin matching no case is left
        /// unchanged, for example a non-BICO pin, or an unconnected copied input whose original was
        /// connected to external. useApcStrategy matters only in the output case.
        /// </summary>
        public virtual void ResolveExternalBicoConnections(IPin copiedPin, IPin originalPin, bool useApcStrategy)
        {
            ArgumentForSQ.VerifyNotNull(copiedPin, "copiedPin");
            ArgumentForSQ.VerifyNotNull(originalPin, "originalPin");

            UBlockPin copiedBlockPin = copiedPin.PeelAs<UBlockPin>() ?? throw new NotImplementedException("The separation is not complete yet, and a legacy type had to be assumed, which " + copiedPin.GetType().Name + " does not satisfy!");
            UBlockPin originalBlockPin = originalPin.PeelAs<UBlockPin>() ?? throw new NotImplementedException("The separation is not complete yet, and a legacy type had to be assumed, which " + originalPin.GetType().Name + " does not satisfy!");

            // An unconnected copied BICO input whose original had no external link becomes a fixed
            // BICO parameter. Its current value is passed when it is a value type, and null
            // otherwise through the as cast.
            if (copiedBlockPin.IsInput && copiedBlockPin.IsBico && (!copiedBlockPin.IsConnectedToSource) && !originalBlockPin.IsConntectedToExternal)
            {
                BicoHandler.GetHandler(
                    m_WorkingContext,
                    copiedBlockPin.DriveObject.Device
                ).ChangeToFixedBicoParameter(copiedBlockPin, true, copiedBlockPin.Value as ValueType);
            }
            else if (copiedBlockPin.IsInput && copiedBlockPin.IsBico && copiedBlockPin.IsConntectedToExternal)
            {
                // Each external variable on a copied input re-resolves its input reference against
                // this pin in the destination context.
                foreach (UExternalVariable uExternalVariable in copiedBlockPin.ConnectedExternalVariables)
                {
                    uExternalVariable.ResolveInputReference(m_WorkingContext, copiedBlockPin, false);
                }
            }
            else if (copiedBlockPin.IsOutput && copiedBlockPin.IsBico && copiedBlockPin.IsConnectedToSink)
            {
                foreach (UExternalVariable uExternalVariable in copiedBlockPin.ConnectedExternalVariables)
                {
                    // A fixed source reference makes this call throw, which ends the loop for any
                    // remaining variables.
                    ResolveRealOutputReference(uExternalVariable, copiedBlockPin, useApcStrategy);
                }
            }
        }

        /// <summary>
        /// Only output pins are accepted, and textual references are skipped. The drive object
        /// defaults to the pin's own. For a global connection it is looked up on the same device by
        /// the reference's drive object id, and both resolve paths check the result for null.
        /// </summary>
        private void ResolveRealOutputReference(UExternalVariable uExternalVariable, UBlockPin destinationPin, bool useApcStrategy)
        {
            if (destinationPin.IsInput)
            {
                throw new InvalidOperationException("input pin not supported");
            }

            if (uExternalVariable.IsTextualReference)
            {
                return;
            }

            BicoParameterReference bicoParameterReference = uExternalVariable.ReferencedParameter;
            // A fixed source parameter cannot be fed from an output pin, so this throws instead of
            // resolving.
            if (bicoParameterReference.IsFixed && destinationPin.IsOutput)
            {
                throw new InvalidOperationException("Cannot resolve output BICO reference on a fixed source parameter!");
            }

            UDriveObject driveObject = destinationPin.DriveObject;
            if (bicoParameterReference.IsGlobalConnection)
            {
                driveObject = driveObject.UDevice.GetDriveObjectById(bicoParameterReference.DriveObjectId);
            }

            // With APC strategy, failures delete the variable and send feedback messages. Without
            // it, only a fixed or default parameter gets connected and failures leave a textual
            // reference.
            if (useApcStrategy)
            {
                ResolveOutputReferenceWithOverwrite(driveObject, uExternalVariable, destinationPin, bicoParameterReference);
                return;
            }
            ResolveOutputReferenceNoOverwrite(driveObject, uExternalVariable, destinationPin, bicoParameterReference);
        }

        /// <summary>
        /// Connects the pin to the referenced parameter and returns true only when
        /// deletionCondition holds and the pin is BICO-compatible with the parameter's description.
        /// Otherwise it marks the variable as a textual reference and returns false. Before
        /// connecting, the pin's own assignment is deleted only if the variable has further
        /// assignments: with two assignments, the pin's one is removed and the other stays.
        /// </summary>
        private bool ConnectParameterWithFixedOrDefaultValueToBicoPin(bool deletionCondition, UBlockPin destinationPin, UExternalVariable uExternalVariable, IDccParameter parameter, UDriveObject driveObject, BicoParameterReference bicoParameterReference)
        {
            if (deletionCondition && BicoHandler.CheckBicoCompatibility(destinationPin, parameter.DccParameterDescription))
            {
                if (uExternalVariable.GetConnectedAssignments(true).Skip(1).Any()) // Is there assignments beside the one to copied block pin?
                {
                    uExternalVariable.GetConnectedAssignment(destinationPin).Delete();
                }
                BicoHandler.GetHandler(m_WorkingContext, driveObject.Device).CreateBicoConnection(
                    destinationPin.VariableMember,
                    bicoParameterReference, true, false);
                return true;
            }
            else
            {
                // ResolveRealOutputReference returns early for textual references, so this
                // variable is not resolved again on a later pass.
                uExternalVariable.IsTextualReference = true;
            }

            return false;
        }

        // Helpers

        private (IDccBicoServerAdapter, IDccBicoServerAdapter) GetSilentBicoServers(ICoreObject sourceDriveObjectCoreObject, ICoreObject destinationDriveObjectCoreObject)
        {
            // Both adapters share this one notification controller, which is why m_WorkingContext
            // has to be set before this helper runs.
            ISdrNotificationController notificationController = Utilities.LoadService<ISdrNotificationController>(m_WorkingContext);

            IDccBicoServerAdapter sourceSilentBicoServer = new SilentBicoServerAdapter(
                Utilities.GetDriveObjectService<IDccBicoServerAdapter>(sourceDriveObjectCoreObject),
                notificationController,
                DccDeviceNavigation.GetDevice(sourceDriveObjectCoreObject)
            );

            IDccBicoServerAdapter destinationSilentBicoServer = null;
            // When source and destination are the same core object, one adapter serves both sides
            // rather than wrapping the same server twice.
            if (sourceDriveObjectCoreObject.Equals(destinationDriveObjectCoreObject))
            {
                destinationSilentBicoServer = sourceSilentBicoServer;
            }
            else
            {
                destinationSilentBicoServer = new SilentBicoServerAdapter(
                Utilities.GetDriveObjectService<IDccBicoServerAdapter>(destinationDriveObjectCoreObject),
                notificationController,
                DccDeviceNavigation.GetDevice(destinationDriveObjectCoreObject)
            );
            }

            return (sourceSilentBicoServer, destinationSilentBicoServer);
        }

        /// <summary>
        /// Returns true only when the destination server already has a valid, non-fixed connection
        /// on the sink parameter whose source identifier equals the output pin's own parameter
        /// identifier. A missing, invalid or fixed connection gives false, so the caller goes on to
        /// connect.
        /// </summary>
        private bool CheckIfExtvarParameterIsAlreadyConnectedToOutputPinOnSdrSide(UBlockPin outputPin, IDccParameter sinkExtvarParameter)
        {
            Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Bico.DccBicoConnectionInfo bicoConnection = m_DestinationSilentBicoServer.GetBicoConnectionOnSinkParam(outputPin.DriveObject, sinkExtvarParameter.DccParameterIdentifier);

            // Does the sink extvar param have a valid connection?
            if (bicoConnection == null)
            {
                return false;
            }

            // Does the sink extvar param connect to something valid connected?
            if (!bicoConnection.SourceReference.IsValid)
            {
                return false;
            }

            // Does the sink extvar param connect to a parameter (instead of constant) and not void?
            // Fixed values are an exception, they can be overwritten with APC (IntNo) connection!
            if (bicoConnection.SourceReference.IsFixed)
            {
                return false;
            }

            DccParameterIdentifier sourceParIdent = bicoConnection.SourceReference.DccParameterReference.DccParameterIdentifier;
            DccParameterIdentifier? sinkParIdent = ParameterHandler.GetParameterIdentifier(outputPin);

            if (sourceParIdent.Equals(sinkParIdent))
            {
                // Can just ignore the data. External assignment and PAR connection exists already.
                return true;
            }

            return false;
        }

        /// <summary>
        /// The failure branches (no drive object, a global connection, or a parameter the manager
        /// cannot find) all send a connection-not-created message and delete the external variable
        /// without its hook. Global connections are never connected on this path, even when their
        /// drive object was found.
        /// </summary>
        private void ResolveOutputReferenceWithOverwrite(UDriveObject driveObject, UExternalVariable uExternalVariable, UBlockPin destinationPin, BicoParameterReference bicoParameterReference)
        {
            if (driveObject == null)
            {
                StaticFeedbackMessageHelper.SendFeedbackSingleMessageConnectionNotCreatedLong(m_WorkingContext, destinationPin, uExternalVariable.DisplayText);
                CopyHandlerHelper.DeleteExternalVariableWithoutHook(uExternalVariable.DomainObject);
            }
            else if (bicoParameterReference.IsGlobalConnection)
            {
                StaticFeedbackMessageHelper.SendFeedbackSingleMessageConnectionNotCreatedLong(m_WorkingContext, destinationPin, uExternalVariable.DisplayText);
                CopyHandlerHelper.DeleteExternalVariableWithoutHook(uExternalVariable.DomainObject);
            }
            else
            {
                ParameterManagement.ParameterManager parameterManager = new ParameterManagement.ParameterManager(m_WorkingContext, driveObject.CoreObject);
                IDccParameter parameter = parameterManager.GetParameter(bicoParameterReference.ParameterIdentifier);
                if (parameter is null)
                {
                    StaticFeedbackMessageHelper.SendFeedbackSingleMessageConnectionNotCreatedLong(m_WorkingContext, destinationPin, uExternalVariable.DisplayText);
                    CopyHandlerHelper.DeleteExternalVariableWithoutHook(uExternalVariable.DomainObject);
                    return; // Error gets handled
                }

                // Built before the early-return check but used only for the connection-changed
                // message. It maps the destination pin's chart to a set holding the parameter's
                // connected source text.
                Dictionary<object, HashSet<String>> copiedParametersPerUChart = new Dictionary<object, HashSet<String>> {
                        { destinationPin.UChart , new HashSet<String> { ParameterHandler.GetConnectedSourceText(driveObject.CoreObject, bicoParameterReference.ParameterIdentifier) } },
                        };

                // When the same connection already exists on the destination side, no message is
                // sent and the external variable is kept unchanged.
                if (CheckIfExtvarParameterIsAlreadyConnectedToOutputPinOnSdrSide(destinationPin, parameter))
                {
                    return; // Exit here. Nothing to do!
                }

                // deletionCondition is passed as true, so this can fail only on BICO
                // incompatibility. The variable, already marked textual by the helper, is then
                // deleted anyway.
                if (ConnectParameterWithFixedOrDefaultValueToBicoPin(true, destinationPin, uExternalVariable, parameter, driveObject, bicoParameterReference))
                {
                    StaticFeedbackMessageHelper.SendFeedbackSingleMessageConnectionChangedLong(
                    m_WorkingContext,
                    destinationPin,
                    uExternalVariable.DisplayText,
                    copiedParametersPerUChart
                    );
                }
                else
                {
                    StaticFeedbackMessageHelper.SendFeedbackSingleMessageConnectionNotCreatedLong(m_WorkingContext, destinationPin, uExternalVariable.DisplayText);
                    CopyHandlerHelper.DeleteExternalVariableWithoutHook(uExternalVariable.DomainObject);
                }
            }
        }

        /// <summary>
        /// The pin is connected only when ParameterHandler.IsFixedOrDefault holds for the
        /// referenced parameter. Otherwise the variable becomes a textual reference, with no
        /// message and no deletion. A null drive object also just marks the variable as textual.
        /// </summary>
        private void ResolveOutputReferenceNoOverwrite(UDriveObject driveObject, UExternalVariable uExternalVariable, UBlockPin destinationPin, BicoParameterReference bicoParameterReference)
        {
            if (driveObject == null)
            {
                // individual copy pasting
                uExternalVariable.IsTextualReference = true;
                return;
            }

            ParameterManagement.ParameterManager parameterManager = new ParameterManagement.ParameterManager(m_WorkingContext, driveObject.CoreObject);
            IDccParameter parameter = parameterManager.GetParameter(bicoParameterReference.ParameterIdentifier);
            bool condition = ParameterHandler.IsFixedOrDefault(parameter);

            // The return value is not needed, because on failure the helper has already set the
            // textual flag.
            ConnectParameterWithFixedOrDefaultValueToBicoPin(condition, destinationPin, uExternalVariable, parameter, driveObject, bicoParameterReference);
        }
    }
}
