/*
 * Models a chart as a tree: OrderedStatements holds the chart's blocks and subcharts sorted by
 * local sequence number, and each child points back through ParentChart to a root chart. Path,
 * TiaConnectionString, RootChart and ChartIdentifier walk this parent chain, so it must end at a
 * chart with IsRootChart set and no parent. Block lookup by name goes through MapOfBlock, while
 * run order and traversal use OrderedStatements. The traversal methods visit statements in key
 * order and stop early when a visitor returns false.
 */
using Siemens.MC.Drives.Dcc.Common;
using Siemens.MC.Drives.Dcc.Common.Tools;
using System;
using System.Collections.Generic;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.DccLogic.InternalModel.InternalProperties;
using Siemens.MC.Drives.Dcc.DccLogic.Tools;
using Siemens.MC.Drives.Dcc.DccLogic.InternalModel.InternalTools;
using System.Linq;

namespace Siemens.MC.Drives.Dcc.DccLogic.InternalModel.InternalObjects
{
    internal class Chart : Statement, IChart, IEquatable<Chart>
    {
        internal string Optimization { get; set; }
        internal bool Protected { get; set; }
        internal bool IsRootChart { get; set; }
        internal Dictionary<string /* chart name */, Chart> ChartNameToChartMap { get; set; } = new Dictionary<string, Chart>();
        /// <summary>
        /// Keys are unique, so two statements with the same sequence number cannot both be held;
        /// enumeration follows ascending key.
        /// </summary>
        internal SortedList<int /* local sequence area number */, Statement> OrderedStatements { get; set; } = new SortedList<int, Statement>();
        internal List<TextBlock> ListOfTextBlock { get; set; } = new List<TextBlock>();
        /// <summary>
        /// Collects the text blocks of this chart first, then those of its subcharts in pre-order.
        /// </summary>
        public IEnumerable<TextBlock> AllTextBlocks => ChartAndAllSubCharts.SelectMany(chart => chart.ListOfTextBlock);

        internal DynamicKeyDictionary<string /* block name */, Block> MapOfBlock { get; set; } = new DynamicKeyDictionary<string, Block>();

        internal IEnumerable<Block> Blocks => MapOfBlock.Values;

        IEnumerable<IBlock> IChart.Blocks => Blocks;

        /// <summary>
        /// Builds a lazy concatenation: this chart's blocks come first, then each subchart's blocks
        /// recursively; nothing is enumerated until the caller iterates.
        /// </summary>
        internal IEnumerable<Block> AllBlocks
        {
            get
            {
                var blocks = Blocks;
                foreach (var subChart in SubCharts)
                {
                    blocks = blocks.Concat(subChart.AllBlocks);
                }
                return blocks;
            }
        }

        /// <summary>
        /// Returns only subcharts placed in OrderedStatements, in sequence order; charts held only
        /// in ChartNameToChartMap are not included.
        /// </summary>
        internal IEnumerable<Chart> SubCharts => OrderedStatements.Values
            .Where(statement => statement is Chart)
            .Cast<Chart>();

        IEnumerable<IChart> IChart.Subcharts => SubCharts;

        /// <summary>
        /// Builds a pre-order list: this chart, then each subchart followed by its own descendants.
        /// For example, root R with subcharts S1 (containing T) and S2 gives R, S1, T, S2.
        /// </summary>
        public List<Chart> ChartAndAllSubCharts
        {
            get
            {
                List<Chart> result = new List<Chart>();

                result.Add(this);

                foreach (var subChart in SubCharts)
                {
                    result.AddRange(subChart.ChartAndAllSubCharts);

                }

                return result;
            }
        }
        internal UInt16 ChartId { get; set; }
        internal string ChartPosition { get; set; }

        private ChartLayout m_ChartLayout;
        /// <summary>
        /// Created lazily on first read, so the getter never returns null, even after null is
        /// assigned.
        /// </summary>
        internal ChartLayout ChartLayout
        {
            get
            {
                if(m_ChartLayout == null)
                {
                    m_ChartLayout = new ChartLayout();
                }
                return m_ChartLayout;
            }
            set => m_ChartLayout = value;
        }

