using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
namespace Siemens.Welrator.Testsuite.Common.PlatformEntity.Command
{
    /// <summary>
    /// Class to handle menu commands received from the Siemens.Automation.CommonServices.
    /// </summary>
    public abstract class BaseCommandHandler : ICommandTarget
    {
        #region Abstract Methods
        /// <summary>
        /// Queried when the framework sends command requests.
        /// </summary>
        protected abstract bool OnIsResponsible(ICommand command);

        /// <summary>
        /// Called before button's dropdown being shown with default value 'true'
        /// </summary>
        protected abstract bool OnUpdateCommandUi(ICommand command, ICommandUIUpdate updateUi);

        /// <summary>
        /// Called when a command shall be executed
        /// </summary>
        protected abstract CommandResult OnExecute(ICommand command);
        #endregion
        #region Virtual Overridable Methods
        /// <summary>
        /// Service: provide the undo behavior of this handler. It will be invoked by the framework before execute() was called.
        /// </summary>
        protected virtual TargetUndoBehavior OnGetUndoBehavior(ICommand command)
        {
            // By default commands are reported as not undoable. Handlers whose commands support
            // undo must override this.
            return TargetUndoBehavior.TUB_UndoNotSupported;
        }

        /// <summary>
        /// Service: generate the macro string by the command by its ID
        /// </summary>
        protected virtual string OnCreateMacro(ICommand command)
        {
            // An empty string is returned by default, meaning no macro text is produced for the
            // command.
            return string.Empty;
        }

        /// <summary>
        /// Service: provide the command description by simple/detailed/ tooltip text by its ID
        /// </summary>
        protected virtual void OnGetDescription(ICommand command, out MultiLanguageString simpleDescription,
            out MultiLanguageString detailedDescription, out MultiLanguageString tooltipText)
        {
            // C# requires every out parameter to be assigned before returning. Null here means no
            // description is supplied unless a derived class overrides this method.
            simpleDescription = null;
            detailedDescription = null;
            tooltipText = null;
        }
        #endregion
        #region ICommandTarget Implementation
        /// <summary>
        /// Whether the command asked by the framework is in responsibility of this target.
        /// </summary>
        /// <param name="command"></param>
        /// <returns></returns>
        public bool IsResponsible(ICommand command)
        {
            // The public ICommandTarget members are not virtual and only forward to their On*
            // counterparts. Any per-command logic lives in the derived overrides.
            return OnIsResponsible(command);
        }

        /// <summary>
        /// Called when the framework updates the UI (Enable or disable a UI Component).
        /// </summary>
        /// <param name="command"></param>
        /// <param name="updateUi"></param>
        /// <returns></returns>
        public bool UpdateCommandUI(ICommand command, ICommandUIUpdate updateUi)
        {
            // The returned flag comes straight from the override, so the base adds no default
            // enabling or disabling of the UI element.
            return OnUpdateCommandUi(command, updateUi);
        }

        /// <summary>
        /// Called when user clicks a toolbar command button or a menu item.
        /// </summary>
        /// <param name="command"></param>
        /// <returns></returns>
        public CommandResult Execute(ICommand command)
        {
            return OnExecute(command);
        }

        /// <summary>
        /// Service: provide the undo behavior of this handler. It will be invoked by the framework before the execute method is invoked.
        /// </summary>
        /// <param name="command">Command.</param>
        /// <returns>TargetUndoBehavior.</returns>
        public TargetUndoBehavior GetUndoBehavior(ICommand command)
        {
            return OnGetUndoBehavior(command);
        }

        /// <summary>
        /// Service: generate the macro string by the command by its ID
        /// </summary>
        /// <param name="command">Command.</param>
        /// <returns>System.String.</returns>
        public string CreateMacro(ICommand command)
        {
            return OnCreateMacro(command);
        }

        /// <summary>
        /// Service: provide the command description by simple/detailed/ tooltip text by its ID
        /// </summary>
        /// <param name="command">Command.</param>
        /// <param name="simpleDescription">Simple description.</param>
        /// <param name="detailedDescription">Detailed description.</param>
        /// <param name="tooltipText">Tooltip text.</param>
        public void GetDescription(ICommand command, out MultiLanguageString simpleDescription, out MultiLanguageString detailedDescription, out MultiLanguageString tooltipText)
        {
            // The out parameters are passed straight through, so whatever the override assigns,
            // including null, reaches the caller unchanged.
            OnGetDescription(command, out simpleDescription, out detailedDescription, out tooltipText);
        }
        #endregion
    }
}
