/*
 * Gives chart roles their shared Openness behaviour. It maps property names to adapters that read
 * and write the chart, routes command IDs to handlers, and answers the Blocks, Subcharts and
 * Partitions relations and child creation through abstract hooks that derived roles fill in.
 * Creating a block takes two steps: ClassifyInitializers splits the incoming initializers by the
 * keys of s_BlockAspectMap, and MapOpennessChildInfoToBlockInfo turns the split-off part into
 * block resolution aspects for CreateNewBlock. The parent role is the parent chart if there is
 * one, else the chart container. A chart is moved by moving its program through the function
 * charts frame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.CommonObjectIdService;
using Siemens.Automation.CommonServices.Diagnostic;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.DccLogic.Common.ESAdapter;
using Siemens.MC.Drives.Dcc.DccLogic.Common.Interfaces;
using Siemens.MC.Drives.Dcc.DccLogic.Export;
using Siemens.MC.Drives.Dcc.Openness.DccExceptions;
using Siemens.MC.Drives.Dcc.Openness.PropertyAdapters;
using Siemens.Welrator.ES.ErrorHandling;

namespace Siemens.MC.Drives.Dcc.Openness.Roles
{
    /// <summary>
    /// Proxy role for charts.
    /// This class is used by roles that refer to a chart or a chart container.
    /// Chart container roles refer to the root chart of the active program.
    /// </summary>
    internal abstract class ChartRoleBase : ExportableRoleBase<IChart>
    {
        protected ChartRoleBase(IChart chart, IWorkingContext workingContext, IBrowsable parentCacheInitializer = null)
            : base(chart, workingContext, parentCacheInitializer)
        { }

        /// <summary>
        /// Names are matched case-sensitively, and an unknown name yields null. A new adapter is
        /// built on every call; it holds no value of its own but reads the chart through this role,
        /// so it always sees current state. PositionX and PositionY share one adapter type, told
        /// apart by the bool (true for X).
        /// </summary>
        public override IDccPropertyAdapter InternalGetPropertyAdapter(string propertyName)
        {
            switch (propertyName)
            {
                case "Name":
                    return new ChartNameAdapter(this);

                case "Comment":
                    return new ChartCommentAdapter(this);

                case "VerticalSheets":
                    return new ChartVerticalSheetsPropertyAdapter(this);

                case "HorizontalSheets":
                    return new ChartHorizontalSheetsPropertyAdapter(this);

                case "PositionX":
                    return new StatementPositionAdapter(true, this);

                case "PositionY":
                    return new StatementPositionAdapter(false, this);

                case "Partition":
                    return new StatementPartitionAdapter(this);

                default:
                    return null;
            }
        }

        public override CommandResult Execute(ICommand command)
        {
            // Checked before CommandID is read, so a null command fails here rather than with a
            // null reference.
            ArgumentForSQ.VerifyNotNull(command, "command");

            switch (command.CommandID)
            {
                case "Openness.OptimizeRunSequence":
                    return OptimizeRunSequence(command);

                case "Common.Delete":
                    return ExecuteDeleteChart(command);

                case "Openness.Export":
                    return ExecuteExport(command);
                case "Openness.MoveInRuntimeSequence":
                    return MoveInRuntimeSequence(command);

                case "Openness.SetAsPredecessor":
                    return SetAsPredecessor(command);

                // The run-sequence query and the editor display take no arguments from the
                // command.
                case "Openness.GetRunSequence":
                    return GetRunSequence();

                case "Openness.ShowDccEditor":
                    return ShowEditor();

                // Any other ID goes to the base class's Execute.
                default:
                    return base.Execute(command);
            }
        }

        protected abstract CommandResult OptimizeRunSequence(ICommand command);

        protected abstract CommandResult SetAsPredecessor(ICommand command);

        protected abstract CommandResult ExecuteDeleteChart(ICommand command);

        /// <summary>
        /// Creation hooks report their outcome as IEsResult and hand back the new role through the
        /// out parameter; only block creation receives resolution information.
        /// </summary>
        protected abstract IEsResult CreateNewChart(out RoleBase chartRole);

        protected abstract IEsResult CreateNewBlock(IDictionary<string, object> childResolutionInformation,
            out RoleBase blockRole);

        protected abstract IEsResult CreateNewPartition(out RoleBase partitionRole);

        /// <summary>
        /// In GetRelatedObjects, RoleBase resolves Parent before this is asked. Null here marks a
        /// relation this role does not define.
        /// </summary>
        protected override IEnumerable<IDccRole> GetRoleSpecificRelatedObjectsIfDefined(string relationName)
        {
            switch (relationName)
            {
                case "Blocks": return GetBlocks();
                case "Subcharts": return GetSubcharts();
                case "Partitions": return GetPartitions();
                default: return null;
            }
        }

        protected override IEsResult CreateChild(string aggregationName,
            IDictionary<string, object> childResolutionInformation, out RoleBase createdObject)
        {
            // Aggregation names match the relation names above. Only Blocks forwards
            // childResolutionInformation, and unknown names go to the base implementation.
            switch (aggregationName)
            {
                case "Subcharts": return CreateNewChart(out createdObject);
                case "Blocks":
                    return CreateNewBlock(childResolutionInformation, out createdObject);
                case "Partitions": return CreateNewPartition(out createdObject);
                default:
                    return base.CreateChild(aggregationName, childResolutionInformation, out createdObject);
            }
        }

        protected abstract IEnumerable<IDccRole> GetSubcharts();

        protected abstract IEnumerable<IDccRole> GetBlocks();

        protected abstract IEnumerable<IDccRole> GetPartitions();

        /// <summary>
        /// Fixed name for every chart role, overriding RoleBase's GetType().FullName, so all
        /// subclasses report the same type name.
        /// </summary>
        public override string TypeName => "Siemens.MC.Drives.Dcc.Openness.Roles.DriveControlChartRole";

        protected override IBrowsable GetParentRole()
        {
            // A chart with no parent chart is wrapped by its chart container's role; otherwise the
            // parent chart is wrapped as a ChartRole.
            var parentChart = DccObject.Chart;
            return parentChart != null ? (IBrowsable)WrapChartInRole(parentChart) : WrapChartContainerInRole(DccObject.ChartContainer);
        }

        protected abstract ChartContainerRole WrapChartContainerInRole(IChartContainer chartContainer);

        protected abstract ChartRole WrapChartInRole(IChart chart);

        /// <summary>
        /// Exports only this chart, as a one-element list, with the current export options, then
        /// converts the exporter's result into a CommandResult.
        /// </summary>
        protected override CommandResult Export(string filePath)
        {
            var chartInfos = new List<IChart> {DccObject};
            return Utilities.CreateCommandResult(
                DccChartExporter.Export(WorkingContext, filePath, chartInfos, ExportOptions.Current), WorkingContext);
        }

        protected abstract CommandResult GetRunSequence();

        protected abstract CommandResult ShowEditor();

        /// <summary>
        /// The keys of this map decide which initializers count as block resolution information in
        /// ClassifyInitializers, and MapOpennessChildInfoToBlockInfo looks each key up here.
        /// </summary>
        public static readonly IDictionary<string, IChildResolutionAspectEnum<IBlock>> s_BlockAspectMap =
            new Dictionary<string, IChildResolutionAspectEnum<IBlock>>
            {
                {
                    "BlockType",
                    new BlockResolutionAspectBoxedEnum(BlockResolutionAspect.BlockTypeName)
                },
                {
                    "LibraryName",
                    new BlockResolutionAspectBoxedEnum(BlockResolutionAspect.LibraryName)
                }
            };

        protected static ChildResolutionInformation<IBlock> MapOpennessChildInfoToBlockInfo(
            IDictionary<string, object> childResolutionInformation)
        {
            // The indexer throws KeyNotFoundException for any key missing from s_BlockAspectMap,
            // so the input must hold only BlockType and LibraryName entries, as
            // ClassifyInitializers yields them. Values pass through unchanged.
            return new ChildResolutionInformation<IBlock>(childResolutionInformation.ToDictionary(kvp =>
                    {
                        return s_BlockAspectMap[kvp.Key];
                    }, kvp => kvp.Value));
        }

        /// <summary>
        /// Classifies the initializers passed to the constructor by
        /// checking whether they are plain property initializers, or child resolution information.
        /// </summary>
        /// <param name="allInitializers">An unspecific collection of initializers, which might also contain child resolution information.</param>
        /// <param name="initializedProperties">All initializers that are simple properties.</param>
        /// <param name="childResolutionInformation">All initializers that are child resolution information.</param>
        protected override void ClassifyInitializers(IDictionary<string, object> allInitializers,
            out IDictionary<string, object> initializedProperties,
            out IDictionary<string, object> childResolutionInformation)
        {
            // Groups initializers by whether their key is in s_BlockAspectMap. A lookup returns an
            // empty group for a missing key, so both outputs are always set, possibly empty.
            // Example: Name and BlockType initializers give properties {Name} and child
            // information {BlockType}.
            var classifiedInitializationInformation = allInitializers.ToLookup(
                    initializer => s_BlockAspectMap.ContainsKey(initializer.Key));
            childResolutionInformation = classifiedInitializationInformation[true].ToDictionary();
            initializedProperties = classifiedInitializationInformation[false].ToDictionary();
        }

        private CommandResult MoveInRuntimeSequence(ICommand command)
        {
            // uchart only supporting move
            uint nIndex;
            try
            {
                // The index must convert to an unsigned 32-bit value. Format, cast and overflow
                // errors, such as a negative number, become OperationNotSupported.
                nIndex = Convert.ToUInt32(Utilities.TryGetCommandParameter(command, "index")); //UInt32 : Index Command
            }
            catch (Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is OverflowException)
            {
                return Utilities.CreateCommandResult(SinamicsResult.OperationNotSupported, WorkingContext);
            }

            // Only UChart charts can be moved; any other chart returns OperationNotSupported.
            UChart uChart = DccObject as UChart;
            if (uChart == null)
            {
                return Utilities.CreateCommandResult(SinamicsResult.OperationNotSupported, WorkingContext);
            }

            // The function charts frame performs the move itself.
            var frame = Siemens.MC.Drives.Dcc.Common.Tools.Utilities.LoadFunctionChartsFrame(WorkingContext);
            Siemens.Welrator.ES.Interfaces.IDomainObject targetContainer;
            if (uChart.IsRootChart)
            {
                // It must take resource as its target container since only resource's root chart support movement in root FC 
                targetContainer = uChart.ResourceObject;
            }
            else
            {
                // It must take corresponding program object as its target container since only program supports move command
                // It could not take Lchart as it target container otherwise as long as Lchart operatorate on data block the movement would fail
                targetContainer = uChart.ParentChart.Program;
            }

            // The chart's own program is what gets moved, into the chosen container at the given
            // index. The index is turned back to int here, outside the try, so a value above
            // int.MaxValue throws OverflowException.
            var args = new Siemens.Welrator.FunctionCharts.Logic.Interfaces.CopyMoveParams(new List<Siemens.Welrator.ES.Interfaces.IDomainObject>() { uChart.Program }, (Siemens.Welrator.ES.Interfaces.IDomainObject)targetContainer, Convert.ToInt32(nIndex));
            var result = frame.Move(args);
            // A failed frame result is passed through; success is reported as SinamicsResult.Ok
            // rather than the frame's own result.
            if (!result.IsOK)
            {
                return Utilities.CreateCommandResult(result, WorkingContext);
            }
            return Utilities.CreateCommandResult(SinamicsResult.Ok, WorkingContext);
        }
    }
}
