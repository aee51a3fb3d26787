/*
 * Monitors one bit of a row's value as a checkbox-style bool. Eight factories fix BitNumber at 0
 * to 7; each resolves an adapter from Ioc and sets its bit. GetVariableAddress adds BitNumber to
 * the base bit offset and sets the width to 1. Because the inherited reading and writing code
 * calls that override, both act on that single bit. A subscription is made only for a 1-bit
 * address watched at bit 0, or for any bit of an 8-bit address. Input and Output areas are
 * excluded, and the base visibility and validity checks still apply.
 */
using System.ComponentModel;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.BL.VariableService;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Common.Util;
using Siemens.Welrator.PlcSim.SimTable.BusinessLogic;
using Siemens.Welrator.PlcSim.SimTable.TypeConverters;
using Siemens.Welrator.PlcSim.VariableService;

namespace Siemens.Welrator.PlcSim.SimTable.Adapters
{
    internal class MonitorBitAdapter : MonitorAdapter
    {
        public MonitorBitAdapter(
            UiUpdateScheduler uiUpdateScheduler,
            ModifyValueSetter writer,
            ProcessVariables processVariables)
            : base (uiUpdateScheduler, writer, processVariables)
        {}

        /// <summary>
        /// Set by the factory right after the adapter is resolved; the getter is private.
        /// </summary>
        public int BitNumber { private get; set; }

        /// <summary>
        /// The name ends in the bit number, for example "MonitorBit3", matching the suffix of the
        /// GetBl key.
        /// </summary>
        public override string PropertyName => "MonitorBit" + BitNumber;

        public override System.Type PropertyType => typeof(bool);

        public override TypeConverter TypeConverter => CheckboxValueConverter.GetBl(CoreObject);

        protected override Address GetVariableAddress(IAddress address)
        {
            Address addr = base.GetVariableAddress(address);
            // For example, a base BitOffset of 16 with BitNumber 3 gives 19, with a width of 1.
            addr.BitOffset += BitNumber;
            addr.BitWidth = 1;
            return addr;
        }

        public static MonitorBitAdapter GetBl(ICoreObject coreObject, int bitNumber)
        {
            return coreObject.GetBl<MonitorBitAdapter>("PlcSim.SimTable.Adapter.MonitorBit" + bitNumber);
        }

        protected override bool ShouldSubscribeToValueChanges(IAddress baseAddress)
        {
            // A 1-bit row has only bit 0, so bits 1 to 7 stay unsubscribed. Rows with any width
            // other than 1 or 8 never subscribe.
            switch (baseAddress.BitWidth)
            {
                case 1:
                    {
                        if (BitNumber > 0)
                        {
                            return false;
                        }
                        break;
                    }
                case 8:
                    break; // all 8 bits are read
                default:
                    {
                        return false;
                    }
            }
            if (baseAddress.Area == Area.Output || baseAddress.Area == Area.Input)
            {
                // raw bits do not support the monitor value
                return false;
            }

            return base.ShouldSubscribeToValueChanges(baseAddress);
        }
    }

    internal abstract class MonitorBitAdapterBlFactory : BusinessLogicFactory
    {
        protected override Automation.ObjectFrame.BusinessLogic.IBusinessLogicObject CreateBusinessLogicObject(ICoreObject coreObject)
        {
            // Ioc supplies the constructor dependencies, and BitNumber is set before the adapter
            // is returned.
            MonitorBitAdapter monitorBitAdapter = Ioc.Resolve<MonitorBitAdapter>();
            monitorBitAdapter.BitNumber = BitNumber;
            return monitorBitAdapter;
        }
        /// <summary>
        /// Each concrete factory fixes this at a value from 0 to 7.
        /// </summary>
        protected abstract int BitNumber { get; }
    }

    internal class MonitorBitAdapter0BlFactory : MonitorBitAdapterBlFactory
    {
        protected override int BitNumber => 0;
    }
    internal class MonitorBitAdapter1BlFactory : MonitorBitAdapterBlFactory
    {
        protected override int BitNumber => 1;
    }
    internal class MonitorBitAdapter2BlFactory : MonitorBitAdapterBlFactory
    {
        protected override int BitNumber => 2;
    }
    internal class MonitorBitAdapter3BlFactory : MonitorBitAdapterBlFactory
    {
        protected override int BitNumber => 3;
    }
    internal class MonitorBitAdapter4BlFactory : MonitorBitAdapterBlFactory
    {
        protected override int BitNumber => 4;
    }
    internal class MonitorBitAdapter5BlFactory : MonitorBitAdapterBlFactory
    {
        protected override int BitNumber => 5;
    }
    internal class MonitorBitAdapter6BlFactory : MonitorBitAdapterBlFactory
    {
        protected override int BitNumber => 6;
    }
    internal class MonitorBitAdapter7BlFactory : MonitorBitAdapterBlFactory
    {
        protected override int BitNumber => 7;
    }
}
