using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.MC.Drives.Dcc.Common;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.Common.Utilities;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.DccLogic.Common.Navigation;
using Siemens.MC.Drives.Dcc.DccLogic.Consistency;
using Siemens.MC.Drives.Dcc.DccLogic.InternalModel;
using Siemens.MC.Drives.Dcc.DccLogic.OnlineTreeIntegration;
using Siemens.Welrator.ES.ErrorHandling;

namespace Siemens.MC.Drives.Dcc.DccLogic.OnlineChange {
  /// <summary>
  /// Component for performing the total online change process for a complete device.
  /// </summary>
  internal static class OnlineChangeHandler {
    #region Public Methods
    /// <summary>
    /// Performs an online change for the given device and dcc data change.
    /// </summary>
    /// <param name="changeInfos">All changes performed by the user in the current transaction (as changeInfos)</param>
    /// <param name="device">Target device of the DCC change</param>
    /// <param name="contextProvider">The context provider giving access to external context for this DCC operation</param>
    /// <returns>Operation result</returns>
    public static IEsResult PerformOnlineChange(
      IEnumerable<ChangeInfo> changeInfos,
      IDccCompatibleDevice device,
      IModelContextProvider contextProvider) {

      ArgumentForSQ.VerifyNotNull(changeInfos, "changeInfos");
      ArgumentForSQ.VerifyNotNull(device, "device");

      IEsResult result = SinamicsResult.Ok;
      if (!changeInfos.Any()) {
        return result;
      }

      // The limit of 100 changes is also passed as the message argument, so the text shown to the
      // user names the cap. Lists above the limit are refused before anything is translated or
      // sent.
      if (changeInfos.Count() > 100) {
        return new SinamicsResult(SinamicsResultCode.OnlineEngineering_Error_TooManyChangesSafeguard, 100.ToString());
      }

      // The finalization must be done after the transaction.
      // The online change handler subscribes to the transaction for this purpose.

      if (!(contextProvider.GetModelChangeAdapter() is IPostTransactionExecutor postActionExecutor)) {
        // This check comes before any bytes are sent. Without post-transaction support, the
        // fingerprint finalization could not be scheduled, so the drive is never changed in that
        // case.
        return new SinamicsResult(SinamicsResultCode.OnlineEngineering_Error_ESIssue);
      }

      OnlineChangeTeamBuilder onlineChangeTeamBuilder = new OnlineChangeTeamBuilder(contextProvider);
      IDeltaChangeProcessor translator = onlineChangeTeamBuilder.RequestTranslator(device);
      IDeviceBinarySpecialist binarySpecialist = onlineChangeTeamBuilder.RequestBinarySpecialist(device);
      IDeviceCommandMediator mediator = onlineChangeTeamBuilder.RequestMediator(device);

      ChangeCommandsTransaction changeCommandTransactionToSend =
        ChangeCommandsTransaction.FromTrustedList(changeInfos.Select(changeInfo => changeInfo.ProcessToCommand(translator)));

      byte[] serializedCommands = binarySpecialist.CommandsToByteArray(changeCommandTransactionToSend);

      // On failure nothing is reapplied and no finalization is scheduled.
      result = mediator.GetCommandToDevice(serializedCommands, out byte[] resultByteArray);
      if (!result.IsOK) {
        return result;
      }

      // A null or empty response means the drive applied no changes of its own. Reapplying is
      // skipped, but finalization is still scheduled below.
      if (ResponseContainsChange(resultByteArray)) {
        result = binarySpecialist.ByteStreamToCommands(new MemoryStream(resultByteArray), out IEnumerable<IOnlineChangeTransaction> transactions);
        if (!result.IsOK) {
          return result;
        }
        // The transaction execution status is checked explicitly.
        if (transactions.Any(transaction => transaction.Status != TransactionStatus.Ok)) {
          return new SinamicsResult(SinamicsResultCode.OnlineEngineering_Error_RTIssue);
        }
        result = ReapplyOnlineChangeCommands(transactions, device, contextProvider);
        if (!result.IsOK) {
          return result;
        }
      }

      // This only runs if every earlier step succeeded. The lambda captures changeInfos, which is
      // enumerated again when the transaction ends.
      postActionExecutor.ExecuteAfterTransaction(
        () => { FinalizeTransaction(changeInfos, device, contextProvider); });

      return result;
    }

