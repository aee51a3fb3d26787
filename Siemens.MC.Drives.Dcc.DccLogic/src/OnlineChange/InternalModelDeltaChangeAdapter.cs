/*
 * Applies incremental edits, each described by a change-info object, directly to the in-memory
 * chart model held in a ChartContainer. Each ApplyChange overload handles one kind of edit:
 * attribute updates chosen by numeric object-type and attribute ids, creation and deletion of
 * blocks, textblocks and connections, generic pin counts, and moves in a chart's execution order.
 * Objects are found through InternalModelNavigation, and failed preconditions raise
 * UnexpectedModelStateException with a distinct code per check. Block creation, block deletion and
 * sequence moves all keep each chart's OrderedStatements keyed by the statements'
 * LocalSequencePosition, and each of them relies on the others having done so.
 */
using System;
using System.Linq;
using Siemens.MC.Drives.Dcc.DccLogic.InternalModel;
using Siemens.MC.Drives.Dcc.DccLogic.InternalModel.InternalObjects;
using Siemens.MC.Drives.Dcc.DccLogic.InternalModel.InternalTools;

namespace Siemens.MC.Drives.Dcc.DccLogic.OnlineChange
{
    internal class InternalModelDeltaChangeAdapter : IDeltaChangeModelAdapter
    {
        /// <summary>
        /// The one model that every change is read from and written into.
        /// </summary>
        readonly ChartContainer m_ChartContainer;

        public InternalModelDeltaChangeAdapter(ChartContainer chartContainer)
        {
            m_ChartContainer = chartContainer;
        }

        /// <summary>
        /// The outer switch picks the object kind and the identifier type its ObjectIdentifier is
        /// cast to. The inner switch picks the attribute and casts Value to the type that attribute
        /// stores. Each handled pair returns. Any unmatched object type or attribute breaks out to
        /// the ArgumentException at the end, so an unsupported change is reported rather than
        /// ignored.
        /// </summary>
        public void ApplyChange(AttributeChangeInfo changeInfo)
        {

            switch (changeInfo.ObjectTypeId)
            {
                case 27:
                    {
                        var pin = InternalModelNavigation.GetPin(m_ChartContainer, (PinIdentifier)changeInfo.ObjectIdentifier);
                        switch (changeInfo.AttributeId)
                        {
                            case 3:
                                pin.Comment = (string)changeInfo.Value;
                                return;
                            case 12:
                                pin.PinValue = (string)changeInfo.Value;
                                return;
                        }
                    }
                    break;
                case 38:
                    {
                        var block = InternalModelNavigation.GetBlock(m_ChartContainer, (BlockIdentifier)changeInfo.ObjectIdentifier);
                        switch (changeInfo.AttributeId)
                        {
                            case 18:
                                {
                                    // Value is unboxed as a System.Drawing.Point and converted to
                                    // the model's own Position type; a Value of any other type
                                    // throws InvalidCastException.
                                    var blockPosition = (System.Drawing.Point)(changeInfo.Value);
                                    block.Position = new Position(blockPosition.X, blockPosition.Y);
                                    return;
                                }
                            case 24:
                                // This is an unboxing cast, so Value must be a boxed byte; a boxed
                                // int would throw InvalidCastException.
                                block.PartitionId = (byte)changeInfo.Value;
                                return;
                        }
                    }
                    break;
                case 35:
                    {
                        var textblock = InternalModelNavigation.GetTextblock(m_ChartContainer, (TextblockIdentifier)changeInfo.ObjectIdentifier);
                        switch (changeInfo.AttributeId)
                        {
                            case 3:
                                // Unlike the other text attributes, this one is converted with
                                // ToString rather than cast, so a Value of any type is accepted,
                                // but a null Value throws NullReferenceException.
                                textblock.Text = changeInfo.Value.ToString();
                                return;
                            case 18:
                                {
                                    var textblockPosition = (System.Drawing.Point)changeInfo.Value;
                                    textblock.Position = new Position(textblockPosition.X, textblockPosition.Y);
                                    return;
                                }
                            case 24:
                                textblock.PartitionId = (byte)changeInfo.Value;
                                return;
                            case 19:
                                textblock.Size = (System.Drawing.Size)changeInfo.Value;
                                return;
                        }
                    }
                    break;
                case 26:
                    {
                        // This resolves a block exactly as object type 38 does, but this object
                        // type handles name and comment instead of position and partition.
                        var block = InternalModelNavigation.GetBlock(m_ChartContainer, (BlockIdentifier)changeInfo.ObjectIdentifier);
                        switch (changeInfo.AttributeId)
                        {
                            case 1:
                                block.Name = (string)changeInfo.Value;
                                return;
                            case 3:
                                block.Comment = (string)changeInfo.Value;
                                return;
                        }
                    }
                    break;
                case 6:
                case 40:
                    {
                        // Only a ChartStatementIdentifier can be resolved here; any other
                        // identifier type throws NotImplementedException before the attribute id
                        // is looked at.
                        var chartStatementId = changeInfo.ObjectIdentifier as ChartStatementIdentifier;
                        Chart chart;
                        if (chartStatementId != null)
                        {
                            chart = InternalModelNavigation.GetChartStatement(m_ChartContainer, chartStatementId);
                        }
                        else
                        {
                            throw new NotImplementedException("explicit rootchart not implemented yet");
                        }

                        switch (changeInfo.AttributeId)
                        {
                            case 3:
                                chart.Comment = (string)changeInfo.Value;
                                return;
                            case 18:
                                {
                                    var chartPosition = (System.Drawing.Point)changeInfo.Value;
                                    chart.Position = new Position(chartPosition.X, chartPosition.Y);
                                }
                                return;
                        }
                    }
                    break;
                case 23:
                    {
                        // Only attribute 12 is handled for this object kind. Value is stored
                        // without a cast, so it keeps whatever runtime type the change carried.
                        if (changeInfo.AttributeId == 12)
                        {
                            var chartInterface = InternalModelNavigation.GetChartInterface(m_ChartContainer,
                                (ChartInterfaceIdentifier)changeInfo.ObjectIdentifier);
                            chartInterface.Value = changeInfo.Value;
                            return;
                        }
                    }
                    break;
            }
            throw new ArgumentException("Change type not supported by this delta change adapter!");
        }

