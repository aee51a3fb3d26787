using System.Globalization;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    /// <summary>
    /// One dimension of an array type, from its lower to its upper bound; written as "lower..upper".
    /// </summary>
    internal readonly struct ArrayDimension
    {
        public ArrayDimension(int lowerBound, int upperBound)
        {
            LowerBound = lowerBound;
            UpperBound = upperBound;
        }

        public int LowerBound { get; }

        public int UpperBound { get; }

        public bool IsValid => LowerBound <= UpperBound;

        public override string ToString()
        {
            return LowerBound.ToString(CultureInfo.InvariantCulture) + ".." + UpperBound.ToString(CultureInfo.InvariantCulture);
        }
    }
}
