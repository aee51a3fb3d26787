/*
 * Maps command IDs to their executors and creates each executor lazily. The constructor registers
 * every supported ID with a null placeholder, so IsResponsible can answer from the keys alone
 * without building anything. The indexer returns null for unknown IDs. For a registered ID it
 * builds the executor on first request through a chain of string comparisons, stores it back in
 * the dictionary and returns that same instance on every later call. Adding a command therefore
 * needs both a registration in the constructor and a matching branch in the indexer.
 */
using System;
using System.Collections.Generic;
using Siemens.Automation.Basics;
using Siemens.MC.Drives.Dcc.Common.Base;
using Siemens.MC.Drives.Dcc.DccLogic.Common;

namespace Siemens.MC.Drives.Dcc.DccLogic.CommandExecutors
{
    /// <summary>
    /// Container class to get a command executor for the specific commandID.
    /// All command executors should be created in this class.
    /// </summary>
    internal sealed class ExecutorContainer
    {
        /// <summary>
        /// Keys are the registered command IDs, and a null value means that executor has not been
        /// requested yet. Entries are never added or removed after construction.
        /// </summary>
        private readonly Dictionary<string, CommandExecutorBase> m_CommandExecutors;

        /// <summary>
        /// Constructor of the ExecutorContainer. 
        /// The constructor registers the command IDs in a dictionary.
        /// By defaul all corresponding commands are null.
        /// </summary>
        public ExecutorContainer()
        {
            // Twenty-one IDs are registered here, and Dictionary.Add throws ArgumentException if
            // the same ID is added twice.
            m_CommandExecutors = new Dictionary<string, CommandExecutorBase>();
            // This ID comes from a shared constant rather than a literal, and the indexer compares
            // against the same constant.
            m_CommandExecutors.Add(BasicCommandIds.s_ApplicationEditObject, null);
            m_CommandExecutors.Add("Siemens.MC.Drives.Dcc.DccLogic.CreateDriveObjectDccPart", null);
            m_CommandExecutors.Add("Siemens.MC.Drives.Dcc.DccLogic.DeleteDriveObjectDccPart", null);
            m_CommandExecutors.Add("Siemens.MC.Drives.Dcc.DccLogic.CreateDccParameter", null);
            m_CommandExecutors.Add("Siemens.MC.Drives.Dcc.DccLogic.ModifyDccParameter", null);
            m_CommandExecutors.Add("Siemens.MC.Drives.Dcc.DccLogic.DeleteDccParameter", null);
            m_CommandExecutors.Add("Siemens.MC.Drives.Dcc.DccLogic.PublishParameter", null);
            m_CommandExecutors.Add("Siemens.MC.Drives.Dcc.DccLogic.DccOpenBicoControl", null);
            m_CommandExecutors.Add("Siemens.MC.Drives.Dcc.DccLogic.DeleteConnections", null);
            m_CommandExecutors.Add("Siemens.MC.Drives.Dcc.DccLogic.ChartImportExecutor", null);
            m_CommandExecutors.Add("Siemens.MC.Drives.Dcc.DccLogic.DcbExtensionVersionsDialogExecutor", null);
            m_CommandExecutors.Add("Siemens.MC.Drives.Dcc.DccLogic.ChartExportExecutor", null);
            m_CommandExecutors.Add("Siemens.MC.Drives.Dcc.DccLogic.ConnectToPin", null);
            m_CommandExecutors.Add("Siemens.MC.Drives.Dcc.DccLogic.ImportDcbLibrary", null);
            m_CommandExecutors.Add("Siemens.MC.Drives.Dcc.DccLogic.BreakUndo", null);
            m_CommandExecutors.Add("FunctionCharts.Editor.ConnectToOperand", null);
            m_CommandExecutors.Add("FunctionCharts.ToggleOnline", null);
            m_CommandExecutors.Add("Siemens.MC.Drives.Dcc.DccLogic.ChartKnowHowProtectionExecutor", null);
            m_CommandExecutors.Add("Application.Rename", null);
            m_CommandExecutors.Add("Siemens.MC.Drives.Dcc.DccLogic.ChangePinView", null);
            m_CommandExecutors.Add("Siemens.MC.Drives.Dcc.DccLogic.OptimizeChart", null);
        }