        /// <summary>
        /// The root chart comes from the block identifier. The instance path, minus its last
        /// segment, locates the containing chart, and that last segment becomes the block name. All
        /// three checks run before the block is created, but GetBlockType may already have
        /// registered a library or block type when code 003 is thrown.
        /// </summary>
        public void ApplyChange(BlockCreationInfo changeInfo)
        {

            var rootChart = InternalModelNavigation.GetChart(m_ChartContainer, changeInfo.BlockIdentifier.RootChartIdentifier);
            string blockName;
            var containingChartPathRelativeToRootChart = GetContainingChartPathRelativeToRootChart(
                changeInfo.BlockInstancePath, out blockName);
            // The cast throws InvalidCastException if the path resolves to a statement that is not
            // a Chart; a null result passes through to the check below.
            var containingChart = (Chart)InternalModelNavigation.GetStatement(rootChart, containingChartPathRelativeToRootChart);

            if (containingChart == null)
            {
                throw new UnexpectedModelStateException("(DCC_IMDCA_001)");
            }

            // The block id must not already exist under this root chart, so applying the same
            // creation twice fails here.
            if (InternalModelNavigation.GetBlock(rootChart, changeInfo.BlockIdentifier) != null)
            {
                throw new UnexpectedModelStateException("(DCC_IMDCA_002)");
            }

            var blockType = GetBlockType(changeInfo);

            if (blockType == null)
            {
                throw new UnexpectedModelStateException("(DCC_IMDCA_003)");
            }

            CreateBlock(changeInfo.BlockIdentifier.BlockId, blockName, containingChart, blockType);
        }

        /// <summary>
        /// Adds pins from the block type's generic template, or removes generic pins, until
        /// GenericCount equals the requested count. For example, GenericCount 2 and a request of 5
        /// give a difference of 3, so CreatePin runs three times. Equal counts return before the
        /// template is checked, so a type without generic pins only fails on a real change. The
        /// loops stop only when GenericCount reaches the target, so they depend on CreatePin and
        /// RemoveGenericPin changing that count.
        /// </summary>
        public void ApplyChange(BlockGenericPinInfo changeInfo)
        {
            var block = InternalModelNavigation.GetBlock(m_ChartContainer, changeInfo.BlockIdentifier);

            if (block == null)
            {
                throw new UnexpectedModelStateException("(DCC_IMDCA_011)");
            }

            var genericCountDiff = changeInfo.GenericPinCount - block.GenericCount;
            if (genericCountDiff == 0)
            {
                return;
            }

            var genericPinTemplate = block.BlockType.GenericPinType;

            if (genericPinTemplate == null)
            {
                throw new UnexpectedModelStateException("(DCC_IMDCA_012)");
            }

            if (genericCountDiff > 0)
            {
                while (block.GenericCount < changeInfo.GenericPinCount)
                {
                    block.CreatePin(genericPinTemplate);
                }
            }
            else
            {
                while (block.GenericCount > changeInfo.GenericPinCount)
                {
                    block.RemoveGenericPin();
                }
            }
        }

