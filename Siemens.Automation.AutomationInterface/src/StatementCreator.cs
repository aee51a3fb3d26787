using System;
using System.Collections.Generic;
using Siemens.AutomationInterface.Logic.Interfaces;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;

namespace Siemens.Automation.AutomationInterface
{
    /// <summary>
    /// Handles creation of statements. Checks runsequences to be sure that
    /// no tasks are executed twice.
    /// </summary>
    internal class StatementCreator : CreatedDomainObjectHandler
    {
        /// <summary>
        /// These command names and argument keys are looked up by string, so a mismatch only shows
        /// up at run time as a failed or unknown command.
        /// </summary>
        private const string CommandProcessorProgId = "Siemens.Automation.CommonServices.CommandProcessor";
        private const string SetTaskCommand = "AutomationInterface.SetTask";
        private const string RemoveTaskCommand = "AutomationInterface.RemoveTask";
        private const string CopyMoveCommand = "FunctionCharts.CopyMove";
        private const string CmdArgAssociatedTask = "AssociatedTask";
        private const string CmdArgAdditionalTask = "AdditionalTask";
        private const string CmdArgMainTask = "MainTask";
        private const string RelationMainTask = "MainTask";
        private const string CmdArgSourceObjects = "SourceObjects";
        private const string CmdArgEffect = "Effect";
        private const string CmdArgMove = "move";
        private const string CmdArgArea = "Area";
        private const string CmdArgChild = "child";
        private const string CmdArgDestinationIndex = "DestinationIndex";

        /// <summary>
        /// RelationId of a relation whose type could not be resolved; the unlink code then matches
        /// the relation by its name instead.
        /// </summary>
        private const int RelationUnknown = -1;
        private const int RelMainTask = 6501;
        private const int RelAdditionalTask = 36502;
        private const int RelRefProgram = 36501;
        private const int RelActionChart = 40501;
        private const int RelRawParInternal = 4502;
        private const int RelChartBody = 5504;
        private const int RelNetwork = 503;

        /// <summary>
        /// Compared with GetObjectType().Id to decide how a statement, its parent or a chart symbol
        /// is treated.
        /// </summary>
        private const int ObjIdRawProgram = 4;
        private const int ObjIdAction = 6;
        private const int ObjIdChart = 10;
        private const int ObjIdCall = 38;
        private const int ObjIdExecute = 39;
        private const int ObjIdActionCall = 40;

        /// <summary>
        /// Creates a statement and checks its run sequence.
        /// </summary>
        /// <param name="parent"> Parent of the statement </param>
        /// <param name="environment"> Environment of the statement </param>
        /// <param name="adapter"> Statement adapter </param>
        /// <param name="master"> AutomationObject of the statement </param>
        /// <param name="targetPredecessor"> Predecessor of the statement </param>
        /// <param name="specializedTypeName"> Specialized type name of the 
        /// statement </param>
        /// <param name="projectManager"> ProjectManager of this environment</param>
        /// <param name="project"> Project of this environment </param>
        /// <param name="folderIndex"> Folder index of the statement </param>
        /// <param name="createdObject"> Created object </param>
        /// <returns> True if succeeded </returns>
        protected override bool CreateObjectInternal(AutomationDomainObject parent,
            IAutomationEnvironment environment, AdapterType adapter,
            IAutomationObject master, AutomationObjectBase targetPredecessor,
            string specializedTypeName, ProjectManager projectManager,
            ProjectManager.ProjectHandle project, int folderIndex,
            out AutomationObjectSmartPointer createdObject)
        {
            // The statement is created first and ordered afterwards, because the run-sequence
            // check moves the parent's existing statements into the model's order.
            if (!base.CreateObjectInternal(parent, environment, adapter, master, targetPredecessor, specializedTypeName, projectManager, project, folderIndex, out createdObject))
                return false;

            /*
             * Check the statement position and move statements whose position
             * differs from the run sequence.
             */
            if (!CheckRunSequence(parent.DomainObject, environment, adapter, master, targetPredecessor, specializedTypeName, projectManager, project, folderIndex))
                return false;

            return true;
        }

