/*
 * Converts object-model enums to runtime API enums, with one switch for each mapping.
 * AsRuntimeArea maps the six Area members to the RuntimeArea members of the same name, and
 * AsSection maps the three DataBlockArea members to DataBlockSection.
 */
using System;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.VplcApi.Types;

namespace Siemens.Welrator.PlcSim.Common
{
    public static class AddressConversionExtension
    {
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
                case Area.Timer:
                    return RuntimeArea.Timer;
                case Area.Counter:
                    return RuntimeArea.Counter;
                case Area.DataBlock:
                    return RuntimeArea.DataBlock;
                default:
                    // Any other Area, including an integer cast to Area, throws here and gets no
                    // default area.
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Unlike AsRuntimeArea, unmapped values do not throw; they become
        /// DataBlockSection.Unused, so callers must handle that case.
        /// </summary>
        public static DataBlockSection AsSection(this DataBlockArea area)
        {
            switch (area)
            {
                case DataBlockArea.Classic:
                    return DataBlockSection.Classic;
                case DataBlockArea.Volatile:
                    return DataBlockSection.Volatile;
                case DataBlockArea.Retentive:
                    return DataBlockSection.Retentive;
                default:
                    return DataBlockSection.Unused;
            }
        }
    }
}