        /// <summary>
        /// Adds an empty textblock to the chart named by the instance path. It gets a fresh default
        /// layout, a default Position and an empty Size. The whole path from the first '/' onward
        /// names that chart, because a textblock path has no trailing name segment.
        /// </summary>
        public void ApplyChange(TextblockCreationInfo changeInfo)
        {
            var rootChart = InternalModelNavigation.GetChart(m_ChartContainer, changeInfo.TextblockIdentifier.RootChartIdentifier);
            var residenceChart = (Chart)InternalModelNavigation.GetStatement(rootChart,
                                 GetSubchartPathRelativeToRootChart(changeInfo.TextblockInstancePath));

            if (residenceChart == null)
            {
                throw new UnexpectedModelStateException("(DCC_IMDCA_004)");
            }

            var textblock = new TextBlock();
            textblock.Id = changeInfo.TextblockIdentifier.TextblockId;
            textblock.Chart = residenceChart;
            // The textblock is linked both ways: it points to its chart, and the chart lists it.
            residenceChart.ListOfTextBlock.Add(textblock);
            textblock.TextLayout = GetDefaultTextblockLayout();
            textblock.Position = new Position();
            textblock.Size = new System.Drawing.Size();
            textblock.Text = "";

        }

        /// <summary>
        /// Connections are looked up by their sink pin alone, which works because connection
        /// creation allows at most one connection into each sink pin.
        /// </summary>
        public void ApplyChange(ConnectionDeletionInfo changeInfo)
        {
            var connectionToDelete = InternalModelNavigation.GetConnectionTo(m_ChartContainer, changeInfo.SinkPinIdentifier);
            if (connectionToDelete == null)
            {
                throw new UnexpectedModelStateException("(DCC_IMDCA_005)");
            }

            m_ChartContainer.ConnectionSet.Remove(connectionToDelete);
        }

        /// <summary>
        /// Both pins are resolved before either is checked. The sink pin must not already be the To
        /// end of any connection in the container-wide set, which keeps one incoming connection per
        /// sink.
        /// </summary>
        public void ApplyChange(ConnectionCreationInfo changeInfo)
        {
            var fromPin = InternalModelNavigation.GetPin(m_ChartContainer, changeInfo.SourcePinIdentifier);
            var toPin = InternalModelNavigation.GetPin(m_ChartContainer, changeInfo.SinkPinIdentifier);
            if (fromPin == null)
            {
                throw new UnexpectedModelStateException("(DCC_IMDCA_006)");
            }
            if (toPin == null)
            {
                throw new UnexpectedModelStateException("(DCC_IMDCA_007)");
            }
            if (m_ChartContainer.ConnectionSet.Any(connection => connection.To.Equals(toPin)))
            {
                throw new UnexpectedModelStateException("(DCC_IMDCA_008)");
            }

            CreateConnection(fromPin, toPin);
        }

        public void ApplyChange(BlockDeletionInfo changeInfo)
        {
            var block = InternalModelNavigation.GetBlock(m_ChartContainer, changeInfo.BlockIdentifier);
            if(block == null)
            {
                throw new UnexpectedModelStateException("(DCC_IMDCA_009)");
            }

            // The name is the key, matching how CreateBlock registers the block in MapOfBlock.
            block.ParentChart.MapOfBlock.Remove(block.Name);
            // This removes the block from OrderedStatements and closes the gap it leaves in the
            // sequence positions.
            BackshiftLocalSequencePositionAfterDeletion(block);
        }

        public void ApplyChange(TextblockDeletionInfo changeInfo)
        {
            var textblock = InternalModelNavigation.GetTextblock(m_ChartContainer, changeInfo.TextblockIdentifier);

            if (textblock == null)
            {
                throw new UnexpectedModelStateException("(DCC_IMDCA_010)");
            }

            // The textblock is removed from the list of the chart it points to, so that
            // back-reference must be set, as ApplyChange for TextblockCreationInfo does.
            textblock.Chart.ListOfTextBlock.Remove(textblock);
        }

        /// <summary>
        /// Moves a block to a new place in the execution order of its own parent chart.
        /// </summary>
        public void ApplyChange(BlockSequenceChangeInfo blockSequenceChangeInfo)
        {
            var changedBlock = InternalModelNavigation.GetBlock(m_ChartContainer, blockSequenceChangeInfo.BlockIdentifier);
            var chart = changedBlock.ParentChart;

            UpdateOrderedStatements(blockSequenceChangeInfo, changedBlock, chart);
        }

