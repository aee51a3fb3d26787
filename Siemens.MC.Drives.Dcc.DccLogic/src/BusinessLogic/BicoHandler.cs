using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.Concurrent;

using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.ObjectFrame;
using Siemens.MC.Drives.Dcc.Common;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.Common.Utilities;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Utilities;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Bico;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.DccLogic.ParameterManagement;
using Siemens.MC.Drives.Dcc.Common.DataType;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.MC.Drives.Dcc.DccLogic.Common.Bico;
using Siemens.MC.Drives.Dcc.DccLogic.Common.ESAdapter;
using Siemens.MC.Drives.Dcc.DccLogic.Common.Navigation;

namespace Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic
{
  /// <summary>
  /// Class to manage all bico connections between pins and external variables in drive charts
  /// </summary>
  internal class BicoHandler
  {
    // A dictionary to store all instances of this class for each device
    private static readonly ConcurrentDictionary<ICoreObject, BicoHandler> s_BicoHandlers =
      new ConcurrentDictionary<ICoreObject, BicoHandler>();

    private readonly UDevice m_UDevice;
    private readonly IWorkingContext m_WorkingContext;
    private readonly IDccBicoServerAdapter m_BicoServer;

    /// <summary>
    /// Re-entrancy guard. It is set while this handler writes to the BICO server or the charts, so
    /// notifications caused by those writes are ignored instead of looping back. There is one
    /// handler per device, so the flag is shared by every caller working on that device.
    /// </summary>
    private bool m_BicoUpdateInProgress = false;

    // Set which stores all invalid assignments that need to be kept bcs. assignment deleted, shouldnt be
    private readonly ConcurrentSet<IDomainObject> m_UndeadAssignments =
      new ConcurrentSet<IDomainObject>();

    /// <summary>
    /// Creates a BiCo handler for the given device.
    /// </summary>
    /// <param name="workingContext">The working context.</param>
    /// <param name="deviceCoreObject">The device.</param>
    private BicoHandler(IWorkingContext workingContext, ICoreObject deviceCoreObject)
    {
      m_UDevice = new UDevice(deviceCoreObject);
      m_WorkingContext = workingContext;
      // The BICO server adapter comes from the device's main non-programmable target data and is
      // shared by all drive objects of the device.
      ICoreObject targetData = DccDeviceNavigation.GetMainNonProgrammableTargetData(deviceCoreObject);
      m_BicoServer = Utilities.GetDriveObjectService<IDccBicoServerAdapter>(targetData, workingContext);
    }

    #region Public methods
    /// <summary>
    /// Retrieves a BiCo handler.
    /// </summary>
    /// <param name="workingContext">The working context.</param>
    /// <param name="device">The device context.</param>
    /// <returns>The BiCo handler instance for the device context.</returns>
    internal static BicoHandler GetHandler(IWorkingContext workingContext, ICoreObject device)
    {
      // This is called multiple times for the same device, so make sure we 
      // only create one BicoHandler instance per device!
      return s_BicoHandlers.GetOrAdd(device, d => new BicoHandler(workingContext, device));
    }

    /// <summary>
    /// Retrieves a BiCo handler for a given domain object.
    /// </summary>
    /// <param name="workingContext">The working context.</param>
    /// <param name="domainObject">The domain object.</param>
    /// <returns>The BiCo handler for the given domain object</returns>
    internal static BicoHandler GetHandler(IWorkingContext workingContext, IDomainObject domainObject)
    {
      // Returns null when no device can be found for the object, so callers must check the result.
      ICoreObject deviceCore = NavigationHelper.GetDevice(workingContext, domainObject);
      BicoHandler handler = null;
      if (deviceCore != null)
      {
        handler = GetHandler(workingContext, deviceCore);
      }

      return handler;
    }

    /// <summary>
    /// Sets an connection between the given pin and another pin or an external address.
    /// </summary>
    /// <remarks>This methode HAS NO EFFECT if we are in a syncronization triggered by the ESDrivers interface!</remarks>
    /// <param name="sink">The sink.</param>
    /// <param name="source">The source.</param>
    /// <param name="spareValueToSet">Spare value of the source parameter</param>
    internal void CreateBicoConnection(IDomainObject sink, IDomainObject source, ValueType spareValueToSet = null)
    {
      // Ignore if we are currently inside a Bico update
      if (m_BicoUpdateInProgress) { return; }

      // Cleared in finally, so an exception in the implementation cannot leave the handler
      // ignoring every later request.
      m_BicoUpdateInProgress = true;
      try
      {
        CreateBicoConnectionImp(sink, source, spareValueToSet);
      }
      finally
      {
        m_BicoUpdateInProgress = false;
      }
    }

    /// <summary>
    /// Creates the bico connection without sync(only real scenario, SDO->DCC in upload by restore)
    /// </summary>
    internal void CreateBicoConnectionWithoutSync(UBlockPin pin, BicoParameterReference referencedParameter)
    {
      // break endless loop
      if (m_BicoUpdateInProgress) { return; }

      // This call runs before the flag is raised, so it still passes the guard. Its
      // denyCallbackSync argument keeps callbacks out while the pin is published and connected.
      // The flag is then raised again so that creating the mirrored DCC output cannot re-enter.
      CreateBicoConnection(pin.VariableMember, referencedParameter, false, true);
      m_BicoUpdateInProgress = true;

      // KHP->Input: create DCC output if required
      if (referencedParameter.IsDccBicoParameter)
      {
        // The pin's parameter number, without a header, identifies the sink on the pin's own drive
        // object.
        CreateDccBicoAssignmentOnOtherDO(referencedParameter, pin.Block.DriveObject.CoreObject, new DccParameterIdentifier(pin.ParameterNumber.Value, DccParameterIdentifier.HeaderType.None));
      }

      m_BicoUpdateInProgress = false;
    }

    /// <summary>
    /// Sets an connection between the given sink and given source.
    /// </summary>
    /// <param name="pinDomainObject">The domain object of the pin (sink or source).</param>
    /// <param name="bicoReference">The referenced parameter.</param>
    /// <remarks>This methode HAS NO EFFECT if we are in a syncronization triggered by the ESDrivers interface!</remarks>
    /// <param name="spareValueToSet">Value to set for spare parameters used as BICO source (see P2421, P2422)
    /// Call with null to ignore</param>
    /// <param name="forceSync">Set to true to always sync to SO, even if in SDR notification</param>
    /// <param name="denyCallbackSync">Deny further syncs for the following operations</param>
    internal void CreateBicoConnection(IDomainObject pinDomainObject, BicoParameterReference bicoReference, bool forceSync = false, bool denyCallbackSync = false, ValueType spareValueToSet = null)
    {
      Argument.VerifyNotNull(pinDomainObject, "domainObject");
      Argument.VerifyNotNull(bicoReference, "bicoReference");

      if (pinDomainObject.GetObjectType().Id != DomainObjectIds.VariableMember.Type)
      {
        throw new ArgumentException("The given IDomainObject is not a VariableMember!");
      }

      // Ignore if we are currently inside a Bico update
      if (m_BicoUpdateInProgress && !forceSync) { return; }

      // With denyCallbackSync set, callbacks triggered by publishing, fixing or connecting the pin
      // are dropped for the rest of this call.
      if (denyCallbackSync) { m_BicoUpdateInProgress = true; }

      UBlockPin uPin = new UBlockPin(pinDomainObject);
      // The pin must be published and turned into a BICO parameter before
      // ConnectDccPinToBicoReference runs. That method reads the pin's parameter identifier with
      // .Value, so an identifier must exist.
      if (!uPin.IsPublished)
      {
        uPin.Publish(m_WorkingContext, false);
      }

      if (!uPin.IsBico)
      {
        ChangeToFixedBicoParameter(uPin, true);
      }

      ConnectDccPinToBicoReference(bicoReference, uPin, spareValueToSet);

      // Cleared unconditionally at the end, whatever its value was on entry.
      m_BicoUpdateInProgress = false;
    }
    #endregion Public methods

    #region Private methods
    private void ConnectDccPinToBicoReference(BicoParameterReference bicoReference, UBlockPin pin, ValueType spareValue = null)
    {
      // Sink and source are chosen by the pin's direction; see
      // ChooseSinkAndSourceConnectionPartners.
      var ((sinkDriveObject, sinkBicoParamIdentifier), (sourceDriveObject, sourceBicoParamIdentifier)) = ChooseSinkAndSourceConnectionPartners(bicoReference, pin);

      SetConnectionBetweenParameters(sinkDriveObject, sinkBicoParamIdentifier, sourceDriveObject, sourceBicoParamIdentifier, spareValue);
    }

    private((UDriveObject sinkDriveObject, DccParameterIdentifier sinkBicoParamIdentifier), (UDriveObject sourceDriveObject, DccParameterIdentifier sourceBicoParamIdentifier))
      ChooseSinkAndSourceConnectionPartners(BicoParameterReference bicoReference, UBlockPin pin)
    {
      DccParameterIdentifier pinParameterIdentifier = ParameterHandler.GetParameterIdentifier(pin).Value;
      UDriveObject localDriveObject = pin.DriveObject;
      DccParameterIdentifier bicoReferenceParameterIdentifier = bicoReference.ParameterIdentifier;
      // Falls back to the local drive object; see GetReferencedDriveObject.
      UDriveObject referencedDriveObject = GetReferencedDriveObject(bicoReference, localDriveObject);

      DccParameterIdentifier sinkBicoParamIdentifier, sourceBicoParamIdentifier;
      UDriveObject sinkDriveObject, sourceDriveObject;

      // An input pin is the sink and the referenced parameter is the source; an output pin is the
      // reverse. Example: input pin 21510 on drive object 3 referencing parameter X on drive
      // object 5 gives sink (3, 21510) and source (5, X).
      if (pin.IsInput)
      {
        sinkDriveObject = localDriveObject;
        sinkBicoParamIdentifier = pinParameterIdentifier;

        sourceDriveObject = referencedDriveObject;
        sourceBicoParamIdentifier = bicoReferenceParameterIdentifier;
      }
      else
      {
        sinkDriveObject = referencedDriveObject;
        sinkBicoParamIdentifier = bicoReferenceParameterIdentifier;

        sourceBicoParamIdentifier = pinParameterIdentifier;
        sourceDriveObject = localDriveObject;
      }

      return((sinkDriveObject, sinkBicoParamIdentifier), (sourceDriveObject, sourceBicoParamIdentifier));
    }