        /// <summary>
        /// Recurses up to the root: chart "C" under "B" under root "A" yields "A" sep "B" sep "C",
        /// with sep being s_CfcElementSeparator.
        /// </summary>
        internal string TiaConnectionString =>
            IsRootChart ? Name : $"{ParentChart.TiaConnectionString}{InternalModelConstants.s_CfcElementSeparator}{Name}";
        internal UInt16 ParameterBase { get; set; }
        /// <summary>
        /// Recurses through ParentChart until a chart has IsRootChart set; a non-root chart without
        /// a parent throws NullReferenceException.
        /// </summary>
        internal Chart RootChart => IsRootChart ? this : ParentChart.RootChart;
        internal RunTimeGroupSetting DefaultRuntimeGroupSetting { get; set; }
        internal LinkedList<string> GroupPathFromChartContainer { get; set; }
        /// <summary>
        /// Walks ParentChart until it is null, then reverses, so the root's name comes first: root
        /// "R", subchart "S" and this chart "T" give ["R","S","T"].
        /// </summary>
        public List<string> Path
        {
            get
            {
                List<string> tmp = new List<string>();
                var actualChart = this;
                do
                {
                    tmp.Add(actualChart.Name);
                    actualChart = actualChart.ParentChart;
                } while (actualChart != null);

                tmp.Reverse();

                return tmp;
            }
        }

        // parameter number of runtime group used by this chart container is only determined if the runtime 
        // group should be displayed in report. This is done in report only (extension methods).
        // to ensure consistency this method should be used only after runtime groups is assigned. It could be 
        // placed in methods BofToDccLogicConverter.CollectRuntimeGroupParameters, however, only if tracing is
        // enabled.
        internal ushort RuntimeGroupParameterNumber => (ushort)(21100 + ChartId * 5 - 5);

        internal Dictionary<string /* interface name */, ChartInterface> Interfaces { get; set; } = new Dictionary<string, ChartInterface>(); // run time intefaces

        /// <summary>
        /// Lazily yields blocks in ascending sequence order and expands each subchart in place. A
        /// subchart at position 2 therefore contributes all its blocks between the blocks at
        /// positions 1 and 3.
        /// </summary>
        public IEnumerable<Block> BlocksInRunSequenceOrder
        {
            get
            {
                foreach (var statement in OrderedStatements.Values)
                {
                    var blockStatement = statement as Block;
                    var chartStatement = statement as Chart;
                    if (blockStatement != null)
                    {
                        yield return blockStatement;
                    }
                    else if (chartStatement != null)
                    {
                        foreach (var subChartBlock in chartStatement.BlocksInRunSequenceOrder)
                            yield return subChartBlock;
                    }
                }
            }
        }

        /// <summary>
        /// True only when Context implements IDomainObject.
        /// </summary>
        internal bool HasAssociatedDomainObject => Context is Siemens.Welrator.ES.Interfaces.IDomainObject;

        /// <summary>
        /// Subcharts report the root chart's ChartId, so every chart in one tree gets the same
        /// identifier. ChartContainer and its DriveObject must be set.
        /// </summary>
        public ChartIdentifier ChartIdentifier => new ChartIdentifier(ChartContainer.DriveObject.DriveObjectId, RootChart.ChartId);

