/*
 * Answers model questions for delta-change processing by navigating a device's CFC objects
 * (UDevice, UBlock, UBlockPin, UChartInterface) through CFCNavigationHelper within a working
 * context. The same context, device and optional delayed executor are passed to the
 * CFCModelDeltaChangeAdapter it creates, so queries and applied changes see the same device state.
 * Lookups that must succeed throw UnexpectedModelStateException, each failure point with its own
 * CMCP code. GetChartOfConnectedSource and IsPinSourcedFromChartInterface report a missing answer
 * as null or false instead. Block type ids are read from the global block type catalog, not from
 * the device.
 */
using System;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.MC.Drives.Dcc.Common.BlockLibraryHandling;
using Siemens.MC.Drives.Dcc.Common.DataType;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.MC.Drives.Dcc.DccLogic.Common.Navigation;
using Siemens.MC.Drives.Dcc.DccLogic.InternalModel;
using Siemens.MC.Drives.Dcc.DccLogic.InternalModel.InternalTools;
using Siemens.MC.Drives.Dcc.DccLogic.LibraryManagement.Logic;

namespace Siemens.MC.Drives.Dcc.DccLogic.OnlineChange
{
    internal class CFCModelContextProvider : IModelContextProvider
    {
        private readonly IWorkingContext m_WorkingContext;
        private readonly UDevice m_Device;
        /// <summary>
        /// May be null, since the constructor makes it optional; it is stored and passed to the
        /// adapter unchanged.
        /// </summary>
        private readonly Action<Action> m_DelayedExecutor;

        public CFCModelContextProvider(IWorkingContext workingContext, UDevice device, Action<Action> delayedExecutor = null)
        {
            m_WorkingContext = workingContext;
            m_Device = device;
            m_DelayedExecutor = delayedExecutor;
        }

        /// <summary>
        /// A new adapter is built on every call.
        /// </summary>
        public IDeltaChangeModelAdapter GetModelChangeAdapter()
        {
            return new CFCModelDeltaChangeAdapter(m_WorkingContext, m_Device, m_DelayedExecutor);
        }

        /// <summary>
        /// Resolves the id in two steps: the library by GUID in the catalog, then the type by name
        /// in that library. A miss at either step raises the same CMCP_001 code.
        /// </summary>
        public uint GetBlockTypeId(string blockTypeName, Guid libraryGuid)
        {
            DcbLibrary library = DcbTypeCatalog.FindLibraryByGuid(libraryGuid);
            if (library != null)
            {
                DcbType blockType = LibraryHelpers.GetDcbType(library, blockTypeName);
                if (blockType != null)
                {
                    return blockType.Id;
                }
            }

            // Should not happen, since the consistency check would have aborted in case of a mismatch.
            throw new UnexpectedModelStateException(UnexpectedModelStateException.s_CMCPError_001);
        }

        public string GetBlockTypeName(uint blockTypeId, Guid libraryGuid)
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// The type comes from the pin's VariableDataType on the device object.
        /// </summary>
        public DccDataType GetPinDataType(PinIdentifier pinIdentifier)
        {
            UBlockPin pin = CFCNavigationHelper.GetPin(m_Device, pinIdentifier, m_WorkingContext);
            if (pin != null)
            {
                return pin.VariableDataType;
            }

            // Should not happen, since the consistency check would have aborted in case of a mismatch.
            throw new UnexpectedModelStateException(UnexpectedModelStateException.s_CMCPError_002);
        }

        public int GetTimesliceIdOfBlock(BlockIdentifier blockId)
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// A missing block and a block that has no absolute run sequence id raise different codes
        /// (CMCP_003 and CMCP_004), so the message tells the two cases apart.
        /// </summary>
        public ushort GetAbsoluteSequenceId(BlockIdentifier blockIdentifier, int localSequenceId)
        {
            UBlock block = CFCNavigationHelper.GetBlock(m_Device, blockIdentifier, m_WorkingContext);
            if (block == null)
            {
                // Should not happen, since the consistency check would have aborted in case of a mismatch.
                throw new UnexpectedModelStateException(UnexpectedModelStateException.s_CMCPError_003);
            }

            if (block.TryGetAbsoluteRunSequenceId(out ushort absoluteSequenceId))
            {
                return absoluteSequenceId;
            }

            // Should not happen, since the consistency check would have aborted in case of a mismatch.
            throw new UnexpectedModelStateException(UnexpectedModelStateException.s_CMCPError_004);
        }