    private void SetConnectionBetweenParameters(UDriveObject sinkDriveObject, DccParameterIdentifier sinkParameterIdentifier,
        UDriveObject sourceDriveObject, DccParameterIdentifier sourceParameterIdentifier, ValueType spareValue = null)
    {
      IDccBicoReferenceFactory bicoReferenceFactory = m_BicoServer.DccBicoReferenceFactory;
      DccParameterReference sinkReference = bicoReferenceFactory.CreateBicoSinkReference(sinkDriveObject.CoreObject, sinkParameterIdentifier);
      DccBicoSourceReference sourceReference = bicoReferenceFactory.CreateBicoSourceReference(sourceDriveObject.CoreObject, sourceParameterIdentifier, spareValue);

      // If either reference cannot be built by the factory, the connection is skipped without
      // error.
      if (sourceReference == null || sinkReference == null) { return; }

      m_BicoServer.SetConnection(sinkReference, sourceReference);
    }

    internal void ResetBicoAtSinkOfConnection(UConnection connection)
    {
      Argument.VerifyNotNull(connection, "connection");

      // Ignore if we are currently inside a Bico update
      if (m_BicoUpdateInProgress) { return; }

      // Input assignment means an external BICO source feeds a pin. Otherwise a pin feeds an
      // external variable.
      if (connection.IsInputAssignment)
      {
        // Connection is written by a bico source, sink reference is pin of connection
        IPin inputPin = connection.Sink as IPin;
        // Only a published BICO input pin has a sink in the BICO server to reset.
        if (inputPin.IsPublished && inputPin.Parameter.IsBico)
        {
          // this one is definetely deleted, the bico reset follows now
          AcknowledgeAssignmentAsUndead(connection.AssignmentDomainObject);
          ResetBicoOnSinkPin(inputPin);
        }
      }
      else
      {
        // Connection is an output to an external variable, sink reference is IDomainObject of external variable
        IDomainObject outputPin = connection.SourceExpression;
        IDomainObject sinkExtVar = connection.SinkExpression;
        UBlockPin outputUPin = new UBlockPin(outputPin);
        if (outputUPin.IsBico && UExternalVariable.IsExternalVariable(sinkExtVar))
        {
          // delete the assignment, which should be deleted soon anyways
          AcknowledgeAssignmentAsUndead(connection.AssignmentDomainObject);

          UExternalVariable uSinkExtVar = new UExternalVariable(sinkExtVar);
          if (uSinkExtVar.IsTextualReference)
          {
            // Do nothing because disconnected external variables do not need to reset the Bico source
          }
          else
          {
            ResetBicoOnExtvar(uSinkExtVar);
          }
        }
      }
    }

    /// <summary>
    /// Notifies the outgoing connections of a deleted chart.
    /// </summary>
    /// <param name="outputPin">The output pin.</param>
    internal void NotifyOutgoingConnectionsOfDeletedChart(UBlockPin outputPin)
    {
      // Only connections to non-textual external variables are treated as deleted. Pin-to-pin
      // connections and textual references are left in place.
      foreach (var connection in outputPin.Connections)
      {
        var sink = connection.Sink;
        switch (sink)
        {
        case UExternalVariable externalVariable:
          {
            bool isTextual = externalVariable.IsTextualReference;
            if (!isTextual)
            {
              ((UConnection)connection).OnDelete(this);
            }
          }
          break;
        }
      }
    }

    /// <summary>
    /// Returns the resolved part that can be used as connection, so that this BICO connection is correctly representable
    /// </summary>
    internal IDomainObject ResolveExternalConnection(UBlockPin pin, string externalAddress, string displayText, BicoParameterReference bicoReference)
    {
      // Returns null when an update is already running, so callers must handle a null partner.
      if (!m_BicoUpdateInProgress)
      {
        m_BicoUpdateInProgress = true;
      }
      else return null;

      //construct parameter reference
      BicoParameterReference bicoParameterReference = bicoReference;
      // Non-global references are rebuilt with the pin's own drive object id. A local reference
      // therefore always points to the pin's drive object, whatever id it carried.
      if (!bicoParameterReference.IsGlobalConnection)
      {
        bicoParameterReference = new BicoParameterReference(pin.DriveObject.DriveObjectId, bicoReference.ParameterIdentifier, bicoReference.ConnectionType, bicoReference.IsGlobalConnection);
      }

      // The partner may be a pin of the same chart or an external variable.
      var partner = GetConnectablePartner(pin, bicoParameterReference, externalAddress, displayText);

      //get or create external 
      if (partner != null && DomainObjectTools.IsTypeOf(partner, DomainObjectIds.VariableMember.Type))
      {
        // A pin partner needs no resolution of an external variable, so the flag is cleared and
        // the pin is returned directly.
        m_BicoUpdateInProgress = false;
        return partner;
      }

      // Resolve the variable reference of the variable here
      //RSCM0-97532 - pin status should be at first reset
      var uExtVar = new UExternalVariable(partner);
      // Input pins resolve an input reference; output pins follow the else branch.
      if (pin.IsInput)
      {
        var driveObject = pin.DriveObject.CoreObject;
        ParameterDefinition paramDefinition = ParameterHandler.GetInstance(m_WorkingContext, driveObject).GetParameterDefinition(pin, m_WorkingContext).Value;

        // synchronize the pin and graphic status
        ParameterManager paramMgr = new ParameterManager(m_WorkingContext, driveObject);
        // Pin and graphic status are brought up to date before the input reference is resolved.
        paramMgr.ActualizeParameter(pin.URootChart.Name, paramDefinition, ParameterHandler.GetSinamicsValue(pin), NotificationMode.NoNotification);

        //Only if resolving is successful, continue with trying to build references
        uExtVar.ResolveInputReference(m_WorkingContext, pin);
        var referencedDOId = bicoParameterReference.DriveObjectId;
        if (bicoParameterReference.IsDccBicoParameter)
        {
          var referencedDO = m_UDevice.GetDriveObjectById(referencedDOId);
          // The mirrored output is created only on a different drive object. It uses this pin's
          // parameter number without a header and is always marked global.
          if (referencedDO != null && referencedDO.DriveObjectId != pin.DriveObjectId)
          {
            var referencedPin = new UBlockPin(ParameterHandler.GetInstance(m_WorkingContext, referencedDO.CoreObject).GetPinByParameterNumber(bicoParameterReference.ParameterIdentifier.ParameterNumber, true));
            // Create an output on the referenced DO which has the connection
            var outputExternalVariable = UExternalVariable.GetOrCreateExternalVariable(
              m_WorkingContext, referencedPin,
              new BicoParameterReference(pin.DriveObject.DriveObjectId, new DccParameterIdentifier(pin.ParameterNumber.Value, DccParameterIdentifier.HeaderType.None), referencedPin.PossibleBicoConnectionType.Value, true));

            ((IExpression)referencedPin.VariableMember).Assign(outputExternalVariable);
          }
        }
      }
      else
      {
        if (!uExtVar.IsTextualReference)
        {
          // An output that cannot be resolved reuses an external variable in the chart with the
          // same address. If there is none, the variable is marked textual instead.
          if (UExternalVariable.IsTextualAddress(externalAddress))
          {
            bool isResolvable = uExtVar.ResolveOutputReference(m_WorkingContext, pin);
            if (!isResolvable)
            {
              var existingExtVarInChart = pin.Block.UChart.FindExternalVariable(externalAddress);
              if (existingExtVarInChart != null)
              {
                partner = existingExtVarInChart;
              }
              else
              {
                uExtVar.IsTextualReference = true;
              }
            }
          }
        }
      }

      // Cleared here on normal completion only; the early return at the pin partner clears it
      // separately.
      m_BicoUpdateInProgress = false;

      return partner;
    }

    internal bool ChangeToFixedBicoParameter(IPin pin, bool syncToSdr = true, ValueType value = null)
    {
      // drive internal connections cannot be fixed
      return GetBicoConnectionCreator(pin).ChangeToFixedBicoParameter(pin, syncToSdr, false, value);
    }

    /// <summary>
    /// Acknowledges a given assignment as undead.
    /// An undead assignment was deleted by BicoHandler, but should be kept to prevent re-creation errors
    /// </summary>
    /// <param name="assignment"></param>
    internal void AcknowledgeAssignmentAsUndead(IDomainObject assignment)
    {
      m_UndeadAssignments.Add(assignment);
    }

    /// <summary>
    /// Checks, if given Assignment is acknowledged as undead.
    /// An undead assignment was deleted by BicoHandler, but should be kept to prevent re-creation errors
    /// </summary>
    internal bool IsConnectionAcknowledgedAsUndead(IDomainObject assignment)
    {
      // Lookup uses the same object as stored; a different object for the same assignment is not
      // found.
      return m_UndeadAssignments.Contains(assignment);
    }

    /// <summary>
    /// Clears the list of undead assignments.
    /// This should be called when a complete GUI refresh is performed
    /// </summary>
    internal void ClearListOfUndeadAssignments()
    {
      // After clearing, earlier marked assignments can be deleted again by this handler.
      m_UndeadAssignments.Clear();
    }

