/*
 * Handles Common.SetProperty for a single testcase browsable whose type name is
 * ApplicationTest.Browsable.Testcase, the name OpennessTestcase reports. OnExecute checks the Name
 * and Value arguments, fetches the session, and looks up the named property adapter through the
 * testcase's IPropertyContainer. It then validates the new value as a testcase name, writes it,
 * and returns Okay with an undo description built from the old and new values. OnGetDescription
 * later reads that description back from the command result. Validation failures return Error with
 * a UserException, while malformed commands throw.
 */
namespace Siemens.Welrator.Testsuite.ApplicationTest.Openness.CommandHandler
{
    using Siemens.Automation.Basics;
    using Siemens.Automation.Basics.Browsing;
    using Siemens.Automation.Basics.DataBinding;
    using Siemens.Automation.Basics.Extensions;
    using Siemens.Automation.CommonServices;
    using Siemens.Automation.CommonServices.GenericBrowser;
    using Siemens.Automation.CommonServices.GenericBrowser.Extensions;
    using Testsuite.ApplicationTest.UIL.BrowsableMgmt;
    using Testsuite.ApplicationTest.UIL.BrowsableMgmt.AppManagement;
    using Testsuite.ApplicationTest.UIL.BrowsableMgmt.Workflow;
    using Testsuite.Common.PlatformEntity.Command;
    using Testsuite.ApplicationTest.Common.Resources;
    using Testsuite.Common.Validators;
    using System;
    using System.Linq;

    /// <summary>
    /// This set Testcase properties command handler class.
    /// </summary>
    class SetTestcaseProperties : BaseCommandHandler
    {
        private const string Name = "Name";
        private const string Value = "Value";

        /// <summary>
        /// The keys OnExecute requires in command.Arguments; a missing key throws
        /// ArgumentException.
        /// </summary>
        private readonly string[] m_Arguments = { Name, Value };

        /// <summary>
        /// Assigned in OnExecute before validation, because ValidateUniqueName passes it to the
        /// uniqueness workflow.
        /// </summary>
        private ISessionInformation m_Session;

        /// <summary>
        /// When overridden in derived class, handles the available commands.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <returns>
        /// True if this handler is responsible for the specified command, otherwise false.
        /// </returns>
        /// <exception cref="System.ArgumentNullException">command</exception>
        protected override bool OnIsResponsible(ICommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }

            // Responsibility covers every Common.SetProperty command; the testcase type check
            // happens only in OnExecute.
            return command.CommandID == "Common.SetProperty";
        }

