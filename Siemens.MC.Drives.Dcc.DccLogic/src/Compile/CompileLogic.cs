/*
 * Builds compiled binary data for a root chart. CompileChart fills an in-memory chart model in a
 * fixed order: chart header and dependency stamps, one runtime group, blocks in run-sequence
 * order, connections from the root chart and all subcharts, and parameters for published pins. It
 * then passes the model to a handler and returns the handler's output as a dictionary of file name
 * to bytes. PreCompile is the gate that runs beforehand; it reports problems to the message
 * collector and returns false, with separate checks for know-how-protected charts. PersistYdbFiles
 * writes the returned dictionary out. All members are static and keep no state between calls.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Bico;
using Siemens.MC.Drives.Acx.BusinessLogic.Interfaces;
using Siemens.MC.Drives.Dcc.DccLogic.Bico;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.DccLogic.DcbExtensionVersions.Logic;
using Siemens.MC.Drives.Dcc.DccLogic.LibraryManagement.Logic;
using Siemens.MC.Drives.Dcc.DccLogic.ParameterManagement;
using Siemens.MC.Drives.Dcc.Ydb;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Tools = Siemens.MC.Drives.Dcc.Common.Tools;
using YdbPins = Siemens.MC.Drives.Dcc.Ydb.PublicData.PinParameter;
using YdbCfoInstance = Siemens.MC.Drives.Dcc.Ydb.PublicData.CfoInstance;
using YdbChart = Siemens.MC.Drives.Dcc.Ydb.PublicData.Chart;
using YdbDependencyInfo = Siemens.MC.Drives.Dcc.Ydb.PublicData.DependencyInfo;
using YdbChartDependency = Siemens.MC.Drives.Dcc.Ydb.PublicData.ChartDependency;
using YdbChartDependencyType = Siemens.MC.Drives.Dcc.Ydb.PublicData.ChartDependencyType;
using YdbRuntimeGroup = Siemens.MC.Drives.Dcc.Ydb.PublicData.RuntimeGroup;
using YdbUmcVersionStamp = Siemens.MC.Drives.Dcc.Ydb.PublicData.UmcVersionStamp;
using YdbBlock = Siemens.MC.Drives.Dcc.Ydb.PublicData.Block;
using YdbPin = Siemens.MC.Drives.Dcc.Ydb.PublicData.Pin;
using YdbGlobalPinId = Siemens.MC.Drives.Dcc.Ydb.PublicData.GlobalPinId;
using YdbConnection = Siemens.MC.Drives.Dcc.Ydb.PublicData.Connection;

namespace Siemens.MC.Drives.Dcc.DccLogic.Compile
{
  [SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1304:NonPrivateReadonlyFieldsMustBeginWithUpperCaseLetter", Justification = "Reason: Specified by YDB interface specification.")]
  internal static class CompileLogic
  {
    /// <summary>
    /// Object type id that the connection classification in CreateYdbConnections treats as a chart
    /// interface pin. It is compared directly with GetObjectType().Id.
    /// </summary>
    private const int CfcChartInterfacePinClassId = 21;

    /// <summary>
    /// Precondition: the chart must be a root chart, otherwise ArgumentException is thrown before
    /// anything is built. A block whose type has no version stamp is reported and left out, and
    /// compilation continues. Connection and parameter creation throw on an unknown connection
    /// type, a missing generic pin source or a missing parameter number.
    /// </summary>
    public static Dictionary<string, byte[]> CompileChart(UChart rootChartToCompile, IDccMessageCollector compileMessage, IWorkingContext workingContext)
    {
      if (!rootChartToCompile.IsRootChart)
      {
        throw new ArgumentException("The rootChartToCompile parameter must be a root chart, not a subchart!");
      }

      // In the default unchecked context, the byte cast keeps only the low 8 bits, so a SysDoId of
      // 300 would become 44.
      var driveObjectSysDoId = (byte)rootChartToCompile.DriveObject.SysDoId;
      var driveLogicalAddress = rootChartToCompile.RootChartId;

      var ydbChart = new YdbChart(driveObjectSysDoId, driveLogicalAddress);
      ydbChart.ChartName = rootChartToCompile.Name;
      // The chart GUID is a fixed constant, so every chart compiled here carries the same value.
      ydbChart.ChartGuid = new Guid("00000000-2222-3333-4444-555555555555");

      /* Create and add instance structure dependency */
      var instStructDependency = new YdbDependencyInfo(new YdbUmcVersionStamp(new Guid("11111111-2222-3333-4444-555555555555"), 0x1234, 0x1234));
      ydbChart.InstStructDependencyInfo = instStructDependency;

      /* Create and add group dependency */
      var groupDependency = new YdbDependencyInfo(new YdbUmcVersionStamp(new Guid("22222222-2222-3333-4444-555555555555"), 0x1234, 0x1234));
      ydbChart.GroupsDependencyInfo = groupDependency;

      var createGroupDependency = new YdbDependencyInfo(new YdbUmcVersionStamp(new Guid("33333333-2222-3333-4444-555555555555"), 0x1234, 0x1234));

      /* Create group dependency within the creation dependency */
      var groupToGroupDependency = new YdbChartDependency(ydbChart, groupDependency.VerHeader, YdbChartDependencyType.SectionOrderChangeOrCompileSettingsChange);
      createGroupDependency.AddDependency(groupToGroupDependency);

      ydbChart.CreationDependencyInfo = createGroupDependency;

      var connectGroupDependency = new YdbDependencyInfo(new YdbUmcVersionStamp(new Guid("44444444-2222-3333-4444-555555555555"), 0x1234, 0x1234));

      /* Create creation dependency within the connection dependency */
      var groupToGroupDependency2 = new YdbChartDependency(ydbChart, createGroupDependency.VerHeader, YdbChartDependencyType.ConnectionChangeOrPublicVariableChange);
      connectGroupDependency.AddDependency(groupToGroupDependency2);
      ydbChart.ConnectionDependencyInfo = connectGroupDependency;

      var activateDependency = new YdbDependencyInfo(new YdbUmcVersionStamp(new Guid("55555555-2222-3333-4444-555555555555"), 0x1234, 0x1234));
      ydbChart.ActivateDependencyInfo = activateDependency;

      /* Create and add runtime group */
      var ydbCfoInstance = new YdbCfoInstance(driveObjectSysDoId, driveLogicalAddress, 0x0000);
      // This is the only runtime group added. CreateYdbBlock places every block in
      // RuntimeGroups[0], so the group must be added before blocks are created.
      var rootRuntimeGroup = new YdbRuntimeGroup(ydbCfoInstance, rootChartToCompile.Name);
      ydbChart.AddRuntimeGroup(rootRuntimeGroup);

      // Blocks are created first, then connections between pins, then pin parameters.
      CreateYdbBlocks(rootChartToCompile, ydbChart, compileMessage, workingContext);
      CreateYdbConnections(rootChartToCompile, ydbChart);
      CreateYdbParameters(rootChartToCompile, ydbChart);

      // CompileAll runs on this handler instance, and CompiledYdbData is then read from the same
      // instance, so the two calls must stay in this order.
      var ydbHandler = new YdbHandler(ydbChart);
      ((IYdbHandler)ydbHandler).CompileAll("CFOCON");

      return ((IYdbHandler)ydbHandler).CompiledYdbData;
    }

    /// <summary>
    /// Know-how-protected charts go through the BICO and library checks. Unprotected charts go
    /// through the textual-reference and subchart-interface checks.
    /// </summary>
    internal static bool PreCompile(IWorkingContext workingContext, UChart uChart, IDccMessageCollector compileMessages)
    {
      return uChart.IsChartKnowHowProtected ? PreCompileProtectedChart(workingContext, uChart, compileMessages) : PreCompileUnprotectedChart(workingContext, uChart, compileMessages);
    }

    /// <summary>
    /// Each entry is persisted under the chart's name. Files whose upper-cased name contains
    /// "ACTIVATE.YDB" are written only when saveActivateYdb is true, and all other files are always
    /// written. For example, "x_activate.ydb" with saveActivateYdb false is skipped. The
    /// non-short-circuit | gives the same result as || here.
    /// </summary>
    internal static void PersistYdbFiles(UChart uChart, ICompileDataPersistency persistency, bool saveActivateYdb, IDictionary<string, byte[]> compiledYdbData)
    {
      foreach (var ydbFile in compiledYdbData.Keys)
      {
        var binary = compiledYdbData[ydbFile];
        if (ydbFile.ToUpper(DccConstants.DccCultureInfo).Contains("ACTIVATE.YDB") == false | saveActivateYdb)
        {
          persistency.PersistCompileData(uChart.Name, ydbFile, binary);
        }
      }
    }

    /// <summary>
    /// Walks the blocks in run-sequence order and passes each block's predecessor in that order,
    /// which is null for the first block.
    /// </summary>
    private static void CreateYdbBlocks(UChart rootChartToCompile, YdbChart ydbChart, IDccMessageCollector compileMessages, IWorkingContext workingContext)
    {
      // One address handler serves every block of the root chart's program, and each block address
      // comes from it.
      var blockAddressHandler = new BlockAddressHandler(rootChartToCompile.Program);
      UBlock predecessorBlock = null;
      foreach (var uBlock in rootChartToCompile.UBlocksInRunSequenceOrder)
      {
        CreateYdbBlock(compileMessages, workingContext, blockAddressHandler, uBlock, predecessorBlock, ydbChart);
        predecessorBlock = uBlock;
      }
    }

    /// <summary>
    /// If the block's type yields no version stamp, an undefined-block-type error is reported at
    /// the block's location and the block is not added. Otherwise the stamp is registered as a
    /// package type to obtain its id, and the block is created with its pins and added to the
    /// chart.
    /// </summary>
    private static void CreateYdbBlock(IDccMessageCollector compileMessages, IWorkingContext workingContext, BlockAddressHandler blockAddressHandler, UBlock uBlock, UBlock uBlockPredecessor, YdbChart ydbChart)
    {
      var ydbUmcVersionStamp = GetUmcVersionStamp(uBlock);

      if (ydbUmcVersionStamp == null)
      {
        var locationNavigator = Dcc.Common.Tools.Utilities.GetLocationNavigator(workingContext, uBlock.VariableRoot);
        compileMessages?.AddErrorMessage(SinamicsResultCode.Compile_Error_UndefinedBlockType, new[] { uBlock.Name }, locationNavigator);
        return;
      }

      var packageTypeId = ydbChart.AddPackageType(ydbUmcVersionStamp);
      var blockTypeId = uBlock.BlockTypeId;
      var blockAddress = blockAddressHandler.GetBlockAddress(uBlock.VariableRoot).Value;
      ushort predecessorBlockAddress;
      // Example: the first block, at address 10, gets predecessor address 10. The next block gets
      // the first block's BlockId.
      if (uBlockPredecessor == null)
      {
        // first executed block in the run sequence -> used start block
        predecessorBlockAddress = blockAddress;
      }
      else
      {
        predecessorBlockAddress = uBlockPredecessor.BlockId;
      }

      // Every block goes into the single root runtime group created in CompileChart.
      var ydbBlock = new YdbBlock(blockAddress, uBlock.YdbName, ydbChart.ChartName, packageTypeId, blockTypeId, ydbChart.RuntimeGroups[0], predecessorBlockAddress);
      CreateYdbPins(uBlock, ydbBlock, workingContext);
      ydbChart.AddBlock(ydbBlock);
    }

    /// <summary>
    /// Adds one pin per existing block pin with its current value, and remembers the last In pin.
    /// If the block supports generic pins and has fewer than its maximum, it synthesizes the
    /// missing ones. Their ids continue after the last In pin, and their data type is copied from
    /// that pin. Example: maximum 8, current 3, last In pin id 5 gives five new pins with ids 6 to
    /// 10.
    /// </summary>
    private static void CreateYdbPins(UBlock uBlock, YdbBlock ydbBlock, IWorkingContext workingContext)
    {
      UBlockPin lastInputPin = null;
      foreach (var uBlockPin in uBlock.UPins)
      {
        var dccDataType = uBlockPin.VariableDataType;
        var pinId = uBlockPin.PinId;
        var pinValue = uBlockPin.GetValue(false);

        var ydbPin = new YdbPin(pinId, uBlockPin.Name, dccDataType, pinValue);
        ydbBlock.AddPin(ydbPin);

        // Remember last IN pin to use it for creation of generic pins.
        if (uBlockPin.SectionType == SectionType.In)
        {
          lastInputPin = uBlockPin;
        }
      }

      // if Block has generic Pins and they are not up to maximum add them
      if (uBlock.NumberOfMaximalGenericPins != 0 && uBlock.NumberOfMaximalGenericPins != uBlock.NumberOfGenericPins)
      {
        // The synthesized pins are derived from the last In pin, so a block without an In pin, or
        // whose last In pin has no VariableMember, throws here.
        if (lastInputPin?.VariableMember == null)
        {
          throw new ArgumentException($"{nameof(lastInputPin)}.{nameof(lastInputPin.VariableMember)} must not be null!");
        }

        var numberOfGenericPinsToAdd = uBlock.NumberOfMaximalGenericPins - uBlock.NumberOfGenericPins;
        var cfcDataTypeTools = Dcc.Common.Tools.Utilities.LoadCfcDataTypeTools(workingContext);
        var uBlockType = new UBlockType(uBlock.TypeObject);
        for (uint i = 1; i <= numberOfGenericPinsToAdd; i++)
        {
          var dccDataType = lastInputPin.VariableDataType;
          var pinId = lastInputPin.PinId + i;
          // The default value comes from the generic pin definition's Value attribute and is
          // converted with the last In pin's IEC type info.
          var pinIecTypeInfo = (string)uBlockType.GenericPin.GetAttribute(DomainObjectIds.IOVariable.Attributes.Value);
          var pinValueResult = cfcDataTypeTools.ValueToObject(lastInputPin.PinIecTypeInfo, pinIecTypeInfo);
          // The name is the generic pin definition's Name attribute followed by the new pin id,
          // for example "IN" and 6 give "IN6".
          var pinName = $"{uBlockType.GenericPin.GetAttribute(DomainObjectIds.IOVariable.Attributes.Name)}{pinId}";

          var ydbPin = new YdbPin(pinId, pinName, dccDataType, pinValueResult.ReturnValue);
          ydbBlock.AddPin(ydbPin);
        }
      }
    }

    /// <summary>
    /// Walks the IO assignments of the root chart and every subchart, and classifies each one by
    /// the object types of its source and sink. A pin-to-pin assignment becomes a connection unless
    /// the source pin is BICO. A pin-to-local-interface assignment is resolved to the interface's
    /// terminating source pin. Assignments involving chart or local interfaces in the other listed
    /// combinations add nothing. Any other combination throws and aborts the compile.
    /// </summary>
    private static void CreateYdbConnections(UChart rootChartToCompile, YdbChart ydbChart)
    {
      var uCharts = rootChartToCompile.UChartAndAllSubCharts;
      foreach (var uChart in uCharts)
      {
        var domObjConnections = uChart.CfcBody.EnumerateLinkedObjects(DomainObjectIds.Cfc.Relations.IOAssignments);
        foreach (var dobObjConnection in domObjConnections)
        {
          var sourceDoTarget = dobObjConnection.GetLinkedObject(DomainObjectIds.IOAssignment.Relations.SourceExpression);
          var destDoTarget = dobObjConnection.GetLinkedObject(DomainObjectIds.IOAssignment.Relations.SinkExpression);

          // Pin -> Pin
          if (sourceDoTarget.GetObjectType().Id == DomainObjectIds.VariableMember.Type && destDoTarget.GetObjectType().Id == DomainObjectIds.VariableMember.Type)
          {
            var blockPinSource = new UBlockPin(sourceDoTarget);
            var blockPinTarget = new UBlockPin(destDoTarget);

            if (blockPinSource.IsBico == false)
            {
              var sourcePinId = GetGlobalPinId(blockPinSource.URootChart, blockPinSource.DomainObject);
              var targetPinId = GetGlobalPinId(blockPinTarget.URootChart, blockPinTarget.DomainObject);
              // The connection takes the destination pin id first, then the source pin id.
              var ydbConnection = new YdbConnection(targetPinId, sourcePinId);
              ydbChart.AddConnection(ydbConnection);
            }
          }
          // Pin -> LocalInterface
          else if (sourceDoTarget.GetObjectType().Id == DomainObjectIds.VariableMember.Type && destDoTarget.GetObjectType().Id == DomainObjectIds.IOVariable.Type)
          {
            var blockPinSource = new UBlockPin(sourceDoTarget);
            var uChartInterfaceDestination = new UChartInterface(destDoTarget);

            // If the interface resolves to no pin, no connection is added for this assignment.
            var terminatingSourcePin = uChartInterfaceDestination.GetTerminatingSourcePin();
            if (terminatingSourcePin != null)
            {
              var blockPinDestination = new UBlockPin(terminatingSourcePin);

              var sourcePinId = GetGlobalPinId(blockPinSource.URootChart, blockPinSource.DomainObject);
              var destPinId = GetGlobalPinId(blockPinDestination.URootChart, blockPinDestination.DomainObject);
              var ydbConnection = new YdbConnection(destPinId, sourcePinId);
              ydbChart.AddConnection(ydbConnection);
            }
          }
          // Pin -> ChartInterface || ChartInterface -> Pin || LocalInterface -> Pin || LocalInterface -> LocalInterface
          else if ((sourceDoTarget.GetObjectType().Id == DomainObjectIds.VariableMember.Type && destDoTarget.GetObjectType().Id == CfcChartInterfacePinClassId) ||
                   (sourceDoTarget.GetObjectType().Id == CfcChartInterfacePinClassId && destDoTarget.GetObjectType().Id == DomainObjectIds.VariableMember.Type) ||
                   (sourceDoTarget.GetObjectType().Id == DomainObjectIds.IOVariable.Type &&
                    destDoTarget.GetObjectType().Id == DomainObjectIds.VariableMember.Type) ||
                   (sourceDoTarget.GetObjectType().Id == DomainObjectIds.IOVariable.Type && destDoTarget.GetObjectType().Id == DomainObjectIds.IOVariable.Type))
          {
            // Connections via chart and local interfaces will be handled by the connection above -> do nothing here.
          }
          else
          {
            throw new ArgumentException("Invalid connection type!");
          }
        }
      }
    }

    /// <summary>
    /// Each valid and published pin of each block becomes a parameter entry. The entry is keyed by
    /// pin id, block id and the root chart's drive object id, and has type Bico for BICO pins and
    /// Bus otherwise.
    /// </summary>
    private static void CreateYdbParameters(UChart rootChartToCompile, YdbChart ydbChart)
    {
      foreach (var uBlock in rootChartToCompile.UBlocksInRunSequenceOrder)
      {
        foreach (var uBlockPin in uBlock.UPins)
        {
          if (uBlockPin.IsValid && uBlockPin.IsPublished)
          {
            var ydbGlobalPinId = new YdbGlobalPinId(uBlockPin.PinId, uBlock.BlockId, rootChartToCompile.RootChartIdDoId);
            var portType = YdbPins.ConnectPinParameterType.Bus;
            if (uBlockPin.IsBico)
            {
              portType = YdbPins.ConnectPinParameterType.Bico;
            }

            // Published pins are expected to have a parameter number, since Value is read without
            // a check.
            var parameterNumber = uBlockPin.ParameterNumber.Value;
            var ydbPinParameter = new YdbPins(ydbGlobalPinId, parameterNumber, portType);
            ydbChart.AddParameter(ydbPinParameter);
          }
        }
      }
    }

    /// <summary>
    /// A null descriptor yields null, which CreateYdbBlock reports as an undefined block type.
    /// Standard-library descriptors fill the two version slots with service pack and hotfix, all
    /// others with major and minor. The values are cast to ushort.
    /// </summary>
    private static YdbUmcVersionStamp GetUmcVersionStamp(UBlock uBlock)
    {
      var oaDescriptor = uBlock.OaDescriptor;
      if (oaDescriptor == null)
      {
        return null;
      }

      // note: function charts standard library uses service pack and hotfix version

      if (oaDescriptor.IsStandardLibrary)
      {
        return new YdbUmcVersionStamp(oaDescriptor.Guid, (ushort)oaDescriptor.ServicePackVersion, (ushort)oaDescriptor.HotfixVersion);
      }

      return new YdbUmcVersionStamp(oaDescriptor.Guid, (ushort)oaDescriptor.MajorVersion, (ushort)oaDescriptor.MinorVersion);
    }

    /// <summary>
    /// The pin's parent domain object is treated as its block. The root chart passed in supplies
    /// the drive object id, so a pin inside a subchart gets its root chart's id.
    /// </summary>
    private static YdbGlobalPinId GetGlobalPinId(UChart rootChartToCompile, IDomainObject pin)
    {
      var dobParent = pin.GetParent();
      var pinComponent = new UBlockPin(pin);
      var blockComponent = new UBlock(dobParent);
      return new YdbGlobalPinId(pinComponent.PinId, blockComponent.BlockId, rootChartToCompile.RootChartIdDoId);
    }

    /// <summary>
    /// Stops at the first failure, unlike the unprotected check. It needs the encrypted chart data,
    /// valid BICO connections on all input sink parameters, and a loadable library for every
    /// library the chart uses.
    /// </summary>
    private static bool PreCompileProtectedChart(IWorkingContext workingContext, UChart uChart, IDccMessageCollector compileMessages)
    {
      if (!uChart.UDccChartData.HasValue)
      {
        compileMessages?.AddErrorMessage(SinamicsResultCode.ChartKhp_Error_UnableToRetrieveEncryptedChartData);
        return false;
      }

      if (!CheckInvalidBicoConnectionsInProtectedCharts(workingContext, uChart, compileMessages))
      {
        return false;
      }

      // try loading needed DcbExtension libraries on demand
      var chartsLibraryInfo = uChart.GetChartsLibrariesInfo(false);
      foreach (var dccOaApplicationDescriptor in chartsLibraryInfo.Values)
      {
        if (!TryLoadingNecessaryDcbLibOnDemand(uChart, dccOaApplicationDescriptor, out var dcbExtensionLibVersion))
        {
          compileMessages?.AddErrorMessage(SinamicsResultCode.Import_Error_NotSupportedLibrary, new[] { dccOaApplicationDescriptor.LibraryName, dcbExtensionLibVersion });
          return false;
        }
      }

      return true;
    }

    /// <summary>
    /// Collects every problem before returning instead of stopping at the first one. It flags
    /// unresolved textual references anywhere in the chart tree. It also flags subchart interfaces
    /// that are not connected: inputs to a sink, outputs to a source. Interfaces of the root chart
    /// itself are not checked.
    /// </summary>
    private static bool PreCompileUnprotectedChart(IWorkingContext workingContext, UChart uChart, IDccMessageCollector compileMessages)
    {
      var preCompileSuccessful = true;

      // check if all textual references are resolved
      var uExternalVariables = uChart.ExternalVariablesRecursive;
      // A null collection is treated as having no external variables.
      if (uExternalVariables != null)
      {
        foreach (var uExternalVariable in uExternalVariables)
        {
          if (uExternalVariable.IsTextualReference)
          {
            var locationNavigator = Dcc.Common.Tools.Utilities.GetLocationNavigator(workingContext, uExternalVariable.DomainObject);
            compileMessages?.AddErrorMessage(SinamicsResultCode.Compile_Error_TextualReference, new[] { uExternalVariable.Name }, locationNavigator);
            preCompileSuccessful = false;
          }
        }
      }

      // check if chart interface are connected
      var uCharts = uChart.UChartAndAllSubCharts;
      foreach (var subChart in uCharts)
      {
        if (!subChart.IsRootChart)
        {
          var chartInterfaces = subChart.ChartInterfaces;
          foreach (var uChartInterface in chartInterfaces)
          {
            if (uChartInterface.IsInput)
            {
              if (!uChartInterface.IsConnectedToSink)
              {
                var locationNavigator = Dcc.Common.Tools.Utilities.GetLocationNavigator(workingContext, uChartInterface.DomainObject);
                compileMessages?.AddErrorMessage(SinamicsResultCode.Compile_Error_ChartInterfaceWithoutConnection, new[] { uChartInterface.Name }, locationNavigator);
                preCompileSuccessful = false;
              }
            }
            else if (uChartInterface.IsOutput)
            {
              if (!uChartInterface.IsConnectedToSource)
              {
                var locationNavigator = Dcc.Common.Tools.Utilities.GetLocationNavigator(workingContext, uChartInterface.DomainObject);
                compileMessages?.AddErrorMessage(SinamicsResultCode.Compile_Error_ChartInterfaceWithoutConnection, new[] { uChartInterface.Name }, locationNavigator);
                preCompileSuccessful = false;
              }
            }
          }
        }
      }

      return preCompileSuccessful;
    }

    /// <summary>
    /// Marks the descriptor as standard library or not, as determined for the chart container,
    /// before the lookup. It fails only when no extension library is found or loaded and the
    /// descriptor is not the catalog's standard library descriptor. On failure it returns the
    /// version string used in the error message, on success an empty string.
    /// </summary>
    private static bool TryLoadingNecessaryDcbLibOnDemand(UChart uChart, DccOaApplicationDescriptor dccOaApplicationDescriptor, out string dcbExtensionLibVersion)
    {
      dccOaApplicationDescriptor.IsStandardLibrary = LibraryHelpers.IsStandardLibrary(uChart.UChartContainer, dccOaApplicationDescriptor.OaName);
      if (ExtensionDcbLibraryProvider.Instance.FindOrLoadDcbExtensionLibraryByOaDescriptor(uChart.DriveObject.CoreObject, dccOaApplicationDescriptor) == null
          && uChart.UChartContainer.DcbTypeCatalog.StandardLibrary.OaDescriptor != dccOaApplicationDescriptor)
      {
        dcbExtensionLibVersion = DcbExtensionVersionHelper.GetVersion(dccOaApplicationDescriptor);
        return false;
      }

      dcbExtensionLibVersion = string.Empty;
      return true;
    }

    /// <summary>
    /// Checks each BICO input sink parameter of the chart. The first parameter without a
    /// connection, or whose connection has an invalid source reference, is reported as a
    /// textual-reference error, and false is returned. A missing connection is shown as "@" plus
    /// the identifier, an invalid one by its display text.
    /// </summary>
    private static bool CheckInvalidBicoConnectionsInProtectedCharts(IWorkingContext workingContext, UChart uChart, IDccMessageCollector compileMessages)
    {
      var dccBicoServerAdapter = Dcc.Common.Tools.Utilities.GetDriveObjectService<IDccBicoServerAdapter>(uChart.DriveObject.CoreObject, workingContext);
      var chartBicoInputSinkParameterQuery = new ChartBicoInputSinkParameterQuery(uChart, workingContext);
      var chartBicoInputSinkParameters = chartBicoInputSinkParameterQuery.Execute();

      foreach (var dccParameterIdentifier in chartBicoInputSinkParameters)
      {
        var bicoConnectionInfoOnSinParam = dccBicoServerAdapter.GetBicoConnectionOnSinkParam(uChart.DriveObject, dccParameterIdentifier);
        if (bicoConnectionInfoOnSinParam == null)
        {
          compileMessages?.AddErrorMessage(SinamicsResultCode.Compile_Error_TextualReference, new[] { "@" + dccParameterIdentifier });
          return false;
        }

        if (!bicoConnectionInfoOnSinParam.SourceReference.IsValid)
        {
          var conDispText = dccBicoServerAdapter.GetBicoConnectionDisplayText(uChart.DriveObject, dccParameterIdentifier);
          compileMessages?.AddErrorMessage(SinamicsResultCode.Compile_Error_TextualReference, new[] { conDispText });
          return false;
        }
      }

      return true;
    }
  }
}