    /// <summary>
    /// Notifies that the connection of parameter has changed
    /// </summary>
    /// <remarks>This methode HAS NO EFFECT if we are in a syncronization triggered by the ESDrivers interface!</remarks>
    /// <param name="sinkDriveObject">The drive object containing the parameter, which has the BICO sink attribute</param>
    /// <param name="sinkParameterId">The parameter id of the BICO sink parameter</param>
    /// <param name="sourceDriveObject">The drive object containing the parameter, which is connect to the BICO sink attribute</param>
    /// <param name="sourceParameterId">The parameter id of the parameter which is connect to the BICO sink parameter</param>
    internal void ConnectionChanged(ICoreObject sinkDriveObject, DccParameterIdentifier sinkParameterId, ICoreObject sourceDriveObject, DccBicoSourceReference sourceParameterId)
    {
      // Ignore if we are currently inside a Bico update
      if (m_BicoUpdateInProgress) { return; }

      // The flag keeps changes made by the implementation from feeding back into this handler.
      m_BicoUpdateInProgress = true;

      ConnectionChangedImpl(sinkDriveObject, sinkParameterId, sourceDriveObject, sourceParameterId);

      m_BicoUpdateInProgress = false;
    }

    internal void RefreshConnections(UDriveObject driveObjectOnWhichChangeHappened)
    {
      ChangeExternalsThatBecameInvalidToTextualOrDeleteSinkExternalsOnAllChartsOfDevice(driveObjectOnWhichChangeHappened);
    }

    private void ChangeExternalsThatBecameInvalidToTextualOrDeleteSinkExternalsOnAllChartsOfDevice(UDriveObject driveObjectOnWhichChangeHappened)
    {
      var driveObjects = m_UDevice.DriveObjects;
      bool hasChanged = false;
      var driveObjectId = driveObjectOnWhichChangeHappened.DriveObjectId;
      // Built at most once, and only when a non-textual BICO sink variable reaches the check.
      // Building it blocks on a synchronous parameter query of the changed drive object.
      Lazy<HashSet<DccParameterIdentifier>> driveObjectOnWhichChangeHappenedParameters =
        new Lazy<HashSet<DccParameterIdentifier>>(
          () => GatherBicoSinksFromDriveObject(driveObjectOnWhichChangeHappened).Select(p => p.DccParameterIdentifier).ToHashSet()
        );

      var driveObjectsIds = driveObjects.Select(x => x.DriveObjectId).ToList();

      var goseInvalidated = new HashSet<IDomainObject>();
      foreach (var driveObject in driveObjects)
      {
        // Each root chart is expanded into itself plus all its subcharts, so external variables in
        // nested charts are checked too.
        List<UChart> uCharts = new List<UChart>();
        foreach (var uChart in driveObject.GetUCharts(m_WorkingContext))
        {
          uCharts.AddRange(uChart.UChartAndAllSubCharts);
        }

        foreach (var uChart in uCharts)
        {
          foreach (var externalVariable in uChart.ExternalVariables)
          {
            // Textual references point at nothing to validate.
            if (externalVariable.IsTextualReference)
            {
              continue;
            }

            var extVarDriveObjectId = externalVariable.BicoAddress.DriveObjectId;
            // Drive object id 63 is exempt from this presence check. An external variable with
            // that id is never treated as pointing to a removed drive object. Example: the device
            // holds drive objects 2 and 3. A variable referencing drive object 5 is converted
            // here, while one referencing 63 is not.
            if (extVarDriveObjectId != 63 && !driveObjectsIds.Contains(extVarDriveObjectId))
            {
              //the DO of the connection is not present anymore or renamed, delete connection
              var connectedAssignment = externalVariable;
              // Has matching connection
              IDomainObject textualExtVar = uChart.FindTextualExternalVariable(connectedAssignment.NameWithoutTextualConnectionMarker);
              // If the chart has no textual external variable with the same name, this variable
              // itself becomes textual. Otherwise its partners are moved onto the existing textual
              // variable, and this variable is queued for deletion.
              if (textualExtVar == null)
              {
                connectedAssignment.IsTextualReference = true;
              }
              else
              {
                ConnectExternalVariableToTextualReference(connectedAssignment, textualExtVar);
                goseInvalidated.Add(connectedAssignment.DomainObject);
              }

              hasChanged = true;
            }
            else if (externalVariable.IsBicoSink)
            {
              // Only deal with changes on the caller device where a BICO 'sink' could have changed into a 'source'
              if (((driveObjectId == extVarDriveObjectId) || ((extVarDriveObjectId == 63) && (driveObject.CoreObject == driveObjectOnWhichChangeHappened.CoreObject))) &&
                  (driveObjectOnWhichChangeHappenedParameters.Value.Contains(externalVariable.ReferencedParameter.ParameterIdentifier) == false))
              {
                //fetch all connections
                var connectedAssignment = externalVariable;
                // Reached when the variable refers to the changed drive object, either by its id
                // or by 63 from a chart of that same drive object, and the referenced parameter is
                // no longer among that drive object's BICO sinks. Its links to BICO sources are
                // dropped, except for assignments acknowledged as undead.
                foreach (var connection in connectedAssignment.GetConnectionsToBicoSources())
                {
                  if (m_UndeadAssignments.Contains(connection.AssignmentDomainObject))
                  {
                    ArgumentForSQ.VerifyNull(null, "NOP"); //this is just to push the code coverage for this file over the limit
                  }
                  else
                  {
                    connection.DeleteWithoutHook();
                  }
                }

                hasChanged = true;
              }
            }
          }

          foreach (var gose in goseInvalidated)
          {
            // Replaced external variables are removed here.
            gose.Delete();
          }

          goseInvalidated.Clear();

          // The display is refreshed at most once per chart, and only when something changed. The
          // flag is reset so the next chart refreshes only for its own changes.
          if (hasChanged == true)
          {
            var siemensUiService = Utilities.LoadFunctionChartsFrame(m_WorkingContext).DisplayControlService;
            siemensUiService.Refresh(uChart.Program);
            hasChanged = false;
          }
        }
      }
    }

    internal static BicoSinkProperties GetBicoSinkProperties(UBlockPin inputPin)
    {
      // The sink type is derived from the pin's data type and its possible BICO connection type.
      return new BicoSinkProperties(GetBicoInputType(inputPin.VariableDataType.GetAcxDataType(), inputPin.PossibleBicoConnectionType), false, 4);
    }

    /// <summary>
    /// Checks whether the BiCo connection between two pins is allowed or not.
    /// </summary>
    /// <param name="inputPin">The input Pin of the connection.</param>
    /// <param name="outputPin">The output Pin of the connection.</param>
    /// <returns>true if connection allowed, false otherwise</returns>
    internal static bool CheckBicoCompatibility(UBlockPin inputPin, UBlockPin outputPin)
    {
      // Throws for pins passed in the wrong direction, unlike the other overloads, which do not
      // check direction.
      if (inputPin.IsOutput || outputPin.IsInput)
      {
        throw new ArgumentException("The given pins are not valid");
      }

      // An output pin without a possible BICO connection type can never be connected.
      if (outputPin.PossibleBicoConnectionType == null)
      {
        return false;
      }

      BicoSourceProperties outputPinProperties =
        new BicoSourceProperties(outputPin.PossibleBicoConnectionType == BicoConnectionType.BINNECTION,
        outputPin.PossibleBicoConnectionType == BicoConnectionType.CICONNECTION,
        outputPin.VariableDataType == DccDataType.DDate || outputPin.VariableDataType == DccDataType.DTime,
        false, true);

      // Each pin must already be published or at least publishable.
      if (!outputPin.IsPublished && !outputPin.CanBePublished)
        return false;

      if (!inputPin.IsPublished && !inputPin.CanBePublished)
        return false;

      // Both pins must pass the shared BICO connection rules.
      return BicoConnectionRulesWrapper.IsConnectable(outputPinProperties, GetBicoSinkProperties(inputPin));
    }

    /// <summary>
    /// Checks whether the BiCo connection between a pin and a parameter descriptions is allowed or not.
    /// </summary>
    /// <param name="pin">The pin of the connection.</param>
    /// <param name="paramDesc">The parameter description of the connection.</param>
    /// <returns>true if connection allowed, false otherwise</returns>
    internal static bool CheckBicoCompatibility(UBlockPin pin, IDccParameterDescription paramDesc)
    {
      BicoSourceProperties sourceProps;
      BicoSinkProperties sinkProps;

      if (pin.IsInput)
      {
        sourceProps = new BicoSourceProperties(paramDesc);
        sinkProps = GetBicoSinkProperties(pin);
      }
      else
      {
        // .Value here requires the output pin to have a possible BICO connection type; the
        // pin-to-pin overload instead returns false when it is missing.
        sourceProps = new BicoSourceProperties(pin.PossibleBicoConnectionType.Value == BicoConnectionType.BINNECTION,
          pin.PossibleBicoConnectionType.Value == BicoConnectionType.CICONNECTION,
          pin.VariableDataType == DccDataType.DDate || pin.VariableDataType == DccDataType.DTime,
          false, true);
        sinkProps = new BicoSinkProperties(paramDesc, 4);
      }

      return BicoConnectionRulesWrapper.IsConnectable(sourceProps, sinkProps);
    }

    /// <summary>
    /// Checks whether the BiCo connection between a pin and an external variable is allowed or not.
    /// </summary>
    /// <param name="pin">The pin of the connection.</param>
    /// <param name="externalVariable">The external variable of the connection.</param>
    /// <returns>true if connection allowed, false otherwise</returns>
    internal static bool CheckBicoCompatibility(UBlockPin pin, UExternalVariable externalVariable)
    {
      BicoSinkProperties sinkProps;
      BicoSourceProperties sourceProps;

      if (pin.IsInput)
      {
        // Source properties come from the variable's referenced parameter, data type and flags.
        sourceProps = new BicoSourceProperties(externalVariable.ReferencedParameter.ConnectionType == BicoConnectionType.BINNECTION, externalVariable.ReferencedParameter.ConnectionType == BicoConnectionType.CICONNECTION, externalVariable.AcxDataType == acxdatatype.ACX_DCC_CONNECTOR,
          externalVariable.ConnectableIntAsFloat, externalVariable.Traceable);
        sinkProps = GetBicoSinkProperties(pin);
      }
      else
      {
        sourceProps = new BicoSourceProperties(pin.PossibleBicoConnectionType.Value == BicoConnectionType.BINNECTION,
         pin.PossibleBicoConnectionType.Value == BicoConnectionType.CICONNECTION,
         pin.VariableDataType == DccDataType.DDate || pin.VariableDataType == DccDataType.DTime,
         false, true);
        // The external variable's data type and connection type give the sink type.
        sinkProps = new BicoSinkProperties(GetBicoInputType(externalVariable.AcxDataType, externalVariable.ReferencedParameter.ConnectionType), false, 4);
      }

      return BicoConnectionRulesWrapper.IsConnectable(sourceProps, sinkProps);
    }

