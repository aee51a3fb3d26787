/*
 * Small predicates that classify an IAddress by its memory area and bit width.
 */
using Siemens.Automation.CommonServices.Utilities.OsFileSystem;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;

namespace Siemens.Welrator.PlcSim.Common
{
    public static class IAddressExtension
    {
        public static bool IsOptimizedDb(this IAddress addr)
        {
            // A data block counts as optimized whenever its block area is anything other than
            // Classic.
            return addr.Area == Area.DataBlock && addr.DataBlockArea != DataBlockArea.Classic;
        }

        public static bool IsTimer(this IAddress addr)
        {
            return addr.Area == Area.Timer;
        }

        public static bool IsCounter(this IAddress addr)
        {
            return addr.Area == Area.Counter;
        }

        public static bool IsInput(this IAddress addr)
        {
            return (addr.Area == Area.Input);
        }

        public static bool IsBitAddress(this IAddress addr)
        {
            // Only the width is checked, so a one-bit address qualifies in any area.
            return addr.BitWidth == 1;
        }
    }
}
