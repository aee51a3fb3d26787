/*
 * Splits a function chart into chart partitions, one for each tile of the original sheet grid, and
 * shrinks the sheet grid to the size of one tile. Convert works through many charts in one write
 * context and falls back to 3 x 2 when the stored sheet counts are out of range.
 * ConvertImportedChart checks a single chart and returns problems as error results. Both go on
 * only when the chart holds at most one partition, and both pass the existing partition
 * identifiers to CreatePartitions. That list grows as EnsurePartitionExists creates partitions, so
 * a list index is always the partition index. Grids of up to six sheets keep their size, while
 * larger grids take a tile size from s_MappingTable and CalcNewLocation maps each position to a
 * tile and an offset inside it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using Siemens.Automation.Basics;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.DataExchange;
using Siemens.Welrator.FunctionCharts.Targets;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    /// <summary> 
    /// Partitions charts with more than 6 sheets.
    /// If just a few sheets are used, their content is moved towards the upper left corner of the chart.
    /// One partition gets added for each used sheet.
    /// Number of sheets is reduced to the used ones.
    /// </summary>
    internal sealed class CfcPartitioner : ICfcPartitioner
    {
        /// <summary>
        /// Attribute identifiers passed to ReadValue, GetAttribute and the AttributeBuffer writes
        /// below.
        /// </summary>
        private const int PaperSizeAttributeId = 10001;
        private const int SheetCountYAttributeId = 10002;
        private const int SheetCountXAttributeId = 10003;
        private const int LocationAttributeId = 18;
        private const int PartitionIdAttributeId = 24;
        private const int HardReferenceIdentifierAttributeId = 13001;
        private const int IOTargetLocationAttributeId = 30002;
        private const int IOSourceLocationAttributeId = 30004;

        /// <summary>
        /// Association identifiers used with EnumerateLinkedObjects and GetLinkedObject to reach
        /// blocks, interface assignments and partitions of a chart body.
        /// </summary>
        private const int WiringChartBlockAssociation = 503;
        private const int WiringChartInterfaceInputAssociation = 10501;
        private const int WiringChartInterfaceOutputAssociation = 10502;
        private const int WiringChartWithOptionalWiringBlockAssociation = 10503;
        private const int ProgramCfcHardReferenceAssociation = 10505;
        private const int IOAssignmentSourceAssociation = 30501;

        /// <summary>
        /// Object type passed to ObjectParams when EnsurePartitionExists creates a new partition
        /// under the chart body.
        /// </summary>
        private const int ChartPartitionTypeId = 13;

        /// <summary>
        /// Call context forwarded to DomainCreator and to every AttributeBuffer write; the injected
        /// constructor uses HookCallContext.Api, while ConvertToV17 passes the default value.
        /// </summary>
        private readonly HookCallContext m_CallContext;

        [Inject]
        public CfcPartitioner()
        {
            m_CallContext = HookCallContext.Api;
        }

        public CfcPartitioner(HookCallContext callContext)
        {
            m_CallContext = callContext;
        }

        /// <summary>
        /// All charts are handled inside one write context that skips access and edit checks, with
        /// a single Commit after the loop; an exception from CreatePartitions leaves the loop
        /// before Commit is reached.
        /// </summary>
        public void Convert(OperationMonitor monitor, ICoreObjectCollection programCfcs)
        {
            using (var c = monitor.EnterWriteContext(OperationConstraints.SkipAccessAndEditCheck))
            {
                foreach (ICoreObject programCfcObject in programCfcs)
                {
                    ProgramCfc programCfc = programCfcObject.MapToDomainObject<ProgramCfc>();
                    // Stored sheet counts are cast straight to int; counts that CheckSheetCount
                    // rejects are replaced by the 3 x 2 default instead of being reported, unlike
                    // in ConvertImportedChart.
                    int columns = (int) programCfc.Body.ReadValue(SheetCountXAttributeId);
                    int rows = (int) programCfc.Body.ReadValue(SheetCountYAttributeId);

                    if (!CheckSheetCount(columns, rows))
                    {
                        columns = 3;
                        rows = 2;
                    }

                    var partitionIds = GetPartitionIds(programCfc);
                    // Charts that already hold two or more partitions are skipped.
                    if (partitionIds.Count <= 1)
                    {
                        CreatePartitions(programCfc, columns, rows, partitionIds);
                    }
                }

                c.Commit();
            }
        }

        /// <summary>
        /// Accepts either the program or its Cfc body, reaching the program through the Cfc's
        /// Parent. Errors come back as results, and the caller's original sheet counts are used
        /// instead of the stored ones.
        /// </summary>
        public IEsResult ConvertImportedChart(IDomainObject cfc, int originalColumns, int originalRows)
        {
            ProgramCfc programCfc = cfc as ProgramCfc;
            if (programCfc == null)
            {
                programCfc = (cfc as Cfc)?.Parent as ProgramCfc;
                if (programCfc == null)
                {
                    return EsResult.InvalidArgument("Object to be converted must be Cfc or Program of Cfc");
                }
            }

            // A deleted chart reports ObjectNotFound before the sheet counts are validated.
            if (programCfc.IsDeleted)
                return new EsResult(ResultCode.ObjectNotFound);

            if (!CheckSheetCount(originalColumns, originalRows))
                return EsResult.InvalidArgument("Number of columns/rows is out of the supported range");

            var partitionIds = GetPartitionIds(programCfc);
            if (partitionIds.Count > 1)
            {
                return EsResult.InvalidArgument("Chart already contains more than 1 chart partition");
            }

            // Assert: No other Chart-Objects calls during processing to avoid
            // recalculation of the context between calls
            using (var c = programCfc.Monitor.EnterWriteContext(OperationConstraints.None))
            {
                // Runs with OperationConstraints.None, so the normal access and edit checks apply
                // here; an OperationAbortedException from CreatePartitions reaches the caller
                // rather than becoming a result.
                CreatePartitions(programCfc, originalColumns, originalRows, partitionIds);

                c.Commit();
            }

            return EsResult.OK;
        }

        /// <summary>
        /// Accepts 1 to 20 columns and rows with at most 20 sheets in total. For example, 4 x 5
        /// passes, 5 x 5 (25 sheets) fails and 0 x 3 fails.
        /// </summary>
        private static bool CheckSheetCount(int originalColumns, int originalRows)
        {
            const int MaxOriginalSheets = 20;
            return originalColumns > 0 && originalColumns <= MaxOriginalSheets &&
                   originalRows > 0 && originalRows <= MaxOriginalSheets &&
                   originalColumns * originalRows <= MaxOriginalSheets;
        }

        /// <summary>
        /// Collects the HardReferenceIdentifier of each partition linked to the body, in
        /// enumeration order; a position in this list is the partition index later written to
        /// blocks.
        /// </summary>
        private static List<object> GetPartitionIds(ProgramCfc programCfc)
        {
            List<object> partitionIds = new List<object>();

            foreach (var partition in programCfc.Body.EnumerateLinkedObjects(ProgramCfcHardReferenceAssociation))
            {
                partitionIds.Add(partition.GetAttribute(HardReferenceIdentifierAttributeId));
            }

            return partitionIds;
        }

        /// <summary>
        /// Their product, six sheets, is the largest grid that CreatePartitions keeps without
        /// splitting.
        /// </summary>
        private const int DefaultColumns = 3;
        private const int DefaultRows = 2;

        /// <summary>
        /// Callers must hold a write context. Blocks come from two associations joined together,
        /// and partition 0 is created first when the list is empty, so each processed chart ends
        /// with at least one partition.
        /// </summary>
        private void CreatePartitions(ProgramCfc programCfc, int originalColumns, int originalRows, List<object> partitionIds)
        {
            DomainObject cfc = programCfc.Body;

            var blocks1 = cfc.EnumerateLinkedObjects(WiringChartBlockAssociation);
            var blocks2 = cfc.EnumerateLinkedObjects(WiringChartWithOptionalWiringBlockAssociation);
            IEnumerable<IDomainObject> blocks = blocks1.Concat(blocks2);

            EnsurePartitionExists(cfc, 0, partitionIds);

            // With up to six sheets, for example 2 x 3, the grid size is kept and every block goes
            // to partition 0 without moving; interface connectors are not touched.
            if (originalColumns * originalRows <= DefaultColumns * DefaultRows)
            {
                SetSheetCount(cfc, originalColumns, originalRows);

                foreach (DomainObject block in blocks)
                {
                    SetPartitionId(block, 0, partitionIds);
                }
            }
            else
            {
                programCfc.UpdateTimestamp();  // for MARS mode
                // A failed Touch aborts the operation before the sheet count or any block is
                // changed.
                ThrowOnError(programCfc.Touch(AccessArea.Graph, null));

                int p = FindMapping(originalColumns, originalRows);
                if (p < 0)
                    throw new OperationAbortedException("No sheet mapping available");

                // Example: 4 x 5 original sheets match (4, 5, 2, 3), giving tiles of 2 x 3 sheets,
                // tileCountX = (4 + 2 - 1) / 2 = 2 and tileCountY = (5 + 3 - 1) / 3 = 2, so up to
                // four partitions; the ceiling division keeps a partly filled last tile.
                int sheetColumns = s_MappingTable[p].Item3;
                int sheetRows = s_MappingTable[p].Item4;
                int tileCountX = ((originalColumns + sheetColumns) - 1) / sheetColumns;
                int tileCountY = ((originalRows + sheetRows) - 1) / sheetRows;
                // One tile in drawing units is the paper size of a single sheet multiplied by the
                // tile's sheet columns and rows; CalcNewLocation divides positions by this size.
                Size tileSize = EditorHelper.EditorPage.GetSize((PageSize) cfc.ReadValue(PaperSizeAttributeId)).Size;
                tileSize = new Size(tileSize.Width * sheetColumns, tileSize.Height * sheetRows);

                // The chart itself shrinks to one tile, because each partition now holds the
                // content of one tile.
                SetSheetCount(cfc, sheetColumns, sheetRows);

                foreach (DomainObject block in blocks)
                {
                    MoveBlock(block, tileSize, tileCountX, tileCountY, partitionIds);
                }

                // Input connectors are placed by their source location.
                foreach (IOAssignment assignment in cfc.EnumerateLinkedObjects(WiringChartInterfaceInputAssociation))
                {
                    MoveConnector(assignment, true, tileSize, tileCountX, tileCountY, partitionIds);
                }

                foreach (IOAssignment assignment in cfc.EnumerateLinkedObjects(WiringChartInterfaceOutputAssociation))
                {
                    // Output connectors are placed by their target location, and also by their
                    // source location when no source object is linked.
                    MoveConnector(assignment, false, tileSize, tileCountX, tileCountY, partitionIds);

                    if (assignment.GetLinkedObject(IOAssignmentSourceAssociation) == null)
                    {
                        // Attach source for "dangling ends"
                        MoveConnector(assignment, true, tileSize, tileCountX, tileCountY, partitionIds);
                    }
                }

                // The count includes any partition that existed before plus those created while
                // moving blocks; MoveConnector never creates partitions.
                Tracer.Info.LogFormat($"Split {cfc.Parent} in {partitionIds.Count} partitions");
            }
        }

        #region MappingTable

        /// <summary>
        /// The first matching row wins, so column rows come before row rows. For example, 3 x 3
        /// matches (3, 0, 3, 2) before (0, 3, 2, 3) is reached, giving two tiles of 3 x 2 sheets
        /// stacked vertically.
        /// </summary>
        private static readonly (int, int, int, int)[] s_MappingTable = new (int, int, int, int)[]
        {
            // original columns, rows (0 = any) => sheet columns, rows per partition
            (1, 0, 1, 6),  // 6
            (2, 0, 2, 3),  // 6
            (3, 0, 3, 2),  // 6
            (0, 1, 6, 1),  // 6
            (0, 2, 3, 2),  // 6
            (0, 3, 2, 3),  // 6

            (4, 4, 2, 2),  // 16
            (4, 5, 2, 3),
            (5, 4, 3, 2)
        };

        #endregion

        /// <summary>
        /// Linear search that returns the index of the first row whose column and row entries equal
        /// the input or are 0, or -1 when no row matches.
        /// </summary>
        private static int FindMapping(int originalColumns, int originalRows)
        {
            for (int i = 0; i < s_MappingTable.Length; i++)
            {
                if (s_MappingTable[i].Item1 == originalColumns || s_MappingTable[i].Item1 == 0)
                {
                    if (s_MappingTable[i].Item2 == originalRows || s_MappingTable[i].Item2 == 0)
                    {
                        return i;
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// Partitions up to the computed index are created on the block's parent first, so that
        /// SetPartitionId can index the list. Auto positions and points outside the tile grid go to
        /// partition 0 at (-1, -1).
        /// </summary>
        private void MoveBlock(DomainObject block, Size tileSize, int tileCountX, int tileCountY, List<object> partitionIds)
        {
            Point oldLocation = (Point) block.ReadValue(LocationAttributeId);
            var (partition, newLocation) = CalcNewLocation(tileSize, tileCountX, tileCountY, oldLocation);

            EnsurePartitionExists(block.Parent, partition, partitionIds);
            SetPartitionId(block, partition, partitionIds);
            if (newLocation != oldLocation)
                SetLocation(block, LocationAttributeId, newLocation);
        }

        /// <summary>
        /// Location values that are not a Point are left unchanged.
        /// </summary>
        private void MoveConnector(IOAssignment assignment, bool asSource, Size tileSize, int tileCountX, int tileCountY, List<object> partitionIds)
        {
            int attributeId = asSource ? IOSourceLocationAttributeId : IOTargetLocationAttributeId;
            object value = assignment.ReadValue(attributeId);
            if (value is Point)
            {
                Point oldLocation = (Point) value;
                var (partition, newLocation) = CalcNewLocation(tileSize, tileCountX, tileCountY, oldLocation);

                // A computed position is kept only when the connector's own partition, read
                // through GetPartitionId, is the tile's partition. Otherwise, or when no partition
                // exists for that tile index, the connector is set to (-1, -1).
                if (!PositionHelper.IsAuto(newLocation))
                {
                    // Connector ownership on partitions is determined by the assigned variable
                    if (partition >= partitionIds.Count || !Equals(assignment.GetPartitionId(asSource), partitionIds[partition]))
                    {
                        newLocation = new Point(-1, -1);
                    }
                }

                if (newLocation != oldLocation)
                    SetLocation(assignment, attributeId, newLocation);
            }
        }

        /// <summary>
        /// Integer division picks the tile, the remainder gives the offset inside it, and
        /// partitions are numbered row by row. Example: with tileCountX 2 and tiles of 800 x 600,
        /// point (1000, 700) lies in column 1, row 1, so it goes to partition 1 * 2 + 1 = 3 at
        /// (200, 100).
        /// </summary>
        private static (int partition, Point newLocation) CalcNewLocation(Size tileSize, int tileCountX, int tileCountY, Point oldLocation)
        {
            if (PositionHelper.IsAuto(oldLocation))
            {
                return (0, new Point(-1, -1));
            }

            int sheetColumn = oldLocation.X / tileSize.Width;
            int sheetRow = oldLocation.Y / tileSize.Height;

            if (sheetColumn >= tileCountX || sheetRow >= tileCountY)
            {
                return (0, new Point(-1, -1));
            }

            int partition = sheetRow * tileCountX + sheetColumn;
            var newLocation = new Point(oldLocation.X % tileSize.Width, oldLocation.Y % tileSize.Height);
            return (partition, newLocation);
        }

        /// <summary>
        /// Creates partitions under cfc until the list has an entry for partitionIndex, appending
        /// each new identifier in creation order; with one entry and index 3, three partitions are
        /// created.
        /// </summary>
        private void EnsurePartitionExists(DomainObject cfc, int partitionIndex, List<object> partitionIds)
        {
            while (partitionIndex >= partitionIds.Count)
            {
                var c = new DomainCreator(false, m_CallContext);
                var o = new ObjectParams(ChartPartitionTypeId);
                ThrowOnError(c.CreateInstance(cfc, o));
                partitionIds.Add(o.CreatedObject.GetAttribute(HardReferenceIdentifierAttributeId));
            }
        }

        /// <summary>
        /// Writes the identifier stored at partitionIndex, so the caller must first have made that
        /// index exist through EnsurePartitionExists.
        /// </summary>
        private void SetPartitionId(DomainObject domainObject, int partitionIndex, List<object> partitionIds)
        {
            ThrowOnError(AttributeBuffer.ValidateAndCommitValue(domainObject, AttributeMode.Set, m_CallContext,
                PartitionIdAttributeId, partitionIds[partitionIndex]));
        }

        private void SetLocation(DomainObject domainObject, int attributeId, Point location)
        {
            ThrowOnError(AttributeBuffer.ValidateAndCommitValue(domainObject, AttributeMode.Set, m_CallContext, attributeId, location));
        }

        /// <summary>
        /// Both sheet counts are validated and committed together in one call.
        /// </summary>
        private void SetSheetCount(DomainObject cfc, int columns, int rows)
        {
            var dictionary = new Dictionary<int, object>
            {
                [SheetCountXAttributeId] = columns,
                [SheetCountYAttributeId] = rows,
            };
            ThrowOnError(AttributeBuffer.ValidateAndCommitValues(cfc, AttributeMode.Set, m_CallContext, dictionary));
        }

        /// <summary>
        /// A failed result is rethrown as OperationAbortedException carrying that result, which
        /// leaves the enclosing write context without Commit.
        /// </summary>
        private static void ThrowOnError(IEsResult result)
        {
            if (!result.IsOK)
                throw new OperationAbortedException(null, result);
        }
    }
}