        /// <summary>
        /// Shifts every statement between the old and new positions one step toward the old
        /// position, then puts the changed block into the freed slot. Example: moving from 1 to 3
        /// copies 2 to 1 and 3 to 2, updating each moved statement's LocalSequencePosition, then
        /// stores the block at 3. Moving from 3 to 1 copies 2 to 3 and 1 to 2 instead. When old
        /// equals new the loop does not run and the block is written back to its own slot.
        /// </summary>
        private void UpdateOrderedStatements(BlockSequenceChangeInfo blockSequenceChangeInfo, Block changedBlock, Chart chart)
        {
            var sortedStatements = chart.OrderedStatements;

            var oldSequenceId = changedBlock.LocalSequencePosition;
            var newSequenceId = GetLocalSequenceId(blockSequenceChangeInfo);
            var sequenceIdDiff = newSequenceId > oldSequenceId ? 1 : -1;

            for (var tmpPosition = oldSequenceId; tmpPosition != newSequenceId; tmpPosition += sequenceIdDiff)
            {
                sortedStatements[tmpPosition] = sortedStatements[tmpPosition + sequenceIdDiff];
                sortedStatements[tmpPosition].LocalSequencePosition = tmpPosition;
            }

            sortedStatements[newSequenceId] = changedBlock;
            changedBlock.LocalSequencePosition = newSequenceId;
        }

        /// <summary>
        /// A local id is used as given. Otherwise the id is translated to a local one by
        /// InternalModelContextProvider, which takes it narrowed to ushort.
        /// </summary>
        private int GetLocalSequenceId(BlockSequenceChangeInfo blockSequenceChangeInfo)
        {
            if (blockSequenceChangeInfo.IsSequenceIdLocal)
            {
                return blockSequenceChangeInfo.NewSequenceId;
            }

            var internalModelContextProvider = new InternalModelContextProvider(m_ChartContainer);
            return internalModelContextProvider.GetLocalSequenceId(blockSequenceChangeInfo.BlockIdentifier, (ushort)blockSequenceChangeInfo.NewSequenceId);
        }

        /// <summary>
        /// A block type already registered in the container is used first. Otherwise the library is
        /// resolved, and registered if needed, and the type is added from its catalog. Null is
        /// returned when neither step gives a type, and the caller turns that into code 003.
        /// </summary>
        private BlockType GetBlockType(BlockCreationInfo changeInfo)
        {
            var blockType = m_ChartContainer.GetBlockType(changeInfo.BlockTypeName);

            if (blockType == null)
            {
                var library = GetOrCreateLibraryObject(changeInfo.LibraryGuid);
                blockType = library == null ? null : InternalModelUtilities.AddBlockTypeFromCatalog(library, changeInfo.BlockTypeName, m_ChartContainer);

                if (blockType == null)
                {
                    return null;
                }
            }

            return blockType;
        }

        /// <summary>
        /// Returns the library already used by the container. Otherwise it builds a library from
        /// the catalog entry, but only for a standard library; a non-standard one yields null and
        /// is not registered.
        /// </summary>
        private Library GetOrCreateLibraryObject(Guid libraryGuid)
        {
            var library = InternalModelNavigation.GetLibrary(m_ChartContainer, libraryGuid);
            if (library == null)
            {
                var dcbLibrary = LibraryManagement.Logic.DcbTypeCatalog.FindLibraryByGuid(libraryGuid);
                if (dcbLibrary.OaDescriptor.IsStandardLibrary)
                {
                    library = new Library(dcbLibrary.OaDescriptor);
                    m_ChartContainer.MapOfUsedLibrary.Add(library.Name, library);
                }
            }
            return library;
        }

        /// <summary>
        /// The new block is appended after the chart's existing statements. Its
        /// LocalSequencePosition, and the key it is stored under, is the current statement count.
        /// That key is free only while the existing positions run without gaps from 0, which
        /// deletion backshift and sequence moves keep. Pins are created before the block is added
        /// to the chart's maps.
        /// </summary>
        private static Block CreateBlock(ushort blockId, string blockName, Chart parentChart, BlockType blockType)
        {
            var newBlockInstance = new Block(parentChart, blockType);

            newBlockInstance.Name = blockName;
            newBlockInstance.BlockAddress = blockId;
            newBlockInstance.RunTimeGroupSetting = parentChart.DefaultRuntimeGroupSetting;
            newBlockInstance.LocalSequencePosition = parentChart.OrderedStatements.Count;
            newBlockInstance.Position = new Position();
            newBlockInstance.Size = new System.Drawing.Size();

            PopulateBlockWithPins(newBlockInstance);
            parentChart.OrderedStatements.Add(newBlockInstance.LocalSequencePosition, newBlockInstance);
            parentChart.MapOfBlock.Add(newBlockInstance.Name, newBlockInstance);
            return newBlockInstance;
        }

