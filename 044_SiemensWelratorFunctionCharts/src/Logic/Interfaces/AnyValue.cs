namespace Siemens.Welrator.FunctionCharts.Logic.Interfaces
{
    /// <summary>A value parsed for an ANY data type, with the IEC type it was read as.</summary>
    public sealed class AnyValue
    {
        public AnyValue(IecDataType dataType, object value)
        {
            DataType = dataType;
            Value = value;
        }

        public IecDataType DataType { get; }

        public object Value { get; }

        public override bool Equals(object obj)
        {
            return obj is AnyValue other && other.DataType == DataType && Equals(other.Value, Value);
        }

        public override int GetHashCode()
        {
            return DataType.GetHashCode() ^ (Value?.GetHashCode() ?? 0);
        }
    }
}
