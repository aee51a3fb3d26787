/*
 * Converts between text and raw bytes for one display format, given the value's bit count.
 */
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;

namespace Siemens.Welrator.PlcSim.SimTable.TypeConverters
{
    public interface IValueConverter
    {
        Format Format { get; }
        byte[] ConvertFromString(long bitCount, string inputString);
        string GetString(long bitCount, byte[] bytes);
    }
}
