using System;
using System.Diagnostics.CodeAnalysis;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.CommandHandling;

namespace Siemens.Welrator.Testsuite.Styleguide.UIL.View.Control.BrowsableGrid.GridSupport
{
    /// <summary>
    /// Implements a command data for executing a modifying delegate as it is the case in DoCommands and in AutoFillSupport.
    /// </summary>
    [ExcludeFromCodeCoverage]
    internal class ExecuteDataModifyingDelegateCommandData : ICommandData
    {
        /// <summary>
        /// The command id and these argument keys must match what the command registered under this
        /// id reads, so renaming any string breaks the lookup. Only each key's string value is
        /// sent, not the constant's name.
        /// </summary>
        private const string s_CommandId = "Common.ExecuteDataModifyingDelegate";
        private const string s_DelegateCommandArgumentName = "DataModifyingDelegate";
        private const string s_CommandDescriptionArgumentName = "CommandDescription";
        private const string s_UndoBehaviorArgumentName = "UndoBehavior";
        private const string s_SuppressUndoLocationNavigatorArgumentName = "SuppressUndoLocationRestore";

        private readonly Action m_DataModifyingDelegate;
        private readonly MultiLanguageString m_CommandDescription;
        private readonly TargetUndoBehavior m_UndoBehavior;

        /// <inheritdoc />
        public bool SuppressUndoLocationNavigator { get { return false; } }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExecuteDataModifyingDelegateCommandData"/> class.
        /// </summary>
        /// <param name="dataModifyingDelegate">The data modifying delegate.</param>
        /// <param name="commandDescription">The description of the modifying command, which is executed by the delegate.</param>
        /// <param name="undoBehavior">The undo behavior.</param>
        /// <exception cref="ArgumentNullException">If dataModifyingDelegate is null.</exception>
        public ExecuteDataModifyingDelegateCommandData(Action dataModifyingDelegate, MultiLanguageString commandDescription, TargetUndoBehavior undoBehavior)
        {
            if (dataModifyingDelegate == null)
            {
                throw new ArgumentNullException("dataModifyingDelegate");
            }

            // The delegate and the description are both required. The undo behavior is an enum and
            // is stored as given.
            if (commandDescription == null)
            {
                throw new ArgumentNullException("commandDescription");
            }

            m_DataModifyingDelegate = dataModifyingDelegate;
            m_CommandDescription = commandDescription;
            m_UndoBehavior = undoBehavior;
        }

        /// <inheritdoc />
        ICommand ICommandData.CreateCommand(ICommandProcessor commandProcessor)
        {
            if (commandProcessor == null)
            {
                throw new ArgumentNullException("commandProcessor");
            }

            // The delegate is handed over as command data and is not run here; the registered
            // command decides when it runs.
            return commandProcessor.CreateCommand(s_CommandId, null,

            new NameObjectCollection
            {
                { s_DelegateCommandArgumentName, m_DataModifyingDelegate },
                { s_CommandDescriptionArgumentName, m_CommandDescription },
                { s_UndoBehaviorArgumentName, m_UndoBehavior },
                { s_SuppressUndoLocationNavigatorArgumentName, SuppressUndoLocationNavigator }});
        }
    }
}
