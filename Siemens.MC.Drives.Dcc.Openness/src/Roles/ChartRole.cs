/*
 * Role for an editable chart that carries out chart commands: optimizing and reading the run
 * sequence, setting an insert position, deleting, and opening the editor. It also builds child
 * roles for subcharts, blocks and partitions. Most operations cast the wrapped object to UChart or
 * to a capability interface and turn the returned engineering result into a CommandResult. New
 * child roles get this role as their parent cache initializer, while the Wrap methods build roles
 * without a parent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices;
using Siemens.MC.Drives.Dcc.Common.Base;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.Openness.DccExceptions;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Utilities = Siemens.MC.Drives.Dcc.Openness.Utilities;

namespace Siemens.MC.Drives.Dcc.Openness.Roles
{
    internal class ChartRole : ChartRoleBase
    {
        #region Constructors
        #region Constructors

        public ChartRole(IChart chart, IWorkingContext workingContext, IBrowsable parentCacheInitializer = null)
            : base(chart, workingContext, parentCacheInitializer)
        {
        }

        #endregion
        #endregion

        #region Overrides of ObjectRole<DccChart>
        #region Overrides of ChartRoleBase<DccChart>

        /// <summary>
        /// Runs the optimize command on the chart's program through the command processor resolved
        /// from the working context. With no processor, the result is an unrecoverable error.
        /// </summary>
        protected override CommandResult OptimizeRunSequence(ICommand command)
        {
            ICommandProcessor commandProcessor;
            WorkingContext.DlcResolver.TryGet(out commandProcessor);
            if (commandProcessor == null)
            {
                return new CommandResult(CommandReturnCodes.UnrecoverableError);
            }

            var chart = DccObject as UChart;
            var dccCfcGraphSource = chart?.Program;
            if (dccCfcGraphSource == null)
            {
                throw new NotImplementedException("The separation is not complete yet, and a legacy type had to be assumed, which failed!");
            }

            const string wiringEditorId =
                "Siemens.MC.Drives.Dcc.DccLogic.SinamicsTarget.CfcEditor.WiringEditor";

            var editableObject = dccCfcGraphSource;
            var openWiringEditorCommand = commandProcessor.CreateCommand("FunctionCharts.OptimizeChart");
            // The program is passed both as the command object and as the Root argument, and the
            // ViewId names the wiring editor view.
            openWiringEditorCommand.CommandObjects = new List<object> { editableObject };
            openWiringEditorCommand.Arguments["ViewId"] = wiringEditorId;
            openWiringEditorCommand.Arguments["Root"] = editableObject;

            CommandResult returnValue = commandProcessor.Execute(openWiringEditorCommand).CommandResult;

            // A recoverable error is reported again as a DccException built from the feedback
            // service's last message. Its service ID, message ID and dynamic parameters, converted
            // to strings, are carried over, so the caller sees that message. Every other result is
            // returned unchanged.
            if (returnValue.ReturnCode.HasFlag(CommandReturnCodes.RecoverableError))
            {
                IFeedbackService feedbackService =
                    WorkingContext.DlcManager.Load(DlcServiceIds.s_FeedbackService) as IFeedbackService;
                IMessageCell feedback = feedbackService.DefaultContext.LastMessage;

                RecoverableException recoverableException =
                    new DccException(
                        feedback.Id.ServiceId,
                        feedback.Id.MessageId,
                        feedback.DynamicParameters.Select(param => (MultilingualText) param.ToString()).ToArray());

                return new CommandResult(CommandReturnCodes.RecoverableError, null, recoverableException);
            }

            return returnValue;
        }

        protected override CommandResult SetAsPredecessor(ICommand command)
        {
            // Charts without a statement cannot become an insert position and report
            // OperationNotSupported.
            IStatement chartStatement = ((UChart)DccObject).ChartStatement;
            if (chartStatement == null)
            {
                return Utilities.CreateCommandResult(SinamicsResult.OperationNotSupported, WorkingContext);
            }

            // Setting runs only when the can-set check passes. Either way, the last result is the
            // one converted, so a refused check is reported as is.
            IEsResult theResult = chartStatement.CanSetAsInsertPosition();
            if (theResult.IsOK)
            {
                theResult = chartStatement.SetAsInsertPosition();
            }

            return Utilities.CreateCommandResult(theResult, WorkingContext);
        }

        protected override CommandResult ExecuteDeleteChart(ICommand command)
        {
            // Only objects that implement IDeletable can be deleted. The result is converted using
            // the command's working context, not the role's. Any other object gives an
            // unrecoverable error.
            var deletableContainer = DccObject as IDeletable;
            if (deletableContainer != null)
            {
                IEsResult deleteResult = deletableContainer.Delete() as IEsResult;
                return Utilities.CreateCommandResult(deleteResult, command.WorkingContext);
            }

            return new CommandResult(CommandReturnCodes.UnrecoverableError);
        }

        protected override IEnumerable<IDccRole> GetSubcharts()
        {
            // Select is deferred, so each enumeration creates new role instances for the current
            // subcharts. The same holds for blocks and partitions below.
            return DccObject.Subcharts.Select(chart => new ChartRole(chart, WorkingContext, this));
        }

        protected override IEnumerable<IDccRole> GetBlocks()
        {
            return DccObject.Blocks.Select(block => new DccBlockRole(block, WorkingContext, this));
        }

        protected override IEnumerable<IDccRole> GetPartitions()
        {
            return DccObject.ChartPartitions.Select(partition => new DccChartPartitionRole(partition, WorkingContext, this));
        }

        protected override IEsResult CreateNewChart(out RoleBase chartRole)
        {
            // Cleared first so the out value is null on every failure path.
            chartRole = null;

            var chartCreator = DccObject as IChildCreator<IChart>;
            if (chartCreator != null)
            {
                IChart newChart;
                // A failed creation result is returned without building a role. Objects that
                // cannot create chart children report OperationNotSupported.
                IEsResult creationResult = chartCreator.CreateChild(out newChart, null) as IEsResult;
                if (!creationResult.IsOK)
                {
                    return creationResult;
                }

                chartRole = new ChartRole(newChart, WorkingContext, this);
                return SinamicsResult.Ok;
            }

            return SinamicsResult.OperationNotSupported;
        }

        protected override IEsResult CreateNewBlock(
            IDictionary<string, object> childResolutionInformation,
            out RoleBase blockRole)
        {
            blockRole = null;

            var blockCreator = DccObject as IChildCreator<IBlock>;
            if (blockCreator != null)
            {
                // Openness child information is mapped into block resolution information before
                // the block is created.
                ChildResolutionInformation<IBlock> resolutionInfos
                    = MapOpennessChildInfoToBlockInfo(childResolutionInformation);

                IBlock newDccBlock;
                IEsResult creationResult = (IEsResult)blockCreator.CreateChild(out newDccBlock, resolutionInfos);
                if (!creationResult.IsOK)
                {
                    return creationResult;
                }

                blockRole = new DccBlockRole(newDccBlock, WorkingContext, this);
                return SinamicsResult.Ok;
            }

            return SinamicsResult.OperationNotSupported;
        }

        protected override IEsResult CreateNewPartition(out RoleBase partitionRole)
        {
            UChart chart = DccObject as UChart;
            partitionRole = null;
            // Partition creation goes through a static factory on UChartPartition, using the chart
            // as a UChart.
            IEsResult creationResult = UChartPartition.CreatePartition(chart, out var createdChartPartition);
            if (!creationResult.IsOK)
            {
                return creationResult;
            }

            partitionRole = new DccChartPartitionRole(createdChartPartition, WorkingContext, this);
            return SinamicsResult.Ok;
        }

        protected override ChartContainerRole WrapChartContainerInRole(IChartContainer chartContainer)
        {
            return new ChartContainerRole(chartContainer, WorkingContext);
        }

        protected override ChartRole WrapChartInRole(IChart chart)
        {
            return new ChartRole(chart, WorkingContext);
        }

        protected override CommandResult GetRunSequence()
        {
            // Run sequence collected by walking the chart's statements in sequence order. Each
            // block and each subchart is appended as a new role in the order visited. Both
            // callbacks return true for every item.
            var runSequence = new BrowsableCollection(BrowsableCollectionBehavior.None);

            Func<IBlock, bool> blockAction = block =>
            {
                DccBlockRole blockRole = new DccBlockRole(block, WorkingContext, this);
                runSequence.Add(blockRole);
                return true;
            };

            Func<IChart, bool> chartAction = chart =>
            {
                ChartRole chartRole = new ChartRole(chart, WorkingContext, this);
                runSequence.Add(chartRole);
                return true;
            };

            ((UChart)DccObject).TraverseStatementsInSequenceOrder(blockAction, chartAction);

            // The collected sequence is returned as the result's data with an OK status.
            return Utilities.CreateCommandResult(SinamicsResult.Ok, WorkingContext, runSequence);
        }

        #endregion

        protected override CommandResult ShowEditor()
        {
            var chart = (UChart)DccObject;
            const string viewingContextDlcId = "Siemens.Automation.Openness.Services.ViewWorkingContext";
            // Opens the editor through the command processor of the view working context loaded by
            // its service ID. If that context is null, nothing is opened and the result is still
            // OK.
            var ctx = ((IWorkingContextProvider) WorkingContext.DlcManager.Load(viewingContextDlcId)).WorkingContext;

            if (ctx != null)
            {
                var commandProcessor = Common.Tools.Utilities.LoadCommandProcessor(ctx);

                string cmdId = BasicCommandIds.s_ApplicationEditObject;
                var cmd = commandProcessor.CreateCommand(cmdId, new List<object> { chart.Program });
                var openCommandResult = commandProcessor.Execute(cmd);

                // Any return code other than Success, including partial or recoverable codes, is
                // reported as OperationNotSupported.
                if (openCommandResult.CommandResult.ReturnCode !=
                    CommandReturnCodes.Success)
                {
                    return Utilities.CreateCommandResult(SinamicsResult.OperationNotSupported, WorkingContext);
                }
            }

            return Utilities.CreateCommandResult(SinamicsResult.Ok, WorkingContext);
        }
        #endregion
    }
}
