using System;

namespace Siemens.MC.Drives.Dcc.DccLogic.OnlineChange
{
    /// <summary>
    /// Control word of a change command: the first command of a transaction carries Begin, the
    /// last one End.
    /// </summary>
    [Flags]
    internal enum ControlFlags : ushort
    {
        None = 0,
        Begin = 1,
        End = 2
    }

    /// <summary>
    /// Status word of a change command, set by the drive when it answers.
    /// </summary>
    [Flags]
    internal enum StatusFlags : ushort
    {
        None = 0,
        InitiatedByRuntime = 1,
        CommandErrorRollback = 2,
        CommandErrorNoRollback = 4,
        TransactionErrorRollback = 8,
        TransactionErrorNoRollback = 16,
        SystemDirty1 = 32,
        SystemDirty2 = 64
    }

    /// <summary>
    /// Outcome of a transaction as the drive reported it through the status words of its commands.
    /// </summary>
    internal enum TransactionStatus
    {
        Ok,
        ErrorRollback,
        ErrorNoRollback,
        Unknown
    }
}
