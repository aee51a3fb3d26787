/*
 * Handles the Openness "Testsuite.Styleguide.Openness.ExportRuleset" command, which exports one
 * ruleset to a file. OnExecute reads the target path from the first "Parameters" pair via GetPath
 * and validates it with PathValidator. It then passes the first command object, with a
 * SaveFileDialog-mode payload carrying that path, to ExportRulesetHandler's export workflow. A
 * Success status maps to Success/true and any other status to Warning/false. PathTooLongException
 * and UnauthorizedAccessException are turned into Warnings with user messages.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices;
using Siemens.Automation.Pribevex.Mapper.Spl;
using Siemens.Automation.Pribevex.Mapper.ViewService;
using Siemens.Welrator.Testsuite.Base.BL.Workflow.Internal;
using Siemens.Welrator.Testsuite.Base.UIL.ImportExport;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Entity.Internal;
using Siemens.Welrator.Testsuite.Common.PlatformEntity.Command;
using Siemens.Welrator.Testsuite.Common.Resources;
using Siemens.Welrator.Testsuite.Common.Resources.Constants;
using Siemens.Welrator.Testsuite.Openness;
using Siemens.Welrator.Testsuite.Openness.ErrorHandling.Managers;
using Siemens.Welrator.Testsuite.Styleguide.Common;
using Siemens.Welrator.Testsuite.Styleguide.Openness.CommonUtilities;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.AppManagement;
using Siemens.Welrator.Testsuite.Styleguide.UIL.ViewLogic;

namespace Siemens.Welrator.Testsuite.Styleguide.Openness.CommandHandler
{
    /// <summary>
    /// Handler for Export Ruleset command
    /// </summary>
    class ExportRuleset : BaseCommandHandler
    {
        #region Internal Fields

        /// <summary>
        /// Substring GetPath looks for in the key of the first "Parameters" pair; it is also the
        /// message of the ArgumentException thrown when that list is null.
        /// </summary>
        internal const string m_Path = "path";

        #endregion Internal Fields

        

        #region BaseCommandHandler Implementation
        /// <summary>
        /// Method responsible for the command handling.
        /// </summary>
        /// <param name="command"> Commmand object</param>
        /// <returns>var - boolean value</returns>
        protected override bool OnIsResponsible(ICommand command)
        {
            // OnIsResponsible throws on a null command or CommandID instead of returning false.
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            if (command.CommandID == null)
            {
                throw new ArgumentException("CommandID");
            }

            // Only an exact, case-sensitive match of this ID makes the handler responsible.
            return command.CommandID == "Testsuite.Styleguide.Openness.ExportRuleset";
        }

        /// <summary>
        /// Updates the command ui based on selection.
        /// </summary>
        /// <param name="command">Command to update the UI.</param>
        /// <param name="updateUi">Object that updates the command UI.</param>
        /// <returns>returns var for command handling.</returns>
        protected override bool OnUpdateCommandUi(ICommand command, ICommandUIUpdate updateUi)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            if (command.CommandID == null)
            {
                throw new ArgumentException("CommandID");
            }

            if (updateUi == null)
            {
                throw new ArgumentNullException("updateUi");
            }

            // Enabled repeats the responsibility test, and the method returns true once the
            // argument checks pass.
            updateUi.Enabled = command.CommandID == "Testsuite.Styleguide.Openness.ExportRuleset";
            return true;
        }

        /// <summary>
        /// Executes the given Command.
        /// </summary>
        /// <param name="command">Command to execute</param>
        ///<returns>Command Result. </returns>
        protected override CommandResult OnExecute(ICommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            if (command.Arguments == null)
            {
                throw new ArgumentException("Arguments");
            }

            // Path is empty when the first key lacks "path", and null when that pair's value is
            // null; validation below decides how either case is reported.
            string path = GetPath(command);

            PathValidator pathValidator = new PathValidator();
            var exception = pathValidator.ValidateFilePath(path);
            // NotExecuted from the validator means the path was accepted; any other result is
            // returned as is and no export runs.
            if (exception.ReturnCode != CommandReturnCodes.NotExecuted)
            {
                return exception;
            }

            // Only the first command object is exported, and it must be an IBrowsable or
            // ArgumentException is thrown.
            IBrowsable rulesetBrowsable = command.CommandObjects[0] as IBrowsable;
            if (rulesetBrowsable == null)
            {
                throw new ArgumentException("rulesetBrowsable");
            }

            SessionInformation sessionInformation = StyleguideManager.GetSessionInstance(command.WorkingContext);
            ExportRulesetHandler exportRulesetHandler = new ExportRulesetHandler();

            // The payload is built with an empty string; the FilePath list set next carries the
            // actual target path.
            var exportPayload = new ImportExportPayload(Welrator.Testsuite.Common.Resources.Enums.ImportExportDialogModes.SaveFileDialog, string.Empty);

            exportPayload.FilePath = new List<string> { path };

            try
            {
                // Status is compared to Success only; every other workflow status becomes a
                // Warning with false rather than an Error.
                var returnValue = exportRulesetHandler.ExecuteExportRulesetWorkflow(new List<IBrowsable> { rulesetBrowsable }, exportPayload, sessionInformation.WorkflowManager, true) == Status.Success
                                  ? new CommandResult(CommandReturnCodes.Success, true)
                                  : new CommandResult(CommandReturnCodes.Warning, false);
                return returnValue;
            }
            catch (PathTooLongException)
            {
                // Only these two exception types are turned into Warnings; any other exception
                // from the workflow propagates to the caller.
                var exceptionText = new CommandResult(CommandReturnCodes.Warning);
                exceptionText.Exception = new UserException("FeedbackStyleguide", "Text_MessageCell", new MultilingualText(string.Format("The specified path, file name, or both are too long. The fully qualified file name must be less than 260 characters, and the directory name must be less than 248 characters")));
                return exception = exceptionText;
            }
            catch (UnauthorizedAccessException)
            {
                var exceptionText = new CommandResult(CommandReturnCodes.Warning);
                // The message names the requested path so the user can see which file could not be
                // created.
                exceptionText.Exception = new UserException("FeedbackStyleguide", "Text_MessageCell", new MultilingualText(string.Format("Cannot create file '{0}'", path)));
                return exception = exceptionText;
            }
        }
        #endregion

        /// <summary>
        /// Returns the value of the first "Parameters" pair as a string when its key contains
        /// "path", otherwise an empty string.
        /// </summary>
        internal string GetPath(ICommand command)
        {
            string path = string.Empty;
            // The cast throws InvalidCastException if "Parameters" holds another type.
            List<KeyValuePair<string, object>> msActionContext = (List<KeyValuePair<string, object>>)command.Arguments["Parameters"];

            if (msActionContext == null)
            {
                throw new ArgumentException(m_Path);
            }

            // On an empty list the default pair has a null Key, so the null-conditional yields
            // null, the comparison is false and path stays empty.
            if (msActionContext.FirstOrDefault().Key?.Contains(m_Path) == true)
            {
                path = msActionContext.FirstOrDefault().Value?.ToString();
            }
            
            return path;
        }

        

        
    }
}
