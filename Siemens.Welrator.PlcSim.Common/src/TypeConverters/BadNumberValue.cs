/*
 * Carries rejected numeric input and whether it failed to parse or overflowed; IntegerConverter
 * returns it instead of a number.
 */
namespace Siemens.Welrator.PlcSim.Common.TypeConverters
{
    public class BadNumberValue
    {
        public BadNumberValue(Type errorType, object value)
        {
            ErrorType = errorType;
            Value = value;
        }

        public enum Type
        {
            InvalidInputFormat,
            Overflow
        }

        public Type ErrorType { get; }
        public object Value { get; }
    }
}
