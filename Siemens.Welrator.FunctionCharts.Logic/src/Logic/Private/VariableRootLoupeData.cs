namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    /// <summary>
    /// The id of the variables' back-link attribute, which the copy handlers reset on a copy. No domain type of
    /// this model implements it, so the reset finds no attribute and leaves the copy as it is.
    /// </summary>
    internal static class VariableRootLoupeData
    {
        internal static class Attributes
        {
            internal const int BackLinks = 26001;
        }
    }
}