        /// <summary>
        /// Creates relations between added statement and the referenced task.
        /// </summary>
        /// <param name="environment"> Used environment </param>
        /// <param name="automationDomainObject"> Object to add relations to </param>
        /// <param name="origin"> Childobject / added statement </param>
        /// <param name="master"> Referenced function or function block </param>
        /// <param name="relInfo"> Contains information about the relation </param>
        /// <param name="relationPath"> Only needed for add/remove signals of the related task </param>
        /// <returns> True if relations have been created </returns>
        protected override bool CreateRelationInternal(IAutomationEnvironment environment,
            AutomationDomainObject automationDomainObject, IDomainObject origin,
            AutomationObjectSmartPointer master,
            AdapterInformation.RelatedObject relInfo, string relationPath)
        {
            // The command processor comes from the working context of the statement itself, so it
            // is loaded again on every call.
            ICommandProcessor processor = Tools.GetWorkingContext(origin)
                .DlcManager.Load(CommandProcessorProgId) as ICommandProcessor;
            // Only main and additional task relations are linked; any other relation id returns
            // false.
            switch (relInfo.RelationId)
            {
                case RelMainTask:
                {
                    ICommand command = processor.CreateCommand(SetTaskCommand);
                    command.CommandObjects = new List<object>();
                    command.CommandObjects.Add(origin);
                    command.Arguments = new NameObjectCollection();
                    // The same SetTask command serves both cases; the argument key alone selects a
                    // main or an additional task link, and relationPath names the task.
                    command.Arguments.Add(CmdArgAssociatedTask, relationPath);
                    // Execute returns the command with its result; only ReturnCode Success counts,
                    // any other code falls through to false.
                    command = processor.Execute(command);
                    if (command.CommandResult.ReturnCode == CommandReturnCodes.Success)
                    {
                        return true;
                    }
                    break;
                }
                case RelAdditionalTask:
                {
                    ICommand command = processor.CreateCommand(SetTaskCommand);
                    command.CommandObjects = new List<object>();
                    command.CommandObjects.Add(origin);
                    command.Arguments = new NameObjectCollection();
                    command.Arguments.Add(CmdArgAdditionalTask, relationPath);
                    command = processor.Execute(command);
                    if (command.CommandResult.ReturnCode == CommandReturnCodes.Success)
                    {
                        return true;
                    }
                    break;
                }
            }
            return false;
        }

        /// <summary>
        /// Remove relations between deleted statement and the referenced task.
        /// </summary>
        /// <param name="domObj"> Child object / deleted statement </param>
        /// <param name="adapterType"> AdapterType of the deleted statement, null if unknown </param>
        /// <param name="relInfo"> Contains information about the relation </param>
        /// <param name="relationPath"> Only needed for add/remove signals of the related task </param>
        /// <returns> True if relations have been deleted </returns>
        protected override bool RemoveRelationInternal(IDomainObject domObj,
            AdapterType adapterType, AdapterInformation.RelatedObject relInfo,
            string relationPath)
        {
            ICommand command;
            ICommandProcessor processor = Tools.GetWorkingContext(domObj).
                DlcManager.Load(CommandProcessorProgId) as ICommandProcessor;

            // This mirrors the linking switch; only main and additional task relations can be
            // unlinked.
            switch (relInfo.RelationId)
            {
                case RelMainTask:
                    command = processor.CreateCommand(RemoveTaskCommand);
                    command.CommandObjects = new List<object>();
                    command.CommandObjects.Add(domObj);
                    command.Arguments = new NameObjectCollection();
                    command.Arguments.Add(CmdArgAssociatedTask, relationPath);
                    command = processor.Execute(command);
                    if(command.CommandResult.ReturnCode == CommandReturnCodes.Success)
                    {
                        return true;
                    }
                    break;

                case RelAdditionalTask:
                    command = processor.CreateCommand(RemoveTaskCommand);
                    command.CommandObjects = new List<object>();
                    command.CommandObjects.Add(domObj);
                    command.Arguments = new NameObjectCollection();
                    command.Arguments.Add(CmdArgAdditionalTask, relationPath);
                    command = processor.Execute(command);
                    if (command.CommandResult.ReturnCode == CommandReturnCodes.Success)
                    {
                        return true;
                    }
                    break;

                case RelationUnknown:
                    // There are two possibilities, if the domobject is already deleted or the adaptertyp is the
                    // wrong but in both cases the type of relation will be unknown (-1)
                    if (relInfo.RelationName == RelationMainTask)
                    {
                        command = processor.CreateCommand(RemoveTaskCommand);
                        command.CommandObjects = new List<object>();
                        command.CommandObjects.Add(domObj);
                        command.Arguments = new NameObjectCollection();
                        // The relation is matched by name because its id is unknown, and the
                        // argument key here is MainTask, not AssociatedTask as in the resolved
                        // case.
                        command.Arguments.Add(CmdArgMainTask, relationPath);
                        command = processor.Execute(command);
                        if (command.CommandResult.ReturnCode == CommandReturnCodes.Success)
                        {
                            return true;
                        }
                    }                    
                    break;
            }
            return false;
        }

