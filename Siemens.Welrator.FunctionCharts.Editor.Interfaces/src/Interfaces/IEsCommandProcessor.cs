using System;
using Siemens.Automation.CommonServices;

namespace Siemens.Welrator.FunctionCharts.Editor.Interfaces
{
    /// <summary>
    /// Note: The methods of this interface aren't thread safe.
    /// </summary>
    public interface IEsCommandProcessor
    {
        /// <summary>
        /// The counts are given up front. For example, CreateCommand(id, 1, 1) is followed by one
        /// AddCommandObject and one AddArgument before SendCommand.
        /// </summary>
        ICommand CreateCommand(string commandId, int commandObjCount, int argumentCount);
        void AddCommandObject(ICommand command, object obj);
        void AddArgument(ICommand command, string argKey, object argValue);
        ICommandUIUpdate UpdateUI(ICommand command);
        ICommand SendCommand(ICommand command);
        bool CanSendCommand(ICommand command);

        /// <summary>
        /// Executing multiple commands at once can be needed, e.g. if a frequently used operation shall be undoable
        /// with one macro command. Another reason for multi commands is to improve performance.
        /// </summary>
        ICommand StartMultiCommand(string commandId, Type resourceType, params object[] parameters);
        /// <summary>
        /// Pass the command returned by StartMultiCommand. abort = true ends the group as aborted
        /// rather than completed.
        /// </summary>
        void EndMultiCommand(ICommand command, bool abort);
    }
}