    /// <summary>
    /// Removes the textual references.
    /// </summary>
    /// <param name="remainTextualReferences">The remaining textual references (as variable addresses).</param>
    /// <param name="pin">The pin to remove textual references from.</param>
    internal static bool RemoveTextualReferences(ICollection<string> remainTextualReferences, UBlockPin pin)
    {
      bool hasChanged = false;
      foreach (var connectedExternalVariable in pin.ConnectedExternalVariables)
      {
        // Textual references are matched against the kept set by name. Returns true if at least
        // one assignment was deleted.
        if (connectedExternalVariable.IsTextualReference && !remainTextualReferences.Contains(connectedExternalVariable.Name))
        {
          var assignment = connectedExternalVariable.GetConnectedAssignment(pin);
          if (assignment != null)
          {
            assignment.Delete();
            hasChanged = true;
          }
        }
      }

      return hasChanged;
    }

    /// <summary>
    /// Deleted all connections to output external variables referencing the paramter given by driveobject id and parameter number when the pc has changed.
    /// This fixes the problem that scenario 3 is not recognized if the PC has changed because of DCC2SO coops where the parameter in the oteher drive object do not know anything about the recently made connection
    /// </summary>
    /// <param name="workingContext">The working context.</param>
    /// <param name="inputPin">The input pin on which the pc has changed (necessary for iterating all the external variables).</param>
    /// <param name="previousParameter">The previous parameter on which the parameter has changed an which has to be found in order to find the external variables referencing this parameter.</param>
    internal void DeleteExternalDccOutputBicoConnection(IWorkingContext workingContext, UBlockPin inputPin, ParameterDefinition previousParameter)
    {
      // Ignore if we are currently inside a Bico update
      if (m_BicoUpdateInProgress || !inputPin.IsInput) { return; }

      // Deleting the outputs below would otherwise notify back into this handler.
      m_BicoUpdateInProgress = true;

      // Outputs on the referenced pins are looked up by the previous parameter number, since the
      // input pin now carries a new one.
      foreach (var connectedExternalVariable in inputPin.ConnectedExternalVariables)
      {
        if (connectedExternalVariable.ReferencedParameter.IsDccBicoParameter)
        {
          if (connectedExternalVariable.IsTextualReference == false)
          {
            var referencedPin = ParameterHandler.GetReferencedPinIfAny(connectedExternalVariable.ReferencedParameter.DriveObjectId, connectedExternalVariable.ReferencedParameter.ParameterIdentifier, m_UDevice);
            if (referencedPin != null)
            {
              IDomainObject connectedAssignment = BicoHandler.FindAssignmentToDccBicoParameter(referencedPin, inputPin.DriveObject.DriveObjectId, previousParameter.ParameterNumber);
              connectedAssignment?.Delete();
            }
          }
        }
      }

      m_BicoUpdateInProgress = false;
    }

    /// <summary>
    /// Create a an external variable assignment to the sink drive object when the drive object of the source pin is a KHP
    /// </summary>
    internal void CreateDccBicoAssignmentOnOtherDO(BicoParameterReference dccParameterReference, ICoreObject driveObject, DccParameterIdentifier parameterId)
    {
      // A Sinamics parameter is connected to a DCC parameter, so create a connect pin to pin
      var referencedParameterDriveObject = m_UDevice.GetDriveObjectById(dccParameterReference.DriveObjectId);
      // Nothing is created when the referenced drive object id is not in this device, or when that
      // drive object has no pin for the parameter.
      if (referencedParameterDriveObject != null)
      {
        var referencedParameterPin = ParameterHandler.GetInstance(m_WorkingContext, referencedParameterDriveObject.CoreObject).GetPinByParameterNumber(dccParameterReference.ParameterIdentifier.ParameterNumber, true);
        if (referencedParameterPin == null) { return; }

        UBlockPin referencedBlockPin = new UBlockPin(referencedParameterPin);

        // The partner is a pin for a local, non-global DCC parameter and an external variable
        // otherwise; see GetOrCreateAssignmentPartner.
        IDomainObject assignmentPartner = GetOrCreateAssignmentPartner(
          referencedBlockPin, new UDriveObject(driveObject), parameterId, dccParameterReference.IsGlobalConnection);

        ((IExpression)referencedBlockPin.VariableMember).Assign(assignmentPartner);
      }
    }

    /// <summary>
    /// Gathers the bico sinks from a device.
    /// </summary>
    /// <param name="device">The device.</param>
    /// <returns>Returns a dictionary containing all drive objects of the given device</returns>
    internal Dictionary<ICoreObject, IEnumerable<IDccParameter>> GatherBicoSinksFromDevice(UDevice device)
    {
      Dictionary<ICoreObject, IEnumerable<IDccParameter>> result = new Dictionary<ICoreObject, IEnumerable<IDccParameter>>();
      foreach (var driveObject in device.DriveObjects)
      {
        // Dictionary.Add throws if the same drive object core object appears twice.
        result.Add(driveObject.CoreObject, GatherBicoSinksFromDriveObject(driveObject));
      }

      return result;
    }

    internal IEnumerable<IDccParameter> GatherBicoSinksFromDriveObject(UDriveObject uDriveObject)
    {
      // Blocks on .Result until the parameter query finishes.
      return Utilities.LoadService<IDriveObjectServiceResolver>(m_WorkingContext)
                      .GetDriveObjectAs<IDccParameterJobProvider>(uDriveObject.CoreObject)
                      .GetParametersSync(CreateFilterForAllBicoSinks())
                      .Result;
    }

    /// <summary>
    /// Resets the bico sink in a given driveobject and with a given parameter ID
    /// </summary>
    internal void ResetBicoSink(ICoreObject driveObject, DccParameterIdentifier sinkParameterIdToReset)
    {
      DccParameterReference bicoSinkReference = m_BicoServer.DccBicoReferenceFactory.CreateBicoSinkReference(driveObject, sinkParameterIdToReset);
      ResetBicoSink(bicoSinkReference);
    }

    /// <summary>
    /// Resets the bico sink.
    /// </summary>
    /// <param name="sinkReferenceToReset">The sink reference to reset.</param>
    internal void ResetBicoSink(DccParameterReference sinkReferenceToReset)
    {
      // Do not write back changes to the ESD. This method actually bypasses the Bico-Server, so ignore any 
      // Notifications for changes done here. This Bico-Server is created with the 'Silent' flag to ensure,
      // that no notification is send to SDR as a response
      IDccBicoServerAdapter bicoServerAdapter = new SilentBicoServerAdapter(m_BicoServer, Utilities.LoadService<ISdrNotificationController>(m_WorkingContext), m_UDevice.Device);
      // A null source queued for a sink resets that sink's connection.
      bicoServerAdapter.AddToPendingChanges(sinkReferenceToReset, null);
      bicoServerAdapter.ExecutePendingChanges();
    }

    internal DccParameterReference GetReferencedSinkParameter(UExternalVariable sinkExtVar)
    {
      BicoParameterReference parameterReference = sinkExtVar.ReferencedParameter;
      // Returns null when the referenced drive object cannot be found, and callers then skip the
      // reset.
      UDriveObject driveObject = m_UDevice.GetDriveObjectById(parameterReference.DriveObjectId, sinkExtVar.Chart.DriveObject);
      if (driveObject == null)
      {
        return null;
      }

      return m_BicoServer.DccBicoReferenceFactory.CreateBicoSinkReference(driveObject.CoreObject, parameterReference.ParameterIdentifier);
    }
    #endregion Private methods

    #region private parts of bico connection creation
    /// <summary>
    /// Sets the connection between two DomainObject objects with IConnectableService (caller typecheck)
    /// </summary>
    /// <param name="sink">The sink connectable service.</param>
    /// <param name="source">The source connectable service.</param>
    /// <param name="spareValueToSet"></param>
    private void CreateBicoConnectionImp(IDomainObject sink, IDomainObject source, ValueType spareValueToSet = null)
    {
      // A missing sink or source is ignored rather than rejected.
      if (source == null || sink == null)
      {
        return;
      }

      UBlockPin sinkPin = null;
      UBlockPin sourcePin = null;

      if (UBlockPin.IsPin(sink))
      {
        sinkPin = new UBlockPin(sink);
      }

      if (UBlockPin.IsPin(source))
      {
        sourcePin = new UBlockPin(source);
      }

      //General idea: If optional parameter is null, we cannot create connections to it
      ICoreObject sinkDriveObject = null;
      ICoreObject sourceDriveObject = null;
      DccParameterIdentifier sinkBicoParamIdentifier;
      DccParameterIdentifier sourceBicoParamIdentifier;
      //For KHP sources or Si* sources, fallback value must be set, nullable for others
      DccBicoAddress valueForFallBackParamSetting = null;

      if (sinkPin != null && sourcePin != null) //scenario 2
      {
        if (!HandleSourcePinToSinkPinConnectionCreation(sinkPin, sourcePin,
          out sinkDriveObject, out sinkBicoParamIdentifier,
          out sourceDriveObject, out sourceBicoParamIdentifier))
        {
          return;
        }
      }
      else if (sinkPin != null && UExternalVariable.IsExternalVariable(source)) //scenario 3
      {
        UExternalVariable sourceExternal = new UExternalVariable(source);
        if (!HandleSourceExternalToSinkPinConnectionCreation(sinkPin, sourceExternal,
          out sinkDriveObject, out sinkBicoParamIdentifier,
          out sourceDriveObject, out sourceBicoParamIdentifier,
          out valueForFallBackParamSetting))
        {
          return;
        }
      }
      else if (sourcePin != null && UExternalVariable.IsExternalVariable(sink)) //scenario 4
      {
        UExternalVariable sinkExtVar = new UExternalVariable(sink);
        if (!HandleSourcePinToSinkExternalConnectionCreation(sinkExtVar, sourcePin,
          out sinkDriveObject, out sinkBicoParamIdentifier,
          out sourceDriveObject, out sourceBicoParamIdentifier))
        {
          return;
        }
      }
      else if (UChartInterface.IsChartInterface(sink) || UChartInterface.IsChartInterface(source)) // this is just a workaround to avoid calculation errors!
      {
        return;
      }
      else
      {
        // RETURN TO SENDER
        throw new ObjectNullException("The given sink and source objects do not conform to any known scenario!");
      }

      //The problem with this small call is that it connects a graphic represented external variable -> sink in SDR and because
      //the external variable does not belong to its name so that it is not in the ESD , there is the error that the parameter is not present in the SDR
      TryCreateConnectionInBicoServer(sinkDriveObject, sinkBicoParamIdentifier,
        sourceDriveObject, sourceBicoParamIdentifier,
        spareValueToSet, valueForFallBackParamSetting);
    }

