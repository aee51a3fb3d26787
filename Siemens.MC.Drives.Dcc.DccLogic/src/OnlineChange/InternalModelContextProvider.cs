/*
 * Answers the same model questions as the device-based provider, but from a ChartContainer (the
 * internal model) through InternalModelNavigation, and creates an InternalModelDeltaChangeAdapter
 * over that container. Pin queries are limited to the container's own drive object. Block type
 * names are looked up first in the container's libraries and then in the global catalog. Absolute
 * run sequence ids are turned into local positions by climbing the chart nesting until the level
 * of a given block is reached. Failed lookups raise UnexpectedModelStateException with IMCP codes.
 */
using System;
using System.Linq;
using Siemens.MC.Drives.Dcc.Common.BlockLibraryHandling;
using Siemens.MC.Drives.Dcc.Common.DataType;
using Siemens.MC.Drives.Dcc.DccLogic.InternalModel;
using Siemens.MC.Drives.Dcc.DccLogic.InternalModel.InternalObjects;
using Siemens.MC.Drives.Dcc.DccLogic.InternalModel.InternalTools;
using Siemens.MC.Drives.Dcc.DccLogic.LibraryManagement.Logic;

namespace Siemens.MC.Drives.Dcc.DccLogic.OnlineChange
{
    internal class InternalModelContextProvider : IModelContextProvider
    {
        private readonly ChartContainer m_ChartContainer;

        public InternalModelContextProvider(ChartContainer chartContainer)
        {
            m_ChartContainer = chartContainer;
        }

        public DccDataType GetPinDataType(PinIdentifier pinIdentifier)
        {
            // A pin identifier for another drive object is treated like a missing pin and raises
            // IMCP_001.
            if (m_ChartContainer.DriveObject.DriveObjectId == pinIdentifier.GetDriveObjectId())
            {
                Pin pin = InternalModelNavigation.GetPin(m_ChartContainer, pinIdentifier);
                if (pin != null)
                {
                    // The internal pin type is converted to the DCC data type before it is
                    // returned.
                    return DataTypeHelper.ConvertToDcc(pin.DataType);
                }
            }

            // Should not happen, since the consistency check would have aborted in case of a mismatch.
            throw new UnexpectedModelStateException(UnexpectedModelStateException.s_IMCPError_001);
        }

        /// <summary>
        /// A null library from the container falls through to the catalog because of the
        /// null-conditional, and so does a library without the id. Only a miss in both places
        /// raises IMCP_002.
        /// </summary>
        public string GetBlockTypeName(uint blockTypeId, Guid libraryGuid)
        {
            Library library = InternalModelNavigation.GetLibrary(m_ChartContainer, libraryGuid);
            BlockType blockType = library?.BlockTypes.FirstOrDefault(bt => bt.Id == blockTypeId);
            if (blockType != null)
            {
                return blockType.Name;
            }
            var catalogLibrary = DcbTypeCatalog.FindLibraryByGuid(libraryGuid);
            var type = catalogLibrary?.GetDcbType(blockTypeId);
            if (type == null)
            {
                throw new UnexpectedModelStateException(UnexpectedModelStateException.s_IMCPError_002);
            }

            return type.Name;
        }

        public uint GetBlockTypeId(string blockTypeName, Guid libraryGuid)
        {
            throw new System.NotImplementedException();
        }

        public int GetTimesliceIdOfBlock(BlockIdentifier blockId)
        {
            throw new System.NotImplementedException();
        }

        public IDeltaChangeModelAdapter GetModelChangeAdapter()
        {
            return new InternalModelDeltaChangeAdapter(m_ChartContainer);
        }

        public ushort GetAbsoluteSequenceId(BlockIdentifier blockIdentifier, int newSequenceId)
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// Finds the block, finds the statement on the block's own chart level that holds the
        /// absolute id, and returns that statement's local position.
        /// </summary>
        public int GetLocalSequenceId(BlockIdentifier changedBlockIdentifier, ushort absoluteSequenceId)
        {
            Block block = InternalModelNavigation.GetBlock(m_ChartContainer, changedBlockIdentifier);
            if (block == null)
            {
                // Should not happen, since the consistency check would have aborted in case of a mismatch.
                throw new UnexpectedModelStateException(UnexpectedModelStateException.s_IMCPError_003);
            }
            Statement statementOnSameLevel = GetStatementCorrespondingToAbsoluteIdOnSiblingLevel(absoluteSequenceId, block);
            if (statementOnSameLevel == null)
            {
                // Should not happen, since the consistency check would have aborted in case of a mismatch.
                throw new UnexpectedModelStateException(UnexpectedModelStateException.s_IMCPError_004);
            }
            return statementOnSameLevel.LocalSequencePosition;
        }

        public ChartIdentifier GetChartOfConnectedSource(PinIdentifier sinkPinIdentifier)
        {
            throw new System.NotImplementedException();
        }

        public PinIdentifier GetSingleTerminatingPin(ChartInterfaceIdentifier chartInterfaceIdentifier)
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// True only when a connection to the sink exists and its source is an input chart
        /// interface. The returned identifier is the outermost input interface reached through the
        /// nesting, not the directly connected one.
        /// </summary>
        public bool IsPinSourcedFromChartInterface(PinIdentifier sinkPinIdentifier, out ChartInterfaceIdentifier outermostChartInterfaceIdentifier)
        {
            Connection connection = InternalModelNavigation.GetConnectionTo(m_ChartContainer, sinkPinIdentifier);
            if (connection != null)
            {
                if (connection.From is ChartInterface chartInterface && chartInterface.IsInput)
                {
                    outermostChartInterfaceIdentifier = InternalModelNavigation.GetOutermostInputInterface(m_ChartContainer, chartInterface).ChartInterfaceIdentifier;
                    return true;
                }
            }

            outermostChartInterfaceIdentifier = null;
            return false;
        }

        /// <summary>
        /// Looks up the statement holding the absolute id in the root chart, then climbs
        /// ParentChart until the statement's parent equals the block's parent chart. For example,
        /// if block B sits in chart C and the id belongs to a block inside sub-chart S, which is
        /// placed in C, the loop stops at S. Returns null if nothing holds the id or the climb
        /// passes the top without reaching C.
        /// </summary>
        private static Statement GetStatementCorrespondingToAbsoluteIdOnSiblingLevel(ushort absoluteSequenceId, Block block)
        {
            Chart chartCorrespondingToBlockLevelChart = block.ParentChart;
            Statement changedStatement = InternalModelNavigation.GetBlockBySequenceId(chartCorrespondingToBlockLevelChart.RootChart, absoluteSequenceId);

            while (changedStatement != null && !changedStatement.ParentChart.Equals(chartCorrespondingToBlockLevelChart))
            {
                changedStatement = changedStatement.ParentChart;
            }
            return changedStatement;
        }
    }
}