        /// <summary>
        /// Check if the domain object is the same as the AutomationObject.
        /// </summary>
        /// <param name="obj"> Domain object {Call, Execute, SFCAction}</param>
        /// <param name="environment"> The automation environment </param>
        /// <param name="master"> A smart pointer to an automation object, which the statement refers
        /// to </param>
        /// <param name="specializedTypeName"> FB/ DB</param>
        /// <param name="adapter"> Adapter of the statement </param>
        /// <returns> True if the domain object is the same automation object </returns>
        protected override bool Compare(IDomainObject obj, IAutomationEnvironment environment,
            IAutomationObject master, string specializedTypeName, AdapterType adapter)
        {
            string name;
            IDomainObject linkedObject = null;

            // A nonzero return means the name could not be read, which counts as no match.
            if (master.GetObjectName(environment, out name) != 0)
                return false;

            // Actions are compared by their own name, calls and executes by the referenced
            // program, and action calls by their action chart. Any other type never matches.
            int id = obj.GetObjectType().Id;
            switch (id)
            {
                case ObjIdAction:
                    linkedObject = obj;
                    break;
                case ObjIdCall:
                case ObjIdExecute:
                    linkedObject = obj.GetLinkedObject(RelRefProgram);
                    break;
                case ObjIdActionCall:
                    linkedObject = obj.GetLinkedObject(RelActionChart);
                    break;
            }

            if (linkedObject == null)
                return false;

            // C# string equality is ordinal and case-sensitive.
            return linkedObject.Name == name;
        }

        /// <summary>
        /// Checks the run sequence of a statement 
        /// </summary>
        /// <param name="parent"> Parent of the statement </param>
        /// <param name="environment"> Environment of the statement </param>
        /// <param name="childType"> Childtype of the statement </param>
        /// <param name="master"> AutomationObject of the statement </param>
        /// <param name="targetPredecessor"> Predecessor of the statement </param>
        /// <param name="specializedTypeName"> Specialized type name of the statement </param>
        /// <param name="projectManager"> ProjectManager of this environment</param>
        /// <param name="project"> Project of this environment </param>
        /// <param name="folderIndex"> Folder index of the statement </param>
        /// <returns> False if the run sequence could not be corrected </returns>
        private bool CheckRunSequence(IDomainObject parent, IAutomationEnvironment environment,
                AdapterType childType, IAutomationObject master,
                AutomationObjectBase targetPredecessor, string specializedTypeName,
                ProjectManager projectManager, ProjectManager.ProjectHandle project, int folderIndex)
        {
            ServiceProvider serviceProvider = new ServiceProvider();
            IDataExchangeService des = 
                serviceProvider.GetService(typeof(IDataExchangeService)) as IDataExchangeService;
            IAutomationObjectFactory aof =
                serviceProvider.GetService(typeof(IAutomationObjectFactory)) as IAutomationObjectFactory;
            AutomationObjectSmartPointer masterHandle = new AutomationObjectSmartPointer();
            // The expected order comes from the children of the master's parent, that is, the new
            // statement and its siblings in the automation model.
            if (master.GetParent(environment, ref masterHandle) != 0)
                return false;

            // Get the statementblock/body/declarationblock, that the new statement belongs to
            int parentType = parent.GetObjectType().Id;
            // The parent type selects which ordering applies. Raw programs are ordered as
            // declarations, actions and charts as charts, and action calls through their action
            // chart. Any other parent has nothing to order.
            switch (parentType)
            {
                case ObjIdRawProgram:
                    return CheckRunSequenceOfDeclaration(parent, environment, masterHandle, des, aof);
                case ObjIdAction:
                case ObjIdChart:
                    return CheckRunSequenceOfChart(parent, environment, masterHandle, des, aof);
                case ObjIdActionCall:
                    IDomainObject chartbody = parent.GetFirstLinkedObject(RelActionChart);
                    return CheckRunSequenceOfChart(chartbody, environment, masterHandle, des, aof);
                default:
                    return true;
            }
        }

