/*
 * Handles the Openness "Testsuite.Styleguide.Openness.CreateFrom" command by creating rulesets
 * from a master copy. OnExecute takes the master copy from the first pair of the command's
 * "Parameters" list and reads its "VisibleParts". It checks that every part has the Styleguide
 * subtype, then runs ExecuteWorkflow once per part. ExecuteWorkflow resolves the styleguide folder
 * from the first command object, loads that folder's ruleset collection into the session, and runs
 * the "Common.Paste" workflow. On success it adds the created rulesets to a freshly read
 * collection and returns the first resulting browsable.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.CommonServices;
using Siemens.Automation.Pribevex.Mapper.Spl;
using Siemens.Automation.Pribevex.Mapper.ViewService;
using Siemens.Welrator.Testsuite.Base.UIL.ImportExport._Interfaces;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Entity.Internal;
using Siemens.Welrator.Testsuite.Common.PlatformEntity.Command;
using Siemens.Welrator.Testsuite.Common.Resources;
using Siemens.Welrator.Testsuite.Common.Resources.Constants;
using Siemens.Welrator.Testsuite.Openness;
using Siemens.Welrator.Testsuite.Styleguide.Common;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.AppManagement;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.Browsable;
using Siemens.Welrator.Testsuite.Base.UIL.Component.Browsable;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Siemens.Welrator.Testsuite.Base.BL.Common.ContextManagement.Commands;
using Siemens.Welrator.Testsuite.Base.UIL.Component.Editor;
using Siemens.Welrator.Testsuite.Base.UIL.ImportExport;
using Siemens.Welrator.Testsuite.Base.WorkflowContext;
using Siemens.Welrator.Testsuite.Styleguide.UIL.ViewLogic;

namespace Siemens.Welrator.Testsuite.Styleguide.Openness.CommandHandler
{
    /// <summary>
    /// Handler for Create From Master copy command
    /// </summary>
    class CreateRulesetFromMastercopy : BaseCommandHandler
    {
        /// <summary>
        /// Substring looked for in the key of the first "Parameters" pair; only when it is present
        /// is that pair's value treated as the master copy.
        /// </summary>
        private const string m_SourceMaster = "sourceMastercopy";

        /// <summary>
        /// Relation name passed to GetRelatedObjects; each related object it returns is pasted as
        /// its own ruleset.
        /// </summary>
        private const string m_VisibleParts = "VisibleParts";

        #region BaseCommandHandler Implementation
        /// <summary>
        /// Method responsible for the command handling.
        /// </summary>
        /// <param name="command"> Commmand object</param>
        /// <returns>var - boolean value</returns>
        protected override bool OnIsResponsible(ICommand command)
        {
            // OnIsResponsible throws on a null command or a null CommandID, so it never reports
            // false for those inputs.
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            if (command.CommandID == null)
            {
                throw new ArgumentException("CommandID");
            }
            // Only an exact, case-sensitive match of this ID makes the handler responsible.
            return command.CommandID == "Testsuite.Styleguide.Openness.CreateFrom";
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

            // Enabled repeats the responsibility test, and the method returns true whenever the
            // argument checks pass.
            updateUi.Enabled = command.CommandID == "Testsuite.Styleguide.Openness.CreateFrom";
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

            // The cast throws InvalidCastException if "Parameters" holds anything other than a
            // List of string/object pairs.
            List<KeyValuePair<string, object>> msActionContext = (List<KeyValuePair<string, object>>)command.Arguments["Parameters"];
            KeyValuePair<string, object> firstItem = msActionContext.FirstOrDefault();

            // On an empty list FirstOrDefault gives a default pair whose Key is null, so Contains
            // throws NullReferenceException rather than reaching the Warning at the end.
            if (firstItem.Key.Contains(m_SourceMaster))
            {
                firstItem = msActionContext.FirstOrDefault();

                // The null-conditional turns a null master copy value into a null collection,
                // which leads to the warning below; a non-null value that is not IBrowsable makes
                // the cast throw.
                IBrowsableCollection coreObjectCollection = ((IBrowsable)firstItem.Value)?.GetRelatedObjects(new string[] { m_VisibleParts },null,null,null,0);
                if (coreObjectCollection == null)
                {
                    CommandResult warning = new CommandResult(CommandReturnCodes.Warning);
                    warning.Exception = new UserException("FeedbackStyleguide", "Text_MessageCell", new MultilingualText("Master copy cannot be null"));
                    return warning;
                }
                // The whole collection is checked before any paste runs, so a single part with
                // another subtype returns Error and creates nothing.
                if (!this.CheckIfObjectsAreCompatible(coreObjectCollection))
                {
                    CommandResult error = new CommandResult(CommandReturnCodes.Error);
                    error.Exception = new UserException("FeedbackStyleguide", "Text_MessageCell", new MultilingualText("Copying from the library failed. The copy cannot be created in the target location."));
                    return error;
                }
                List<IBrowsable> list = new List<IBrowsable>();
                // Parts are pasted one after another; if one fails, Error is returned at once and
                // rulesets created in earlier iterations are not removed here.
                foreach (IBrowsable browser in coreObjectCollection)
                {
                    IBrowsable ruleset = ExecuteWorkflow(command, browser);
                    if (ruleset == null)
                    {
                        return new CommandResult(CommandReturnCodes.Error,null);
                    }
                    list.Add(ruleset);
                }
                // Only the first created ruleset is returned even when several parts were pasted;
                // with no parts the result is Success with a null value.
                return new CommandResult(CommandReturnCodes.Success, list.FirstOrDefault());
            }
            // Reached when the first key lacks "sourceMastercopy"; the Warning carries no
            // exception text.
            return new CommandResult(CommandReturnCodes.Warning);
        }


        /// <summary>
        /// Checks and ensure obects from two different applications are not copied
        /// </summary>
        /// <param name="coreObjectCollection"></param>
        /// <returns></returns>
        private bool CheckIfObjectsAreCompatible(IEnumerable coreObjectCollection)
        {
            // Returns false on the first object whose subtype differs, ignoring case, from the
            // string form of ApplicationContext._StyleGuide; an empty collection returns true.
            DataExtractor dataExtractor = new DataExtractor();
            foreach (IBrowsable masterCopy in coreObjectCollection)
            {
                if (!string.Equals(dataExtractor.GetSubType(masterCopy), (ApplicationContext._StyleGuide).ToString(), StringComparison.InvariantCultureIgnoreCase))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Pastes one master copy part into the styleguide folder and returns the browsable of the
        /// new ruleset, or null if the workflow does not succeed or no ruleset collection is found.
        /// </summary>
        private IBrowsable ExecuteWorkflow(ICommand command, IBrowsable mastercopy)
        {
            // Prepare executing command.
            CoreFolderHelper folderHelper = new CoreFolderHelper();
            Dictionary<string, object> additionalParameters;
            // Only the first command object is used as the target; the as-cast gives null if it is
            // not IBrowsable.
            IBrowsable styleguideTargetFolder = command.CommandObjects[0] as IBrowsable;
            // If the target lies under a styleguide folder, that folder is used; otherwise the
            // target itself is the root.
            IBrowsable rootFolder = FolderParentHelper.GetStyleguideFolder(styleguideTargetFolder);
            if (rootFolder == null)
                rootFolder = styleguideTargetFolder;
            styleguideTargetFolder = rootFolder;
            // InitializeParentFolder also supplies the additionalParameters dictionary that the
            // paste data is added to below.
            IBrowsable targetStyleguide = folderHelper.InitializeParentFolder(styleguideTargetFolder, "Siemens.Automation.DomainModel.FolderData.StyleguideFolder", out additionalParameters);
            IPlatformWrapper platformWrapper = new PlatformWrapper(targetStyleguide);
            IWorkingContextProvider workingContextProvider = targetStyleguide.GetService<IWorkingContextProvider>();

            // The session is looked up per working context, and its WorkingContextProvider is
            // replaced with the target folder's provider before the ruleset collection is read.
            SessionInformation sessionInformation = StyleguideManager.GetSessionInstance(command.WorkingContext);
            sessionInformation.WorkingContextProvider = workingContextProvider;
            RulesetBrowsableUtility.GetRulesetCollection(sessionInformation, targetStyleguide); // RulesetOperation.CreateRuleset triggers an error and commandhandler exception in Powershell, because GetSessionInstance has not been executed and refreshed.

            Base.BL.Workflow.Internal.IWorkflow handler = sessionInformation.WorkflowManager.GetWorkflow("Common.Paste");

            TestsuiteInformation commandInfo = new TestsuiteInformation();
            commandInfo.CommandId = "Testsuite.Paste";
            commandInfo.Id = string.Empty;
            commandInfo.UndoDescription = new UndoDescription
            {
                ResourceId = "Undo_CopyRuleset",
                ResourceAssembly = typeof(Common.Resources).Assembly.ManifestModule.Name,
                TypeName = typeof(Common.Resources).FullName,
                SupportedValues = new object[] { string.Empty }
            };
            // Dictionary.Add throws ArgumentException if InitializeParentFolder already put any of
            // these keys in the dictionary.
            additionalParameters.Add("CoreObjectData", mastercopy);
            // Name becomes null when the part has no property container or no Name property.
            additionalParameters.Add("Name", mastercopy.GetService<IPropertyContainer>()?["Siemens.Automation.ObjectFrame.ICoreAttributes.Name"]?.PropertyValue.ToString());
            // Disable the Paste in Scope Dialog (Is irritable but should not be necessary)
            additionalParameters.Add("PasteScopeAllowed", false);

            commandInfo.Data = additionalParameters;
            // Only the local variable is cleared; commandInfo.Data still refers to the same
            // dictionary.
            additionalParameters = null;
            // Create the Ruleset with Paste Command
            Base.BL.Workflow.Internal.IWorkflowResult result = handler.Execute(platformWrapper, new List<TestsuiteInformation>() { commandInfo }, false);
            // Any status other than Success falls through to the null return.
            if (result.Status == Base.BL.Workflow.Internal.Status.Success)
            {
                //Refresh Styleguide folder to show ruleset after created successfully
                IBrowsable StyleguideRootFolder = FolderParentHelper.GetStyleguideFolder(styleguideTargetFolder);

                RulesetCollection rulesetCollection = RulesetBrowsableUtility.GetRulesetCollection(sessionInformation, StyleguideRootFolder);
                // The cast assumes the paste workflow returns a List of IRulesetDO.
                List<Styleguide.BL.DomainLogic.Internal.IRulesetDO> createdruleset = (List<Styleguide.BL.DomainLogic.Internal.IRulesetDO>)result.Result;
                if (rulesetCollection != null)
                {

                    // Adding the created rulesets updates the collection, and the first browsable
                    // it yields becomes the result.
                    IEnumerable refreshResult = rulesetCollection.Add(createdruleset, StyleguideRootFolder, false);
                    return refreshResult.Cast<IBrowsable>().FirstOrDefault();
                }
            }
            // A null result makes OnExecute stop the loop and return Error.
            return null;
        }
        #endregion
    }
}
