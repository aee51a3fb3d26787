/*
 * Handles the openness export-testcase command: it turns the command's arguments into a target
 * file path, checks that path, and then runs the Testsuite.ApplicationTest.ExportTestcase workflow
 * on the selected testcase. OnExecute first fetches the session for the command's working context,
 * and ExecuteExportWorkflow reads that session later, so the assignment must stay ahead of the
 * workflow call. The path comes from the first parameter, and its directory is created if absent.
 * HandleExceptions then rejects paths without a file name or whose file already exists. Directory
 * and access failures come back as Cancel results carrying a UserException instead of propagating.
 */
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices;
using Siemens.Welrator.Testsuite.ApplicationTest.Common.Resources;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.PlatformEntity.Command;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Siemens.Welrator.Testsuite.ApplicationTest.Openness.CommandHandler
{
    using Siemens.Automation.Basics;
    using Siemens.Automation.Basics.Extensions;
    using Siemens.Welrator.Testsuite.ApplicationTest.UIL.BrowsableMgmt.AppManagement;
    using Siemens.Welrator.Testsuite.Base.BL.Workflow.Internal;
    using Siemens.Welrator.Testsuite.Base.UIL.Component.Browsable;

    internal class ExportTestcase : BaseCommandHandler
    {
        /// <summary>
        /// Set at the start of each OnExecute and read by ExecuteExportWorkflow.
        /// </summary>
        private ISessionInformation m_Session;

        protected override bool OnIsResponsible(ICommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }

            // A null CommandID throws ArgumentException whose message is just the text CommandID.
            _ = command.CommandID ?? throw new ArgumentException(nameof(command.CommandID));

            return command.CommandID == "Testsuite.ApplicationTest.Openness.ExportTestcase";
        }

        protected override bool OnUpdateCommandUi(ICommand command, ICommandUIUpdate updateUi)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }

            _ = command.CommandID ?? throw new ArgumentException(nameof(command.CommandID));

            if (updateUi == null)
            {
                throw new ArgumentNullException(nameof(updateUi));
            }

            // Enabled and the return value are both true only for the export command id.
            updateUi.Enabled = command.CommandID == "Testsuite.ApplicationTest.Openness.ExportTestcase";
            return updateUi.Enabled;
        }

        protected override CommandResult OnExecute(ICommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }

            if (command.Arguments == null)
            {
                throw new ArgumentException(nameof(command.Arguments));
            }

            // Stays empty when no path parameter is found, and HandleExceptions then rejects it
            // because an empty path has no file name.
            var path = string.Empty;

            try
            {
                m_Session = ApplicationTestManager.GetSessionInstance(command.WorkingContext);

                // The Parameters entry must be a List of string-object pairs; an entry of another
                // type throws InvalidCastException.
                var parameters = (List<KeyValuePair<string, object>>)command.Arguments["Parameters"];

                var pathParameter = parameters.FirstOrDefault();

                // Only the first pair is used, and its key only needs to contain the text path. An
                // empty list gives a default pair with a null key, so the path stays empty.
                if (pathParameter.Key != null && pathParameter.Key.Contains("path"))
                {
                    pathParameter = parameters.FirstOrDefault();
                    // A null value leaves path null. That skips directory creation and the
                    // file-name check, and File.Exists(null) is false, so the workflow then runs
                    // with a null FilePath.
                    path = pathParameter.Value?.ToString();

                    if (path != null)
                    {
                        var directoryResult = CreatePathIfMissing(path);

                        // Cancel is tested as a flag, so any result code that contains it stops
                        // the export.
                        if ((directoryResult.ReturnCode & CommandReturnCodes.Cancel) != 0)
                        {
                            return directoryResult;
                        }
                    }
                }

                if (HandleExceptions(path, out var exceptionResult))
                {
                    return exceptionResult;
                }

                // The first command object is taken as the testcase. If it is not an IBrowsable,
                // ExecuteExportWorkflow receives null and throws.
                var testcaseBrowsable = command.CommandObjects[0] as IBrowsable;

                var availableOperations = ExecuteExportWorkflow(testcaseBrowsable, path);

                // The return code is Okay whenever the workflow ran; whether it succeeded is
                // carried only by the boolean return value.
                return new CommandResult(CommandReturnCodes.Okay, availableOperations);
            }
            catch (UnauthorizedAccessException)
            {
                // Reached for access errors raised outside CreatePathIfMissing's own handler. The
                // message names the full path.
                return new CommandResult(CommandReturnCodes.Cancel)
                {
                    Exception = new UserException(
                        "Testsuite.ApplicationTest.FeedbackMessage",
                        "Error_Text_MessageCell",
                        string.Format("Cannot create file '{0}'", path))
                };
            }
            catch (PathTooLongException)
            {
                return new CommandResult(CommandReturnCodes.Cancel)
                {
                    Exception = new UserException(
                        "Testsuite.ApplicationTest.FeedbackMessage",
                        "Error_Text_MessageCell",
                        "The specified path, file name, or both are too long. The fully qualified file name must be less than 260 characters, and the directory name must be less than 248 characters.")
                };
            }
        }

        private static bool HandleExceptions(string path, out CommandResult commandResult)
        {
            // Example: C:\exports\ has an empty file name and cancels here, while a null path
            // passes this check.
            if (path != null && string.IsNullOrEmpty(Path.GetFileName(path)))
            {
                var result = new CommandResult(CommandReturnCodes.Cancel)
                {
                    Exception = new UserException(
                        "Testsuite.ApplicationTest.FeedbackMessage",
                        "Error_Text_MessageCell",
                        "Cannot save because file name was not provided")
                };

                commandResult = result;

                return true;
            }

            if (File.Exists(path))
            {
                var result = new CommandResult(CommandReturnCodes.Cancel)
                {
                    Exception = new UserException(
                        "Testsuite.ApplicationTest.FeedbackMessage",
                        "Error_Text_MessageCell",
                        string.Format("The export cannot be made because the file '{0}' already exists.", Path.GetFileName(path)))
                };

                commandResult = result;

                return true;
            }

            // The result only matters when true is returned; otherwise the caller ignores it.
            commandResult = new CommandResult(CommandReturnCodes.Okay);
            return false;
        }

        private bool ExecuteExportWorkflow(IBrowsable testcaseBrowsable, string path)
        {
            if (testcaseBrowsable == null)
            {
                throw new ArgumentNullException(nameof(testcaseBrowsable));
            }

            var workflowManager = m_Session.WorkflowManager;
            // The testcase must offer a ParentBrowsable service. The workflow runs against that
            // parent, wrapped in PlatformWrapper.
            var parentBrowsable = testcaseBrowsable.GetService<ParentBrowsable>().Parent;
            var workflow = workflowManager.GetWorkflow("Testsuite.ApplicationTest.ExportTestcase");

            // Without a domain-object service, the TestcaseID entry is null.
            var domainObject = testcaseBrowsable.GetService<Base.BL.DomainLogic.Internal.IDomainObject>();

            var testsuiteInfo = new TestsuiteInformation
            {
                Data = new Dictionary<string, object>
                {
                    { "TestcaseID", domainObject?.Id },
                    { "FilePath", path }
                }
            };

            var wfResult = workflow.Execute(new PlatformWrapper(parentBrowsable), new List<TestsuiteInformation> { testsuiteInfo }, false);

            return wfResult.Status == Status.Okay;
        }

        private static CommandResult CreatePathIfMissing(string path)
        {
            try
            {
                // Example: C:\exports\tc\a.xml gives C:\exports\tc, which is created along with
                // any missing ancestors. A root path gives null, and nothing is created.
                var directoryPath = Path.GetDirectoryName(path);
                if (directoryPath != null)
                {
                    Directory.CreateDirectory(directoryPath);
                }
            }
            catch (UnauthorizedAccessException)
            {
                // The message names only the last folder of the directory, which is tc in the
                // example above.
                var missingDirectoryPath = Path.GetDirectoryName(path);

                if (missingDirectoryPath != null)
                {
                    var driveRelatedMessage = new CommandResult(CommandReturnCodes.Cancel)
                    {
                        Exception = new UserException(
                        "Testsuite.ApplicationTest.FeedbackMessage",
                        "Error_Text_MessageCell",
                        string.Format("Cannot create directory '{0}' for path", new DirectoryInfo(missingDirectoryPath).Name))
                    };

                    return driveRelatedMessage;
                }
            }
            catch (DirectoryNotFoundException)
            {
                // The message names the path root, such as C:\, together with the full path.
                var ancestralDirectory = new CommandResult(CommandReturnCodes.Cancel)
                {
                    Exception = new UserException(
                    "Testsuite.ApplicationTest.FeedbackMessage",
                    "Error_Text_MessageCell",
                    string.Format("Cannot find directory '{0}' for path '{1}'", Path.GetPathRoot(path), path))
                };

                return ancestralDirectory;
            }

            return new CommandResult(CommandReturnCodes.Okay);
        }
    }
}
