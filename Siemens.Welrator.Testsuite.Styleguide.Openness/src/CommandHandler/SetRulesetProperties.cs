/*
 * Changes one property of a rule set browsable, such as its name, using the "Name" and "Value"
 * command arguments, and reports the old and new values for undo. OnExecute checks the command
 * shape and loads the session into a field. It then validates the new value through
 * ValidateRulesetName and ValidateUniqueName and writes it through the property adapter. A failed
 * check returns a Failed result carrying the message instead of throwing. The success message
 * stored as the result's return value is what OnGetDescription later hands out.
 */
namespace Siemens.Welrator.Testsuite.Styleguide.Openness.CommandHandler
{
    using System;
    using System.Linq;
    using Siemens.Automation.Basics;
    using Siemens.Automation.Basics.Browsing;
    using Siemens.Automation.CommonServices;
    using Siemens.Automation.CommonServices.GenericBrowser.Extensions;
    using Siemens.Automation.Basics.DataBinding;
    using Siemens.Welrator.Testsuite.Common.PlatformEntity.Command;
    using Siemens.Welrator.Testsuite.Common.Validators;
    using Siemens.Welrator.Testsuite.Styleguide.Common;
    using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.AppManagement;
    using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.WorkflowHandler;

    /// <summary>
    /// Rename ruleset
    /// </summary>
    internal class SetRulesetProperties : BaseCommandHandler
    {
        /// <summary>
        /// Name - Parameter column
        /// </summary>
        private const string Name = "Name";

        /// <summary>
        /// Value - Value Column
        /// </summary>
        private const string Value = "Value";

        /// <summary>
        /// Session Information
        /// </summary>
        private ISessionInformation m_Session;       

        /// <summary>
        /// Name - Parameter column
        /// Value - Value Column
        /// </summary>
        private readonly string[] m_Arguments = new[] { Name, Value };

        #region Command Target Specific Overrides

        /// <inheritdoc />
        protected override bool OnIsResponsible(ICommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            // Exact, case-sensitive match on the shared property command ID that the dispatcher
            // also routes here.
            return command.CommandID == "Common.SetProperty";
        }

        /// <inheritdoc />
        protected override bool OnUpdateCommandUi(ICommand command, ICommandUIUpdate updateUi)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            if (updateUi == null)
            {
                throw new ArgumentNullException("updateUi");
            }

            // Unlike the dispatcher, this does not set updateUi.Enabled. It only returns whether
            // the ID matches.
            return this.OnIsResponsible(command);
        }

        /// <inheritdoc />
        protected override CommandResult OnExecute(ICommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            // Exactly one rule set is changed per call, and zero or several objects throw.
            if (command.CommandObjects.Count != 1)
            { 
                throw new System.ArgumentException("Command objects have invalid item count");
            }
              
            // Both the "Name" and "Value" keys must be present, though the value stored under
            // "Value" may be null.
            if (!m_Arguments.All(x => command.Arguments.AllKeys.Contains(x)))
            {
                throw new System.ArgumentException("Data not available");
            }

            IBrowsable containerObject = command.CommandObjects[0] as IBrowsable;
            // The type name check limits changes to rule set browsables, even though other objects
            // can arrive through the same generic command.
            if (containerObject == null || containerObject.GetBrowsableType().TypeName != "Styleguide.Browsable.Ruleset")
            {
                throw new System.ArgumentException("Invalid browsable associated");
            }

            // The property name argument must be non-null because ToString is called directly. A
            // null Value argument instead gives a null renamedValue, which validation rejects.
            string renamePropertyName = command.Arguments[Name].ToString();
            string renamedValue = command.Arguments[Value]?.ToString();
            // The session must be stored before validation, because ValidateUniqueName reads this
            // field.
            m_Session = StyleguideManager.GetSessionInstance(command.WorkingContext);

            /// 1. Validate the existing property value before getting renamed
            IPropertyAdapter oldValueAdapter = containerObject.GetService<IPropertyContainer>()[renamePropertyName];
              // An empty string means the value may be written. Any other text is the user
              // message.
              string feedbackDetails = ValidateRulesetName(oldValueAdapter, renamedValue);
               
            // Feedback for the undo operation
            if (!string.IsNullOrEmpty(feedbackDetails))
            {
                // Validation problems come back as a Failed result with a UserException rather
                // than as an exception, so the caller receives the message text.
                return new CommandResult(CommandReturnCodes.Failed)
                {
                    Exception = new UserException("FeedbackStyleguide", "Error_Text_MessageCell", feedbackDetails)
                };
            }
            
            /// 1. - Store previous name for undo feedback message
            string previousValue = oldValueAdapter.PropertyValue.ToString();

            /// 2. - Updates with new name in the browsable layer
            oldValueAdapter.PropertyValue = renamedValue;
            // previousValue was read before the assignment, so the message carries both names, for
            // example "Rules" and "Rules_New". The resource module and type name locate the
            // "Undo_RenameUpdate" text.
            MultiLanguageString simpleMessage = new MultiLanguageString("Undo_RenameUpdate", typeof(Styleguide.Common.Resources).Assembly.ManifestModule.Name, typeof(Styleguide.Common.Resources).FullName, previousValue, renamedValue);
            // The message travels as ReturnValue and is read back by OnGetDescription.
            return new CommandResult(CommandReturnCodes.Succeeded, simpleMessage);
        }

