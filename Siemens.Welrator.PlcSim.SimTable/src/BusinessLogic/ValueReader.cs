/*
 * Turns an edited cell value into a ValueConcrete. For a MonitorBit option, the value is merged
 * into the row's byte through ByteConverter; otherwise it is cast directly.
 */
using System;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.PlcSim.BusinessLogic.TypeConverters.SimTable;
using ValueConcrete = Siemens.Welrator.PlcSim.BusinessLogic.TypeConverters.SimTable.ValueConcrete;

namespace Siemens.Welrator.PlcSim.SimTable.BusinessLogic
{
    public static class ValueReader
    {
        static int BitNumber(string option)
        {
            // The bit number is the last character of the option, so "MonitorBit5" gives 5.
            return Convert.ToInt32(option.Substring(option.Length - 1));
        }

        public static ValueConcrete Concrete(ICoreObject coreObject, object value, string option)
        {
            if (option.Contains("MonitorBit"))
            {
                return ByteConverter.BitValue(coreObject, BitNumber(option), value);
            }

            return (ValueConcrete)value;
        }
    }
}
