using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices;
using Siemens.Welrator.Testsuite.Base.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Base.BL.Workflow.Internal;
using Siemens.Welrator.Testsuite.Base.UIL.Component.Browsable;
using Siemens.Welrator.Testsuite.Common.PlatformEntity.Command;
using Siemens.Welrator.Testsuite.Common.TargetProvider;
using Siemens.Welrator.Testsuite.SystemTest.UIL.BrowsableMgmt.AppManagement;
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Automation.Basics.Extensions;
using Siemens.Welrator.Testsuite.Common.Entity.Internal;

namespace Siemens.Welrator.Testsuite.SystemTest.Openness.CommandHandler
{
    /// <summary>
    /// The class defines the command handler for exporting testcase by openness.
    /// </summary>
    /// <seealso cref="Siemens.Welrator.Testsuite.Common.PlatformEntity.Command.BaseCommandHandler" />
    internal class ExportTestcase : BaseCommandHandler
    {
        private const string PathParameter = "path";

        /// <summary>
        /// called to check if this command handler can handle passed in command.
        /// </summary>
        /// <param name="command"></param>
        /// <returns>True if responsible; otherwise false</returns>
        protected override bool OnIsResponsible(ICommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }
            if (command.CommandID == null)
            {
                throw new ArgumentException("CommandID");
            }
            // Exact, case-sensitive comparison with this handler's command ID.
            return command.CommandID == "Testsuite.SystemTest.Openness.ExportTestcase";
        }

