/*
 * Prepares and runs a DCC copy by first classifying it from the destination-to-source domain
 * object map and handing device copies straight to the handler from CopyHandlerFactory. For any
 * other copy it resolves the destination and source drive objects and walks the copied charts
 * breadth-first, marking destination charts and blocks as copying and recording chart, block and
 * published-pin pairs. It then runs know-how-protection checks and finally the handler's own copy.
 * Every piece of state lives in one DccCopyHookContext that the factory-created handler also
 * receives, so the pairs collected here are what that handler works from. Once the try block is
 * entered, the finally block clears copy marks, activates the library for drive object copies and
 * notifies parameter clients, whether the copy succeeded, failed or threw.
 */
using System;
using System.Collections.Generic;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.CommonServices.ProgressService;
using Siemens.Automation.ObjectFrame;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.DccLogic.KnowHowProtection;
using Siemens.MC.Drives.Dcc.DccLogic.SdrServices;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.DccLogic.CopyPaste.CopyHandlers;

namespace Siemens.MC.Drives.Dcc.DccLogic.CopyPaste
{
  class CopyHandler
  {
    /// <summary>
    /// Sole holder of the copy state: each property below only forwards to it, so values set
    /// through them are seen by the handler that CopyHandlerFactory builds from the same context.
    /// </summary>
    readonly IDccCopyHookContext m_DccCopyHookContext;

    CopyType CopyType
    {
      get => m_DccCopyHookContext.CopyType;
      set => m_DccCopyHookContext.CopyType = value;
    }

    ICopyHookContext CopyHookContext => m_DccCopyHookContext.CopyHookContext;

    IWorkingContext WorkingContext => m_DccCopyHookContext.WorkingContext;

    IDictionary<IDomainObject, IDomainObject> DestToSourceDomainObjectMap => m_DccCopyHookContext.DestToSourceDomainObjectMap;

    ChartKhpCopyHandler ChartKhpCopyHandler
    {
      get => m_DccCopyHookContext.ChartKhpCopyHandler;
      set => m_DccCopyHookContext.ChartKhpCopyHandler = value;
    }

    IDictionary<UChart, UChart> DestToSourceCharts => m_DccCopyHookContext.DestToSourceCharts;

    IDictionary<UBlock, UBlock> DestToSourceUBlocks => m_DccCopyHookContext.DestToSourceUBlocks;

    IDictionary<UBlockPin, UBlockPin> DestToSourcePublishedPins => m_DccCopyHookContext.DestToSourcePublishedPins;
    IDictionary<ushort, UBlockPin> CopiedParameterNumbers => m_DccCopyHookContext.CopiedParameterNumbers;

    SortedDictionary<int, UChart> DestinationChartsSortedByChartId
    {
      get => m_DccCopyHookContext.DestinationChartsSortedByChartId;
      set => m_DccCopyHookContext.DestinationChartsSortedByChartId = value;
    }

    KeyValuePair<UDriveObject, UDriveObject> DestinationAndSourceDriveObject
    {
      get => m_DccCopyHookContext.DestinationAndSourceDriveObject;
      set => m_DccCopyHookContext.DestinationAndSourceDriveObject = value;
    }

    ParameterChangeNotifier ParameterChangeNotifier
    {
      get => m_DccCopyHookContext.ParameterChangeNotifier;
      set => m_DccCopyHookContext.ParameterChangeNotifier = value;
    }