        /// <summary>
        /// Search for already existing tasks (executed without chart)
        /// </summary>
        /// <param name="parent"> Parent of the statement </param>
        /// <param name="environment"> Environment of the statement </param>
        /// <param name="masterHandle"> AutomationObject of the statement </param>
        /// <param name="des"> DataExchangeService </param>
        /// <param name="aof"> AutomationObjectFactory </param>
        /// <returns> False if the run sequence could not be corrected </returns>
        private bool CheckRunSequenceOfDeclaration(IDomainObject parent, IAutomationEnvironment environment, 
            AutomationObjectSmartPointer masterHandle, IDataExchangeService des, IAutomationObjectFactory aof) 
        {
            bool result = true;
            int childIndex = 0;
            IList<AutomationObjectSmartPointer> children = des.GetChildObjectsService(environment.Transaction, environment.WorkingContext,
                masterHandle, ObjectCreator.Unattended);
            // Only children with a nonzero AddressType are statements. Only they advance
            // childIndex, so childIndex is the position the matching statement must have.
            foreach (AutomationObjectSmartPointer child in children)
            {
                // If the child is a statement, check the run sequence
                if (child.AddressType != 0)
                {
                    IAutomationObject childAutomationObject = aof.GetAutomationObject(environment.WorkingContext, child);
                    string childName;
                    if (childAutomationObject.GetObjectName(environment, out childName) != 0)
                        return false;

                    // The statements are fetched again for each child, so each pass sees the order
                    // left by the moves of earlier passes.
                    using (IDomainObjectCollection statements = parent.GetLinkedObjects(RelRawParInternal))
                    {
                        int inc = childIndex;
                        // The scan starts at childIndex, so positions already settled for earlier
                        // children are not revisited.
                        for (int count = inc; count < statements.Count; count++)
                        {
                            // Example: model order A, B and declaration order B, A. For A at index
                            // 0, A at 1 is moved to 0 and its chart is checked. For B at index 1,
                            // B already sits at 1, so only its chart is checked.
                            IDomainObject statement = statements[count];
                            if(statement.Name == childName)
                            {
                                // Only the first match is moved if needed and gets its chart
                                // ordered against this child's own children, then scanning for
                                // this child stops.
                                if (count != childIndex && !SetRunSequencePosition(parent, statement, childIndex))
                                    return false;
                                if (!CheckRunSequenceOfChart(statement, environment, child, des, aof))
                                    return false;
                                break;
                            }
                        }
                    }
                    childIndex++;
                }
            }
            return result;
        }