        /// <summary>
        /// A new TextLayout is built on each call, so no two textblocks share a layout object.
        /// </summary>
        private static TextLayout GetDefaultTextblockLayout()
        {
            return new TextLayout
            {
                Alignment = System.Drawing.StringAlignment.Near,
                AutoWrap = true,
                BackColor = 0,
                Background = false,
                Font = "",
                FontSize = 10,
                LineColor = 0,
                LineWidth = 0,
                TextColor = 0,
                Wallpaper = "",
                WallpaperGamma = 100
            };
        }

        /// <summary>
        /// The connection belongs to the container as a whole, not to a chart, so it is parented to
        /// the container and added to its ConnectionSet.
        /// </summary>
        private void CreateConnection(ConnectablePartner from, ConnectablePartner to)
        {
            var connection = new Connection { Parent = m_ChartContainer, From = from, To = to };
            m_ChartContainer.ConnectionSet.Add(connection);
        }
        /// <summary>
        /// Splits an instance path at its first and last '/'. The text after the last '/' is the
        /// block name. The text from the first '/' up to, but not including, the last '/' is the
        /// chart path relative to the root chart. 'R/S1/B1' gives '/S1' and 'B1'; 'R/B1' gives ''
        /// and 'B1'. A path with no '/' makes both indexes -1, so Substring(-1, 0) throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        private static string GetContainingChartPathRelativeToRootChart(string blockPath, out string blockName)
        {
            int namespaceTokenIndex = blockPath.IndexOf(@"/");
            int lastNamespaceTokenIndex = blockPath.LastIndexOf(@"/");
            blockName = blockPath.Substring(lastNamespaceTokenIndex + 1);
            return blockPath.Substring(namespaceTokenIndex, lastNamespaceTokenIndex - namespaceTokenIndex);
        }

        /// <summary>
        /// Drops the root segment before the first '/' but keeps the slash, so 'R/S1/S2' gives
        /// '/S1/S2'. A path with no '/' gives an empty string.
        /// </summary>
        private static string GetSubchartPathRelativeToRootChart(string subchartPathstring)
        {
            int namespaceTokenIndex = subchartPathstring.IndexOf(@"/");
            if (namespaceTokenIndex < 0)
                return "";
            return subchartPathstring.Substring(namespaceTokenIndex);
        }

        /// <summary>
        /// Creates a pin for each pin type. For a generic pin type, the do-while keeps adding pins
        /// while GenericCount is below the type's MaxGenericCount. Because the body runs at least
        /// once, each pin type gets at least one pin even when that maximum is already reached.
        /// </summary>
        private static void PopulateBlockWithPins(Block blockBeingCreated)
        {
            foreach (var pinTypeElement in blockBeingCreated.BlockType.MapOfPinType)
            {
                var pinType = pinTypeElement.Value;
                do
                {
                    blockBeingCreated.CreatePin(pinType);
                } while (pinType.IsGeneric && blockBeingCreated.GenericCount < blockBeingCreated.BlockType.MaxGenericCount);
            }
        }

        /// <summary>
        /// Removes the deleted statement's key, then walks every later key i. For each one it
        /// decrements that statement's LocalSequencePosition, stores it under key i-1 and removes
        /// the entry at i. Example: with positions 0 to 3 and 1 deleted, the statement at 2 moves
        /// to 1 and the one at 3 moves to 2.
        /// </summary>
        private static void BackshiftLocalSequencePositionAfterDeletion(Statement deletedStatement)
        {
            var orderedStatements = deletedStatement.ParentChart.OrderedStatements;

            orderedStatements.Remove(deletedStatement.LocalSequencePosition);

            // An empty chart has no last key to compare against, so the method returns here.
            if (!orderedStatements.Any())
            {
                return;
            }

            var i = deletedStatement.LocalSequencePosition + 1;

            while(i <= orderedStatements.Last().Key)
            {
                orderedStatements[i].LocalSequencePosition--;
                orderedStatements[i - 1] = orderedStatements[i];
                orderedStatements.RemoveAt(i);
                i++;
            }
        }

    }
}