        /// <summary>
        /// Called to update the command UI
        /// </summary>
        /// <param name="command">command instance</param>
        /// <param name="updateUi">the UI update callback object</param>
        /// <returns></returns>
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
            // Sets the Enabled state and returns the same value.
            return updateUi.Enabled = command.CommandID == "Testsuite.SystemTest.Openness.ExportTestcase";
        }

        /// <summary>
        /// Called to execute the command       
        /// </summary>
        /// <param name="command"></param>
        /// <returns></returns>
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

            return ValidateInputAndExecuteExportTestcase(command);
        }

        /// <summary>
        /// Validates the input and execute the export testcase workflow in case the export path is valid.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <returns><see cref="CommandReturnCodes.Failed"/> if export is failed; otherwise <see cref="CommandReturnCodes.Succeeded"/>.</returns>
        private CommandResult ValidateInputAndExecuteExportTestcase(ICommand command)
        {
            // Declared outside the try so the catch can name the file. It is still empty if the
            // exception occurs before the validated path is assigned.
            string fileNameWithPath = string.Empty;

            try
            {
                var (result, path) = ExtractPathAndValidate(command);
                if (result.ReturnCode != CommandReturnCodes.Succeeded)
                {
                    // A validation failure is returned unchanged, with its user feedback already
                    // attached.
                    return result;
                }

                fileNameWithPath = path;

                var isExecuteSuccessful = ExecuteExportWorkflow(command, fileNameWithPath);
                // The return code is Succeeded whenever the workflow ran. Whether it finished is
                // carried as the result value.
                return new CommandResult(CommandReturnCodes.Succeeded, isExecuteSuccessful);
            }
            catch (UnauthorizedAccessException)
            {
                return new CommandResult(CommandReturnCodes.Failed)
                {
                    Exception = new UserException(
                        "Testsuite.SystemTest.FeedbackMessage",
                        "Error_Text_MessageCell",
                        new MultilingualText[] { string.Format("Cannot create file '{0}'", fileNameWithPath) })
                };
            }
            catch (PathTooLongException)
            {
                // Also covers an overlong path raised while resolving or creating the folder.
                return new CommandResult(CommandReturnCodes.Failed)
                {
                    Exception = new UserException(
                        "Testsuite.SystemTest.FeedbackMessage",
                        "Error_Text_MessageCell",
                        new MultilingualText[] { "The specified path, file name, or both are too long. The fully qualified file name must be less than 260 characters, and the directory name must be less than 248 characters." })
                };
            }
        }

        /// <summary>
        /// Extracts and validates the provided file path.
        /// </summary>
        /// <param name="command">The command containing the path.</param>
        /// <returns>
        /// A tuple containing the command result and the validated file path.
        /// </returns>
        private (CommandResult result, string path) ExtractPathAndValidate(ICommand command)
        {
            var path = string.Empty;
            // Arguments must hold a "Parameters" entry of exactly this list type, or the lookup or
            // cast throws.
            var parameters = (List<KeyValuePair<string, object>>)command.Arguments["Parameters"];

            // Check if the path parameter is provided
            var parameter = parameters.FirstOrDefault();
            // Only the first parameter is examined, and its key only has to contain "path". If the
            // key does not match, the path stays empty and ValidateExportFile rejects it as a
            // missing file name.
            if (parameter.Key != null && parameter.Key.Contains(PathParameter))
            {
                path = parameter.Value?.ToString();
                if (path != null)
                {
                    // Folders are created before the file name and existing-file checks run, so a
                    // request rejected there can still leave new folders behind.
                    var result = CreatePathIfMissing(path);
                    // CreatePathIfMissing returns only Failed or Succeeded, so this flag test
                    // separates the two.
                    if (result.ReturnCode.HasFlag(CommandReturnCodes.Failed))
                    {
                        return (result, path);
                    }
                }
            }
            return (ValidateExportFile(path), path);
        }

        /// <summary>
        /// Creates the missing path if it does not exist.
        /// </summary>
        /// <param name="path">The path to check.</param>
        /// <returns>
        /// Result depending of CommandReturnCode state
        /// </returns>
        private static CommandResult CreatePathIfMissing(string path)
        {
            // A PathTooLongException is not caught here. It reaches the caller's handler.
            try
            {
                // For "C:\out\tc.xml" this yields "C:\out". For a root such as "C:\" it yields
                // null, and nothing is created.
                var dirPath = Path.GetDirectoryName(path);
                if (dirPath != null)
                {
                    // Creates every missing level and does nothing if the folder already exists.
                    Directory.CreateDirectory(dirPath);
                }
            }
            catch (UnauthorizedAccessException)
            {
                var dirPath = Path.GetDirectoryName(path);
                if (dirPath != null)
                {
                    return new CommandResult(CommandReturnCodes.Failed)
                    {
                        Exception = new UserException(
                            "Testsuite.SystemTest.FeedbackMessage",
                            "Error_Text_MessageCell",
                            new MultilingualText[] { string.Format("Cannot create directory '{0}' for path", new DirectoryInfo(dirPath).Name) })
                    };
                }
            }
            catch (DirectoryNotFoundException)
            {
                // Raised when part of the path, such as the drive, cannot be reached. The message
                // names the root and the full path.
                return new CommandResult(CommandReturnCodes.Failed)
                {
                    Exception = new UserException(
                        "Testsuite.SystemTest.FeedbackMessage",
                        "Error_Text_MessageCell",
                        new MultilingualText[] { string.Format("Cannot find directory '{0}' for path '{1}'", Path.GetPathRoot(path), path) })
                };
            }
            return new CommandResult(CommandReturnCodes.Succeeded);
        }

        /// <summary>
        /// Validates the export file.
        /// </summary>
        /// <param name="path">The path to check.</param>
        /// <returns>
        /// Result depending of CommandReturnCode state
        /// </returns>
        private static CommandResult ValidateExportFile(string path)
        {
            // name must be provided
            if (path != null && string.IsNullOrEmpty(Path.GetFileName(path)))
            {
                return new CommandResult(CommandReturnCodes.Failed)
                {
                    Exception = new UserException
                    (
                        "Testsuite.SystemTest.FeedbackMessage",
                        "Error_Text_MessageCell",
                        new MultilingualText[] { "Cannot save because file name was not provided" }
                    )
                };
            }

            // check if export already exist
            if (File.Exists(path))
            {
                return new CommandResult(CommandReturnCodes.Failed)
                {
                    Exception = new UserException
                        (
                            "Testsuite.SystemTest.FeedbackMessage",
                            "Error_Text_MessageCell",
                            new MultilingualText[] { string.Format("The export cannot be made because the file '{0}' already exists.", Path.GetFileName(path)) }
                        )
                };
            }
            return new CommandResult(CommandReturnCodes.Succeeded);
        }

        /// <summary>
        /// Execute the export workflow.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <param name="path">The path for the export file.</param>
        /// <returns>
        /// True if export successful otherwise false.
        /// </returns>
        private bool ExecuteExportWorkflow(ICommand command, string path)
        {
            // Only the first command object is exported, and it is expected to be an IBrowsable.
            var selectedBrowsable = command.CommandObjects[0] as IBrowsable;
            var sessionInstance = SessionManager.GetSessionMangerInstance.GetSessionInstance(command.WorkingContext);
            var workFlowController = sessionInstance.WorkflowManager;
            var targetParent = (selectedBrowsable.GetService<ParentBrowsable>().Parent);
            var executeExportWorkFlow = workFlowController.GetWorkflow("Testsuite.SystemTest.ExportTestcase");
            // If no domain object is found, the workflow receives a null TestcaseID.
            var selectedObject = (selectedBrowsable.GetService<IDomainObject>());           
            var orgWorkflowParameter = new TestsuiteInformation
            {
                Data = new Dictionary<string, object>
                {
                    {"TestcaseID", selectedObject?.Id },
                    {"FilePath", path }
                }
            };

            // Only a workflow that ends in Status.Finish counts as a successful export.
            return executeExportWorkFlow.Execute(new PlatformWrapper(targetParent),
                new List<TestsuiteInformation> { orgWorkflowParameter }, false).Status == Status.Success;
        }
    }
}