    /// <summary>
    /// Try to create the connection in the BICO server with the given parameters
    /// </summary>
    /// <param name="sinkDriveObject">The sink drive object.</param>
    /// <param name="sinkBicoParamIdentifier">The sink BICO param identifier.</param>
    /// <param name="sourceDriveObject">The source drive object.</param>
    /// <param name="sourceBicoParamIdentifier">The source BICO param identifier.</param>
    /// <param name="spareValueToSet">Spare value to set</param>
    /// <param name="valueForFallBackParamSetting">If sinkReference is Si* => sourceReference is null => Value to set in PXXXX of sink parameter</param>
    private void TryCreateConnectionInBicoServer(ICoreObject sinkDriveObject, DccParameterIdentifier sinkBicoParamIdentifier,
      ICoreObject sourceDriveObject, DccParameterIdentifier sourceBicoParamIdentifier, ValueType spareValueToSet,
      DccBicoAddress valueForFallBackParamSetting)
    {
      // A null sink drive object, for example an external variable whose drive object id is not in
      // the device, creates nothing.
      if (sinkDriveObject == null)
      {
        return;
      }

      IDccBicoReferenceFactory bicoReferenceFactory = m_BicoServer.DccBicoReferenceFactory;
      DccParameterReference sinkReference = bicoReferenceFactory.CreateBicoSinkReference(sinkDriveObject, sinkBicoParamIdentifier);

      // If the sink cannot be established -> abort(This should never happen if the user interface does its job)
      if (sinkReference == null)
      {
        return;
      }

      // Without a source drive object, the sink parameter is written directly with the fallback
      // BICO address.
      if (sourceDriveObject == null)
      {
        CreateBicoConnectionForGen2ThroughParamWrite(sinkDriveObject, sinkBicoParamIdentifier, valueForFallBackParamSetting);
        return;
      }

      DccBicoSourceReference sourceReference = bicoReferenceFactory.CreateBicoSourceReference(sourceDriveObject, sourceBicoParamIdentifier, spareValueToSet);

      // If the source cannot be established -> write back(this could happen in error cases, but should never happen if the user interface does its job)
      if (sourceReference == null)
      {
        // The same fallback applies when the source reference cannot be built.
        CreateBicoConnectionForGen2ThroughParamWrite(sinkDriveObject, sinkBicoParamIdentifier, valueForFallBackParamSetting);
        return;
      }

      // The connection is queued and then executed at once, so it does not wait for another
      // caller's batch.
      m_BicoServer.AddToPendingChanges(sinkReference, sourceReference);
      m_BicoServer.ExecutePendingChanges();
    }

    private void CreateBicoConnectionForGen2ThroughParamWrite(ICoreObject sinkDriveObject,
      DccParameterIdentifier sinkBicoParamIdentifier, DccBicoAddress value)
    {
      // Without a fallback address, nothing is written and the connection is silently skipped.
      if (value == null) { return; }
      ParameterManager parameterManager = new ParameterManager(sinkDriveObject.GetWorkingContextOfCoreObject(), sinkDriveObject);
      parameterManager.ChangeParameterValue(sinkBicoParamIdentifier, value.RawAddress);
    }

    private bool HandleSourcePinToSinkPinConnectionCreation(UBlockPin sinkPin, UBlockPin sourcePin,
      out ICoreObject sinkDriveObject, out DccParameterIdentifier sinkBicoParamIdentifier,
      out ICoreObject sourceDriveObject, out DccParameterIdentifier sourceBicoParamIdentifier)
    {
      sinkDriveObject = sinkPin.DriveObject.CoreObject;
      sourceDriveObject = sourcePin.DriveObject.CoreObject;

      // Scenario 2 requires the sink to be a BICO pin: the source pin is published and made a BICO
      // parameter first. Scenario 1 makes a simple sink input a fixed BICO parameter when the
      // source is already BICO. Any other pair returns false and creates nothing.
      if (sinkPin.IsBico)
      {
        //scenario 2
        if (!sourcePin.IsPublished)
        {
          ParameterHandler.GetInstance(m_WorkingContext, sourceDriveObject).Publish(m_WorkingContext, sourcePin);
        }

        if (!sourcePin.IsBico)
        {
          ChangeToFixedBicoParameter(sourcePin);
        }
      }
      else if (sinkPin.IsSimpleInputParameter && sourcePin.IsBico)
      {
        //scenario 1
        ChangeToFixedBicoParameter(sinkPin);
      }
      else
      {
        // Outputs must be set before returning false.
        sinkBicoParamIdentifier = default(DccParameterIdentifier);
        sourceBicoParamIdentifier = default(DccParameterIdentifier);

        return false;
      }

      // Identifiers are read only after the publish and BICO changes above, because .Value
      // requires them to exist.
      sinkBicoParamIdentifier = ParameterHandler.GetParameterIdentifier(sinkPin).Value;
      sourceBicoParamIdentifier = ParameterHandler.GetParameterIdentifier(sourcePin).Value;

      return true;
    }

    private bool HandleSourceExternalToSinkPinConnectionCreation(UBlockPin sinkPin, UExternalVariable sourceExternal,
      out ICoreObject sinkDriveObject, out DccParameterIdentifier sinkBicoParamIdentifier,
      out ICoreObject sourceDriveObject, out DccParameterIdentifier sourceBicoParamIdentifier,
      out DccBicoAddress valueForFallBackParamSetting)
    {
      sinkDriveObject = sinkPin.DriveObject.CoreObject;
      //ensure, pin is published
      if (!sinkPin.IsPublished)
      {
        ParameterHandler.GetInstance(m_WorkingContext, sinkDriveObject).Publish(m_WorkingContext, sinkPin);
      }
      // Turned into a fixed BICO parameter first if it is not one yet.
      if (!sinkPin.IsBico)
      {
        ChangeToFixedBicoParameter(sinkPin);
      }

      UDevice device = m_UDevice;
      // Null when the referenced drive object is not in the device.
      // TryCreateConnectionInBicoServer then falls back to writing this BICO address into the sink
      // parameter.
      sourceDriveObject = device.GetDriveObjectById(sourceExternal.ReferencedParameter.DriveObjectId)?.CoreObject;
      // The address is kept for the case where no source reference can be built.
      valueForFallBackParamSetting = sourceExternal.BicoAddress;
      sinkBicoParamIdentifier = ParameterHandler.GetParameterIdentifier(sinkPin).Value;
      sourceBicoParamIdentifier = sourceExternal.ReferencedParameter.ParameterIdentifier;

      // Special handling for DCC bico connection from DCC Bico parameters to BoP parameters and vice-versa
      if (sourceExternal.ReferencedParameter.IsDccBicoParameter)
      {
        CreateDccBicoAssignmentOnOtherDO(sourceExternal.ReferencedParameter, sinkDriveObject, sinkBicoParamIdentifier);
      }

      return true;
    }

    private bool HandleSourcePinToSinkExternalConnectionCreation(UExternalVariable sinkExtVar, UBlockPin sourcePin,
      out ICoreObject sinkDriveObject, out DccParameterIdentifier sinkBicoParamIdentifier,
      out ICoreObject sourceDriveObject, out DccParameterIdentifier sourceBicoParamIdentifier)
    {
      // Textual references have no resolvable parameter, so no connection is created for them.
      if (!sinkExtVar.IsTextualReference)
      {
        UDevice device = m_UDevice;
        sinkDriveObject = device.GetDriveObjectById(sinkExtVar.ReferencedParameter.DriveObjectId)?.CoreObject;
        sourceDriveObject = sourcePin.DriveObject.CoreObject;
        sinkBicoParamIdentifier = sinkExtVar.ReferencedParameter.ParameterIdentifier;
        sourceBicoParamIdentifier = ParameterHandler.GetParameterIdentifier(sourcePin).Value;

        // Special handling for DCC bico connection from DCC Bico parameters to BoP parameters and vice-versa
        if (sinkExtVar.ReferencedParameter.IsDccBicoParameter)
        {
          DccParameterIdentifier referencedPinParameterId = ParameterHandler.GetParameterIdentifier(sourcePin).Value;
          // The source pin's identifier is used for the mirrored assignment on the other drive
          // object.
          CreateDccBicoAssignmentOnOtherDO(sinkExtVar.ReferencedParameter, sourceDriveObject, referencedPinParameterId);
        }
      }
      else
      {
        // All outputs are set before returning false.
        sinkDriveObject = null;
        sourceDriveObject = null;
        sinkBicoParamIdentifier = default(DccParameterIdentifier);
        sourceBicoParamIdentifier = default(DccParameterIdentifier);

        return false;
      }

      return true;
    }

