namespace Siemens.Welrator.FunctionCharts.Logic.Interfaces
{
    /// <summary>The online sub values of an SFC step (as the transition and the SFC have theirs).</summary>
    internal enum SfcStepSubAddressIdentifier
    {
        [SubIdentifier(typeof(string))]
        Undefined = 0,
        [SubIdentifier(typeof(SfcStepState))]
        State = 1
    }
}
