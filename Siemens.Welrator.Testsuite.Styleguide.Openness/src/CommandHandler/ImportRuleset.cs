/*
 * Handles the ruleset import command: it claims only commands with the ImportRuleset ID, checks
 * the command against the expected method name and argument keys, and reads the file, load option
 * and ruleset load option from the "Parameters" argument list. It then checks the file and imports
 * it under the styleguide folder of the selected object while an indeterminate progress window is
 * shown. On success the imported browsables are returned as a collection sorted by name. A bad
 * file or a failed import becomes a recoverable-error result carrying a user message instead of an
 * exception.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices;
using Siemens.Welrator.Testsuite.Common.PlatformEntity.Command;
using Siemens.Welrator.Testsuite.Common.Validators;
using Siemens.Welrator.Testsuite.Styleguide.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Styleguide.Openness.Constants;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.AppManagement;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.Browsable;
using Siemens.Welrator.Testsuite.Styleguide.UIL.ViewLogic.CommandHandlingLogic.Import;

namespace Siemens.Welrator.Testsuite.Styleguide.Openness.CommandHandler
{
   using Siemens.Automation.DataExchange.Import;
   using Siemens.Welrator.Testsuite.Base.UIL.Component.Browsable;
   using Siemens.Welrator.Testsuite.Openness.Model.Utility;
   using Siemens.Welrator.Testsuite.Styleguide.Common;

   /// <summary>
   /// Handles the importing of a Styleguide-ruleset file using the Openness API.
   /// </summary>
   internal class ImportRuleset : BaseCommandHandler
    {
        /// <summary>
        /// Maps the caller's import option to the internal file load option. Only Override and
        /// SkipExisting have entries, so any other ImportOptions value makes the lookup in
        /// GetActionParameter throw KeyNotFoundException.
        /// </summary>
        private readonly Dictionary<ImportOptions, FileLoadOptions> m_FileLoadOptions;

        /// <summary>
        /// The template validation checks the command against this method name, and the three keys
        /// below are both the argument names it expects and the keys GetActionParameter switches
        /// on, so renaming a key must change both uses.
        /// </summary>
        private const string ImportMethodName = "LoadFromFile";
        private const string FileInfoParameter = "filePath";
        /// <summary>
        /// This constant has the same name as the FileLoadOptions enum, so in expression context
        /// the bare name means this string; that is why the constructor writes the enum values with
        /// their full namespace, while type positions such as out parameters still resolve to the
        /// enum.
        /// </summary>
        private const string FileLoadOptions = "loadOptions";
        private const string RulesetLoadOptions = "rsLoadOptions";

        /// <summary>
        /// Initializes a new instance of the <see cref="ImportRuleset"/> class.
        /// </summary>
        internal ImportRuleset()
        {
            // SkipExisting is translated to StopProcessing, not to a skip value, so a name clash
            // stops the import rather than passing over the element.
            m_FileLoadOptions = new Dictionary<ImportOptions, FileLoadOptions>
                            {
                                [ImportOptions.Override] = Siemens.Welrator.Testsuite.Styleguide.UIL.ViewLogic.CommandHandlingLogic.Import.FileLoadOptions.Override,
                                [ImportOptions.SkipExisting] = Siemens.Welrator.Testsuite.Styleguide.UIL.ViewLogic.CommandHandlingLogic.Import.FileLoadOptions.StopProcessing,
                            };
        }

        /// <summary>
        /// Gets whether this command handler is responsible for a certain commandHelper.
        /// </summary>
        /// <param name="command">The command which is validated.</param>
        /// <returns>true if this CommandHandler is responsible.</returns>
        protected override bool OnIsResponsible(ICommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }

            // A missing ID is reported as an exception rather than as "not responsible".
            if (command.CommandID == null)
            {
                throw new ArgumentException("CommandID is NULL");
            }

            // Ordinal, case-sensitive comparison with the full command ID.
            return command.CommandID == "Testsuite.Styleguide.Openness.ImportRuleset";
        }

        /// <summary>
        /// Called when the UI updates.
        /// </summary>
        /// <param name="command">The command which is validated.</param>
        /// <param name="updateUi">The part of the UI which is updated.</param>
        /// <returns>Always true.</returns>
        protected override bool OnUpdateCommandUi(ICommand command, ICommandUIUpdate updateUi)
        {
            // The command itself is not checked here; a null command reaches OnIsResponsible,
            // which throws ArgumentNullException.
            if (updateUi == null)
            {
                throw new ArgumentNullException(nameof(updateUi));
            }

            // Enables the UI entry only when the command matches this handler's ID, but returns
            // true either way, so the update is always reported as handled.
            updateUi.Enabled = OnIsResponsible(command);
            return true;
        }

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="command">The command which is executed.</param>
        /// <returns>The result of the operation.</returns>
        protected override CommandResult OnExecute(ICommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }

            // Runs before any argument is cast, so the casts in GetActionParameter see a command
            // that matches the expected method name and keys.
            var validationHelper = new TemplateValidation();
            validationHelper.Validate(command, ImportMethodName, new string[] { FileInfoParameter, FileLoadOptions, RulesetLoadOptions });

            this.GetActionParameter(command, out FileInfo fileInfo, out FileLoadOptions loadOptions, out RulesetLoadOptions rsLoadOptions);

            // An empty string means the file passed validation; any other text is the user message
            // for the error result.
            string errorMessage = this.ValidateFilePath(fileInfo);
            if (string.IsNullOrEmpty(errorMessage))
            {
                return this.ExecuteImportWorkflow(command, fileInfo, loadOptions, rsLoadOptions);
            }

            return this.GetExceptionResult(errorMessage);
        }

        /// <summary>
        /// Called when undo is executed.
        /// </summary>
        /// <param name="command">The command which is validated.</param>
        /// <returns>Undo behavior of the command.</returns>
        protected override TargetUndoBehavior OnGetUndoBehavior(ICommand command)
        {
            // After an undo the platform must refresh the structure, as the import changes the
            // browsable tree.
            return TargetUndoBehavior.RequireStructureRefresh;
        }

        /// <summary>
        /// Called to get the short, detailed and tooltip description of this command.
        /// </summary>
        /// <param name="command">The command which is validated.</param>
        /// <param name="simpleDescription">Small multi-language description. </param>
        /// <param name="detailedDescription">Multi-language text describes the command in detail.</param>
        /// <param name="tooltipText">Multi-language text for the tooltip.</param>
        protected override void OnGetDescription(ICommand command, out MultiLanguageString simpleDescription, out MultiLanguageString detailedDescription, out MultiLanguageString tooltipText)
        {
            // One resource text is used for the short, detailed and tooltip descriptions alike.
            MultiLanguageString commonDescription = new MultiLanguageString("Import_Ruleset_Undo", typeof(ExportImportResource));

            simpleDescription = detailedDescription = tooltipText = commonDescription;
        }

        private void GetActionParameter(ICommand command, out FileInfo fileInfo, out FileLoadOptions loadOptions, out RulesetLoadOptions rsLoadOptions)
        {
            // Defaults make every out value assigned even if a key is absent; a missing file path
            // leaves null, which ValidateFilePath turns into an error message.
            fileInfo = null;
            loadOptions = default(FileLoadOptions);
            rsLoadOptions = default(RulesetLoadOptions);

            // The argument must be exactly a List of string/object pairs, otherwise the cast
            // throws InvalidCastException.
            List<KeyValuePair<string, object>> parameterList = (List<KeyValuePair<string, object>>)command.Arguments["Parameters"];
            foreach (KeyValuePair<string, object> parameter in parameterList)
            {
                switch (parameter.Key)
                {
                    // Keys are matched exactly; unknown keys are ignored and, if a key repeats,
                    // the last value wins.
                    case FileInfoParameter:
                        fileInfo = (FileInfo)parameter.Value;
                        break;
                    case FileLoadOptions:
                        // The value must be a boxed ImportOptions; it is translated through the
                        // constructor's map.
                        loadOptions = this.m_FileLoadOptions[(ImportOptions)parameter.Value];
                        break;
                    case RulesetLoadOptions:
                        // Converts between the two enums by member name: a RSLoadOptions value is
                        // turned into its name and parsed as RulesetLoadOptions, so a name that
                        // exists only in RSLoadOptions makes Enum.Parse throw ArgumentException.
                        rsLoadOptions = (RulesetLoadOptions)Enum.Parse(typeof(RulesetLoadOptions), ((RSLoadOptions)parameter.Value).ToString());
                        break;
                }
            }
        }

        private CommandResult ExecuteImportWorkflow(ICommand command, FileInfo fileInfo, FileLoadOptions fileLoadOptions, RulesetLoadOptions rulesetLoadOptions)
        {
            const bool showBrowsables = false;
            // Only the first command object is used; if it is not an IBrowsable the variable
            // becomes null.
            var browseable = command.CommandObjects[0] as IBrowsable;
            // Walks up to the enclosing styleguide folder; when none is found, the selected object
            // itself is the import target.
            browseable = FolderParentHelper.GetStyleguideFolder(browseable) ?? browseable;

            SessionInformation sessionInfo = StyleguideManager.GetSessionInstance(command.WorkingContext);

            // The feedback service is loaded by its name from the DLC manager and backs the
            // progress window.
            IFeedbackService feedbackService = (IFeedbackService)command.WorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.FeedbackService");
            var progressService = this.InitializeProgressService(feedbackService);

            OpennessRulesetImport importRulesetHandler = new OpennessRulesetImport(sessionInfo, progressService, fileLoadOptions, rulesetLoadOptions);

            // The file is passed as a one-element list of full paths; the imported browsables come
            // back through the out list.
            bool importResult = importRulesetHandler.ImportRuleset(new List<string> { fileInfo.FullName }, browseable, showBrowsables, out List<IBrowsable> browsables);
            // Both the handler and the progress window are disposed before the result is checked;
            // ExceptionMessage is still read from the disposed handler on failure.
            importRulesetHandler.Dispose();

            progressService.Dispose();

            if (!importResult)
            {
                return this.GetExceptionResult(importRulesetHandler.ExceptionMessage);
            }

            return new CommandResult
            {
                ReturnCode = CommandReturnCodes.Ok,
                ReturnValue = this.ConvertCollection(browsables),
            };
        }

        private IBrowsableCollection ConvertCollection(IReadOnlyCollection<IBrowsable> browsables)
        {
            // The conversion is asked for sorting and then sorted explicitly by the "Name"
            // property, ascending.
            var result = BrowsableUtility.ConvertTo(browsables, BrowsableCollectionBehavior.Sort);
            BrowsableUtility.Sort(result, "Name", SortDirection.Ascending);
            return result;
        }

        private ProgressWindow InitializeProgressService(IFeedbackService feedbackService)
        {
            // Indeterminate and not cancellable; the 0 to 100 range is set although IsFinite is
            // false, and no success message is shown at the end.
            return new ProgressWindow(feedbackService)
            {
                IsFinite = false,
                Interruptible = false,
                Caption = ExportImportResource.ImportMessageTitle,
                ProgressText = string.Empty,
                ProgressCoreText = string.Empty,
                MinProgressValue = 0,
                MaxProgressValue = 100,
                SuccessMessageDisplayed = false,
            };
        }

        private string ValidateFilePath(FileInfo fileInfo)
        {
            // Null-conditional so a null FileInfo gives a null path inside the messages instead of
            // throwing.
            string filepath = fileInfo?.FullName;

            // Any validator result other than the three named ones falls through to the "does not
            // exist" message.
            switch (new FileInfoValidator().Validate(fileInfo))
            {
                case FileInfoValidationResult.Valid:
                    return string.Empty;
                case FileInfoValidationResult.NotAccessible:
                    return $"Cannot read file '{filepath}'";
                case FileInfoValidationResult.NullOrEmpty:
                    return "Cannot import because file name was not provided";
                default:
                    return $"The specified file '{filepath}' does not exist";
            }
        }

        private CommandResult GetExceptionResult(string exceptionMessage)
        {
            // Wraps the message text in a UserException on a recoverable error, so failures reach
            // the caller as a result, not as a thrown exception.
            return new CommandResult(CommandReturnCodes.RecoverableError) { Exception = new UserException("FeedbackStyleguide", "Error_Text_MessageCell", new MultilingualText(exceptionMessage)) };
        }
    }
}