        public int GetLocalSequenceId(BlockIdentifier blockIdentifier, ushort absoluteSequenceId)
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// A connected source pin is checked before a connected chart interface, and each is used
        /// only when TryGetOnlyElement yields a single element. An unknown sink pin, or no usable
        /// source, gives null rather than an exception.
        /// </summary>
        public ChartIdentifier GetChartOfConnectedSource(PinIdentifier sinkPinIdentifier)
        {
            UBlockPin sinkPin = CFCNavigationHelper.GetPin(m_Device, sinkPinIdentifier, m_WorkingContext);
            if (sinkPin == null)
            {
                return null;
            }
            if (sinkPin.ConnectedPins.TryGetOnlyElement(out UBlockPin sourcePin))
            {
                // URootChart is used, so the identifier names the top-level chart even when the
                // source pin sits in a nested chart.
                return InternalModelUtilities.GetChartIdentifier(sourcePin.URootChart);
            }
            if (sinkPin.ConnectedChartInterfaces.TryGetOnlyElement(out UChartInterface sourceInterface))
            {
                // For an interface source, the chart owning the interface is climbed to its root
                // chart, just as for a pin source.
                return InternalModelUtilities.GetChartIdentifier(sourceInterface.UChart.URootChart);
            }
            return null;
        }

        /// <summary>
        /// The interface must lead to exactly one terminating pin. A missing interface raises
        /// CMCP_005, and zero or several pins raise CMCP_006.
        /// </summary>
        public PinIdentifier GetSingleTerminatingPin(ChartInterfaceIdentifier chartInterfaceIdentifier)
        {
            UChartInterface? chartInterface = CFCNavigationHelper.GetChartInterface(m_Device, chartInterfaceIdentifier, m_WorkingContext);
            if (chartInterface == null)
            {
                // Should not happen, since the consistency check would have aborted in case of a mismatch.
                throw new UnexpectedModelStateException(UnexpectedModelStateException.s_CMCPError_005);
            }
            // GetChartInterface returns a nullable value, so after the null check the interface is
            // read through .Value.
            if (chartInterface.Value.GetTerminatingPins().TryGetOnlyElement(out UBlockPin terminatingPin))
            {
                return InternalModelUtilities.GetPinIdentifier(terminatingPin);
            }
            else
            {
                // Should not happen, since the consistency check would have aborted in case of a mismatch.
                throw new UnexpectedModelStateException(UnexpectedModelStateException.s_CMCPError_006);
            }
        }

        /// <summary>
        /// True only when the sink pin exists, is connected both to a sub-chart interface and to a
        /// source, and its first connected chart interface is an input. The identifier returned is
        /// that directly connected interface. Every other case yields false with a null identifier.
        /// </summary>
        public bool IsPinSourcedFromChartInterface(PinIdentifier sinkPinIdentifier, out ChartInterfaceIdentifier ultimateChartInterface)
        {
            UBlockPin sinkPin = CFCNavigationHelper.GetPin(m_Device, sinkPinIdentifier, m_WorkingContext);
            if (sinkPin != null && sinkPin.IsConnectedToSubChartInterface && sinkPin.IsConnectedToSource)
            {
                UChartInterface chartInterface = sinkPin.ConnectedChartInterfaces.First();
                if (chartInterface.IsInput)
                {
                    ultimateChartInterface = InternalModelUtilities.GetChartInterfaceIdentifier(chartInterface);
                    return true;
                }
            }
            ultimateChartInterface = null;
            return false;
        }
    }
}