    /// <summary>
    /// Returns the first failing result from collection or protection checks, otherwise the
    /// handler's own copy result.
    /// </summary>
    public IEsResult DoCopy()
    {
      // Set before the factory call so the context handed to the factory already holds the copy
      // type.
      CopyType = DetermineCopyType();
      try
      {
        ICopyHandler copyHandler = CopyHandlerFactory.CreateCopyHandler(m_DccCopyHookContext);
        // Device copies skip drive object resolution, collection and protection checks entirely.
        if (CopyType == CopyType.DeviceObjectCopy)
          return copyHandler.DoCopy();

        DestinationAndSourceDriveObject = GetDestinationAndSourceDriveObject();
        // The notifier is bound to the destination drive object (the pair's Key) and is only used
        // in the finally block.
        ParameterChangeNotifier = new ParameterChangeNotifier(WorkingContext, DestinationAndSourceDriveObject.Key);

        // The handler's progress callback is passed on so a know-how-protection handler created
        // during collection can report progress.
        IEsResult result = CollectAndMarkCopiedObjects(copyHandler.UpdateProgress);
        if (!result.IsOK)
          return result;

        result = PerformKhpChartCopyPreliminaryChecks();
        if (!result.IsOK)
          return result;

        return copyHandler.DoCopy();

      }
      finally
      {
        // Runs even after an early failure, so objects marked before the failure get their copy
        // mark reset.
        RemoveCopyMark();
        EnsureActivatedDcbLibIfNeeded();
        ParameterChangeNotifier?.NotifyParameterClientsIfNecessary();
      }
    }

    /// <summary>
    /// Only drive object copies need this, and it uses the destination drive object resolved in
    /// DoCopy.
    /// </summary>
    void EnsureActivatedDcbLibIfNeeded()
    {
      if (CopyType != CopyType.DriveObjectCopy)
        return;
      var dcbLibOaActivator = new DcbLibOaActivator(WorkingContext, DestinationAndSourceDriveObject.Key.CoreObject);
      dcbLibOaActivator.EnsureActivatedDcbLib();
    }

    /// <summary>
    /// Returns null when progress is disabled, so any caller must accept a null progress; otherwise
    /// a progress with stepCount steps is begun through the working context's progress service.
    /// </summary>
    IProgress InitializeProgress(IDccCopyProgress progress, int stepCount)
    {
      if (!progress.ProgressEnabled)
        return null;

      return ProgressServiceAccess.GetFromWorkingContext(WorkingContext).BeginProgress(new BeginProgressParameters { Steps = stepCount });
    }

    public CopyHandler(IWorkingContext workingContext, ICopyHookContext copyHookContext, Dictionary<IDomainObject, IDomainObject> destToSourceDomainObjectMap)
    {
      m_DccCopyHookContext = new DccCopyHookContext(workingContext, copyHookContext, destToSourceDomainObjectMap);
    }

    /// <summary>
    /// Relies on the map holding at least one entry and uses only the first one enumerated; both
    /// objects are mapped by the function charts frame to their drive object core objects,
    /// destination as Key and source as Value.
    /// </summary>
    KeyValuePair<UDriveObject, UDriveObject> GetDestinationAndSourceDriveObject()
    {
      IFunctionChartsFrame frame = Dcc.Common.Tools.Utilities.LoadFunctionChartsFrame(WorkingContext);

      IEnumerator<KeyValuePair<IDomainObject, IDomainObject>> enumerator = DestToSourceDomainObjectMap.GetEnumerator();
      enumerator.MoveNext();
      IDomainObject sourceObject = enumerator.Current.Value;
      IDomainObject destinationObject = enumerator.Current.Key;
      ICoreObject destinationDriveObject = frame.GetTarget(destinationObject);
      UDriveObject sourceDriveObject = new UDriveObject(frame.GetTarget(sourceObject));
      return new KeyValuePair<UDriveObject, UDriveObject>(new UDriveObject(destinationDriveObject), sourceDriveObject);
    }

    /// <summary>
    /// Passes when no protected chart was collected, because the protection handler is only created
    /// for a know-how-protected source chart.
    /// </summary>
    IEsResult PerformKhpChartCopyPreliminaryChecks()
    {
      IEsResult result = SinamicsResult.Ok;
      if (ChartKhpCopyHandler == null)
        return result;

      // Checks stop at the first failure, in this order: library versions, the user's consent to
      // auto copy, extension library support, then NVRAM collisions.
      if (!ChartKhpCopyHandler.CheckMatchingDeviceStandardLibVersions())
        return new SinamicsResult(SinamicsResultCode.Error_TargetSystemIncompatible);

      // Is Auto copy possible or not.
      if (ChartKhpCopyHandler.CollectUnselectedProtectedCharts(CopyHookContext))
      {
        //Auto copy is possible.
        // Show the warning message
        if (!ChartKhpCopyHandler.ShowChartAutoCopyWarningDialog())
          return new SinamicsResult(SinamicsResultCode.SilentOperationCancelled);
      }

      result = ChartKhpCopyHandler.CheckDeviceSupportOfExtensionLibraries();
      if (!result.IsOK)
        return result;

      result = ChartKhpCopyHandler.CheckNVRamCollisions();
      return result;
    }

