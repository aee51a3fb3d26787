namespace Siemens.Welrator.Testsuite.Openness.Model.Utility
{
    /// <summary>
    /// Possible TestSuite result statuses
    /// </summary>
    public enum TestResultIcon
    {
        /// <summary>
        /// The members have no explicit values. Reordering them changes their numbers 0 to 3.
        /// </summary>
        Information,
        Warning,
        Error,
        Success
    }
}
