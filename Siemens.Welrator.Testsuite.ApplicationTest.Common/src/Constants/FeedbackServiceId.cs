namespace Siemens.Welrator.Testsuite.ApplicationTest.Common.Constants
{
    /// <summary>
    /// Defines the FeedbackServiceId.
    /// </summary>
    internal class FeedbackServiceId
    {
        /// <summary>
        /// Defines the ServiceMessage.
        /// </summary>
        internal const string ServiceMessage = "Testsuite.ApplicationTest.FeedbackMessage";
    }
}
