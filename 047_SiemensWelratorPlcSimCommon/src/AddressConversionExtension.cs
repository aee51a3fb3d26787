using System;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.VplcApi.Types;

namespace Siemens.Welrator.PlcSim.Common
{
    public static class AddressConversionExtension
    {
        /// <summary>
        /// Only the six areas listed are mapped. Any other Area value throws
        /// ArgumentOutOfRangeException instead of picking a default.
        /// </summary>
        public static RuntimeArea AsRuntimeArea(this Area area)
        {
            switch (area)
            {
                case Area.Input:
                    return RuntimeArea.Input;
                case Area.Output:
                    return RuntimeArea.Output;
                case Area.Memory:
                    return RuntimeArea.Memory;
                case Area.Timers:
                    return RuntimeArea.Timers;
                case Area.Counters:
                    return RuntimeArea.Counters;
                case Area.Peripheral:
                    return RuntimeArea.Peripheral;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Unlike AsRuntimeArea, unmapped values do not throw; they become
        /// DataBlockSection.Undefined, so callers must handle that case.
        /// </summary>
        public static DataBlockSection AsSection(this DataBlockArea area)
        {
            switch (area)
            {
                case DataBlockArea.Input:
                    return DataBlockSection.Input;
                case DataBlockArea.Output:
                    return DataBlockSection.Output;
                case DataBlockArea.Memory:
                    return DataBlockSection.Memory;
                default:
                    return DataBlockSection.Undefined;
            }
        }
    }
}