        #region IEquatable
        /// <summary>
        /// Blocks, subcharts from ChartNameToChartMap, interfaces and text blocks are compared as
        /// collections; OrderedStatements is not compared directly. RootChart and
        /// TiaConnectionString walk the parent chains of both charts.
        /// </summary>
        public bool Equals(Chart other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            if (!Equals(Name, other.Name))
                return false;

            if (!Equals(ChartId, other.ChartId))
                return false;
            if (!Equals(Guid, other.Guid))
                return false;
            if (!Equals(Comment, other.Comment))
                return false;
            if (!Equals(Version, other.Version))
                return false;
            if (!Equals(Author, other.Author))
                return false;
            if (!Equals(CreationDate, other.CreationDate))
                return false;
            if (!Equals(Optimization, other.Optimization))
                return false;
            if (!Equals(ParameterBase, other.ParameterBase))
                return false;
            if (!Equals(Protected, other.Protected))
                return false;
            if (!Equals(DefaultRuntimeGroupSetting, other.DefaultRuntimeGroupSetting))
                return false;
            if (!Equals(ChartLayout, other.ChartLayout))
                return false;
            if (!Equals(LocalSequencePosition, other.LocalSequencePosition))
                return false;
            if (!Equals(IsRootChart, other.IsRootChart))
                return false;
            if (!Equals(RootChart.ChartId, other.RootChart.ChartId))
                return false;
            if (!Equals(TiaConnectionString, other.TiaConnectionString))
                return false;

            if (ChartPartitionNumber.HasValue != other.ChartPartitionNumber.HasValue)
                return false;
            if (ChartPartitionNumber.HasValue)
            {
                if (ChartPartitionNumber.Value != other.ChartPartitionNumber.Value)
                    return false;
            }

            // an empty ListOfBlock is allowed and equals null
            if (!InternalModelUtilities.AreListElementsEqual(MapOfBlock.Values, other.MapOfBlock.Values))
                return false;

            // an empty ListOfSubchart is allowed and equals null
            if (!InternalModelUtilities.AreListElementsEqual(ChartNameToChartMap.Values, other.ChartNameToChartMap.Values))
                return false;

            // an empty ListOfInterface is allowed and equals null
            if (!InternalModelUtilities.AreListElementsEqual(Interfaces.Values, other.Interfaces.Values))
                return false;

            // an empty ListOfTextBlock is allowed and equals null
            if (!InternalModelUtilities.AreListElementsEqual(ListOfTextBlock, other.ListOfTextBlock))
                return false;

            return true;
        }
        #endregion

        #region hashing
        /// <summary>
        /// Uses only ChartContainer and ChartId, and the container's own hash reads
        /// DriveObject.Device.ControlUnit.
        /// </summary>
        public override int GetHashCode()
        {
            return HashCodeHelper.GetXor(new List<object> { ChartContainer, ChartId });
        }

        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            var other = obj as Chart;
            if (other == null) return false;

            return Equals(other);
        }
        #endregion

        public Chart()
        {
            // the LocalSequenceArea of the IChart shall not used as this LocalSequenceArea are between 0 and 30
            LocalSequencePosition = -1;
        }

        IChartContainer IChart.ChartContainer => ChartContainer;
        internal ChartContainer ChartContainer { get; set; }

        /// <summary>
        /// Visits blocks only. Subcharts are accepted without a callback and are entered only when
        /// depthSearch is true.
        /// </summary>
        public bool TraverseBlocks(Func<Block, bool> visitor, bool depthSearch = false)
        {
            return TraverseStatements(visitor, _ => true, depthSearch);
        }

        /// <summary>
        /// Visits subcharts only; blocks pass through an always-true visitor.
        /// </summary>
        public bool TraverseSubchartsInSequenceOrder(Func<Chart, bool> visitor, bool depthSearch = false)
        {
            return TraverseStatements(_ => true, visitor, depthSearch);
        }

        /// <summary>
        /// Statements are visited in ascending sequence order, and the first false from either
        /// visitor stops the whole walk and returns false. With depthSearch, each subchart is
        /// visited before its own statements, which are walked before the next sibling. Without it,
        /// nested content is not reached.
        /// </summary>
        public bool TraverseStatements(Func<Block, bool> blockVisitor, Func<Chart, bool> subchartVisitor, bool depthSearch = false)
        {
            foreach (var statement in OrderedStatements.Values)
            {
                var block = statement as Block;
                if (block != null)
                {
                    if (!blockVisitor(block)) 
                        return false; // block visitor failed
                    continue; // successfully visited block, go on with next one
                }
                
                var subchart = statement as Chart;
                if (subchart != null)
                {
                    if (!subchartVisitor(subchart)) 
                        return false; // subchart visitor failed
                    
                    if (depthSearch && !subchart.TraverseStatements(blockVisitor, subchartVisitor, depthSearch)) 
                        return false; // depthSearch asked for and traversal failed
                }
            }
            return true;
        }

        /// <summary>
        /// Throws NotSupportedException on every read.
        /// </summary>
        public IEnumerable<IChartPartition> ChartPartitions => throw new NotSupportedException();

        /// <summary>
        /// Joins Path with "/", e.g. "R/S/T".
        /// </summary>
        internal string GetPathString()
        {
            return String.Join("/", Path);
        }
    }
}
