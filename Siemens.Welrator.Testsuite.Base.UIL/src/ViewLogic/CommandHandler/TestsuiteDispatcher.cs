using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Welrator.Testsuite.Common.PlatformEntity.Command;
using System;
using System.Collections.Generic;

namespace Siemens.Welrator.Testsuite.Base.UIL.ViewLogic.CommandHandler
{
    /// <summary>
    /// Dispatched commands of the Testsuiteview.
    /// </summary>
    internal class TestsuiteDispatcher : BaseCommandHandler, IDlc
    {
        /// <summary>
        /// Keyed by command ID with the default comparer, so lookups are ordinal and
        /// case-sensitive.
        /// </summary>
        private readonly Dictionary<string, ICommandTarget> m_Container;

        /// <summary>
        /// Initializes a new instance of the <see cref="TestsuiteDispatcher"/> class.
        /// </summary>
        internal TestsuiteDispatcher()
        {
            // Each ID gets its own handler instance. A key that the handler's own ID check does
            // not accept would make OnIsResponsible return false for it.
            m_Container = new Dictionary<string, ICommandTarget>()
            {
                {"Application.Print", new DisableContextMenuHandler()},
                {"Application.PrintPreviewSem", new DisableContextMenuHandler()},
                {"Application.GoOnline", new DisableContextMenuHandler()},
                {"Application.GoOffline", new DisableContextMenuHandler()},
                {"Application.SearchReplace.OpenEditorWithSearchScopeValidation", new DisableContextMenuHandler()}
            };
        }

        /// <summary>
        /// Checks if this command is handled by one of the assigned commands.
        /// </summary>
        /// <param name="command">command to be checked.</param>
        /// <returns>True if the command is handled, false otherwise.</returns>
        protected override bool OnIsResponsible(ICommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }

            // An unknown ID returns false without a lookup. A known ID still needs the handler's
            // own agreement.
            return m_Container.ContainsKey(command.CommandID) && m_Container[command.CommandID].IsResponsible(command);
        }

        /// <summary>
        /// Updates the properties and status of a command.
        /// </summary>
        /// <param name="command">command to be updated.</param>
        /// <param name="updateUi">parameter holding certain command/UI properties.</param>
        /// <returns>True if the command was updated successfully</returns>
        protected override bool OnUpdateCommandUi(ICommand command, ICommandUIUpdate updateUi)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }

            if (updateUi == null)
            {
                throw new ArgumentNullException(nameof(updateUi));
            }

            // Unknown IDs return false here as well, so their UI state is left to other handlers.
            return m_Container.ContainsKey(command.CommandID) && m_Container[command.CommandID].UpdateCommandUI(command, updateUi);
        }

        /// <summary>
        /// Executes a certain command.
        /// </summary>
        /// <param name="command">command to be executed.</param>
        /// <returns>result of the command execution.</returns>
        protected override CommandResult OnExecute(ICommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }

            // Precondition: the ID is in the table, as OnIsResponsible checked. Any other ID makes
            // the indexer throw KeyNotFoundException.
            return m_Container[command.CommandID].Execute(command);
        }

        #region IDlc Support

        /// <summary>
        /// A null context is refused, and the previous WorkingContext is kept.
        /// </summary>
        public bool Attach(IWorkingContext workingContext)
        {
            if (workingContext == null)
            {
                return false;
            }
            WorkingContext = workingContext;
            return true;
        }

        public void PostAttach()
        {
        }

        public void PreDetach()
        {
        }

        public void Detach()
        {
        }

        /// <summary>
        /// Returns this same instance rebound to the new context, so every clone is one shared
        /// dispatcher. A null context returns null and leaves the current context unchanged.
        /// </summary>
        public IDlc Clone(IWorkingContext workingContext)
        {
            if (workingContext == null)
            {
                return null;
            }
            WorkingContext = workingContext;
            return this;
        }

        public PreDetachResults CanUnload
        {
            get
            {
                return PreDetachResults.ResultOk;
            }
        }

        public string ClassName
        {
            get
            {
                return GetType().FullName;
            }
        }

        public IWorkingContext WorkingContext { get; private set; }

        #endregion IDlc Support
    }
}