    /// <summary>
    /// Only the destination side carries the mark; protected charts are registered with the
    /// protection handler instead of DestToSourceCharts, so it clears their marks itself.
    /// </summary>
    void RemoveCopyMark()
    {
      foreach (KeyValuePair<UChart, UChart> chartPair in DestToSourceCharts)
      {
        chartPair.Key.IsCopying = false;
      }

      foreach (KeyValuePair<UBlock, UBlock> bloxkPair in DestToSourceUBlocks)
      {
        bloxkPair.Key.IsCopying = false;
      }
      ChartKhpCopyHandler?.RemoveCopyMark();
    }

    /// <summary>
    /// The first entry that qualifies decides the type; non-root charts are skipped. For example, a
    /// map holding only a subchart and a block's variable root gives StatementCopy.
    /// </summary>
    CopyType DetermineCopyType()
    {
      foreach (KeyValuePair<IDomainObject, IDomainObject> domainObjectPair in DestToSourceDomainObjectMap)
      {
        if (domainObjectPair.Key.IsTypeOf(DomainObjectIds.Program.Type))
        {
          UChart destinationUChart = new UChart(domainObjectPair.Key);
          if (!destinationUChart.IsRootChart)
            continue;

          return CopyType.RootChartCopy;
        }

        if (domainObjectPair.Key.IsTypeOf(DomainObjectIds.Resource.Type))
        {
          // Without a copy context service the resource copy is treated as a drive object copy.
          _ = m_DccCopyHookContext.CopyHookContext.TryGetService(out ICopyContext copyContext);
          if (copyContext == null)
            return CopyType.DriveObjectCopy;

          UChartContainer chartContainer = new UChartContainer(domainObjectPair.Key);
          // When the device owning the resource's drive object is itself among the copied objects,
          // the whole device is being copied.
          if (copyContext.IsCopyObject(chartContainer.DriveObject.Device))
            return CopyType.DeviceObjectCopy;

          return CopyType.DriveObjectCopy;
        }
      }
      return CopyType.StatementCopy;
    }

