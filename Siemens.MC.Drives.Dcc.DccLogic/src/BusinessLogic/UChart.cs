/*
 * Wraps a Program domain object of the engineering model as a DCC chart, giving access to its
 * layout, identity, blocks, subcharts, interfaces, external variables and stored target
 * attributes. Most properties read or write the underlying domain objects on each access and build
 * fresh wrapper objects; the core attribute set is the only value cached. A root chart's parent is
 * a declarations object, and such charts own the chart id, the chart and parameter GUIDs, block
 * address data, the runtime group task and the DCC drive object part. Nested charts keep their
 * placement on their inclusion statement, and several root-level values are read through
 * URootChart even from a nested chart. The engineering hooks OnCreateCheck, OnCreate,
 * OnChangeAttributeName and OnDelete do their root-only work after shared steps, and run-sequence
 * traversals are delegated to UStatement.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.UI.Controls.Grid;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Bico;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Utilities;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.DccLogic.Common.ESAdapter;
using Siemens.MC.Drives.Dcc.DccLogic.SdrServices;
using Siemens.MC.Drives.Dcc.DccLogic.UI;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.Common.Upload;
using Siemens.MC.Drives.Dcc.DccLogic.CommandExecutors;
using Siemens.MC.Drives.Dcc.DccLogic.CoreModel;
using Siemens.MC.Drives.Dcc.DccLogic.LibraryManagement.Logic;
using Siemens.MC.Drives.Dcc.DccLogic.ParameterManagement;
using Siemens.MC.Drives.Dcc.DccLogic.Tools;
using static Siemens.MC.Drives.Dcc.DccLogic.Common.SinamicsResult;
using DccConstants = Siemens.MC.Drives.Dcc.DccLogic.Common.DccConstants;
using Utilities = Siemens.MC.Drives.Dcc.Common.Tools.Utilities;

namespace Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic
{
    /// <summary>
    /// Identity is the wrapped Program domain object, so two instances built over the same program
    /// compare equal and can be created freely. Root-or-nested status is fixed in the constructor.
    /// </summary>
    internal class UChart : IChart, IDccObject, IDccStatement, IDeletable, IChildCreator<IChart>, IChildCreator<IBlock>
    {
        // Limited by SDR binary format, since chart id is in upper nibble only
        private const int MAX_CHART_NESTING_DEPTH = 8;

        /// <summary>
        /// Used only as the initial capacity of the list built by Path; that list still grows if
        /// charts are nested more deeply.
        /// </summary>
        private const int MAX_PATH_DEPTH = 10;

        /// <summary>
        /// Passed to RtgTimeSliceSettings in OnCreate, so a newly created root chart's runtime
        /// group is bound to this time slice index.
        /// </summary>
        private const int REACTIVE_CONTROL_TIME_SLICE_INDEX = 1001;

        /// <summary>
        /// Keys used by the IBlock child creator to read the required block type name and the
        /// optional library name from the resolution information.
        /// </summary>
        private static readonly BlockResolutionAspectBoxedEnum s_BlockTypeNameAspect = BlockResolutionAspect.BlockTypeName;
        private static readonly BlockResolutionAspectBoxedEnum s_LibraryNameAspect = BlockResolutionAspect.LibraryName;

        /// <summary>
        /// The wrapped Program domain object; it is set once in the constructor and is the basis
        /// for Equals and GetHashCode.
        /// </summary>
        private readonly IDomainObject m_Program;
        /// <summary>
        /// Lazily filled cache for CoreAttributeSet; it is null until the first access.
        /// </summary>
        private ICoreAttributes m_CoreAttributeSet;

        /// <summary>
        /// Resolved through URootChart, so a nested chart reports its root's id. Reading .Value on
        /// a null id throws InvalidOperationException, so check HasChartId first when no id may be
        /// assigned yet.
        /// </summary>
        public byte RootChartId => GetRootChartId().Value;

        [PropertyGridAccessibility(false)]
        public bool HasChartId => GetRootChartId() != null;

        /// <summary>
        /// Convert.ToBoolean turns a null attribute into false, so a program without the ReadOnly
        /// attribute counts as unprotected.
        /// </summary>
        public bool Protected => Convert.ToBoolean(Program.GetAttribute(DomainObjectIds.Program.Attributes.ReadOnly));

        /// <summary>
        /// Any protection mode other than KnowHowProtectionOff counts as know-how protected.
        /// </summary>
        public bool IsChartKnowHowProtected => CoreAttributeSet.Protection != ProtectionMode.KnowHowProtectionOff;

        public string Optimization => Convert.ToString(Program.GetAttribute(DomainObjectIds.Program.Attributes.Optimizable));

        public PageSize PageSize => (PageSize)CfcBody.GetAttribute(DomainObjectIds.Cfc.Attributes.PageSize);

        /// <summary>
        /// Lazily yields a new UChartPartition for each partition linked to the CFC body, on every
        /// enumeration.
        /// </summary>
        public IEnumerable<UChartPartition> ChartPartitions
        {
            get
            {
                foreach (IDomainObject chartPartitionDo in Partitions)
                {
                    yield return new UChartPartition(chartPartitionDo);
                }
            }
        }

        IEnumerable<IChartPartition> IChart.ChartPartitions => ChartPartitions;

        /// <summary>
        /// A root chart has no inclusion statement of its own, so its partition id reads as 0 and
        /// writes are ignored; nested charts store it on ChartStatement.
        /// </summary>
        public byte PartitionId
        {
            get
            {
                if (IsRootChart) return 0;
                return Convert.ToByte(ChartStatement.GetAttribute(DomainObjectIds.ProgramInclusion.Attributes.PartitionId));
            }

            set
            {
                if (IsRootChart) return;

                ChartStatement.SetAttribute(DomainObjectIds.ProgramInclusion.Attributes.PartitionId, value);
            }
        }

        /// <summary>
        /// Same root-chart rule as PartitionId: a root chart reads as (0, 0) and ignores writes.
        /// </summary>
        public Point Location
        {
            get
            {
                if (IsRootChart) return new Point(0, 0);
                    return (Point)ChartStatement.GetAttribute(DomainObjectIds.ProgramInclusion.Attributes.Location);
            }

            set
            {
                if (IsRootChart) return;

                ChartStatement.SetAttribute(DomainObjectIds.ProgramInclusion.Attributes.Location, value);
            }
        }

        /// <summary>
        /// Each setter reads Location and writes a new Point that changes only one axis; for a root
        /// chart the write is ignored.
        /// </summary>
        int IDccStatement.PositionX
        {
            get => Location.X;
            set => Location = new Point(value, Location.Y);
        }

        int IDccStatement.PositionY
        {
            get => Location.Y;
            set => Location = new Point(Location.X, value);
        }
        /// <summary>
        /// Unlike Location and PartitionId, this has no root-chart guard and goes straight to
        /// ChartStatement.
        /// </summary>
        public Size Size
        {
            get => (Size) ChartStatement.GetAttribute(DomainObjectIds.ProgramInclusion.Attributes.Size);
            set => ChartStatement.SetAttribute(DomainObjectIds.ProgramInclusion.Attributes.Size, value);
        }

        /// <summary>
        /// The setter raises FailedResultException when the CFC body rejects the value, so callers
        /// do not need to check a result.
        /// </summary>
        public int Columns
        {
            get => Convert.ToInt32(CfcBody.GetAttribute(DomainObjectIds.Cfc.Attributes.Columns));
            set
            {
                IEsResult result = CfcBody.SetAttribute(DomainObjectIds.Cfc.Attributes.Columns, value);
                if (!result.IsOK) throw new FailedResultException(result);
            }
        }

        public int Rows
        {
            get => Convert.ToInt32(CfcBody.GetAttribute(DomainObjectIds.Cfc.Attributes.Rows));
            set
            {
                IEsResult result = CfcBody.SetAttribute(DomainObjectIds.Cfc.Attributes.Rows, value);
                if (!result.IsOK) throw new FailedResultException(result);
            }
        }

        /// <summary>
        /// The margin mode, size and line count are read-only views of the CFC body attributes.
        /// </summary>
        public MarginMode MarginMode => (MarginMode)CfcBody.GetAttribute(DomainObjectIds.Cfc.Attributes.MarginMode);

        public int MarginSize => Convert.ToInt32(CfcBody.GetAttribute(DomainObjectIds.Cfc.Attributes.MarginSize));

        public int MarginLines => Convert.ToInt32(CfcBody.GetAttribute(DomainObjectIds.Cfc.Attributes.MarginLines));

        /// <summary>
        /// 16-Bit Id - Consists of the ROOT CHART-ID(most significant Byte / Upper Nibble)
        /// DO - Id(least significant Byte / Lower Nibble)
        /// Example: CHART-ID = 1. DO-Id = 4. ==> 16-Bit ID = 0x0104
        /// </summary>
        public ushort RootChartIdDoId
        {
            // The drive object id is checked for the upper bound and for the two reserved ids
            // before the value is built; any failed check throws and no id is returned.
            get
            {
                Argument.VerifyTrue(DriveObject.DriveObjectId < 255, "The drive object id must be under 255"); //Max Value is 254 (not 255)
                Argument.VerifyTrue(DriveObject.DriveObjectId != 63, "The drive object id cannot be 63"); //63 is the Id of the Edge. No Drive object is allowed to have Id 63
                Argument.VerifyTrue(DriveObject.DriveObjectId != 0, "The drive object id cannot be 0"); //0  is the ID of the Control Unit. The DO-ID is a 1 based index

                // The root chart id is shifted into the high byte and the system DO id is ORed
                // into the low byte; for example, root chart id 2 and SysDoId 5 give 0x0205. The
                // range checks above test DriveObjectId, while the low byte comes from SysDoId.
                return (ushort)(0 | (ushort)((ushort)RootChartId << 8) | DriveObject.SysDoId);
            }
        }

        /// <summary>
        /// The setter validates the name with UStatement.ValidateName and writes it only if
        /// validation passed. A failure at either step throws FailedResultException, so the program
        /// keeps its old name.
        /// </summary>
        public string Name
        {
            get => m_Program.Name;
            set
            {
                IEsResult result = UStatement.ValidateName(value);

                if (result.IsOK) result = m_Program.SetAttribute(DomainObjectIds.Program.Attributes.Name, value);
                if (!result.IsOK) throw new FailedResultException(result);
            }
        }

        public UDriveObject DriveObject => UChartContainer.DriveObject;

        /// <summary>
        /// Climbs from the program's parent until it reaches an object of Resource type. It returns
        /// null when no such ancestor exists, which later breaks UChartContainer and DriveObject.
        /// </summary>
        public IDomainObject ResourceObject
        {
            get
            {
                IDomainObject resourceObject = m_Program.GetParent();

                while (resourceObject != null && !resourceObject.GetObjectType().IsTypeOf(DomainObjectIds.Resource.Type))
                {
                    resourceObject = resourceObject.GetParent();
                }

                return resourceObject;
            }
        }

        /// <summary>
        /// Returns a wrapper only when the direct parent is itself a program. A root chart's parent
        /// is the declarations object, so a root chart gets null here and through
        /// IDccStatement.Chart.
        /// </summary>
        public UChart ParentChart {
            get
            {
                var parent = m_Program.GetParent();
                return IsChart(parent) ? new UChart(parent) : null;
            }
        }

        IChart IDccStatement.Chart => ParentChart;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IDomainObject Program => m_Program;

        /// <summary>
        /// Casts the program to IBrowsingMaster, so this throws InvalidCastException for a program
        /// that does not implement that interface.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public UProxyData ProxyData => new UProxyData(((IBrowsingMaster)m_Program).ProxyCoreObject);
        
        /// <summary>
        /// Fixed in the constructor from the parent's type and never changed afterwards.
        /// </summary>
        public Boolean IsRootChart { get; private set; }

        public IDomainObject ExternalVarDeclaration => m_Program.GetLinkedObject(DomainObjectIds.Program.Relations.ExternalVarDeclaration);

        public IDomainObject ChartInterfacesDeclaration
        {
            get
            {
                return m_Program.GetLinkedObject(DomainObjectIds.Program.Relations.IOVarDeclaration);
            }
        }

        /// <summary>
        /// Yields a UChartInterface for each IO variable linked to the interface declaration; a
        /// missing declaration object makes the enumeration fail.
        /// </summary>
        public IEnumerable<UChartInterface> ChartInterfaces
        {
            get
            {
                foreach (IDomainObject chartInterfaceDo in ChartInterfacesDeclaration.EnumerateLinkedObjects(DomainObjectIds.IOVarDeclaration.Relations.IOVariables))
                {
                    yield return new UChartInterface(chartInterfaceDo);
                }
            }
        }

        public IDomainObject DefaultRuntimeGroup => Program.GetLinkedObject(DomainObjectIds.Program.Relations.AssociatedTask);

        /// <summary>
        /// Stored as a string in the target attribute set. Guid.Parse throws if the attribute is
        /// absent or malformed; OnCreate assigns a new value for root charts.
        /// </summary>
        public Guid ChartGuid
        {
            get => Guid.Parse((string) m_Program.GetCustomAttributeSet(DomainObjectIds.Program.AttributeSets.TargetAttributes).GetAttribute("DriveObjectDccPartGuid"));
            set => m_Program.GetCustomAttributeSet(DomainObjectIds.Program.AttributeSets.TargetAttributes).SetAttribute("DriveObjectDccPartGuid", value.ToString());
        }

        /// <summary>
        /// True whenever the DriveObjectDccPartGuid attribute exists, whatever its content.
        /// </summary>
        public Boolean IsDcc => m_Program.GetCustomAttributeSet(DomainObjectIds.Program.AttributeSets.TargetAttributes).GetAttribute("DriveObjectDccPartGuid") != null;

        /// <summary>
        /// Always read from and written to the root chart's program, so all charts of one tree
        /// share a single parameter GUID. A missing or unparsable value reads as Guid.Empty instead
        /// of throwing.
        /// </summary>
        public Guid ParameterGuid
        {
            get
            {
                var parameterGuidString = URootChart.Program.GetCustomAttributeSet(DomainObjectIds.Program.AttributeSets.TargetAttributes).GetAttribute("ParameterGuid") as string;
                Guid parameterGuid;
                if (!string.IsNullOrEmpty(parameterGuidString) && Guid.TryParse(parameterGuidString, out parameterGuid))
                {
                    return parameterGuid;
                }
                else
                {
                    return Guid.Empty;
                }
            }

            // Private: written only in OnCreate and UpdateParameterGuid.
            private set => URootChart.Program.GetCustomAttributeSet(DomainObjectIds.Program.AttributeSets.TargetAttributes).SetAttribute("ParameterGuid", value.ToString());
        }
        /// <summary>
        /// Unlike ParameterGuid, the block address data is kept on this chart's own program;
        /// OnCreate initialises it only for root charts through BlockAddressHandler.
        /// </summary>
        public byte[] BlockAddressArray
        {
            // Note: Needs to use same attribute name otherwise dcc handling of older project may be broken
            get => (m_Program.GetCustomAttributeSet(DomainObjectIds.Program.AttributeSets.TargetAttributes).GetAttribute("BlockAddressArray") as IBinaryData).ReadToArray();
            set => m_Program.GetCustomAttributeSet(DomainObjectIds.Program.AttributeSets.TargetAttributes).SetAttribute("BlockAddressArray", value);
        }

        /// <summary>
        /// Nullable, so an absent attribute reads as null instead of failing.
        /// </summary>
        public UInt16? NextFreeBlockAddress
        {
            // Note: Needs to use same attribute name otherwise dcc handling of older project may be broken
            get => (UInt16?)m_Program.GetCustomAttributeSet(DomainObjectIds.Program.AttributeSets.TargetAttributes).GetAttribute("NextFreeBlockAddress");
            set => m_Program.GetCustomAttributeSet(DomainObjectIds.Program.AttributeSets.TargetAttributes).SetAttribute("NextFreeBlockAddress", value);
        }

        public UInt16? LastFreeBlockAddress
        {
            // Note: Needs to use same attribute name otherwise dcc handling of older project may be broken
            get => (UInt16?)m_Program.GetCustomAttributeSet(DomainObjectIds.Program.AttributeSets.TargetAttributes).GetAttribute("LastFreeBlockAddress");
            set => m_Program.GetCustomAttributeSet(DomainObjectIds.Program.AttributeSets.TargetAttributes).SetAttribute("LastFreeBlockAddress", value);
        }

        /// <summary>
        /// Counts the blocks of this chart and all subcharts in run sequence order and subtracts
        /// one. For example, five blocks give 4, and a chart tree without blocks gives -1.
        /// </summary>
        public int LastOccupiedRunSequenceId => UBlocksInRunSequenceOrder.Count - 1;

        public IDomainObject CfcBody => m_Program.GetLinkedObject(DomainObjectIds.Program.Relations.Body);

        /// <summary>
        /// Collects names from this chart upward while the parent is a program, then reverses them
        /// so the root comes first. For example, C nested in B nested in root A gives [A, B, C]; a
        /// root chart alone gives just its own name.
        /// </summary>
        public List<string> Path
        {
            get
            {
                var path = new List<string>(MAX_PATH_DEPTH);
                var currentCharts = m_Program;
                do
                {
                    path.Add(currentCharts.Name);
                    currentCharts = currentCharts.GetParent();
                } while (currentCharts != null && IsChart(currentCharts));
                path.Reverse();
                return path;
            }
        }

        /// <summary>
        /// FunctionInvocation (=Blocks of chart)
        /// </summary>
        public IEnumerable<IDomainObject> FbInvocations => CfcBody.EnumerateLinkedObjects(DomainObjectIds.Cfc.Relations.Statements, new TypeCondition(DomainObjectIds.FbInvocation.Type));

        /// <summary>
        /// Holds every statement of the CFC body, both block invocations and subchart inclusions,
        /// in body order, not run sequence order.
        /// </summary>
        public IEnumerable<IDomainObject> Statements => CfcBody.EnumerateLinkedObjects(DomainObjectIds.Cfc.Relations.Statements);

        /// <summary>
        /// Wraps each body statement lazily; a new UStatement is created on each enumeration.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IEnumerable<UStatement> UStatements => Statements.Select(statementDomainObject => new UStatement(statementDomainObject));

        /// <summary>
        /// The 'as' cast yields null when the linked object is missing or is not an IStatement.
        /// </summary>
        public IStatement ChartStatement => Program.GetLinkedObject(DomainObjectIds.Program.Relations.AssociatedStatement) as IStatement;

        /// <summary>
        /// Both visitors return true so the traversal never stops early. Block statements and
        /// subchart inclusion statements land in one list, interleaved as the depth traversal meets
        /// them.
        /// </summary>
        internal List<IDomainObject> RecursiveAllStatementsInRunSequenceOrder
        {
            get
            {
                var statements = new List<IDomainObject>();
                TraverseStatementsInSequenceOrder(uBlock =>
                {
                    statements.Add(uBlock.BlockStatement);
                    return true;
                }, subchart =>
                {
                    statements.Add(subchart.ChartStatement);
                    return true;
                }, true);

                return statements;
            }
        }

        /// <summary>
        /// Collects the Program object of each subchart that the depth traversal visits, in run
        /// sequence order.
        /// </summary>
        public List<IDomainObject> ChartsInRunSequenceOrder
        {
            get
            {
                var chartsInRunsequenceOrder = new List<IDomainObject>();
                TraverseSubchartsInSequenceOrder(subchart =>
                {
                    chartsInRunsequenceOrder.Add(subchart.Program);
                    return true;
                }, true);
                return chartsInRunsequenceOrder;
            }
        }

        /// <summary>
        /// The depth search includes the blocks of nested subcharts, so this list is the basis for
        /// LastOccupiedRunSequenceId and UsedUBlockTypes.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public List<UBlock> UBlocksInRunSequenceOrder
        {
            get
            {
                var blocksInRunsequenceOrder = new List<UBlock>();
                TraverseBlocksInSequenceOrder(block =>
                {
                    blocksInRunsequenceOrder.Add(block);
                    return true;
                }, true);
                return blocksInRunsequenceOrder;
            }
        }

        /// <summary>
        /// Only the blocks directly in this chart, in body order. Each UBlock wraps the
        /// invocation's associated variable, not the invocation statement itself.
        /// </summary>
        public IEnumerable<UBlock> UBlocks
        {
            get
            {
                foreach (IDomainObject fbInvocation in FbInvocations)
                {
                    yield return new UBlock(fbInvocation.GetLinkedObject(DomainObjectIds.FbInvocation.Relations.AssociatedVariable));
                }
            }
        }

        public IEnumerable<IBlock> Blocks => UBlocks;

        /// <summary>
        /// Only the directly nested programs; UChartAndAllSubCharts descends further.
        /// </summary>
        public IEnumerable<IDomainObject> SubPrograms => m_Program.EnumerateLinkedObjects(DomainObjectIds.Program.Relations.NestedPrograms);

        public IEnumerable<IDomainObject> TextBlocks => CfcBody.EnumerateLinkedObjects(DomainObjectIds.Cfc.Relations.TextBlocks);

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IEnumerable<UTextBlock> UTextBlocks => TextBlocks.Select(tb => new UTextBlock(tb));

        /// <summary>
        /// Text blocks of this chart followed by those of each subchart, in the pre-order of
        /// UChartAndAllSubCharts.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IEnumerable<UTextBlock> AllUTextBlocks => UChartAndAllSubCharts.SelectMany(chart => chart.UTextBlocks);

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IEnumerable<UChart> USubCharts
        {
            get
            {
                foreach (IDomainObject subProgram in SubPrograms)
                {
                    yield return new UChart(subProgram);
                }
            }
        }

        public IEnumerable<IChart> Subcharts => USubCharts;

        /// <summary>
        /// Depth-first pre-order: this chart first, then each subchart's full subtree. For example,
        /// root R holding S1 (which holds T) and S2 gives [R, S1, T, S2].
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public List<UChart> UChartAndAllSubCharts
        {
            get
            {
                var uChartList = new List<UChart> {this};
                foreach (var uSubChart in USubCharts)
                {
                    uChartList.AddRange(uSubChart.UChartAndAllSubCharts);
                }

                return uChartList;
            }
        }

        /// <summary>
        /// Searches external variables across the whole subtree and stops at the first textual
        /// reference.
        /// </summary>
        public bool HasTextualReference
        {
            get { return ExternalVariablesRecursive.Any(extVar => extVar.IsTextualReference); }
        }

        /// <summary>
        /// Yields this chart's own external variables only, from the linked external variable
        /// declaration.
        /// </summary>
        public IEnumerable<UExternalVariable> ExternalVariables
        {
            get
            {
                var externalVarDecl = m_Program.GetLinkedObject(DomainObjectIds.Program.Relations.ExternalVarDeclaration);
                foreach (var extVarDo in externalVarDecl.EnumerateLinkedObjects(DomainObjectIds.ExternalVarDeclaration.Relations.ExternalVariables))
                {
                    yield return new UExternalVariable(extVarDo);
                }
            }
        }

        /// <summary>
        /// Gathers ExternalVariables chart by chart in the order of UChartAndAllSubCharts.
        /// </summary>
        public List<UExternalVariable> ExternalVariablesRecursive
        {
            get
            {
                var externalVars = new List<UExternalVariable>();
                foreach (var uChart in UChartAndAllSubCharts)
                {
                    externalVars.AddRange(uChart.ExternalVariables);
                }
                return externalVars;
            }
        }

        /// <summary>
        /// A new container wrapper is built from ResourceObject on every access; DriveObject is
        /// taken from it.
        /// </summary>
        public UChartContainer UChartContainer => new UChartContainer(ResourceObject);

        IChartContainer IChart.ChartContainer => UChartContainer;

        /// <summary>
        /// The getter treats an absent or non-boolean attribute as false. The setter stores null
        /// instead of false, so clearing the flag removes the value rather than storing false.
        /// </summary>
        public bool IsCopying
        {
            get => m_Program.GetCustomAttributeSet(DomainObjectIds.Program.AttributeSets.TargetAttributes).GetAttribute("ChartIsCopying") as bool? == true;
            set 
            {
                bool? valueToSet = null;
                if (value)
                    valueToSet = true;
                m_Program.GetCustomAttributeSet(DomainObjectIds.Program.AttributeSets.TargetAttributes).SetAttribute("ChartIsCopying", valueToSet);
            }
        }

        /// <summary>
        /// Unlike Version, which goes through Convert.ToString, this calls ToString on the
        /// attribute value directly.
        /// </summary>
        public string Author => Program.GetAttribute(DomainObjectIds.Program.Attributes.Author).ToString();

        public string Version => Convert.ToString(Program.GetAttribute(DomainObjectIds.Program.Attributes.Version));

        public string Comment
        {
            get => Program.GetAttribute(DomainObjectIds.Program.Attributes.Comment).ToString();
            set
            {
                var resultToComment = Program.SetAttribute(DomainObjectIds.Program.Attributes.Comment, value);
                if (!resultToComment.IsOK) throw new FailedResultException(resultToComment);
            }
        }

        /// <summary>
        /// Climbs parents until the next parent is a declarations object; the program just below it
        /// is the root. A root chart returns a wrapper of itself, and the result is a new UChart,
        /// not this instance.
        /// </summary>
        public UChart URootChart
        {
            get
            {
                IDomainObject prevChartDO = m_Program;
                IDomainObject parentChartDO = prevChartDO.GetParent();
                while (parentChartDO != null && !parentChartDO.GetObjectType().IsTypeOf(DomainObjectIds.Declarations.Type))
                {
                    prevChartDO = parentChartDO;
                    parentChartDO = prevChartDO.GetParent();
                }
                return new UChart(prevChartDO);
            }
        }

        /// <summary>
        /// Uses the recursive block list, so types from subcharts are included. Duplicates collapse
        /// according to UBlockType equality.
        /// </summary>
        public HashSet<UBlockType> UsedUBlockTypes
        {
            get
            {
                List<UBlock> uBlocks = UBlocksInRunSequenceOrder;
                HashSet<UBlockType> uBlockTypeSet = new HashSet<UBlockType>();
                foreach (UBlock uBlock in uBlocks)
                {
                    uBlockTypeSet.Add(uBlock.UBlockType);
                }
                return uBlockTypeSet;
            }
        }

        /// <summary>
        /// The first access maps the program to its core object and caches the ICoreAttributes set
        /// for the lifetime of this wrapper.
        /// </summary>
        public ICoreAttributes CoreAttributeSet
        {
            get
            {
                if (m_CoreAttributeSet == null)
                {
                    var programCoreObject = m_Program.MapToCoreObject();
                    m_CoreAttributeSet = (ICoreAttributes) programCoreObject.GetAttributeSet(typeof(ICoreAttributes));
                }

                return m_CoreAttributeSet;
            }
        }

        /// <summary>
        /// Null when the program has no linked external core object, or when that object is not DCC
        /// chart data.
        /// </summary>
        public UDccChartData? UDccChartData
        {
            get
            {
                var coreObject = DccChartDataCoreObject;
                if (coreObject == null)
                    return null;

                return new UDccChartData(coreObject);
            }
        }

        /// <summary>
        /// Reads the program's external core object and hides any object that is not DCC chart
        /// data.
        /// </summary>
        public ICoreObject DccChartDataCoreObject
        {
            get
            {
                var linkableObject = (ILinkableObject) m_Program;
                var coreObject = linkableObject.ExternalCoreObject;
                if (coreObject == null || !BusinessLogic.UDccChartData.IsDccChartData(coreObject))
                    return null;
                return coreObject;
            }
            // Rejects null and any object that is not DCC chart data before linking, so the
            // getter's type filter stays consistent with what was stored.
            set
            {
                Argument.VerifyNotNull(value, nameof(value));

                if (!BusinessLogic.UDccChartData.IsDccChartData(value))
                    throw new ArgumentException($"Program's {nameof(ILinkableObject.ExternalCoreObject)} can only be set to {nameof(DccChartData)}");

                var linkableObject = (ILinkableObject) m_Program;
                linkableObject.ExternalCoreObject = value;
            }
        }

        /// <summary>
        /// Partition objects linked to the CFC body; ChartPartitions wraps them.
        /// </summary>
        private IEnumerable<IDomainObject> Partitions => CfcBody.EnumerateLinkedObjects(DomainObjectIds.Cfc.Relations.Partitions);

        /// <summary>
        /// Throws ArgumentException for null or for any domain object whose type id is not Program.
        /// A root chart is recognised by a parent of declarations type.
        /// </summary>
        public UChart(IDomainObject chart)
        {
            if (chart == null || !IsChart(chart)) throw new ArgumentException("IDomainObject must be Program!");
            this.m_Program = chart;
            m_CoreAttributeSet = null;

            var potentialResource = m_Program.GetParent();
            this.IsRootChart = potentialResource != null && potentialResource.GetObjectType().IsTypeOf(DomainObjectIds.Declarations.Type);
        }

        /// <summary>
        /// Every chart gets a task on the runtime group named after its root chart; nested charts
        /// stop there. For a root chart the steps run in order: chart id, GUIDs, block addresses,
        /// time slices, DCC drive object part and time slice assignment. A failing step returns
        /// early and leaves the earlier steps in place.
        /// </summary>
        public IEsResult OnCreate(IWorkingContext workingContext)
        {
            IEsResult result = SinamicsResult.Ok;
            // Built before the root check although only root charts use it below.
            var chartIdHandler = new ChartIdHandler(ResourceObject);

            var uChartRuntimeGroup = URuntimeGroup.GetOrCreateRuntimeGroup(this, URootChart.Name);
            uChartRuntimeGroup.AddTask();

            if (!IsRootChart)
                return result;

            // Assign the stored chart id
            result = chartIdHandler.SetChartId(m_Program);
            // A failed chart id assignment ends creation before any GUID or block address is
            // written.
            if (!result.IsOK)
                return result;

            // For a root chart URootChart resolves to itself, so ParameterGuid is stored on this
            // program.
            this.ChartGuid = Guid.NewGuid();
            this.ParameterGuid = Guid.NewGuid();

            var blockAddressHandler = new BlockAddressHandler(m_Program);
            blockAddressHandler.InitBlockAddresses();

            // This is needed to make sure that at least the Time slices of type Motion Control are defined,
            // as soon there is a Chart, because the Time-slices of type Motion Control cannot be deleted by the user. Needed down at Checker Manager
            var timeSlices = RtgTimeSliceSettings.GetOrCreate(DriveObject.CoreObject, workingContext);
            timeSlices.OnChartCreated(m_Program);

            // Any return code other than Success is reported as OperationNotSupported. By then the
            // chart id, GUIDs and time slice settings are already set.
            if (CreateDriveObjectDccPartExecutor.CreateDriveObjectDccPart(this, workingContext, false).CommandResult.ReturnCode != CommandReturnCodes.Success)
                return new SinamicsResult(SinamicsResultCode.OperationNotSupported);

            // Assign time slice Reactive control to the runtime group, when the Dcc Chart is newly created
            timeSlices.SetExecutionTimeSliceOfRuntimeGroup(m_Program, REACTIVE_CONTROL_TIME_SLICE_INDEX);

            return result;
        }

        /// <summary>
        /// Only root charts need a free chart id, so nested charts always pass this check.
        /// </summary>
        public IEsResult OnCreateCheck()
        {
            
            if (IsRootChart)
            { 
                ChartIdHandler chartIdHandler = new ChartIdHandler(ResourceObject);
                return chartIdHandler.CheckFreeChartId();
            }

            return Ok;
        }

        /// <summary>
        /// Bico connections are cleaned up for every chart first, and pins are unpublished only for
        /// nested charts. Root charts then release their chart id, delete the task named after the
        /// chart and the DCC part, report a silent parameter change, touch the time slice settings
        /// and delete any linked chart data.
        /// </summary>
        public IEsResult OnDelete(IWorkingContext workingContext, ParameterChangeNotifier parameterChangeNotifier)
        {
            IEsResult result = SinamicsResult.Ok;
            CleanupBicoConnections(workingContext, !IsRootChart);

            if (!IsRootChart)
                return result;

            ChartIdHandler chartIdHandler = new ChartIdHandler(ResourceObject);
            chartIdHandler.FreeChartId(m_Program);

            // The name is kept in a local for the DCC part deletion that follows the task
            // deletion.
            string chartName = Name;
            // Relies on a task of the same name existing under the resource; a failed lookup
            // result is dereferenced directly.
            ResourceObject.LookupChild(new[] { DomainObjectIds.Task.Type }, Name).Delete();

            //Deletes Dcc Part
            DeleteDriveObjectDccPartExecutor.DeleteDriveObjectChartPart(workingContext, DriveObject, chartName, true);

            parameterChangeNotifier.ParametersHaveBeenChangedSilently();

            // cleanup rtg time slice settings
            RtgTimeSliceSettings.GetOrCreate(DriveObject.CoreObject, workingContext);

            // Chart data is deleted last and only when it is linked; an unlinked chart ends here
            // with Ok.
            UDccChartData? uDccChartData = UDccChartData;
            if (uDccChartData == null)
                return result;

            uDccChartData.Value.Delete();

            return result;
        }

        /// <summary>
        /// Acts only after the rename, and only for root charts. Know-how protected charts reject
        /// the rename with an error result. Blocks get the NVRAM handling, the DCC part is renamed
        /// by the chart GUID, and the runtime group name and time slice settings follow the new
        /// name before the display is refreshed.
        /// </summary>
        public IEsResult OnChangeAttributeName(HookMode mode, IWorkingContext workingContext)
        {
            IEsResult result = SinamicsResult.Ok;
            if (mode == HookMode.PRECHANGE || !IsRootChart)
                return result;

            if (IsChartKnowHowProtected)
                return new SinamicsResult(SinamicsResultCode.ChartKhp_Error_EditingIsNotSupported);

            ApplyNVRamWorkaround(workingContext);

            var dccDoPartManager = new DccChartDoPartManager(workingContext, DriveObject.CoreObject);

            // Notes: Since DriveObject.RenameDriveObjectPart invokes chart renaming(OnChangeAttributeName),
            //  it is called recursively
            dccDoPartManager.RenameDccDriveObjectPart(ChartGuid, Name);

            // DomainObject currently observed by FC tests is the default runtime group, here 
            var defaultRuntimeGroupDo = DefaultRuntimeGroup;
            // Keeps the default runtime group name equal to the chart's new name.
            defaultRuntimeGroupDo.SetAttribute(DomainObjectIds.Program.Attributes.Name, m_Program.Name);

            var timeSlices = RtgTimeSliceSettings.GetOrCreate(DriveObject.CoreObject, workingContext);
            timeSlices.OnChartRenamed(m_Program);

            // This is the only way now to force the FC tool to update the name in the Device Explorer Tree.
            var displayControlService = Utilities.LoadFunctionChartsFrame(workingContext).DisplayControlService;
            displayControlService.Refresh(defaultRuntimeGroupDo);
            return result;
        }

        /// <summary>
        /// Searches only the direct blocks and returns the first pin whose parameter number
        /// matches. A pin without a parameter number converts to a null int? and never matches; the
        /// result is null when nothing matches.
        /// </summary>
        public IDomainObject FindPinForParameter(ushort parameterNumber)
        {
            foreach (UBlock uBlock in UBlocks)
            {
                foreach (UBlockPin uPin in uBlock.UPins)
                {
                    if (parameterNumber == (int?)uPin.ParameterNumber)
                    {
                        return uPin.VariableMember;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// The default runtime group comes first when present. Additional groups are added in link
        /// order, and one that shares the default group's name is skipped; duplicates among the
        /// additional groups are kept.
        /// </summary>
        public IDisplayItemCollection GetTasks()
        {
            var tasks = new List<TaskDisplayItem>();

            IDomainObject defaultRuntimeGroup = Program.GetLinkedObject(DomainObjectIds.Program.Relations.AssociatedTask);
            if (defaultRuntimeGroup != null)
            {
                tasks.Add(new TaskDisplayItem(defaultRuntimeGroup.Name, new MultiLanguageString("RuntimeGroup")));
            }

            foreach (IDomainObject extraRunTimeGroup in Program.EnumerateLinkedObjects(DomainObjectIds.Program.Relations.AdditionalTasks))
            {
                if (defaultRuntimeGroup != null && defaultRuntimeGroup.Name == extraRunTimeGroup.Name)
                    continue;
                var taskDisplayItem = new TaskDisplayItem(extraRunTimeGroup.Name, new MultiLanguageString("RuntimeGroup"));
                tasks.Add(taskDisplayItem);
            }
            return new StaticDisplayItemCollection(tasks);
        }

        /// <summary>
        /// Matches names with case-sensitive string equality against this chart's own external
        /// variables and returns the first hit, or null.
        /// </summary>
        public IDomainObject FindExternalVariable(string externalAddress)
        {
            var searchedExternalVars = from UExternalVariable extVar in ExternalVariables where extVar.Name.Equals(externalAddress) select extVar;
            UExternalVariable? firstOrDefault = searchedExternalVars.FirstOrDefault();
            return firstOrDefault == null ? null : firstOrDefault.Value.DomainObject;

        }


        /// <summary>
        /// Textual references are stored with a leading '!', so looking up "abc" searches for
        /// "!abc" among this chart's external variables.
        /// </summary>
        public IDomainObject FindTextualExternalVariable(string externalAddress)
        {
            string textrefName = "!" + externalAddress;
            var searchedExternalVars = from UExternalVariable extVar in ExternalVariables where extVar.Name.Equals(textrefName) select extVar;
            UExternalVariable? firstOrDefault = searchedExternalVars.FirstOrDefault();
            return firstOrDefault == null ? null : firstOrDefault.Value.DomainObject;
        }

        /// <summary>
        /// Compares upper-cased names in the DCC culture, so the match ignores case. It returns the
        /// block's variable object, not the invocation.
        /// </summary>
        public IDomainObject GetBlockByName(string blockName)
        {
            foreach (IDomainObject fbi in FbInvocations)
            {
                IDomainObject uFb = fbi.GetLinkedObject(DomainObjectIds.FbInvocation.Relations.AssociatedVariable);
                if (uFb.Name.ToUpper(DccConstants.DccCultureInfo).Equals(blockName.ToUpper(DccConstants.DccCultureInfo)))
                    return uFb;
            }
            return null;
        }

        /// <summary>
        /// Direct subcharts only; names are compared ordinally, ignoring case.
        /// </summary>
        public IDomainObject GetSubChartByName(string subChartName)
        {
            return SubPrograms.FirstOrDefault(subProgram => subProgram.Name.Equals(subChartName, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Resolves each name as a direct subchart of the previous chart, starting at this chart,
        /// so the path excludes this chart's own name, unlike Path. An empty list returns this, and
        /// any missing step returns null.
        /// </summary>
        public UChart GetSubChartByPath(List<string> path)
        {
            IDomainObject subChart = null;
            UChart currentChart = this;
            foreach (var chartNamePathElement in path)
            {
                subChart = currentChart.GetSubChartByName(chartNamePathElement);
                if (subChart == null)
                    return null;

                currentChart = new UChart(subChart);
            }
            return currentChart;
        }

        /// <summary>
        /// Builds a name condition on the IO variables and returns the first linked interface
        /// variable that satisfies it.
        /// </summary>
        public IDomainObject GetChartInterfaceByName(string name)
        {
            Condition nameCondition = new ValueCondition(DomainObjectIds.Program.Attributes.Name, Comparison.ALWAYS, name);
            return ChartInterfacesDeclaration.GetFirstLinkedObject(DomainObjectIds.IOVarDeclaration.Relations.IOVariables, nameCondition);
        }

        /// <summary>
        /// Iterates over all UBlocks in the sequence order of this chart.
        /// </summary>
        /// <param name="visitor">the uBlock visitor</param>
        /// <param name="depthSearch">If true all subchart will additionally be traversed in sequence order.
        /// For each subchart visitUBlock and visitSubchart will be called.
        /// (Subchart statements are ignored on first time traversal otherwise.)
        /// </param>
        public bool TraverseBlocksInSequenceOrder(Func<UBlock, bool> visitor, Boolean depthSearch = false)
        {
            // The subchart visitor always returns true, so subchart statements never stop the
            // walk.
            return TraverseStatementsInSequenceOrder(visitor, subchart => true, depthSearch);
        }

        /// <summary>
        /// Iterates over all subcharts in the sequence order of this chart. The subchart is "visited" before the children are traversed.
        /// </summary>
        /// <param name="visitor">the subchart visitor</param>
        /// <param name="depthSearch">if true all blocks will additionally be traversed in sequence order</param>
        public bool TraverseSubchartsInSequenceOrder(Func<UChart, bool> visitor, Boolean depthSearch = false)
        {
            // The block visitor always returns true, so blocks never stop the walk.
            return TraverseStatementsInSequenceOrder(block => true, visitor, depthSearch);
        }

        /// <summary>
        /// The bool result and the early-stop behaviour come from
        /// UStatement.TraverseStatementsInSequenceOrder; the statements are taken in this chart's
        /// body order.
        /// </summary>
        public bool TraverseStatementsInSequenceOrder(Func<UBlock, bool> blockVisitor, Func<UChart, bool> subchartVisitor, Boolean depthSearch = false)
        {
            return UStatement.TraverseStatementsInSequenceOrder(UStatements, blockVisitor, subchartVisitor, depthSearch);
        }

        /// <summary>
        /// The directory name combines the drive object id and the root chart id, so this throws if
        /// no chart id is assigned.
        /// </summary>
        public string GetYdbDownloadDirectory()
        {
            byte rootChartId = RootChartId;
            var dirNameOnSinamics = new DccChartDirNameOnSinamics((byte)DriveObject.DriveObjectId, rootChartId);
            return "CFOCON\\" + dirNameOnSinamics.DirectoryName;
        }

        /// <summary>
        /// Returns null when the interface declaration refuses the child, discarding the failure
        /// result.
        /// </summary>
        public IDomainObject CreateChartInterface(ObjectParams objectParams)
        {
            var createResult = ChartInterfacesDeclaration.CreateChild(objectParams);

            if (!createResult.IsOK)
                return null;

            return createResult.Object;
        }

        /// <summary>
        /// Converts only OperationAbortedException into a result; program is then null.
        /// </summary>
        public static IEsResult CreateChart(IDomainObject parent, out IDomainObject program)
        {
            try
            {
                ICreationResult creationResult = CreateChart(parent);
                program = creationResult.Object;
                return creationResult;
            }
            catch (OperationAbortedException ex)
            {
                program = null;
                return ex.Result;
            }
        }

        /// <summary>
        /// A null parent gives a null result instead of an error. Name, comment, author and version
        /// are set even when null, and a CFC body is always requested. CanCreateChild runs first so
        /// that a refused creation returns its result without creating anything.
        /// </summary>
        public static ICreationResult CreateChart(IDomainObject parent, string name = null, string comment = null, string author = null, string version = null, ICoreObject folder = null)
        {
            ICreationResult creationResult = null;

            if (parent == null)
                return null;

            var programParams = new OrganizationUnitParams(DomainObjectIds.Program.Type);
            programParams[DomainObjectIds.Program.Attributes.Name] = name;
            programParams[DomainObjectIds.Program.Attributes.Comment] = comment;
            programParams[DomainObjectIds.Program.Attributes.Author] = author;
            programParams[DomainObjectIds.Program.Attributes.Version] = version;
            programParams.Body = new ObjectParams(DomainObjectIds.Cfc.Type);


            if (folder != null)
            {
                programParams.FolderParams = folder;
            }

            creationResult = parent.CanCreateChild(programParams);

            if (!creationResult.IsOK)
                return creationResult;

            creationResult = parent.CreateChild(programParams);

            return creationResult;
        }

        /// <summary>
        /// Checks the given object itself before its ancestors, and returns null when no program is
        /// found up to the top.
        /// </summary>
        public static UChart GetUChart(IDomainObject anyDomainObject)
        {
            if (anyDomainObject == null)
                return null;

            while (!IsChart(anyDomainObject))
            {
                anyDomainObject = anyDomainObject.GetParent();
                if (anyDomainObject == null)
                    return null;
            }          

            return new UChart(anyDomainObject);
        }

        /// <summary>
        /// Writes the protection mode straight to the cached core attributes and always reports Ok.
        /// </summary>
        public SinamicsResult SetChartKnowHowProtection(bool activate)
        {
            CoreAttributeSet.Protection = activate ? ProtectionMode.KnowHowProtectionOn : ProtectionMode.KnowHowProtectionOff;
            return new SinamicsResult(SinamicsResultCode.Ok);
        }


        #region Internal methods

        /// <summary>
        /// Joins the root-first Path with '/', for example "A/B/C".
        /// </summary>
        internal string GetPathString()
        {
            return String.Join("/", Path);
        }
        #endregion

        #region Implement IChildCreator

        /// <summary>
        /// Ignores the resolution information and always creates a nested chart under this program.
        /// </summary>
        object IChildCreator<IChart>.CreateChild(out IChart subchart, ChildResolutionInformation<IChart> childResolutionInformation)
        {
            subchart = null;

            IEsResult result;
            IDomainObject subchartDomainObject;
            result = CreateChart(Program, out subchartDomainObject);

            if (!result.IsOK)
                return result;

            subchart = new UChart(subchartDomainObject);
            return result;
        }

        /// <summary>
        /// The block type name is required and fails with OperationNotSupported if absent. The
        /// library name stays null when not given, and UBlock.CreateBlock receives it as is.
        /// </summary>
        object IChildCreator<IBlock>.CreateChild(out IBlock block, ChildResolutionInformation<IBlock> childResolutionInformation)
        {
            block = null;

            string blockType = null;
            if (childResolutionInformation == null || !childResolutionInformation.TryGetValueAs(s_BlockTypeNameAspect, out blockType))
            {
                return OperationNotSupported;
            }

            // library name is optional
            string libraryName = default (string);
            childResolutionInformation.TryGetValueAs(s_LibraryNameAspect, out libraryName);

            ICreationResult uBlockRr = UBlock.CreateBlock(this, blockType, libraryName);
            if (!uBlockRr.IsOK) return uBlockRr;

            // The created object is the invocation statement; the returned block wraps its
            // associated variable, matching UBlocks.
            IDomainObject blockDo = uBlockRr.Object.GetLinkedObject(DomainObjectIds.FbInvocation.Relations.AssociatedVariable);
            block = new UBlock(blockDo);

            return uBlockRr;
        }

        #endregion

        #region Implement IDeletable

        public bool IsDeleted => m_Program.IsDeleted;

        public object Delete()
        {
            return m_Program.Delete();
        }

        #endregion

        #region Object Equality

        /// <summary>
        /// Equal when the other object is a UChart over an equal program, independent of wrapper
        /// instance.
        /// </summary>
        public override bool Equals(object obj)
        {
            var uChart = obj as UChart;
            return uChart != null && m_Program.Equals(uChart.m_Program);
        }

        /// <summary>
        /// Derived only from the program's hash so that it stays consistent with Equals.
        /// </summary>
        public override int GetHashCode()
        {
            return -2024764669 + EqualityComparer<IDomainObject>.Default.GetHashCode(m_Program);
        }

        #endregion

        /// <summary>
        /// Know-how protected charts take library data from stored DCB library entries; all others
        /// take it from their blocks.
        /// </summary>
        internal Dictionary<Guid, DccOaApplicationDescriptor> GetChartsLibrariesInfo(bool onlyExtensionLibs = false)
        {
            if (IsChartKnowHowProtected)
                return GetKhpChartsLibrariesInfo(onlyExtensionLibs);

            return GetPlainChartsLibrariesInfo(onlyExtensionLibs);
        }

        /// <summary>
        /// Set a new random GUID, to label a parameter change
        /// </summary>
        internal void UpdateParameterGuid()
        {
            this.URootChart.ParameterGuid = Guid.NewGuid();
            return;
        }

        /// <summary>
        /// Runs over each block of this chart and all subcharts; OnChangeAttributeName calls it
        /// before renaming the DCC part.
        /// </summary>
        internal void ApplyNVRamWorkaround(IWorkingContext workingContext)
        {
            foreach (var uBlock in UChartAndAllSubCharts.SelectMany(chart => chart.UBlocks))
                uBlock.ApplyNVRamWorkaround(workingContext);
        }

        #region Internal static methods

        /// <summary>
        /// Compares the exact type id, unlike the IsTypeOf checks used for resources and
        /// declarations, so a derived type does not count as a chart.
        /// </summary>
        internal static bool IsChart(IDomainObject domainObject)
        {
            return domainObject.GetObjectType().Id == DomainObjectIds.Program.Type;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Walks all statements recursively, skipping those that are not block invocations. The
        /// first block seen for a library key decides its entry; standard libraries are flagged, or
        /// dropped entirely when onlyExtensionLibs is true.
        /// </summary>
        private Dictionary<Guid, DccOaApplicationDescriptor> GetPlainChartsLibrariesInfo(bool onlyExtensionLibs)
        {
            var librariesInfo = new Dictionary<Guid, DccOaApplicationDescriptor>();
            foreach (var statement in RecursiveAllStatementsInRunSequenceOrder)
            {
                if (statement.GetObjectType().Id != DomainObjectIds.FbInvocation.Type)
                    continue;

                var library = new UStatement(statement).UBlock.GetLibrary();

                DccOaApplicationDescriptor application = library.Value;
                if (librariesInfo.ContainsKey(library.Key))
                    continue;

                if (LibraryHelpers.IsStandardLibrary(UChartContainer, application.OaName))
                {
                    if (onlyExtensionLibs)
                        continue;
                    application.IsStandardLibrary = true;
                }
                librariesInfo.Add(library.Key, application);
            }

            return librariesInfo;
        }

        /// <summary>
        /// Returns an empty dictionary when no chart data is linked; otherwise each DCB library key
        /// becomes one descriptor, with the same standard-library filtering as the plain case.
        /// </summary>
        private Dictionary<Guid, DccOaApplicationDescriptor> GetKhpChartsLibrariesInfo(bool onlyExtensionLibs)
        {
            var librariesInfo = new Dictionary<Guid, DccOaApplicationDescriptor>();
            if (UDccChartData != null)
            {
                var dcbLibraries = UDccChartData.Value.DcbLibraries;
                foreach (var libKey in dcbLibraries.Keys)
                {
                    if (librariesInfo.ContainsKey(libKey))
                        continue;
                    var application = LibraryHelpers.GetDccOaApplicationDescriptor(dcbLibraries[libKey], libKey);

                    if (LibraryHelpers.IsStandardLibrary(UChartContainer, application.OaName))
                    {
                        if (onlyExtensionLibs)
                            continue;
                        application.IsStandardLibrary = true;
                    }
                    librariesInfo.Add(libKey, application);
                }
            }

            return librariesInfo;
        }

        /// <summary>
        /// Both the resource and the program come from the root chart, so nested charts share their
        /// root's id; null means no id is assigned.
        /// </summary>
        private byte? GetRootChartId()
        {
            var chartIdHandler = new ChartIdHandler(URootChart.ResourceObject);
            return chartIdHandler.GetChartId(URootChart.Program);
        }

        /// <summary>
        /// When no chart data is linked, a new DccChartData core object is created under the drive
        /// object's chart container data and linked as the program's external core object.
        /// Otherwise the existing link is returned.
        /// </summary>
        internal UDccChartData GetOrCreateUDccChartDataLink()
        {
            if (UDccChartData?.CoreObject == null)
            {
                var context = DriveObject.CoreObject.Context;
                var parent = DriveObject.GetOrCreateDccChartContainerData().CoreObject;

                ICoreObject coreObject = context.CreateInstance(context.Meta.GetObjectType(DccChartData.TypeId), parent);

                var linkableObject = (ILinkableObject)Program;
                linkableObject.ExternalCoreObject = coreObject;

                return new UDccChartData(coreObject, Program);
            }

            return UDccChartData.Value;
        }

        /// <summary>
        /// Logs a user-advice warning with the source and destination time slice, drive object and
        /// chart names as message parameters.
        /// </summary>
        private static void TimesliceNotAvailableWarning(string sourceTimeslice, string destinationDriveObjectName, string destinationChartName, string destinationTimeslice)
        {
            IFeedbackContext context = Utilities.LoadService<IFeedbackService>(WorkingContext.ApplicationWorkingContextInBusinessLogic, Siemens.MC.Drives.Dcc.DccLogic.Common.DlcServiceIds.s_FeedbackService, true).DefaultContext;
            context.Log("MC-Drives-Dcc-FeedbackMessages", SinamicsResultCode.Warning_TimesliceSettingDoesNotExist.ToString(), DisplayStrategy.UserAdvice, new MessageCellParameters((ILocationNavigator)null, (object[])new string[] { sourceTimeslice, destinationDriveObjectName, destinationChartName, destinationTimeslice }));
        }

        /// <summary>
        /// Parameter descriptions are scoped to this chart's name on its drive object.
        /// </summary>
        internal ParameterDescriptionProvider GetParameterDescriptionProvider(IWorkingContext workingContext)
        {
            return new ParameterDescriptionProvider(this.DriveObject.CoreObject, this.Name, workingContext);
        }

        /// <summary>
        /// Know-how protected charts use the parameter-based cleanup and return without recursing.
        /// Otherwise the bico pins of the direct blocks are cleaned up in one call, then each
        /// subchart repeats this with the same unpublish flag.
        /// </summary>
        private void CleanupBicoConnections(IWorkingContext workingContext, Boolean unpublishPins)
        {
            if (IsChartKnowHowProtected)
            {
                CleanupBicoConnectionsOfKhpChart(workingContext);
                return;
            }

            var pinsToCleanup = new List<UBlockPin>();

            var blocks = UBlocks;
            foreach (var block in blocks)
            {
                foreach (var uPin in block.UPins)
                {
                    if (uPin.IsBico)
                        pinsToCleanup.Add(uPin);
                }
            }
            UBlockPin.CleanupBicoConnectionForDeletion(workingContext, pinsToCleanup, unpublishPins);

            foreach (var subChart in USubCharts)
            {
                subChart.CleanupBicoConnections(workingContext, unpublishPins);
            }
        }

        /// <summary>
        /// The order matters: this chart's input sinks are reset and its output sources collected
        /// first; then sinks connected to those outputs are found across the device and reset.
        /// </summary>
        private void CleanupBicoConnectionsOfKhpChart(IWorkingContext workingContext)
        {
            var driveObjectCoreObject = this.DriveObject.CoreObject;

            var parameterManager = new ParameterManager(workingContext, driveObjectCoreObject);
            var foundBicoOutputParameters = ResetSinksAndCollectSourcesOfDeletedKhpChart(workingContext, parameterManager);

            var bicoConnectionsQuerier = new BicoConnectionsQuerier(DriveObject.Device);
            // foundSinks: Bico output parameter(identifier of parameter of this khp chart) -> (core object -> Dcc parameter list)
            var foundSinks = bicoConnectionsQuerier.GetSinksConnectedTo(driveObjectCoreObject, foundBicoOutputParameters);

            ResetBicoSinksConnectedToDeletedKhpChart(workingContext, foundSinks);
        }

        // for sinks
        private HashSet<DccParameterIdentifier> ResetSinksAndCollectSourcesOfDeletedKhpChart(IWorkingContext workingContext, ParameterManager parameterManager)
        {
            var parameterDescriptionProvider = GetParameterDescriptionProvider(workingContext);
            var parameterDescriptions = parameterDescriptionProvider.GetDescriptions();
            var paramNumbersBicoOutputs = new HashSet<DccParameterIdentifier>();

            foreach (var pair in parameterDescriptions)
            {
                var dccParameterDescriptionHolder = pair.Value;
                if (dccParameterDescriptionHolder.BicoInputType == BicoInputType.NotABico
                    && dccParameterDescriptionHolder.BicoOutputFlags == BicoOutputFlags.NoOutput)
                    continue;

                var paramIdentifiers = DccParameterIdentifierHelper.BuildParameterIdentifiersForDccParameter(dccParameterDescriptionHolder);
                foreach (var paramIdentifier in paramIdentifiers)
                {
                    if (paramIdentifier.IsArrayHeader || paramIdentifier.IsBitfieldHeader)
                        continue;

                    if (dccParameterDescriptionHolder.IsInput)
                    {
                        parameterManager.ResetParameterValue(new DccBicoAddress(DriveObject.DriveObjectId, paramIdentifier));
                        continue;
                    }
                    paramNumbersBicoOutputs.Add(paramIdentifier);
                }
            }
            return paramNumbersBicoOutputs;
        }

        // for deletion of a khp chart
        private void ResetBicoSinksConnectedToDeletedKhpChart(IWorkingContext workingContext, Dictionary<DccParameterIdentifier, Dictionary<ICoreObject, List<IDccParameter>>> foundSinks)
        {
            foreach (var listWithDriveObjectCoreObject in foundSinks.Values)
            {
                foreach (var pair in listWithDriveObjectCoreObject)
                {
                    var coreObject = pair.Key;
                    var parameterHandler = ParameterHandler.GetInstance(workingContext, coreObject, true);
                    var driveObject = new UDriveObject(coreObject);
                    ushort driveObjecId = driveObject.DriveObjectId;

                    var parameterManager = new ParameterManager(workingContext, coreObject);

                    var dccParameters = pair.Value;
                    foreach (var dccParameter in dccParameters)
                    {
                        if (ParameterHandler.IsDccParameterNumber(dccParameter.DccParameterDescription.ParameterNumber))
                        {
                            var pin = parameterHandler.GetPinByParameterNumber(dccParameter.DccParameterDescription.ParameterNumber, false);
                            if (pin != null)
                            {
                                var uBlockPin = new UBlockPin(pin);
                                uBlockPin.Connections.First().Delete();
                                continue;
                            }
                        }

                        parameterManager.ResetParameterValue(new DccBicoAddress(driveObjecId, dccParameter.DccParameterIdentifier));
                    }
                }
            }
        }
        #endregion
    }
}