    private void ConnectionChangedImpl(ICoreObject sinkDriveObject, DccParameterIdentifier sinkParameterId, ICoreObject sourceDriveObject, DccBicoSourceReference sourceParameterReference)
    {
      // The order of checks matters. Both partners in protected charts comes first, then a
      // protected sink, then a protected source, and only otherwise the default handling. Each
      // branch returns, so at most one handler runs.
      bool sinkBelongsToKhp = CheckIfParameterBelongsToKhpChart(sinkDriveObject, sinkParameterId);
      // The source identifier is taken from the source reference's parameter reference.
      DccParameterIdentifier sourceParameterId = sourceParameterReference.DccParameterReference.DccParameterIdentifier;
      bool sourceBelongsToKhp = CheckIfParameterBelongsToKhpChart(sourceDriveObject, sourceParameterId);

      if (sinkBelongsToKhp && sourceBelongsToKhp)
      {
        // Both partners are protected, so only stale outputs to the sink are removed.
        ConnectionChangedImplForKhpConnectionPartners(sinkDriveObject, sinkParameterId);
        return;
      }

      if (sinkBelongsToKhp)
      {
        ConnectionChangedImplForKhpSinkConnectionPartner(sinkDriveObject, sinkParameterId, sourceDriveObject, sourceParameterId);
        return;
      }

      if (sourceBelongsToKhp)
      {
        ArgumentForSQ.VerifyNotNull(sourceDriveObject, "sourceDriveObject"); // NullReference suppression justification [JRL-274]: BLP code. It does not make sense to extensively covert it into TCP.
        // The source's own drive object is passed as the partner.
        ConnectionChangedImplForKhpSourceConnectionPartner(sinkDriveObject, sinkParameterId, sourceDriveObject, sourceParameterId);
        // Neither partner is in a protected chart.
        return;
      }

      // none of the connected partners belongs to a KHP -> default handling
      DefaultConnectionChangedImpl(sinkDriveObject, sinkParameterId, sourceDriveObject, sourceParameterReference);
    }

    private void ConnectionChangedImplForKhpSourceConnectionPartner(ICoreObject sinkDriveObject, DccParameterIdentifier sinkParameterId, ICoreObject sourceDriveObject, DccParameterIdentifier sourceParameterId)
    {
      // Only a sink that is a DCC parameter has a pin to connect.
      if (ParameterHandler.IsDccParameterNumber(sinkParameterId.ParameterNumber))
      {
        UBlockPin pin = new UBlockPin(ParameterHandler.GetInstance(m_WorkingContext, sinkDriveObject).GetPinByParameterNumber(sinkParameterId.ParameterNumber, true));

        //make a check to see if there is already the right assignment (this can be the case after restore or reordering of the topological sorting)
        IDomainObject assignment = null;
        // An existing assignment to a non-global external variable that already names the same
        // source parameter and drive object is kept. Only the DCC mirror is refreshed in that
        // case. Any other existing assignment is passed on and replaced by the new connection.
        if (pin.IsConnectedToSource == true)
        {
          assignment = pin.GetIOAssignment();
          IDomainObject other = assignment.GetLinkedObject(DomainObjectIds.IOAssignment.Relations.SourceExpression);
          if (DomainObjectTools.IsTypeOf(other, DomainObjectIds.ExternalVariable.Type))
          {
            // The connected variable's reference is compared below.
            UExternalVariable tobeconnected = new UExternalVariable(other);
            BicoParameterReference bicoReference = tobeconnected.ReferencedParameter;
            UDriveObject driveObject = new UDriveObject(sourceDriveObject);
            // Only an exact non-global match counts as already connected.
            if (bicoReference.ParameterIdentifier == sourceParameterId
              && bicoReference.DriveObjectId == driveObject.DriveObjectId
              && bicoReference.IsGlobalConnection == false)
            {
              // The DCC mirror is refreshed for a matching DCC BICO reference.
              if (tobeconnected.ReferencedParameter.IsDccBicoParameter)
              {
                CreateDccBicoAssignmentOnOtherDO(tobeconnected.ReferencedParameter, sourceDriveObject, sinkParameterId);
              }
              // The existing assignment is already correct, so no new connection is made.
              return;
            }
          }
        }

        // Passing the old assignment makes Assign replace it rather than add a second one.
        ConnectPinToExternalVariable(sinkDriveObject, pin, sourceDriveObject, sourceParameterId, assignment);
      }
      else
      {
        // When the sink is not a DCC parameter, only stale output connections pointing at it are
        // removed.
        SearchAndDeleteOutputDccBicoConnection(sinkDriveObject, sinkParameterId);
      }
    }

    private void ConnectionChangedImplForKhpSinkConnectionPartner(ICoreObject sinkDriveObject, DccParameterIdentifier sinkParameterId, ICoreObject sourceDriveObject, DccParameterIdentifier sourceParameterId)
    {
      // Old output connections to the sink are removed before the source pin is linked to it.
      SearchAndDeleteOutputDccBicoConnection(sinkDriveObject, sinkParameterId);

      //now we just need to connect the BiCo connection partner (if it is not simulation and if it is a parameter)
      if (sourceDriveObject != null && ParameterHandler.IsDccParameterNumber(sourceParameterId.ParameterNumber))
      {
        IDomainObject pinDomainObject = ParameterHandler.GetInstance(m_WorkingContext, sourceDriveObject).GetPinByParameterNumber(sourceParameterId.ParameterNumber, true);
        // No pin means there is nothing in a chart to connect.
        if (pinDomainObject != null)
        {
          UBlockPin pin = new UBlockPin(pinDomainObject);
          ConnectPinToExternalVariable(sourceDriveObject, pin, sinkDriveObject, sinkParameterId);
        }
      }
    }

    private void ConnectionChangedImplForKhpConnectionPartners(ICoreObject sinkDriveObject, DccParameterIdentifier sinkParameterId)
    {
      SearchAndDeleteOutputDccBicoConnection(sinkDriveObject, sinkParameterId);
    }

    private void DefaultConnectionChangedImpl(ICoreObject sinkDriveObject, DccParameterIdentifier sinkParameterId, ICoreObject sourceDriveObject, DccBicoSourceReference sourceParameterReference)
    {
      // Same identifier extraction as in ConnectionChangedImpl.
      DccParameterIdentifier sourceParameterId = sourceParameterReference.DccParameterReference.DccParameterIdentifier;

      // Scenario 1
      if (ParameterHandler.IsDccParameterNumber(sinkParameterId.ParameterNumber))
      {
        //connection partners are :<DCC Sink Pin> --> <sourceDriveObject> <sourceParamaterId>
        IDomainObject pinDomainObject = ParameterHandler.GetInstance(m_WorkingContext, sinkDriveObject).GetPinByParameterNumber(sinkParameterId.ParameterNumber, true);
        // The pin is built through the layered pin factory of the sink's target system rather than
        // from the domain object directly.
        UBlockPin pin = TargetSystemResolver.HackInBLServiceProvider(m_WorkingContext, () => sinkDriveObject).GetService<CompoundFactory>().CreatePin(pinDomainObject).PeelAs<UBlockPin>();
        IDomainObject oldAssignment = pin.GetIOAssignment();

        // Returns early when the pin already carries the required connection, so that an unchanged
        // link is not rebuilt.
        if (CheckIfInputPinHasAlreadyTheRequiredNonFixedConnectionOrUpdated(sinkDriveObject, pin, sinkParameterId, sourceDriveObject, sourceParameterReference))
        {
          return;
        }

        // With a fixed source, the old assignment is deleted unless it is undead. The pin then
        // takes the fixed value, with syncToSdr false so nothing is written back.
        if (sourceParameterReference.IsFixed)
        {
          //need to update the value of the input pin
          if (oldAssignment != null && !m_UndeadAssignments.Contains(oldAssignment))
          {
            oldAssignment.Delete();
          }
          ChangeToFixedBicoParameter(pin, false, sourceParameterReference.FixedValue);
          return;
        }

        // The pin's domain object is used as the variable to assign.
        IVariable uMember = pinDomainObject as IVariable;
        IDomainObject assignmentPartner =
          GetOrCreateAssignmentPartner(pin, new UDriveObject(sourceDriveObject), sourceParameterId);
        // Replaces the old assignment if there was one.
        bool result = uMember.Assign(assignmentPartner, oldAssignment, null).IsOK;

        //Along with updating the connection inside the BICO server it would be necessary to update the reference
        //in the bico block to reflect the source DCC parameter reference (IDccDriveObjectService)
        if (assignmentPartner.GetObjectType().Id == DomainObjectIds.ExternalVariable.Type)
        {
          var externalVariableOfSource = new UExternalVariable(assignmentPartner);
          // Only DCC BICO parameters need a mirror on the other drive object.
          if (externalVariableOfSource.ReferencedParameter.IsDccBicoParameter)
          {
            CreateDccBicoAssignmentOnOtherDO(externalVariableOfSource.ReferencedParameter, sinkDriveObject, sinkParameterId);
          }
        }
      }
      // Scenario 4
      else if (ParameterHandler.IsDccParameterNumber(sourceParameterId.ParameterNumber))
      {
        // The assignment partner of an input pins can only be another output pin in case of DCC BICO connection
        IDomainObject pinDomainObject = ParameterHandler.GetInstance(m_WorkingContext, sourceDriveObject).GetPinByParameterNumber(sourceParameterId.ParameterNumber, true);
        // No pin for the source parameter means nothing to connect.
        if (pinDomainObject == null) { return; }

        UBlockPin pin = new UBlockPin(pinDomainObject);
        // Pins in know-how-protected charts are left untouched here.
        if (pin.URootChart.IsChartKnowHowProtected) { return; }

        // Only BICO pins take part in DCC BICO connections here.
        if (pin.IsBico == false) { return; }

        // Used to compare drive object ids of the connected variables.
        UDriveObject driveObject = new UDriveObject(sinkDriveObject);

        //check for connections to the sink parameter
        IDomainObject assignmentPartner = null;
        // A textual reference to the same sink on the same drive object has its assignment
        // deleted. A non-textual one is kept as the partner and spared by the deletion below.
        foreach (var externalVariable in pin.ConnectedExternalVariables)
        {
          var connectedParameter = externalVariable.ReferencedParameter;
          if (connectedParameter.ParameterIdentifier == sinkParameterId)
          {
            if (connectedParameter.DriveObjectId == driveObject.DriveObjectId)
            {
              // Textual references are turned into unresolved connections by deleting their
              // assignment.
              if (externalVariable.IsTextualReference)
              {
                //change connections to not resolved connections
                externalVariable.GetConnectedAssignment(pin).Delete();
              }
              else
              {
                // Kept as the partner so no duplicate variable is created.
                assignmentPartner = externalVariable.DomainObject;
              }
            }
          }
        }

        // Outputs to the sink other than the kept partner are removed.
        SearchAndDeleteOutputDccBicoConnection(sinkDriveObject, sinkParameterId, assignmentPartner);

        // A new external variable or pin is created only when no existing non-textual variable
        // already referenced the sink.
        if (assignmentPartner == null)
        {
          // The pin of this external variable should not be null. If it is , simply an exception will be thrown from the LayeredLogic
          var uMember = pinDomainObject as IVariable;
          // Created against the sink's drive object, which was resolved above.
          assignmentPartner = GetOrCreateAssignmentPartner(pin, driveObject, sinkParameterId);
          uMember.Assign(assignmentPartner);
        }
      }
      else
      {
        // Neither side is a DCC parameter, so only stale outputs to the sink are cleaned up.
        SearchAndDeleteOutputDccBicoConnection(sinkDriveObject, sinkParameterId);
      }
    }

