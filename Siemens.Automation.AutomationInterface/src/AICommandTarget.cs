/*
 * Routes a fixed set of automation-interface commands, matched by command ID string, to handlers
 * that export, import or display chart data and that edit program objects: attributes, creation,
 * deletion, insert position, instance count, tasks and folder paths. The host calls IsResponsible
 * to claim a command and UpdateCommandUI to enable it, and the base class reaches
 * ExecuteProtected, which dispatches on the same ID strings. The export/import entry point shows a
 * wizard, then builds and runs a second command through the command processor, so that command
 * comes back through ExecuteProtected. Most edit handlers take their target from CommandObjects[0]
 * and their inputs from named Arguments. They return OK on success, or a default CommandResult
 * plus a logged error message on failure.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices;
using Siemens.Automation.ObjectFrame;
using Siemens.AutomationInterface.Logic.Interfaces;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.Automation.AutomationInterface
{
    /// <summary>
    /// Command target for the automation-interface commands. Its command ID strings are repeated in
    /// IsResponsible, UpdateCommandUI and ExecuteProtected, so a command added to one switch must
    /// be added to the others to be claimed, enabled and run.
    /// </summary>
    public class AICommandTarget : FunctionChartsCommandTarget
    {
        /// <summary>
        /// Claims exactly the fourteen command IDs listed below. Any other ID returns false, so the
        /// host looks for another target.
        /// </summary>
        public override bool IsResponsible(ICommand command)
        {
            bool result = false;

            switch (command.CommandID)
            {
                case @"AutomationInterface.AIExportImport":
                case @"AutomationInterface.CompleteExport":
                case @"AutomationInterface.SelectiveExport":
                case @"AutomationInterface.Import":
                case @"AutomationInterface.Display":
                case @"AutomationInterface.SetAttributes":
                case @"AutomationInterface.CreateObject":
                case @"AutomationInterface.DeleteObject":
                case @"AutomationInterface.DeleteAssignments":
                case @"AutomationInterface.SetAsInsertPosition":
                case @"AutomationInterface.SetInstanceCount":
                case @"AutomationInterface.SetTask":
                case @"AutomationInterface.RemoveTask":
                case @"AutomationInterface.UpdateFolderPath":

                    result = true;
                    break;
                default:
                    result = false;
                    break;
            }

            return result;
        }

        /// <summary>
        /// Sets updateUi.Enabled only on the enabling paths. When it returns false, Enabled is left
        /// as the host supplied it.
        /// </summary>
        public override bool UpdateCommandUI(ICommand command, ICommandUIUpdate updateUi)
        {
            bool result = false;

            string commandID = command.CommandID;
            switch (commandID)
            {
                case @"AutomationInterface.AIExportImport":
                case @"AutomationInterface.CompleteExport":
                case @"AutomationInterface.SelectiveExport":
                case @"AutomationInterface.Import":
                case @"AutomationInterface.Display":
                    // The data-exchange commands need a command object to inspect. With an empty
                    // CommandObjects list they stay disabled and the method returns false.
                    if (command.CommandObjects.Count >= 1)
                    {
                        // A first command object that is not IBrowsable becomes null here.
                        // IsDataExchangeAllowed then returns false, so the command stays disabled.
                        IBrowsable cmdObject = command.CommandObjects[0] as IBrowsable;
                        // The object must sit on a supported PLC, be one of the chart folder or
                        // program types, and its target must not report Online. An online target
                        // keeps all five commands disabled.
                        if (IsDataExchangeAllowed(cmdObject) && !IsOnline(cmdObject))
                        {
                            updateUi.Enabled = true;
                            result = true;
                        }
                    }
                    break;
                // The edit commands are enabled without checking their command objects. Their
                // handlers read CommandObjects and Arguments only when they run.
                case @"AutomationInterface.SetAttributes":
                case @"AutomationInterface.DeleteObject":
                case @"AutomationInterface.DeleteAssignments":
                case @"AutomationInterface.CreateObject":
                case @"AutomationInterface.SetAsInsertPosition":
                case @"AutomationInterface.SetTask":
                case @"AutomationInterface.RemoveTask":
                case @"AutomationInterface.UpdateFolderPath":
                    updateUi.Enabled = true;
                    result = true;
                    break;
                // Includes SetInstanceCount, which IsResponsible and ExecuteProtected accept but
                // which reaches this default branch and returns false.
                default:
                    result = false;
                    break;
            }

            return result;
        }

        /// <summary>
        /// Dispatches each claimed ID to its handler. An ID the switch does not match returns the
        /// default-constructed CommandResult unchanged.
        /// </summary>
        protected override CommandResult ExecuteProtected(ICommand command)
        {
            CommandResult result = new CommandResult();

            switch (command.CommandID)
            {
                case @"AutomationInterface.AIExportImport":
                    // Only this ID opens the wizard. The four IDs below are the inner commands the
                    // wizard path creates and runs.
                    result = SelectExportImportOptions(command);
                    break;
                case @"AutomationInterface.CompleteExport":
                case @"AutomationInterface.SelectiveExport":
                case @"AutomationInterface.Import":
                case @"AutomationInterface.Display":
                    result = ExecuteAICall(command);
                    break;
                case @"AutomationInterface.SetAttributes":
                    result = ExecuteSetAttributes(command);
                    break;
                case @"AutomationInterface.CreateObject":
                    result = ExecuteCreateObject(command);
                    break;
                case @"AutomationInterface.DeleteObject":
                    result = ExecuteDeleteObject(command);
                    break;
                case @"AutomationInterface.DeleteAssignments":
                    result = ExecuteDeleteAssignmaents(command);
                    break;
                case @"AutomationInterface.SetAsInsertPosition":
                    result = ExecuteSetAsInsertPosition(command);
                    break;
                case @"AutomationInterface.SetInstanceCount":
                    result = ExecuteSetInstanceCount(command);
                    break;
                case @"AutomationInterface.SetTask":
                    result = ExecuteSetTask(command);
                    break;
                case @"AutomationInterface.RemoveTask":
                    result = ExecuteRemoveTask(command);
                    break;
                case @"AutomationInterface.UpdateFolderPath":
                    result = ExecuteUpdateFolderPath(command);
                    break;
                default:
                    break;
            }

            return result;
        }

        /// <summary>
        /// Checks the PLC again when the command runs, separately from the UI check, and returns
        /// NotExecutedError for any target whose subtype is not the supported CPU.
        /// </summary>
        private CommandResult ExecuteAICall(ICommand command)
        {
            if (!IsPlcSupported(command.CommandObjects[0])) return new CommandResult(CommandReturnCodes.NotExecutedError);

            // The using block disposes AIServices after Execute returns or throws. The result is
            // the one AIServices produces.
            using (AIServices aiService = new AIServices(command, this.WorkingContext))
            {
                return aiService.Execute();
            }
        }

        /// <summary>
        /// Shows the wizard and turns the user's choice into one of the four data-exchange
        /// commands, then runs it. Cancel or close returns OK without running anything, and an
        /// unmatched action returns a default CommandResult.
        /// </summary>
        private CommandResult SelectExportImportOptions(ICommand command)
        {
            IBrowsable cmdObject = command.CommandObjects[0] as IBrowsable;
            ICommand innerCommand = null;

            // UI that allows user to select the export/import option
            ICommandProcessor commandProcessor = Tools.LoadCommandProcessor(command.WorkingContext);
            
            // GetCharts is passed as a delegate, so the chart list is built only when the wizard
            // calls it, using the cmdObject captured here.
            ExportImportWizard aiDialog = new ExportImportWizard() { GetCharts = () => GetCharts(cmdObject) };
            if(aiDialog.ShowDialog() == DialogResult.OK)
            {
                // Option execution
                AIServices.Action selectedAction = aiDialog.SelectedAction();
                IDictionary<string, IDomainObject> objects = aiDialog.GetSelectedObjects();
                string filePath = aiDialog.FileName;

                // Maps the wizard action to a command ID. For example, Action.Import creates
                // "AutomationInterface.Import", which ExecuteProtected later routes to
                // ExecuteAICall.
                switch (selectedAction)
                {
                    case AIServices.Action.ExportAll:
                        innerCommand = commandProcessor.CreateCommand("AutomationInterface.CompleteExport");
                        break;
                    case AIServices.Action.ExportSelective:
                        innerCommand = commandProcessor.CreateCommand("AutomationInterface.SelectiveExport");
                        break;
                    case AIServices.Action.Import:
                        innerCommand = commandProcessor.CreateCommand("AutomationInterface.Import");
                        break;
                    case AIServices.Action.Display:
                        innerCommand = commandProcessor.CreateCommand("AutomationInterface.Display");
                        break;
                    default:
                        return new CommandResult();
                }
                
                // The data-exchange model always carries the fixed name "S7TIA" and version
                // "V1.0". It does not depend on the wizard selection.
                DataExchangeModel dataExchangeModel = new DataExchangeModel() { Name = "S7TIA", Version = "V1.0" };
                
                // These keys are the argument names the inner command receives. "Unattended" is
                // false because the user is driving the run from the wizard.
                innerCommand.Arguments.Add(@"DataExchangeModel", dataExchangeModel);
                innerCommand.Arguments.Add(@"XmlPath", aiDialog.FileName);
                innerCommand.Arguments.Add(@"Filer", 0L);
                innerCommand.Arguments.Add(@"Unattended", false);
                innerCommand.Arguments.Add(@"SelectedObjects", objects);

                // The inner command runs against the target core object resolved from the original
                // command object, not against the browsed object itself. It gets a new single-item
                // list.
                innerCommand.CommandObjects = new System.Collections.ArrayList() { Tools.GetTarget(command.CommandObjects[0], false) };

                // The inner command goes through the command processor, so IsPlcSupported in
                // ExecuteAICall applies to it as well.
                var commandResult = commandProcessor.Execute(innerCommand);
                return commandResult.CommandResult;
            }
            return new CommandResult(CommandReturnCodes.OK);
        }

        /// <summary>
        /// Creates an object through a creator delegate supplied by the caller in the "Creator"
        /// argument. The new object comes back in ReturnValue when the result is OK.
        /// </summary>
        private CommandResult ExecuteCreateObject(ICommand command)
        {
            CommandResult result = new CommandResult();

            ObjectCreator.CreateAction createAction = command.Arguments[@"Creator"] as ObjectCreator.CreateAction;
            AutomationObjectBase parent = command.Arguments[@"Parent"] as AutomationObjectBase;
            IAutomationEnvironment environment = command.Arguments[@"Environment"] as IAutomationEnvironment;
            AdapterType adapter = command.Arguments[@"Adapter"] as AdapterType;
            IAutomationObject master = command.Arguments[@"Master"] as IAutomationObject;
            AutomationObjectBase targetPredecessor = command.Arguments["TargetPredecessor"] as AutomationObjectBase;
            string specialzedTypeName = command.Arguments["SpecializedTypeName"] as string;
            
            ProjectManager projectManager = command.Arguments["ProjectManager"] as ProjectManager;
            // "Project" and "FolderIndex" are cast directly, not with as. These arguments must be
            // present and of these exact types, or the cast throws before any creation is
            // attempted.
            ProjectManager.ProjectHandle project = (ProjectManager.ProjectHandle)command.Arguments["Project"];
            int folderIndex = (int)command.Arguments["FolderIndex"];

            AutomationObjectSmartPointer createdObject;

            // The delegate reports success through its bool return and hands back the new object
            // through the out parameter. A false return leaves the result at its default and logs
            // an error under the adapter's name.
            if (createAction(parent, environment, adapter, master, targetPredecessor, specialzedTypeName, projectManager, project, folderIndex, out createdObject))
            {
                result = new CommandResult(CommandReturnCodes.OK);
                result.ReturnValue = createdObject;
            }
            else
            {
                InformationService.LogMessage(default(AutomationObjectSmartPointer), InformationService.InformationMessageType.Error, InformationService.InformationMessageDevice.AIDialog, adapter.Name, "", "", "Object could not be created");
            }

            return result;
        }

        /// <summary>
        /// Resolves the statement with GetStatement and asks it to become the insert position. The
        /// result is OK when IsNullOrOK accepts the result of that call.
        /// </summary>
        private CommandResult ExecuteSetAsInsertPosition(ICommand command)
        {
            IEsResult esResult;
            IStatement element;
            CommandResult result = new CommandResult();
            element = GetStatement(command);
            esResult = element.SetAsInsertPosition();

            if (EsResultHelper.IsNullOrOK(esResult))
            {
                result = new CommandResult(CommandReturnCodes.OK);
            }
            else
            {
                InformationService.LogMessage(default(AutomationObjectSmartPointer), InformationService.InformationMessageType.Error, InformationService.InformationMessageDevice.AIDialog, @"Program", element.Name, "", "Insert position could not be set");
            }

            return result;
        }

        /// <summary>
        /// Deletes every command object in order and stops at the first failure. Objects deleted
        /// before the failure stay deleted, and the rest are not attempted.
        /// </summary>
        private CommandResult ExecuteDeleteObject(ICommand command)
        {
            IDomainObject dobj;
            bool result = true;
            IEsResult esResult;

            CommandResult returnValue = new CommandResult();

            // An empty CommandObjects list skips the loop, so result stays true and the method
            // returns OK.
            foreach(object commandObject in command.CommandObjects)
            {
                dobj = commandObject as IDomainObject;
                esResult = dobj.Delete();

                if (!EsResultHelper.IsNullOrOK(esResult))
                {
                    result = false;
                    InformationService.LogMessage(default(AutomationObjectSmartPointer), InformationService.InformationMessageType.Error, InformationService.InformationMessageDevice.AIDialog, @"", dobj.Name, "", "Object could not be deleted");
                    break;
                }
            }

            // The return is OK only if every delete passed. After a failure the default
            // CommandResult is returned and one error is logged for the failing object.
            if (result)
            {
                returnValue = new CommandResult(CommandReturnCodes.OK);
            }
            return returnValue;
        }

        /// <summary>
        /// Picks one task operation by checking argument keys in a fixed order. If both
        /// "AdditionalTask" and "MainTask" are set, only the additional task is added. The main
        /// task is ignored.
        /// </summary>
        private CommandResult ExecuteSetTask(ICommand command)
        {
            if (command.Arguments[@"AdditionalTask"] != null) return SetAdditionalTask(command);
            if (command.Arguments[@"AssociatedTask"] != null) return SetAssociatedTask(command);
            if (command.Arguments[@"MainTask"] != null) return SetMainTask(command);
            // "SuppressMainTask" is only tested for non-null. Its value is never read, so any
            // non-null value suppresses the main task.
            if (command.Arguments["SuppressMainTask"] != null) return SuppressMainTask(command);
            
            InformationService.LogMessage(default(AutomationObjectSmartPointer), InformationService.InformationMessageType.Error, InformationService.InformationMessageDevice.AIDialog, "", "", "", "Invalid parameters in command \"SetTask\"");
            return new CommandResult();
        }

        /// <summary>
        /// Uses the same key precedence as ExecuteSetTask: AdditionalTask, then AssociatedTask,
        /// then MainTask. No suppress option exists here.
        /// </summary>
        private CommandResult ExecuteRemoveTask(ICommand command)
        {
            if (command.Arguments[@"AdditionalTask"] != null) return RemoveAdditionalTask(command);
            if (command.Arguments[@"AssociatedTask"] != null) return RemoveAssociatedTask(command);
            if (command.Arguments[@"MainTask"] != null) return RemoveMainTask(command);

            InformationService.LogMessage(default(AutomationObjectSmartPointer), InformationService.InformationMessageType.Error, InformationService.InformationMessageDevice.AIDialog, "", "", "", "Invalid parameters in command \"SetTask\"");
            return new CommandResult();
        }

        /// <summary>
        /// Moves the first command object to the folder path given as a list of folder names.
        /// ReturnValue is always 0, and the return code becomes OK only when the argument is an
        /// IList&lt;string&gt;.
        /// </summary>
        private CommandResult ExecuteUpdateFolderPath(ICommand command)
        {
            IDomainObject dobj;
            object arg;

            CommandResult result = new CommandResult();
            result.ReturnValue = 0;

            dobj = command.CommandObjects[0] as IDomainObject;
            arg = command.Arguments["FolderPath"];

            // An argument of any other type, such as a single string or null, skips the move and
            // leaves the return code at its default.
            if (arg is IList<string> p)
            {
                var folderAssociation = dobj as IFolderAssociation;
                folderAssociation.MoveTo(p);
                result.ReturnCode = CommandReturnCodes.OK;
            }

            return result;
        }

        /// <summary>
        /// Sets the instance count of the first command object, read as an IVariable. A null domain
        /// object is passed as the first argument of SetInstanceCount.
        /// </summary>
        private CommandResult ExecuteSetInstanceCount(ICommand command)
        {
            object arg;
            IEsResult esResult;

            IVariable dobj = command.CommandObjects[0] as IVariable;

            CommandResult result = new CommandResult();

            arg = command.Arguments["InstanceCount"];
            // Only a boxed int matches this pattern. A long or a string such as "3" leaves the
            // default result and logs nothing.
            if (arg is int i)
            {
                esResult = dobj.SetInstanceCount((IDomainObject)null, i);

                if (EsResultHelper.IsNullOrOK(esResult))
                {
                    result = new CommandResult(CommandReturnCodes.OK);
                }
                else
                {
                    InformationService.LogMessage(default(AutomationObjectSmartPointer), InformationService.InformationMessageType.Error, InformationService.InformationMessageDevice.AIDialog, "Variable", dobj.Name, "", "Could not set main task. Message: " + esResult.ToString());
                }
            }
            return result;
        }

        /// <summary>
        /// Deletes the objects linked to the first command object through two link kinds, one
        /// collection after the other. Each collection is disposed by its using block.
        /// </summary>
        private CommandResult ExecuteDeleteAssignmaents(ICommand command)
        {
            IDomainObject dobj;

            CommandResult result = new CommandResult();
            result.ReturnValue = 0;

            dobj = command.CommandObjects[0] as IDomainObject;
            // Delete AI Symbols
            using (IDomainObjectCollection linkedObjectCollection = dobj.GetLinkedObjects(15502))
            {
                if (linkedObjectCollection != null)
                {
                    foreach (IDomainObject linkedObject in linkedObjectCollection)
                    {
                        // The result of each Delete is ignored, so this handler returns OK even
                        // when single deletions fail.
                        linkedObject.Delete();
                    }
                }
            }

            // Delete PLC Symbols
            using (IDomainObjectCollection linkedObjectCollection = dobj.GetLinkedObjects(15501))
            {
                if (linkedObjectCollection != null)
                {
                    foreach (IDomainObject linkedObject in linkedObjectCollection)
                    {
                        linkedObject.Delete();
                    }
                }
            }

            // This path always reports OK.
            result.ReturnCode = CommandReturnCodes.OK;
            return result;
        }

        /// <summary>
        /// Writes attributes in two stages. It sets domain attributes keyed by int first, then
        /// target attributes keyed by string in a custom attribute set. The second stage runs only
        /// if the first passed or was skipped.
        /// </summary>
        private CommandResult ExecuteSetAttributes(ICommand command)
        {
            IDomainObject dobj;
            IDictionary<int, object> domainAttributes;
            IDictionary<string, object> targetAttributes;
            IEsResult esResult = null;

            CommandResult result = new CommandResult();
            result.ReturnValue = 0;

            dobj = command.CommandObjects[0] as IDomainObject;

            domainAttributes = command.Arguments["DomainAttributes"] as IDictionary<int, object>;
            targetAttributes = command.Arguments["TargetAttributes"] as IDictionary<string, object>;

            // When "DomainAttributes" is missing, esResult stays null and the outcome of the next
            // check depends on how IsNullOrOK treats null.
            if (domainAttributes != null)
            {
                esResult = dobj.SetAttributes(domainAttributes);
            }

            if(EsResultHelper.IsNullOrOK(esResult))
            {
                // The target attribute set is fetched only when target attributes were supplied,
                // so a request with only domain attributes never touches it.
                if (targetAttributes != null)
                {
                    ICustomAttributeSet targetAttributeSet = dobj.GetCustomAttributeSet(701);
                    esResult = targetAttributeSet.SetAttributes(targetAttributes);
                }
            }

            // esResult holds the last write attempted. A domain failure skips the target write and
            // is the failure reported here.
            if (EsResultHelper.IsNullOrOK(esResult))
            {
                result.ReturnCode = CommandReturnCodes.OK;
            }

            else
            {
                InformationService.LogMessage(default(AutomationObjectSmartPointer),
                    InformationService.InformationMessageType.Error,
                    InformationService.InformationMessageDevice.AIDialog, 
                    dobj.GetObjectType().Name, 
                    dobj.Name, 
                    "", 
                    "Could not set attribute(s). Message: " + esResult.ToString());
            }

            return result;
        }

        /// <summary>
        /// Finds the statement a task or insert-position command acts on. It uses the command
        /// object itself when it has the statement type, and otherwise follows up to two links. The
        /// method can return null when no lookup yields an IStatement.
        /// </summary>
        private static IStatement GetStatement(ICommand command)
        {
            IDomainObject commandObject = command.CommandObjects[0] as IDomainObject;
            IStatement statement;
            // Check type of command target
            if (DomainObjectTools.IsTypeOf(commandObject, 36))
            {
                statement = commandObject as IStatement;
            }
            else
            {
                // calls from NextExecutedStatement or ProgramStart property
                statement = commandObject.GetLinkedObject(6503) as IStatement;
            }
            // This second link is tried whenever the previous step gave null, including when the
            // command object itself passed the type check but was not an IStatement.
            if (statement == null)
            {
                // Call from Program:ProgramStart property
                statement = commandObject.GetLinkedObject(26501) as IStatement;
            }
            return statement;
        }

        /// <summary>
        /// Adds the resolved statement to the task whose identifier string is in "AdditionalTask".
        /// ReturnValue is 0 on every path, and the return code is OK only when AddToTask passes.
        /// </summary>
        private CommandResult SetAdditionalTask(ICommand command)
        {
            object guid;
            IEsResult esResult;
            IStatement statement;
            string cGuid;

            CommandResult result = new CommandResult();
            result.ReturnValue = 0;

            statement = GetStatement(command);

            guid = command.Arguments["AdditionalTask"];
            // This is an exact type check on the argument. Any value that is not a string is
            // logged as invalid and returned with the default return code.
            if (guid.GetType() != typeof(string))
            {
                InformationService.LogMessage(default(AutomationObjectSmartPointer), InformationService.InformationMessageType.Error, InformationService.InformationMessageDevice.AIDialog, "Statement", statement.Name, "", "Invalid object type in command \"SetTask\"");
                return result;
            }
            cGuid = guid as string;
            esResult = statement.AddToTask(cGuid);

            if (EsResultHelper.IsNullOrOK(esResult))
            {
                result.ReturnCode = CommandReturnCodes.OK;
            }
            else
            {
                InformationService.LogMessage(default(AutomationObjectSmartPointer), InformationService.InformationMessageType.Error, InformationService.InformationMessageDevice.AIDialog, "Statement", statement.Name, "", "Could not add task. Message: " + esResult.ToString());
            }

            return result;
        }
        /// <summary>
        /// Unlike the statement-based handlers, this one acts on CommandObjects[0] as an IProgram.
        /// It passes the "AssociatedTask" argument through without a type check.
        /// </summary>
        private CommandResult SetAssociatedTask(ICommand command)
        {
            IProgram statement;
            IEsResult esResult;

            CommandResult result = new CommandResult();

            statement = command.CommandObjects[0] as IProgram;

            esResult = statement.SetAssociatedTask(command.Arguments[@"AssociatedTask"]);

            if (EsResultHelper.IsNullOrOK(esResult))
            {
                result = new CommandResult(CommandReturnCodes.OK);
            }
            else
            {
                InformationService.LogMessage(default(AutomationObjectSmartPointer), InformationService.InformationMessageType.Error, InformationService.InformationMessageDevice.AIDialog, "ProgramInclusion", statement.Name, "", "Could not set main task. Message: " + esResult.ToString());
            }

            return result;
        }
        /// <summary>
        /// Same flow as SetAdditionalTask, except that the string identifier is applied with
        /// MainTaskMode.Set instead of being added as an extra task.
        /// </summary>
        private CommandResult SetMainTask(ICommand command)
        {
            object guid;
            IEsResult esResult;
            IStatement statement;
            string cGuid;

            CommandResult result = new CommandResult();
            result.ReturnValue = 0;

            statement = GetStatement(command);

            guid = command.Arguments["MainTask"];
            if (guid.GetType() != typeof(string))
            {
                InformationService.LogMessage(default(AutomationObjectSmartPointer), InformationService.InformationMessageType.Error, InformationService.InformationMessageDevice.AIDialog, "Statement", statement.Name, "", "Invalid object type in command \"SetTask\"");
                return result;
            }
            cGuid = guid as string;
            esResult = statement.SetMainTask(MainTaskMode.Set, cGuid);

            if (EsResultHelper.IsNullOrOK(esResult))
            {
                result.ReturnCode = CommandReturnCodes.OK;
            }
            else
            {
                InformationService.LogMessage(default(AutomationObjectSmartPointer), InformationService.InformationMessageType.Error, InformationService.InformationMessageDevice.AIDialog, "Statement", statement.Name, "", "Could not add task. Message: " + esResult.ToString());
            }

            return result;
        }

        /// <summary>
        /// The "AdditionalTask" argument is passed to RemoveFromTask as an object, without the
        /// string check that SetAdditionalTask makes.
        /// </summary>
        private CommandResult RemoveAdditionalTask(ICommand command)
        {
            IEsResult esResult;
            IStatement statement;

            CommandResult result = new CommandResult();

            statement = GetStatement(command);

            esResult = statement.RemoveFromTask(command.Arguments[@"AdditionalTask"]);

            if (EsResultHelper.IsNullOrOK(esResult))
            {
                result = new CommandResult(CommandReturnCodes.OK);
            }
            else
            {
                InformationService.LogMessage(default(AutomationObjectSmartPointer), InformationService.InformationMessageType.Error, InformationService.InformationMessageDevice.AIDialog, "Statement", statement.Name, "", "Could not remove task. Message: " + esResult.ToString());
            }

            return result;

        }
        /// <summary>
        /// Clears the program's associated task by setting it to null. The argument value only
        /// selected this branch in ExecuteRemoveTask.
        /// </summary>
        private CommandResult RemoveAssociatedTask(ICommand command)
        {
            IProgram statement;
            IEsResult esResult;

            CommandResult result = new CommandResult();

            statement = command.CommandObjects[0] as IProgram;

            esResult = statement.SetAssociatedTask(null);

            if (EsResultHelper.IsNullOrOK(esResult))
            {
                result = new CommandResult(CommandReturnCodes.OK);
            }
            else
            {
                InformationService.LogMessage(default(AutomationObjectSmartPointer), InformationService.InformationMessageType.Error, InformationService.InformationMessageDevice.AIDialog, "ProgramInclusion", statement.Name, "", "Could not set main task. Message: " + esResult.ToString());
            }

            return result;
        }
        /// <summary>
        /// Clears the main task with MainTaskMode.Null and no identifier. The "MainTask" argument
        /// value only selected this branch.
        /// </summary>
        private CommandResult RemoveMainTask(ICommand command)
        {
            IEsResult esResult;
            IStatement statement;

            CommandResult result = new CommandResult();

            statement = GetStatement(command);

            esResult = statement.SetMainTask(MainTaskMode.Null, null);

            if (EsResultHelper.IsNullOrOK(esResult))
            {
                result = new CommandResult(CommandReturnCodes.OK);
            }
            else
            {
                InformationService.LogMessage(default(AutomationObjectSmartPointer), InformationService.InformationMessageType.Error, InformationService.InformationMessageDevice.AIDialog, "ProgramInclusion", statement.Name, "", "Could not set main task. Message: " + esResult.ToString());
            }

            return result;
        }

        /// <summary>
        /// Uses MainTaskMode.Suppress with no identifier, which sets a different mode from
        /// RemoveMainTask's MainTaskMode.Null. ReturnValue is set to 0 here.
        /// </summary>
        private CommandResult SuppressMainTask(ICommand command)
        {
            IEsResult esResult;
            IStatement statement;

            CommandResult result = new CommandResult();
            result.ReturnValue = 0;

            statement = GetStatement(command);

            esResult = statement.SetMainTask(MainTaskMode.Suppress, null);

            if (EsResultHelper.IsNullOrOK(esResult))
            {
                result.ReturnCode = CommandReturnCodes.OK;
            }
            else
            {
                InformationService.LogMessage(default(AutomationObjectSmartPointer), InformationService.InformationMessageType.Error, InformationService.InformationMessageDevice.AIDialog, "Statement", statement.Name, "", "Could not add task. Message: " + esResult.ToString());
            }

            return result;
        }

        /// <summary>
        /// Returns true only for a non-null object on a supported PLC whose type is one of the four
        /// chart folder or program type names. Null or an unsupported PLC returns false before any
        /// type check.
        /// </summary>
        private bool IsDataExchangeAllowed(IBrowsable commandObject)
        {
            if (commandObject == null) return false;

            if (!IsPlcSupported(commandObject)) return false;

            return BrowsableHelper.IsTypeOf(commandObject, "Siemens.Welrator.FunctionCharts.VirtualFolder") ||
                   BrowsableHelper.IsTypeOf(commandObject, "Siemens.Automation.DomainModel.FolderData.FunctionChartsFolder") ||
                   BrowsableHelper.IsTypeOf(commandObject, "Siemens.Automation.DomainModel.FolderData.FunctionChartsFolder.Subfolder") ||
                   BrowsableHelper.IsTypeOf(commandObject, "Siemens.Welrator.FunctionCharts.DomainModel.Program");
        }

        /// <summary>
        /// Resolves the core target object and compares its subtype with "S71500.CPU". The
        /// comparison is exact and case-sensitive. Null input or no resolvable target returns
        /// false.
        /// </summary>
        private bool IsPlcSupported(object commandObject)
        {
            if (commandObject == null) return false;
            ICoreObject plcObj = Tools.GetTarget(commandObject, false);
            if (plcObj == null) return false;
            string plcType = Tools.GetCoreAttributes(plcObj).Subtype;
            return plcType.Equals("S71500.CPU");
        }
        
        /// <summary>
        /// Reports whether the target is Online. A null object or unresolved target counts as not
        /// online, which alone does not enable the command, because IsDataExchangeAllowed fails for
        /// those cases as well.
        /// </summary>
        private bool IsOnline(IBrowsable commandObject)
        {
            if(commandObject == null) return false;
            ICoreObject plcObject = Tools.GetTarget(commandObject, false);
            if (plcObject == null) return false;
            try
            {
                var oLineService = Tools.LoadDlc<Siemens.Automation.DomainServices.IOnlineService>(WorkingContext, "Siemens.Automation.DomainServices.OnlineService");
                var state = oLineService.GetOnlineState(plcObject);
                return state == Automation.DomainModel.TargetOnlineState.Online;
            }
            catch (System.ArgumentException)
            {
                return true;
            }
        }
        
        /// <summary>
        /// Collects the objects linked under each program of the resource the browsed object
        /// belongs to, for the wizard. Null input, no resource or no programs each give an empty
        /// array, and programs with no linked objects are skipped.
        /// </summary>
        private IEnumerable<IDomainObject> GetCharts(IBrowsable commandObject)
        {
            if (commandObject == null) return new IDomainObject[]{};
            IDomainObject resource = GetResource(commandObject);
            if (resource == null) return new IDomainObject[]{};

            using (IDomainObjectCollection programs = resource.GetLinkedObjects(1502))
            {
                if (programs is null || programs.Count <= 0) return new IDomainObject[]{};
                var charts = new List<IDomainObject>();
                
                foreach (IDomainObject program in programs)
                {
                    using (var programInclusions = program.GetLinkedObjects(4502))
                    {
                        if (programInclusions is null || programInclusions.Count <= 0) continue;
                        // The linked objects are copied into the list before the using block
                        // disposes their collection. Each program's collection is disposed after
                        // its iteration.
                        charts.AddRange(programInclusions);
                    }    
                }
                return charts;
            }

        }
        
        /// <summary>
        /// Maps a browsed object to its resource by resolving the core target, then asking the
        /// function-charts frame for that target's resource. Null input or an unresolved target
        /// returns null without loading the frame.
        /// </summary>
        private IDomainObject GetResource(IBrowsable commandObject)
        {
            if (commandObject == null) return null;
            ICoreObject target = Tools.GetTarget(commandObject, false);
            if (target == null) return null;
            
            IFunctionChartsFrame frame = Tools.LoadFunctionChartsFrame(WorkingContext);
            return frame.GetResource(target);
        }
    }
}