    /// <summary>
    /// Works in two phases: the loop seeds a queue with chart pairs from copied charts and from
    /// every chart of copied resources, then the queue is drained breadth-first, adding each
    /// unprotected chart's subcharts back to the queue until none are left.
    /// </summary>
    IEsResult CollectAndMarkCopiedObjects(Action updateProgressDelegate)
    {
      IEsResult result = SinamicsResult.Ok;
      Queue<KeyValuePair<UChart, UChart>> chartWithSubChartsPairs = new Queue<KeyValuePair<UChart, UChart>>();
      DestinationChartsSortedByChartId = new SortedDictionary<int, UChart>();

      foreach (KeyValuePair<IDomainObject, IDomainObject> domainObjectCopyPair in DestToSourceDomainObjectMap)
      {
        int objectType = domainObjectCopyPair.Key.GetObjectType().Id;
        switch (objectType)
        {
          case DomainObjectIds.Program.Type:
          {
            UChart destination = new UChart(domainObjectCopyPair.Key);
            UChart source = new UChart(domainObjectCopyPair.Value);
            chartWithSubChartsPairs.Enqueue(new KeyValuePair<UChart, UChart>(destination, source));
            break;
          }
          case DomainObjectIds.VariableRoot.Type:
          {
            // For block copy, immediately get published pin copy.
            UBlock destination = new UBlock(domainObjectCopyPair.Key);
            UBlock source = new UBlock(domainObjectCopyPair.Value);

            // Pins already recorded for this block before the mismatch stay in the maps; the block
            // itself is neither marked nor paired.
            if (!TryCollectPublishedPins(destination, source))
                return HandlePinNameMismatch(source);

            DestToSourceUBlocks.Add(destination, source);
            destination.IsCopying = true;   // Casting Tree handling - remove Disabled mark.

            break;
          }
          case DomainObjectIds.Resource.Type:
          {
            UChartContainer destination = new UChartContainer(domainObjectCopyPair.Key);
            UChartContainer original = new UChartContainer(domainObjectCopyPair.Value);
            foreach (IDomainObject program in destination.Programs)
            {
              UChart dChart = new UChart(program);
              // The source chart is found by the destination chart's name, so the two resources
              // are expected to hold charts with the same names.
              IDomainObject sDomainObject = original.GetChartByName(program.Name);
              UChart sChart = new UChart(sDomainObject);
              chartWithSubChartsPairs.Enqueue(new KeyValuePair<UChart, UChart>(dChart, sChart));
            }
            break;
          }
          default:
            break;
        }
      }

      // Nothing to walk, for example when only blocks were copied.
      if (chartWithSubChartsPairs.Count == 0)
        return result;

      do
      {
        KeyValuePair<UChart, UChart> chartWithMySubChart = chartWithSubChartsPairs.Dequeue();
        UChart destinationChart = chartWithMySubChart.Key;
        UChart sourceChart = chartWithMySubChart.Value;

        // Keyed by root chart id through Add, so two root charts with the same id throw.
        if (destinationChart.IsRootChart)
          DestinationChartsSortedByChartId.Add((int)destinationChart.RootChartId, destinationChart);

        //Disable Root Chart & Blocks in root chart as well.
        destinationChart.IsCopying = true;

        // It is the point where we deal with the KHP.
        if (sourceChart.IsChartKnowHowProtected)
        {
          // Do a one time operation at the start for each object copy
          if (ChartKhpCopyHandler == null)
          {
            // The protection handler is built once, from the first protected chart found, and
            // bound to that chart's source and destination drive objects.
            ICoreObject sourceDriveObject = sourceChart.DriveObject.CoreObject;
            ICoreObject targetDriveObject = destinationChart.DriveObject.CoreObject;
            //KHP Chart copy between two source and  destination of same drive object not supported
            if (sourceDriveObject.Equals(targetDriveObject))
            {
              // Reset here because this chart is not yet in DestToSourceCharts, so RemoveCopyMark
              // would not clear it.
              destinationChart.IsCopying = false;
              return new SinamicsResult(SinamicsResultCode.ChartKhp_Error_ChartCopyToSameDriveObject);
            }

            ChartKhpCopyHandler = new ChartKhpCopyHandler(WorkingContext, sourceDriveObject, targetDriveObject, updateProgressDelegate);
          }
          // Protected charts are handed over whole: the continue skips their blocks and subcharts,
          // which are not collected here.
          ChartKhpCopyHandler.RegisterProtectedChartForCopying(destinationChart, sourceChart);
          continue;
        }

        DestToSourceCharts.Add(destinationChart, sourceChart);

        // Add block pair from source and destination chart
        IEsResult blockCollectionResult = CollectBlockPairsFromSourceAndDestinationChart(destinationChart, sourceChart);
        if (!blockCollectionResult.IsOK)
          return blockCollectionResult;


        // Add subchart pair from source and destination chart
        Dictionary<UChart, UChart> subChartPairs = CollectSubChartsPairsFromSourceAndDestinationChart(sourceChart, destinationChart);
        foreach (var item in subChartPairs)
        {
          chartWithSubChartsPairs.Enqueue(new KeyValuePair<UChart, UChart>(item.Key, item.Value));
        }
      }
      while (chartWithSubChartsPairs.Count > 0);
      return result;
    }

