using System;
using System.Collections.Generic;
using System.IO;
using Siemens.MC.Drives.Dcc.Common;
using Siemens.MC.Drives.Dcc.Common.DataType;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.DccLogic.HookHandlers;
using Siemens.MC.Drives.Dcc.DccLogic.InternalModel;
using Siemens.Automation.Basics;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;

namespace Siemens.MC.Drives.Dcc.DccLogic.OnlineChange
{
    /// <summary>
    /// Translates between the model's change records and the drive's change commands.
    /// </summary>
    internal interface IDeltaChangeProcessor
    {
        ChangeInfo ConvertFromRaw(AttributeChangeCommand raw);
        ChangeInfo ConvertFromRaw(BlockCreationCommand raw);
        ChangeInfo ConvertFromRaw(TextblockCreationCommand raw);
        ChangeInfo ConvertFromRaw(ConnectionDeletionCommand raw);
        ChangeInfo ConvertFromRaw(ConnectionCreationCommand raw);
        ChangeInfo ConvertFromRaw(BlockDeletionCommand raw);
        ChangeInfo ConvertFromRaw(TextblockDeletionCommand raw);
        ChangeInfo ConvertFromRaw(BlockSequenceChangeCommand raw);
        ChangeInfo ConvertFromRaw(BlockGenericPinCommand changeCommand);
        ChangeCommand ConvertToRaw(AttributeChangeInfo changeInfo);
        ChangeCommand ConvertToRaw(BlockCreationInfo changeInfo);
        ChangeCommand ConvertToRaw(TextblockCreationInfo changeInfo);
        ChangeCommand ConvertToRaw(ConnectionDeletionInfo changeInfo);
        ChangeCommand ConvertToRaw(ConnectionCreationInfo changeInfo);
        ChangeCommand ConvertToRaw(BlockDeletionInfo changeInfo);
        ChangeCommand ConvertToRaw(TextblockDeletionInfo changeInfo);
        ChangeCommand ConvertToRaw(BlockSequenceChangeInfo changeInfo);
        ChangeCommand ConvertToRaw(BlockGenericPinInfo changeInfo);
    }

    /// <summary>
    /// The model an online change is read from and applied to (the chart model or the internal
    /// model of an upload).
    /// </summary>
    internal interface IModelContextProvider
    {
        IDeltaChangeModelAdapter GetModelChangeAdapter();
        DccDataType GetPinDataType(PinIdentifier pinIdentifier);
        string GetBlockTypeName(uint blockTypeId, Guid libraryGuid);
        uint GetBlockTypeId(string blockTypeName, Guid libraryGuid);
        int GetTimesliceIdOfBlock(BlockIdentifier blockId);
        ushort GetAbsoluteSequenceId(BlockIdentifier blockIdentifier, int localSequenceId);
        int GetLocalSequenceId(BlockIdentifier blockIdentifier, ushort absoluteSequenceId);
        ChartIdentifier GetChartOfConnectedSource(PinIdentifier sinkPinIdentifier);
        PinIdentifier GetSingleTerminatingPin(ChartInterfaceIdentifier chartInterfaceIdentifier);
        bool IsPinSourcedFromChartInterface(PinIdentifier sinkPinIdentifier, out ChartInterfaceIdentifier chartInterfaceIdentifier);
    }

    /// <summary>
    /// Applies decoded change records to a model.
    /// </summary>
    internal interface IDeltaChangeModelAdapter
    {
        void ApplyChange(AttributeChangeInfo changeInfo);
        void ApplyChange(BlockCreationInfo changeInfo);
        void ApplyChange(TextblockCreationInfo changeInfo);
        void ApplyChange(ConnectionDeletionInfo changeInfo);
        void ApplyChange(ConnectionCreationInfo changeInfo);
        void ApplyChange(BlockDeletionInfo changeInfo);
        void ApplyChange(TextblockDeletionInfo changeInfo);
        void ApplyChange(BlockSequenceChangeInfo changeInfo);
        void ApplyChange(BlockGenericPinInfo changeInfo);
    }