    /// <summary>
    /// Reapplies a reported change from the drive.
    /// </summary>
    /// <param name="changeCommandTransactions">A collection of ChangeCommandTransactions which have been reported by the drive after its application through a DCC change process</param>
    /// <param name="device">Target device of the DCC change</param>
    /// <param name="contextProvider">The context provider giving access to external context for this DCC operation</param>
    /// <returns>Operation result</returns>
    public static IEsResult ReapplyOnlineChangeCommands(
      IEnumerable<IOnlineChangeTransaction> changeCommandTransactions,
      IDccCompatibleDevice device,
      IModelContextProvider contextProvider) {
      
      ArgumentForSQ.VerifyNotNull(changeCommandTransactions, nameof(changeCommandTransactions));
      ArgumentForSQ.VerifyNotNull(device, nameof(device));
      ArgumentForSQ.VerifyNotNull(contextProvider, nameof(contextProvider));

      IDeltaChangeModelAdapter deltaChangeModelAdapter = contextProvider.GetModelChangeAdapter();
      OnlineChangeTeamBuilder onlineChangeTeamBuilder = new OnlineChangeTeamBuilder(contextProvider);
      IDeltaChangeProcessor translator = onlineChangeTeamBuilder.RequestTranslator(device);

      try {
        foreach (IOnlineChangeTransaction transaction in changeCommandTransactions) {
          // The drive rolled this transaction back, so there is nothing to mirror into the offline
          // model.
          if (transaction.Status == TransactionStatus.ErrorRollback) {
            continue;
          }

          // On ErrorNoRollback or Unknown, a warning is shown and later transactions are skipped.
          // Transactions already applied stay applied, and the result is still Ok.
          if (transaction.Status == TransactionStatus.ErrorNoRollback || transaction.Status == TransactionStatus.Unknown) {
            FeedbackMessageHandler.ShowSingleMessage(Utilities.GetWorkingContextOfCoreObject(device.CoreObject), SinamicsResultCode.OnlineEngineering_Warning_FaultyTransaction, null, null);
            break;
          }

          // The selection is lazy, so each command is translated inside the loop below. Exceptions
          // from translation are therefore caught by the handler as well.
          IEnumerable<ChangeInfo> changeInfos = transaction.Commands.Select(changeCommand => changeCommand.ProcessToChangeInfo(translator));

          foreach (ChangeInfo changeInfo in changeInfos) {
            changeInfo.TakeEffect(deltaChangeModelAdapter);
          }
        }
        return SinamicsResult.Ok;
      }
      catch (Exception exception) when (ExceptionHandlerForSQ.IsException(exception)) {
        // Any exception accepted by the filter is reported as an invalid delta file. Model changes
        // already taken effect are not undone.
        return new SinamicsResult(SinamicsResultCode.Import_Error_InvalidDeltaFile);
      }
    }
    #endregion

    #region Private/Internal Methods

    private static bool ResponseContainsChange(byte[] responseBytes) {
      // In online change response, empty response result represents the state that no changes applied onto the drive.
      return responseBytes != null && responseBytes.Length != 0;
    }

    private static void FinalizeTransaction(IEnumerable<ChangeInfo> changeInfos, IDccCompatibleDevice device, IModelContextProvider contextProvider) {
      UpdateFingerprint(changeInfos, device, contextProvider);
    }

    private static void UpdateFingerprint(IEnumerable<ChangeInfo> changeInfos, IDccCompatibleDevice device, IModelContextProvider contextProvider ) {
      // Charts touched by several changes are deduplicated first. They are then grouped by drive
      // object, so each drive object gets one fingerprint update covering all its affected charts.
      IEnumerable<IGrouping<ushort, ChartIdentifier>> chartsSelector = changeInfos
        .SelectMany(changeInfo => changeInfo.GetAffectedChartIdentifiers(contextProvider))
        .ToHashSet()
        .GroupBy(chartIdentifier => chartIdentifier.DriveObjectId);
      UDevice originalUDevice = new UDevice(device.CoreObject);
      RealOnlineDeviceProxy realOnlineProxy = device.GetRealOnlineDeviceProxy();
      IConsistencyServices consistencyServices = device.GetConsistencyServices();
      IWorkingContext workingContext = Utilities.GetWorkingContextOfCoreObject(device.CoreObject);
      foreach (IGrouping<ushort, ChartIdentifier> group in chartsSelector) {
        UDriveObject originalUDriveObject = originalUDevice.GetDriveObjectById(group.Key, null);
        
        List<Siemens.Welrator.ES.Interfaces.IDomainObject> charts = group.Select(chartIdentifier => CFCNavigationHelper.GetChart(originalUDriveObject, chartIdentifier, workingContext).Program).ToList();
        realOnlineProxy.DeltaUpdateFingerprint(originalUDriveObject, charts);
        foreach (Siemens.Welrator.ES.Interfaces.IDomainObject chartCoreObj in charts) {
          // This is read only after DeltaUpdateFingerprint, so each chart's consistency cache is
          // invalidated against its refreshed online fingerprint.
          Guid? hash = realOnlineProxy.GetOnlineCharFingerprint(originalUDriveObject.DriveObjectId, chartCoreObj.Name);
          (consistencyServices.GetOrCreateConsistencyEvaluator(new UChart(chartCoreObj)) as IVolatileCacher)?.InvalidateCache(hash);
        }
      }
    }
    #endregion
  }
}