        /// <inheritdoc />
        protected override TargetUndoBehavior OnGetUndoBehavior(ICommand command)
        {
            // Reported as modifying the target for every command, whether the change succeeded,
            // failed or kept the same name.
            return TargetUndoBehavior.ModifiesTarget;
         }      

        /// <inheritdoc />
        protected override void OnGetDescription(ICommand command, out MultiLanguageString simpleDescription, out MultiLanguageString detailedDescription, out MultiLanguageString tooltipText)
        {
            // Reads the result of an earlier execution, so command.CommandResult must already be
            // set. On success, its ReturnValue is the MultiLanguageString built in OnExecute.
            if (command.CommandResult.ReturnCode == CommandReturnCodes.Succeeded)
            {
                simpleDescription = detailedDescription = tooltipText = (MultiLanguageString)command.CommandResult.ReturnValue;
            }
            else
            {
                // A failed execution gets no description.
                simpleDescription = detailedDescription = tooltipText = null;
            }

            return;
        }

        #endregion

        #region Helper Methods

        /// <summary>
        /// Validate Rule Set Name - Starndard Workflow
        /// </summary>
        /// <param name="oldValueAdapter">Name property value before changing</param>
        /// <param name="renamedValue">Name property value after changing</param>
        /// <returns>
        /// Validation Status - 
        /// Table Name is empty, Success else Validation Failed details
        /// </returns>
        private string ValidateRulesetName(IPropertyAdapter oldValueAdapter, string renamedValue)
        {
            // Surrounding whitespace is removed before comparing, so a value of " rules " against
            // an old name "Rules" counts as unchanged.
            renamedValue = renamedValue?.Trim();
            // The comparison ignores case under the current culture. A change only in letter case,
            // such as "Rules" to "RULES", returns early and skips every check below, including
            // uniqueness.
            bool isRenameIgnoringCase = string.Equals(oldValueAdapter.PropertyValue.ToString(), renamedValue, StringComparison.CurrentCultureIgnoreCase);

            NameValidator validator = new NameValidator();
           
            if (isRenameIgnoringCase)
            {
                return string.Empty;
            }

            // Each validator returns true when its check fails. Null or empty names, including a
            // null Value argument, stop here.
            if (validator.ValidateNullOrEmpty(renamedValue))
            {
                return "Provided name contains invalid characters";
            }

            // The checks run in this order, so a name that breaks several rules reports only the
            // first failing one.
            if (validator.ValidateLength(renamedValue))
            {
                return "Provided name contains more than 125 characters";
            }

            if (validator.ValidateFileSystemReservedKeywords(renamedValue))
            {
                return "Provided name contains invalid characters";
            }

            // Uniqueness runs last, only after every check on the text itself has passed.
            if (!this.ValidateUniqueName(oldValueAdapter, renamedValue))
            {
                return "The object with the same name already exists";
            }  

            return string.Empty;
        }

        /// <summary>
        /// Checks for unique name validation - WF - Standard
        /// </summary>
        /// <param name="oldValueAdapter">Name property value before changing</param>
        /// <param name="renamedValue">Name property value after changing</param>
        /// <returns>true/false</returns>
        private bool ValidateUniqueName(IPropertyAdapter oldValueAdapter, string renamedValue)
        {           
            // The uniqueness workflow compares against the domain object behind the browsable that
            // owns the property, using the session stored by OnExecute.
            Siemens.Welrator.Testsuite.Base.BL.DomainLogic.Internal.IDomainObject domainObject = (oldValueAdapter.PropertyOwner as IBrowsable).GetService<Siemens.Welrator.Testsuite.Base.BL.DomainLogic.Internal.IDomainObject>();
            var isValid = new WfRulesetUniqueName().Unique(m_Session, domainObject, renamedValue);

            if (isValid == null)
            {
                // A missing workflow result is treated as a name clash.
                return false;
            }

            // Only a Success status counts as unique.
            return isValid.Status == Siemens.Welrator.Testsuite.Base.BL.Workflow.Internal.Status.Success;
        }  
        #endregion
    }
}