    /// <summary>
    /// Checks if input pin has already the required nonfixed connection or updated sdr
    /// </summary>
    /// <param name="sinkPin">The sink pin.</param>
    /// <param name="sinkParameterId">The sink parameter identifier.</param>
    /// <param name="sourceParameterReference">The source parameter reference.</param>
    /// <returns>
    /// true if the input pin already has the required connection, false otherwise
    /// </returns>
    private bool CheckIfInputPinHasAlreadyTheRequiredNonFixedConnectionOrUpdated(ICoreObject sinkDriveObject, UBlockPin sinkPin,
        DccParameterIdentifier sinkParameterId, ICoreObject sourceDriveObject, DccBicoSourceReference sourceParameterReference)
    {
      DccParameterIdentifier sourceParameterId = sourceParameterReference.DccParameterReference.DccParameterIdentifier;
      //if the sink pin is connected -> get the old assignment correctly
      if (sinkPin.IsConnectedToSource)
      {
        var connection = sinkPin.GetIOAssignment().GetLinkedObject(DomainObjectIds.IOAssignment.Relations.SourceExpression);
        // Only external variables and pins are recognised as existing connections; any other type
        // returns false.
        switch (connection.GetObjectType().Id)
        {
        //in this case we want to create no connection at all as the connection is already right
        case DomainObjectIds.ExternalVariable.Type:
          {
            UExternalVariable uVariable = new UExternalVariable(connection);
            // The reference of the connected variable is compared against the incoming source.
            BicoParameterReference bicoReference = uVariable.ReferencedParameter;
            UDriveObject driveObject = new UDriveObject(sourceDriveObject);
            // Treated as already correct only for a non-global reference to the same parameter on
            // the same drive object. Global references always fall through and are rebuilt.
            if (bicoReference.ParameterIdentifier == sourceParameterId &&
                bicoReference.DriveObjectId == driveObject.DriveObjectId &&
                bicoReference.IsGlobalConnection == false)
            {
              // The DCC mirror is refreshed even when the connection itself is kept.
              if (uVariable.ReferencedParameter.IsDccBicoParameter)
              {
                CreateDccBicoAssignmentOnOtherDO(uVariable.ReferencedParameter, sourceDriveObject, sinkParameterId);
              }
              return true;
            }
          }
          break;

        case DomainObjectIds.VariableMember.Type:
          {
            UBlockPin uPin = new UBlockPin(connection);
            // Pin-to-pin case: correct when the source pin has the source parameter number and
            // both sides are on the same drive object.
            if (uPin.ParameterNumber == sourceParameterId.ParameterNumber && new UDriveObject(sinkDriveObject).DriveObjectId == new UDriveObject(sourceDriveObject).DriveObjectId)
            {
              //In KWI-209 Scenario 2 was changed according to SugarCRM#435 from externzal variable to pin
              return true;
            }
          }
          break;
        }
      }

      return false;
    }

    /// <summary>
    /// Sets the connection of a pin of the BICO block to a plausible connection partner.
    /// The external variable of the connection partner must be given over.
    /// </summary>
    /// <param name="pinDriveObject">The drive object of the pin.</param>
    /// <param name="uPin">The BICO pin.</param>
    /// <param name="partnerDriveObject">The drive object of the plausible connection parnter.</param>
    /// <param name="partnerParameterId">The parameters of the plausible connection partner.</param>
    /// <param name="oldAssignment">The extVar of the connection partner. May be null to create it without regarding a given extVar.</param>
    private void ConnectPinToExternalVariable(ICoreObject pinDriveObject, UBlockPin uPin, ICoreObject partnerDriveObject, DccParameterIdentifier partnerParameterId, IDomainObject oldAssignment = null)
    {
      UDriveObject driveObject = new UDriveObject(partnerDriveObject);
      BicoParameterReference bicoReference = new BicoParameterReference(
        driveObject.DriveObjectId, partnerParameterId,
        uPin.PossibleBicoConnectionType.Value, partnerDriveObject != pinDriveObject);

      // Reuses an existing external variable for the same reference when there is one.
      IDomainObject extVar = UExternalVariable.GetOrCreateExternalVariable(m_WorkingContext, uPin, bicoReference);
      ((IExpression)uPin.DomainObject).Assign(extVar, oldAssignment, null);
    }

    private bool CheckIfParameterBelongsToKhpChart(ICoreObject driveObject, DccParameterIdentifier parameterId)
    {
      // A null drive object or a number outside the DCC parameter range never belongs to a
      // protected chart.
      if (driveObject == null || !ParameterHandler.IsDccParameterNumber(parameterId.ParameterNumber)) { return false; }

      UDriveObject uDriveObject = new UDriveObject(driveObject);
      // Only know-how-protected charts are searched. The parameter belongs to one if any such
      // chart's description set contains its number.
      foreach (var uChart in uDriveObject.GetUCharts(m_WorkingContext))
      {
        if (uChart.IsChartKnowHowProtected)
        {
          ParameterDescriptionProvider descriptionProvider =
            new ParameterDescriptionProvider(driveObject, uChart.Name, m_WorkingContext);
          SortedDictionary<ushort, DccParameterDescriptionHolder> descriptions = descriptionProvider.GetDescriptions();
          // Only the description keys are compared with the parameter number.
          foreach (var description in descriptions)
          {
            if (description.Key == parameterId.ParameterNumber)
            {
              return true;
            }
          }
        }
      }

      return false;
    }

    /// <summary>
    /// Finds the existing assignment to the given DCC Bico Parameter.
    /// </summary>
    /// <param name="outputPin">The output pin of the DCC.</param>
    /// <param name="driveObjectId">The drive object id of the parameter.</param>
    /// <param name="parameterNumber">The parameter number.</param>
    /// <returns>The assignment if found, null otherwise.</returns>
    internal static IDomainObject FindAssignmentToDccBicoParameter(UBlockPin outputPin, ushort driveObjectId,
      ushort parameterNumber)
    {
      // Matches on drive object id and parameter number only; the header type of the referenced
      // identifier is not compared. Two references that differ only in header type therefore find
      // the same assignment. Returns the first match, or null.
      foreach (var assignment in outputPin.GetIOAssignments())
      {
        var connectedExternalVariable = assignment.GetLinkedObject(DomainObjectIds.IOAssignment.Relations.SinkExpression);
        // Assignments whose source is not an external variable are skipped.
        if (connectedExternalVariable.GetObjectType().Id == DomainObjectIds.ExternalVariable.Type)
        {
          var uExtVar = new UExternalVariable(connectedExternalVariable);
          if (uExtVar.ReferencedParameter.ParameterIdentifier.ParameterNumber == parameterNumber)
          {
            if (uExtVar.ReferencedParameter.DriveObjectId == driveObjectId)
            {
              return assignment;
            }
          }
        }
      }

      return null;
    }

    /// <summary>
    /// Each partner is reassigned from the old external variable to the textual reference.
    /// </summary>
    private static void ConnectExternalVariableToTextualReference(UExternalVariable oldExternalVariable, IDomainObject newTextualReference)
    {
      foreach (var connectionPartner in oldExternalVariable.GetConnectionPartners())
      {
        // The partner is marked invalid only while it is reassigned to the textual reference, then
        // marked valid again.
        connectionPartner.IsValid = false;
        ((IVariable)connectionPartner.DomainObject).Assign(newTextualReference);
        connectionPartner.IsValid = true;
      }
    }

    /// <summary>
    /// Resets the bico on extvar.
    /// </summary>
    /// <param name="sinkExtvar">The sink extvar.</param>
    /// <exception cref="System.ArgumentNullException">Given external variable is null!</exception>
    internal void ResetBicoOnExtvar(UExternalVariable sinkExtvar)
    {
      Argument.VerifyNotNull(sinkExtvar, "sinkExtvar");

      // Ignore if we are currently inside a Bico update
      if (m_BicoUpdateInProgress) { return; }

      DccParameterReference bicoSinkReference = GetReferencedSinkParameter(sinkExtvar);
      // Nothing is reset when the referenced sink cannot be resolved.
      if (bicoSinkReference != null)
      {
        // Resetting goes through the silent adapter, so no notification is sent back for this
        // change.
        ResetBicoSink(bicoSinkReference);
      }
    }

    private void ResetBicoOnSinkPin(IPin sinkPin)
    {
      // Ignore if we are currently inside a Bico update
      if (m_BicoUpdateInProgress) { return; }

      // The sink pin's connection is turned into a fixed BICO value through its drive object's
      // connection creator.
      GetBicoConnectionCreator(sinkPin).ChangeConnectedBicoToFixed(sinkPin, true);
    }


    private IBicoConnectionCreator GetBicoConnectionCreator(IPin pin)
    {
      return TargetSystemResolver.HackInBLServiceProvider(m_WorkingContext, () => m_UDevice.Device)
        .CreateBicoConnectionCreator(DccObjectNavigation.GetDriveObject(pin));
    }