        /// <summary>
        /// Indexer to get a command executor.
        /// </summary>
        /// <seealso cref="CommandIds"/>
        /// <param name="commandId"></param>
        public CommandExecutorBase this[string commandId]
        {
            get
            {
                // Unregistered IDs yield null instead of an exception, and a null commandId makes
                // ContainsKey throw ArgumentNullException.
                if (!m_CommandExecutors.ContainsKey(commandId))
                {
                    return null;
                }

                CommandExecutorBase commandExecutor = m_CommandExecutors[commandId];
                // On first access for this ID, the executor class is chosen by exact,
                // case-sensitive string equality. For example,
                // "Siemens.MC.Drives.Dcc.DccLogic.ChangePinView" creates a
                // TogglePinNameOrParameterExecutor, and "FunctionCharts.ToggleOnline" creates a
                // ToggleOnlineExecutor.
                if (commandExecutor == null)
                {
                    if (commandId == BasicCommandIds.s_ApplicationEditObject)
                    {
                        commandExecutor = new OpenChartSequenceEditorExecutor();
                    }
                    else if (commandId == "Siemens.MC.Drives.Dcc.DccLogic.CreateDriveObjectDccPart")
                    {
                        commandExecutor = new CreateDriveObjectDccPartExecutor();
                    }
                    else if (commandId == "Siemens.MC.Drives.Dcc.DccLogic.DeleteDriveObjectDccPart")
                    {
                        commandExecutor = new DeleteDriveObjectDccPartExecutor();
                    }
                    else if (commandId == "Siemens.MC.Drives.Dcc.DccLogic.CreateDccParameter")
                    {
                        commandExecutor = new CreateDccParameterExecutor();
                    }
                    else if (commandId == "Siemens.MC.Drives.Dcc.DccLogic.ModifyDccParameter")
                    {
                        commandExecutor = new ModifyDccParameterExecutor();
                    }
                    else if (commandId == "Siemens.MC.Drives.Dcc.DccLogic.DeleteDccParameter")
                    {
                        commandExecutor = new DeleteDccParameterExecutor();
                    }
                    else if (commandId == "Siemens.MC.Drives.Dcc.DccLogic.DccOpenBicoControl")
                    {
                        commandExecutor = new OpenBicoControlExecutor();
                    }
                    else if (commandId == "Siemens.MC.Drives.Dcc.DccLogic.DeleteConnections")
                    {
                        commandExecutor = new DeleteConnectionsExecutor();
                    }
                    else if (commandId == "FunctionCharts.Editor.ConnectToOperand")
                    {
                        commandExecutor = new ConnectToOperandExecutor();
                    }
                    else if (commandId == "Siemens.MC.Drives.Dcc.DccLogic.PublishParameter")
                    {
                        commandExecutor = new PublishParameterExecutor();
                    }
                    else if (commandId == "Siemens.MC.Drives.Dcc.DccLogic.ChartExportExecutor")
                    {
                        commandExecutor = new ChartExportExecutor();
                    }
                    else if (commandId == "Siemens.MC.Drives.Dcc.DccLogic.ChartImportExecutor")
                    {
                        commandExecutor = new ChartImportExecutor();
                    }
                    else if (commandId == "Siemens.MC.Drives.Dcc.DccLogic.DcbExtensionVersionsDialogExecutor")
                    {
                        commandExecutor = new DcbExtensionVersionsDialogExecutor();
                    }
                    else if (commandId == "Siemens.MC.Drives.Dcc.DccLogic.ConnectToPin")
                    {
                        commandExecutor = new ConnectToPinExecutor();
                    }
                    else if (commandId == "Siemens.MC.Drives.Dcc.DccLogic.ImportDcbLibrary")
                    {
                        commandExecutor = new ImportDcbLibraryExecutor();
                    }
                    else if (commandId == "FunctionCharts.ToggleOnline")
                    {
                        commandExecutor = new ToggleOnlineExecutor();
                    }
                    else if (commandId == "Siemens.MC.Drives.Dcc.DccLogic.ChartKnowHowProtectionExecutor")
                    {
                        commandExecutor = new ChartKnowHowProtectionExecutor();
                    }
                    else if (commandId == "Siemens.MC.Drives.Dcc.DccLogic.BreakUndo")
                    {
                        commandExecutor = new BreakUndoExecutor();
                    }
                    else if (commandId == "Application.Rename")
                    {
                        commandExecutor = new ChartRenameExecutor();
                    }
                    else if (commandId == "Siemens.MC.Drives.Dcc.DccLogic.ChangePinView")
                    {
                        commandExecutor = new TogglePinNameOrParameterExecutor();
                    }
                    else if (commandId == "Siemens.MC.Drives.Dcc.DccLogic.OptimizeChart")
                    {
                        commandExecutor = new OptimizeChartExecutor();
                    }
                    else
                    {
                        // Every ID registered in the constructor has a branch above, so this line
                        // is reached only if an ID is registered without a matching branch.
                        throw new InvalidOperationException("No handler found for command: " + commandId);
                    }
                    // Caching the instance means one executor object serves every later command
                    // with this ID. Any field it keeps, such as the undo text in
                    // PublishParameterExecutor, therefore carries over between commands.
                    m_CommandExecutors[commandId] = commandExecutor;
                }
                return commandExecutor;
            }
        }//end of indexer

        /// <summary>
        /// Returns true for every registered ID, whether or not its executor has been created yet,
        /// and never triggers creation.
        /// </summary>
        public bool IsResponsible(string commandId)
        {
            return m_CommandExecutors.ContainsKey(commandId);
        }
    }//end of ExecutorContainer
}