    /// <summary>
    /// A block type without a library is reported as a missing library, with its library name, the
    /// version from the linked type organization unit's core attributes (null when that cannot be
    /// resolved) and the type name; any other mismatch is reported as an incompatible target.
    /// </summary>
    IEsResult HandlePinNameMismatch(UBlock sourceUBlock)
    {
      
      if (sourceUBlock.UBlockType.ULibrary == null)
      {
        ICoreObject libRoot = Dcc.Common.Tools.Utilities.MapToCoreObject(sourceUBlock.VariableRoot.GetLinkedObject((ushort)DomainObjectIds.VariableRoot.Relations.TypeOrganizationUnit));
        ICoreAttributes libAttribute = (ICoreAttributes) libRoot?.GetAttributeSet(typeof(ICoreAttributes));

        //Get the version and stuff
        return new SinamicsResult(SinamicsResultCode.Error_LibraryIsMissingForBlockType, sourceUBlock.UBlockType.LibraryName, libAttribute?.Version, sourceUBlock.UBlockType.Name);
      }   
      else
        return new SinamicsResult(SinamicsResultCode.Error_TargetSystemIncompatible);
    }

    /// <summary>
    /// Pairs blocks by name: destination blocks are indexed first, then each source block looks up
    /// its twin, so duplicate destination names throw on Add and a source block without a
    /// same-named destination throws on the indexer.
    /// </summary>
    IEsResult CollectBlockPairsFromSourceAndDestinationChart(UChart destinationChart, UChart sourceChart)
    {
      SortedDictionary<string, UBlock> destinationBlockMap = new SortedDictionary<string, UBlock>();

      foreach (var block in destinationChart.UBlocks)
      {
        destinationBlockMap.Add(block.Name, block);
      }

      foreach (var originalBlock in sourceChart.UBlocks)
      {
        UBlock destinationBlock = destinationBlockMap[originalBlock.Name];

        //Collect Published pins copy relation
        if (!TryCollectPublishedPins(destinationBlock, originalBlock))
          return HandlePinNameMismatch(originalBlock);

        // Marked only after its published pins matched, so a failing block is never marked.
        destinationBlock.IsCopying = true;   // Casting Tree handling - remove Disabled mark.

        //Add each block into block pair
        DestToSourceUBlocks.Add(destinationBlock, originalBlock);
      }
      return SinamicsResult.Ok;
    }

    /// <summary>
    /// Only published pins of the destination block matter; each is matched by name in the source
    /// block and recorded both as a pin pair and under its parameter number. Returns false on the
    /// first published pin the source block lacks.
    /// </summary>
    bool TryCollectPublishedPins(UBlock destinationBlock, UBlock originalBlock)
    {
      foreach (UBlockPin destUblockPin in destinationBlock.UPins)
      {
        if (!destUblockPin.IsPublished)
          continue;

        IDomainObject sourcePin = originalBlock.GetPinByName(destUblockPin.Name);
        if (sourcePin is null)
          return false;

        UBlockPin sourceUBlockPin = new UBlockPin(sourcePin);
        DestToSourcePublishedPins.Add(destUblockPin, sourceUBlockPin);
        CopiedParameterNumbers.Add(destUblockPin.ParameterNumber.Value, destUblockPin);
      }

      return true;
    }

    /// <summary>
    /// Pairs subcharts by name in the same way as blocks; a source subchart with no same-named
    /// destination subchart throws on the indexer.
    /// </summary>
    static Dictionary<UChart, UChart> CollectSubChartsPairsFromSourceAndDestinationChart(UChart sourceChart, UChart destinationChart)
    {
      Dictionary<UChart, UChart> subChartPairs = new Dictionary<UChart, UChart>();
      SortedDictionary<string, UChart> destinationSubChartsSorted = new SortedDictionary<string, UChart>();

      foreach (UChart subChart in destinationChart.USubCharts)
      {
        destinationSubChartsSorted.Add(subChart.Name, subChart);
      }

      foreach (UChart originalSubChart in sourceChart.USubCharts)
      {
        subChartPairs.Add(destinationSubChartsSorted[originalSubChart.Name], originalSubChart);
      }

      return subChartPairs;
    }
  }
}