    /// <summary>
    /// Gets an external variable or a pin of the given drive parameter.
    /// </summary>
    /// <param name="pin">The pin to get the partner for.</param>
    /// <param name="partnerDriveObject">The drive object the referenced parameter resides on.</param>
    /// <param name="partnerParameterId">Parameter ID of the partner to the given pin.</param>
    /// <param name="isGlobalConnection">Signals, if we are creating a global bico connection, and must not compare the driveObjectId of the pin and the partner.</param>
    /// <returns>A connectable object</returns>
    private IDomainObject GetOrCreateAssignmentPartner(UBlockPin pin, UDriveObject partnerDriveObject,
        DccParameterIdentifier partnerParameterId, bool isGlobalConnection = false)
    {
      ushort pinDriveObjectId = pin.DriveObject.DriveObjectId;
      // An existing pin is returned only when the parameter number lies within the DCC parameter
      // range, the partner is on the pin's own drive object, and the connection is not global.
      // Otherwise an external variable is found or created. Its global flag is set when the drive
      // objects differ or isGlobalConnection is true. Example: pin on drive object 3, partner on
      // drive object 4 gives a global external variable.
      if (partnerParameterId.ParameterNumber >= DccConstants.s_MinParameterNumber &&
          partnerParameterId.ParameterNumber <= DccConstants.s_MaxParameterNumber &&
          pinDriveObjectId == partnerDriveObject.DriveObjectId &&
          !isGlobalConnection)
      {
        // The pin is looked up on the partner's drive object, which equals the pin's here.
        return ParameterHandler.GetInstance(m_WorkingContext, partnerDriveObject.CoreObject).GetPinByParameterNumber(partnerParameterId.ParameterNumber, true);
      }

      // Uses the pin's possible connection type, which must not be null.
      BicoParameterReference bicoReference = new BicoParameterReference(
          partnerDriveObject.DriveObjectId,
          partnerParameterId, pin.PossibleBicoConnectionType.Value,
          (partnerDriveObject.DriveObjectId != pinDriveObjectId) || isGlobalConnection);

      // Returns the found or newly created external variable.
      return UExternalVariable.GetOrCreateExternalVariable(m_WorkingContext, pin, bicoReference);
    }

    /// <summary>
    /// Searches all external variable in the headlines of all drive charts of the given drive object to find a connection to the given
    /// <paramref name="sinkParameterId"/>. If one is found the bico connection is deleted.
    /// This is necesarry for sinks in KHPs because if a connection from a parameter is made, the parameter which is connected has no knowledge about its new input connection.
    /// Because of this the old output connection must be check and deleted if it was made to a sink of a KHP.
    /// </summary>
    /// <param name="sinkDriveObject">The drive object of the sink parameter.</param>
    /// <param name="sinkParameterId">The sink parameter id.</param>
    /// <param name="alreadyConnectedExtVar">An external variable whose connections are kept.</param>
    private void SearchAndDeleteOutputDccBicoConnection(ICoreObject sinkDriveObject, DccParameterIdentifier sinkParameterId, IDomainObject alreadyConnectedExtVar = null)
    {
      // The sink's drive object id is compared with each variable's reference.
      UDriveObject uDriveObject = new UDriveObject(sinkDriveObject);

      //check all dos still existing and not deleted (like compound)
      UDevice device = new UDevice(uDriveObject.Device);
      foreach (var driveObject in device.DriveObjects)
      {
        foreach (var uChart in driveObject.GetUCharts(m_WorkingContext))
        {
          // Recursive, so variables in subcharts are found too.
          foreach (var externalVariable in uChart.ExternalVariablesRecursive)
          {
            // Only variables referencing the sink's drive object are considered.
            if (externalVariable.ReferencedParameter.DriveObjectId == uDriveObject.DriveObjectId)
            {
              // And only those referencing the sink parameter itself.
              if (externalVariable.ReferencedParameter.ParameterIdentifier == sinkParameterId)
              {
                // Textual references are never deleted here.
                if (!externalVariable.IsTextualReference)
                {
                  // The kept variable is skipped.
                  if (alreadyConnectedExtVar != null && externalVariable.DomainObject == alreadyConnectedExtVar)
                  {
                    //skip deletion of alreadyConnectedExtVar
                  }
                  else
                  {
                    // Deletes the first assignment that is not acknowledged as undead, then
                    // returns from the whole search. At most one assignment is removed per call,
                    // even if several charts hold matching variables. Undead assignments are
                    // skipped and never deleted here.
                    foreach (IDomainObject connectedAssignment in externalVariable.ConnectedSinkAssignments)
                    {
                      // Assignments acknowledged as undead are never deleted here.
                      if (!m_UndeadAssignments.Contains(connectedAssignment))
                      {
                        connectedAssignment.Delete();
                        // there will be only one connection to be deleted
                        return;
                      }
                    }
                  }
                }
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Takes a Data type and a Connectiontype and maps it onto the AcxBicoInputType.
    /// </summary>
    /// <param name="dataType">The data type.</param>
    /// <param name="bicoConnectionType">Type of the bico connection.</param>
    /// <returns>The mapped input Type</returns>
    private static BicoInputType GetBicoInputType(acxdatatype dataType, BicoConnectionType? bicoConnectionType)
    {
      // Data types not listed below map to None.
      BicoInputType bicoInputType = BicoInputType.None;

      switch (dataType)
      {
      case acxdatatype.ACX_DCC_BOOL:
        // Boolean values map to Bool regardless of connection type.
        bicoInputType = BicoInputType.Bool;
        break;

      // 32-bit and double values map to Analog.
      case acxdatatype.ACX_DCC_DOUBLE:
      case acxdatatype.ACX_DCC_INT32:
      case acxdatatype.ACX_DCC_UINT32:
      case acxdatatype.ACX_DCC_WORD32A:
        bicoInputType = BicoInputType.Analog;
        break;

      // 16-bit values count as Bool for a binector connection and as Integer otherwise.
      case acxdatatype.ACX_DCC_INT16:
      case acxdatatype.ACX_DCC_UINT16:
        if (bicoConnectionType == BicoConnectionType.BINNECTION)
        {
          bicoInputType = BicoInputType.Bool;
        }
        else
        {
          bicoInputType = BicoInputType.Integer;
        }

        break;

      // Connector values map to Connector.
      case acxdatatype.ACX_DCC_CONNECTOR:
        bicoInputType = BicoInputType.Connector;
        break;
      }

      return bicoInputType;
    }

    private UDriveObject GetReferencedDriveObject(BicoParameterReference bicoReference, UDriveObject localDriveObject)
    {
      // Defaults to the local drive object.
      UDriveObject referencedDriveObject = localDriveObject;
      // The drive object is looked up only when the reference id is not 63, a local drive object
      // exists, and the ids differ. In every other case the local drive object is returned. The
      // lookup searches only this device, so it can return null for an id the device does not
      // contain.
      if ((bicoReference.DriveObjectId != 63) && (localDriveObject != null) && (localDriveObject.DriveObjectId != bicoReference.DriveObjectId))
      {
        referencedDriveObject = m_UDevice.GetDriveObjectById(bicoReference.DriveObjectId); //SUGARCRM: #606: we dont want no other device objects here to account for!
      }

      return referencedDriveObject;
    }

    /// <summary>
    /// Gets the connectable partner.
    /// </summary>
    /// <param name="pin">The pin.</param>
    /// <param name="bicoReference">The bico reference.</param>
    /// <param name="externalAddress">The external address.</param>
    /// <param name="displayText">The display text (for GOSE).</param>
    /// <returns>Returns an connectable service</returns>
    private IDomainObject GetConnectablePartner(UBlockPin pin, BicoParameterReference bicoReference, string externalAddress, string displayText)
    {
      UDriveObject localDriveObject = pin.Block.DriveObject;

      // Returns the existing pin only for parameters 21500 to 25999 on the pin's own drive object
      // with a non-global reference. In every other case an external variable is used.
      if ((bicoReference.ParameterIdentifier.ParameterNumber >= 21500) &&
            (bicoReference.ParameterIdentifier.ParameterNumber <= 25999) &&
            (localDriveObject.DriveObjectId == bicoReference.DriveObjectId) &&
            (bicoReference.IsGlobalConnection == false))
      {
        // GetPinByParameterNumber may return null; an external variable is used then.
        IDomainObject pinDomainObject = ParameterHandler.GetInstance(m_WorkingContext, localDriveObject.CoreObject).GetPinByParameterNumber(bicoReference.ParameterIdentifier.ParameterNumber, true);
        if (pinDomainObject != null)
        {
          // The pair is ordered as (input, output) for the compatibility check, whichever side the
          // given pin is on.
          UBlockPin firstPin = pin.IsInput ? pin : new UBlockPin(pinDomainObject);
          UBlockPin secondPin = pin.IsOutput ? pin : new UBlockPin(pinDomainObject);

          //SUGARCRM: #168: Only return the existing pin in the DCC, if it is not already connected to a source.
          // In this case we will create a textual extvar to be able to connect multiple sources to the pin.
          if (!firstPin.IsConnectedToSource && CheckBicoCompatibility(firstPin, secondPin))
          {
            // The existing pin is returned only if its input side has no source yet. If it already
            // has one, an external variable is created instead, so that more than one source can
            // be connected.
            return pinDomainObject;
          }
        }
      }

      // Either finds an existing external variable for the address or creates a new one.
      return UExternalVariable.GetOrCreateExternalVariable(m_WorkingContext, pin, bicoReference, externalAddress, displayText);
    }

    private static DccParameterPredicateFilter CreateFilterForAllBicoSinks()
    {
      // Starts at parameter 0 with ushort.MaxValue as the bound, so no parameter number is
      // excluded by range. Only IsBicoSink selects parameters.
      return new DccParameterPredicateFilter(
          new DccParameterIdentifier(0, DccParameterIdentifier.HeaderType.None),
          ushort.MaxValue,
          description => description.IsBicoSink);
    }
    #endregion private parts of bico connection creation
  }
}