        /// <summary>
        /// Search for already existing tasks (executed with chart)
        /// </summary>
        /// <param name="parent"> Parent of the statement </param>
        /// <param name="environment"> Environment of the statement </param>
        /// <param name="masterHandle"> AutomationObject of the statement </param>
        /// <param name="des"> DataExchangeService </param>
        /// <param name="aof"> AutomationObjectFactory </param>
        /// <returns> False if the run sequence could not be corrected </returns>
        private bool CheckRunSequenceOfChart(IDomainObject parent, IAutomationEnvironment environment,
            AutomationObjectSmartPointer masterHandle, IDataExchangeService des, IAutomationObjectFactory aof)
        {
            // If no chartbody: Task is executed only in the declaration
            IDomainObject parentChart = parent.GetObjectType().Id != ObjIdChart
                ? parent.GetFirstLinkedObject(RelChartBody)
                : parent;
            // Without a chart body the task runs only in the declaration, so there is no chart
            // order to correct.
            if (parentChart.GetObjectType().Id != ObjIdChart)
                return true;


            IList<AutomationObjectSmartPointer> children = des.GetChildObjectsService(environment.Transaction, environment.WorkingContext,
                masterHandle, ObjectCreator.Unattended);
            int childIndex = 0;
            foreach (AutomationObjectSmartPointer child in children)
            {
                // If the child is a statement, check the run sequence
                if (child.AddressType != 0)
                {
                    IAutomationObject childAutomationObject = aof.GetAutomationObject(environment.WorkingContext, child);
                    string childName;
                    if (childAutomationObject.GetObjectName(environment, out childName) != 0)
                        return false;

                    // Go to chartbody
                    using (IDomainObjectCollection statementSymbols = parentChart.GetLinkedObjects(RelNetwork))
                    {
                        // Symbols before childIndex are already in place, so only later ones are
                        // searched.
                        int inc = childIndex;
                        for (int count = inc; count < statementSymbols.Count; count++)
                        {
                            IDomainObject statementSymbol = statementSymbols[count];
                            IDomainObject chartBodyStatement;
                            // The name to compare sits on the referenced program for calls and
                            // executes and on the action chart for action calls. Other symbols are
                            // compared by their own name.
                            switch (statementSymbol.GetObjectType().Id)
                            {
                                case ObjIdCall:
                                case ObjIdExecute:
                                    chartBodyStatement = statementSymbol.GetFirstLinkedObject(RelRefProgram);
                                    break;
                                case ObjIdActionCall:
                                    chartBodyStatement = statementSymbol.GetFirstLinkedObject(RelActionChart);
                                    break;
                                default:
                                    chartBodyStatement = statementSymbol;
                                    break;
                            }

                            // If chart body statement is found in automation body
                            if (chartBodyStatement.Name == childName)
                            {
                                // A symbol already at childIndex is left where it is.
                                if (count != childIndex)
                                {
                                    if (!SetRunSequencePosition(parentChart, statementSymbols[count], childIndex))
                                        return false;
                                }
                                // An action call has its own chart. Its statements are ordered
                                // against the children of this child, and a failure there fails
                                // the whole check.
                                if (statementSymbol.GetObjectType().Id == ObjIdActionCall)
                                {
                                    // Chartbody found, check next child
                                    IDomainObject chartbodyAction = statementSymbol.GetFirstLinkedObject(RelActionChart);
                                    if (CheckRunSequenceOfChart(chartbodyAction, environment, child, des, aof))
                                        break;
                                    else
                                        return false;
                                }
                                // Only the first symbol with a matching name is handled for each
                                // child.
                                break;
                            }
                        }
                    }
                    childIndex++;
                }
            }
            return true;
        }

        /// <summary>
        /// Move a statement to the index in the run sequence
        /// </summary>
        /// <param name="parent"> Parent object of the given domain object </param>
        /// <param name="domainObject"> Domain object </param>
        /// <param name="index"> Index of the new position </param>
        /// <returns> False if the position could not be changed </returns>
        private bool SetRunSequencePosition(IDomainObject parent, IDomainObject domainObject, int index)
        {
            List<IDomainObject> objectList = new List<IDomainObject>();
            objectList.Add(domainObject);
            ICommandProcessor processor = 
                Tools.GetWorkingContext(parent).DlcManager.Load(CommandProcessorProgId) as ICommandProcessor;
            ICommand command = processor.CreateCommand(CopyMoveCommand);
            command.CommandObjects = new List<object>();
            command.CommandObjects.Add(parent);
            command.Arguments = new NameObjectCollection();
            // The parent is the command object and the list holds only the moved statement. The
            // move places it among the parent's children at DestinationIndex.
            command.Arguments.Add(CmdArgSourceObjects, objectList);
            command.Arguments.Add(CmdArgEffect, CmdArgMove);
            command.Arguments.Add(CmdArgArea, CmdArgChild);
            command.Arguments.Add(CmdArgDestinationIndex, index);
            command = processor.Execute(command);
            // Any return code other than Success is reported as false.
            if (command.CommandResult.ReturnCode == CommandReturnCodes.Success)
            {
                return true;
            }
            return false;
        }
    }
}