    /// <summary>
    /// A model adapter that runs work after the current transaction has ended.
    /// </summary>
    internal interface IPostTransactionExecutor
    {
        void ExecuteAfterTransaction(Action action);
    }

    /// <summary>
    /// A transaction of change commands read from or sent to the drive.
    /// </summary>
    internal interface IOnlineChangeTransaction
    {
        TransactionStatus Status { get; }
        IList<ChangeCommand> Commands { get; }
        ushort DriveObjectId { get; }
    }

    /// <summary>
    /// Writes the body (everything after the common header) of each kind of change command.
    /// </summary>
    internal interface ICommandBinarizer
    {
        Stream GetHeaderlessBytes(AttributeChangeCommand changeCommand);
        Stream GetHeaderlessBytes(BlockCreationCommand changeCommand);
        Stream GetHeaderlessBytes(ConnectionDeletionCommand changeInfo);
        Stream GetHeaderlessBytes(ConnectionCreationCommand changeInfo);
        Stream GetHeaderlessBytes(BlockDeletionCommand blockDeletionCommand);
        Stream GetHeaderlessBytes(TextblockDeletionCommand blockDeletionCommand);
        Stream GetHeaderlessBytes(TextblockCreationCommand changeCommand);
        Stream GetHeaderlessBytes(BlockSequenceChangeCommand blockSequenceChangeCommand);
        Stream GetHeaderlessBytes(BlockGenericPinCommand changeCommand);
    }

    /// <summary>
    /// Turns transactions into the drive's delta file and the drive's answer back into transactions.
    /// </summary>
    internal interface IDeviceBinarySpecialist
    {
        byte[] CommandsToByteArray(ChangeCommandsTransaction changes);
        SinamicsResult ByteStreamToCommands(Stream commandBytes, out IEnumerable<IOnlineChangeTransaction> changeEnumerableOut);
    }

    /// <summary>
    /// Hands a delta file to the drive and returns the drive's answer.
    /// </summary>
    internal interface IDeviceCommandMediator
    {
        IEsResult GetCommandToDevice(byte[] command, out byte[] response);
    }

    /// <summary>
    /// The gatekeeper's side of the hook parameters' double dispatch: one overload per kind of edit.
    /// </summary>
    internal interface IOnlineChangeGatekeeperInternal
    {
        bool RequestApprovalForChangeInternal(OnChangeAttributeHookParameter changeInfo, IDccCompatibleDevice device, IWorkingContext workingContext, out SinamicsResult reasoning);
        bool RequestApprovalForChangeInternal(OnCreateHookParameter changeInfo, IDccCompatibleDevice device, IWorkingContext workingContext, out SinamicsResult reasoning);
        bool RequestApprovalForChangeInternal(OnDeleteHookParameter changeInfo, IDccCompatibleDevice device, IWorkingContext workingContext, out SinamicsResult reasoning);
        bool RequestApprovalForChangeInternal(OnChangeSequenceHookParameter changeInfo, IDccCompatibleDevice device, IWorkingContext workingContext, out SinamicsResult reasoning);
        bool MayRequestChangeInternal(OnChangeAttributeHookParameter changeInfo, IDccCompatibleDevice device, IWorkingContext workingContext, out SinamicsResult reasoning);
        bool MayRequestChangeInternal(OnCreateHookParameter changeInfo, IDccCompatibleDevice device, IWorkingContext workingContext, out SinamicsResult reasoning);
        bool MayRequestChangeInternal(OnDeleteHookParameter changeInfo, IDccCompatibleDevice device, IWorkingContext workingContext, out SinamicsResult reasoning);
        bool MayRequestChangeInternal(OnChangeSequenceHookParameter changeInfo, IDccCompatibleDevice device, IWorkingContext workingContext, out SinamicsResult reasoning);
        bool MayRequestChangeInternal(ResolveBlockTypeHookParameter changeInfo, IDccCompatibleDevice device, IWorkingContext workingContext, out SinamicsResult reasoning);
    }
}