        /// <summary>
        /// Updates the UI.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <param name="updateUi">The updates UI.</param>
        /// <returns>True if successful, otherwise false.</returns>
        /// <exception cref="System.ArgumentNullException">command or updates UI can't be null</exception>
        protected override bool OnUpdateCommandUi(
            ICommand command,
            ICommandUIUpdate updateUi)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }

            if (updateUi == null)
            {
                throw new ArgumentNullException(nameof(updateUi));
            }

            // Only reports responsibility; updateUi.Enabled is not set here.
            return OnIsResponsible(command);
        }

        /// <summary>
        /// Executes the active command.
        /// </summary>
        /// <param name="command">The command that has to be executed.</param>
        /// <returns>
        /// CommandResult.
        /// </returns>
        /// <exception cref="System.ArgumentNullException">command</exception>
        protected override CommandResult OnExecute(ICommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }

            if (command.CommandObjects.Count != 1)
            {
                throw new ArgumentException("Command objects have invalid item count");
            }

            // Both the Name and Value keys must be present; only the keys are checked here.
            if (!m_Arguments.All(arg => command.Arguments.AllKeys.Contains(arg)))
            {
                throw new ArgumentException("Data not available");
            }

            var testcase = command.CommandObjects[0] as IBrowsable;

            if (testcase == null || testcase.GetBrowsableType().TypeName != "ApplicationTest.Browsable.Testcase")
            {
                throw new ArgumentException("Invalid browsable associated");
            }

            // Name is dereferenced directly, so a null entry throws NullReferenceException, while
            // a null Value becomes a null new value.
            var propertyName = command.Arguments[Name].ToString();
            var renamedValue = command.Arguments[Value]?.ToString();

            m_Session = ApplicationTestManager.GetSessionInstance(command.WorkingContext);
            // The adapter found here is read for the old value and then written with the new one.
            var oldValueAdapter = testcase.GetService<IPropertyContainer>()[propertyName];

            var validationMsg = ValidateTestcaseName(oldValueAdapter, renamedValue);

            if (!string.IsNullOrEmpty(validationMsg))
            {
                return new CommandResult(CommandReturnCodes.Error)
                {
                    Exception = new UserException(
                        "Testsuite.ApplicationTest.FeedbackMessage",
                        "Error_Text_MessageCell",
                        validationMsg)
                };
            }

            // Captured before the write so that the undo description can show both values.
            var oldName = oldValueAdapter.PropertyValue.ToString();

            // The untrimmed argument is written; trimming happens only inside validation.
            oldValueAdapter.PropertyValue = renamedValue;

            // Example: renaming Tc1 to Tc2 builds a text keyed Undo_Update, with the Pnv module
            // and type names and with Tc1 and Tc2 as its arguments.
            var undoDesc = new MultiLanguageString(
                 "Undo_Update",
                typeof(Pnv).Assembly.ManifestModule.Name,
                typeof(Pnv).FullName,
                oldName,
                renamedValue);

            return new CommandResult(CommandReturnCodes.Okay, undoDesc);
        }

        /// <summary>
        /// Gets the undo behavior.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <returns>Undo Behavior.</returns>
        protected override TargetUndoBehavior OnGetUndoBehavior(ICommand command)
        {
            return TargetUndoBehavior.SupportsOwnUndo;
        }

        /// <summary>
        /// Get description.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <param name="simpleDescription">The simple description.</param>
        /// <param name="detailedDescription">The detailed description.</param>
        /// <param name="tooltipText">The tooltip text.</param>
        protected override void OnGetDescription(
            ICommand command,
            out MultiLanguageString simpleDescription,
            out MultiLanguageString detailedDescription,
            out MultiLanguageString tooltipText)
        {
            // On Okay, the return value is cast to MultiLanguageString, which relies on the undo
            // description returned by OnExecute. Any other result code leaves all three texts
            // null.
            if (command.CommandResult.ReturnCode == CommandReturnCodes.Okay)
            {
                var descr = (MultiLanguageString)command.CommandResult.ReturnValue;

                simpleDescription = descr;
                detailedDescription = descr;
                tooltipText = descr;
            }
            else
            {
                simpleDescription = null;
                detailedDescription = null;
                tooltipText = null;
            }
        }

        private string ValidateTestcaseName(IPropertyAdapter oldValueAdapter, string renamedValue)
        {
            // Only this local copy is trimmed; the caller still holds the original value.
            renamedValue = renamedValue?.Trim();

            // An unchanged name, compared case-insensitively in the current culture, is accepted
            // without further checks, so renaming Tc1 to tc1 skips the uniqueness check.
            var isSameTestcaseName = oldValueAdapter.PropertyValue.ToString().Equals(renamedValue, StringComparison.CurrentCultureIgnoreCase);

            var nameValidator = new NameValidator();

            if (isSameTestcaseName)
            {
                return string.Empty;
            }

            // Each NameValidator check rejects the name when it returns true. The checks run in
            // this order, and the first failure decides the message.
            if (nameValidator.ValidateNullOrEmpty(renamedValue))
            {
                return "Provided name contains invalid characters";
            }

            if (nameValidator.ValidateLength(renamedValue))
            {
                return "Provided name contains more than 125 characters";
            }

            if (nameValidator.ValidateFileSystemReservedKeywords(renamedValue))
            {
                return "Provided name contains invalid characters";
            }

            // Runs only after all the local checks have passed.
            if (!ValidateUniqueName(oldValueAdapter, renamedValue))
            {
                return "The object with the same name already exists";
            }

            return string.Empty;
        }

        private bool ValidateUniqueName(IPropertyAdapter oldValueAdapter, string renamedValue)
        {
            // The domain object comes from the adapter's owner, so the owner must be an IBrowsable
            // that offers that service.
            var domainObject = (oldValueAdapter.PropertyOwner as IBrowsable).GetService<Testsuite.Base.BL.DomainLogic.Internal.IDomainObject>();

            var uniqueWFTestcase = new WfTestcaseUniqueName();

            var wfResult = uniqueWFTestcase.Unique(m_Session, domainObject, renamedValue);

            // A missing workflow result counts as a duplicate name.
            if (wfResult == null)
            {
                return false;
            }

            return wfResult.Status == Testsuite.Base.BL.Workflow.Internal.Status.Okay;
        }
    }
}
