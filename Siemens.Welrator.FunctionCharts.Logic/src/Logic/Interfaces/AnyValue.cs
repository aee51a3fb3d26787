namespace Siemens.Welrator.FunctionCharts.Logic.Interfaces
{
    /// <summary>A value parsed for an ANY data type, with the IEC type it was read as.</summary>
    public sealed class AnyValue : System.IComparable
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

        /// <summary>Orders by data type, then by value; any other object sorts before.</summary>
        public int CompareTo(object obj)
        {
            if (!(obj is AnyValue other)) return 1;
            int result = DataType.CompareTo(other.DataType);
            return result != 0 ? result : System.Collections.Comparer.Default.Compare(Value, other.Value);
        }
    }
}
