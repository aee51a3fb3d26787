/*
 * Holds a fixed justification text for a suppressed message: the sequence time is validated before
 * it is stored.
 */
namespace Siemens.Welrator.PlcSim.Common.Constants
{
    /// <summary>
    /// Justifications of suppressed analysis messages.
    /// </summary>
    public static class ErrorMessageConstants
    {
        public const string SequenceTimeIsValidatedBySequenceTabModelBeforeUpdatingSequenceModelTime =
            "The sequence table model validates the time before the sequence model's time is updated.";
    }
}
