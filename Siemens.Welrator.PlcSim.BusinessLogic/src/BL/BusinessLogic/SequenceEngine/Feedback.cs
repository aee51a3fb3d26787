/*
 * Carries an operation's outcome as a success flag plus service and message identifiers.
 * Subclasses fix the service id for sequence feedback or create a success result with both ids
 * empty.
 */
namespace Siemens.Welrator.PlcSim.BL.BusinessLogic.SequenceEngine
{
    public class FeedbackArgs
    {
        public string ServiceId { get; }
        public string MessageId { get; }
        public bool Success { get; }

        public FeedbackArgs(bool success, string serviceId, string messageId)
        {
            ServiceId = serviceId;
            MessageId = messageId;
            Success = success;
        }
    }

    public class SequenceFeedbackArgs : FeedbackArgs
    {
        /// <summary>
        /// Fixes the service id to "SequenceFeedback", so callers give only the outcome and the
        /// message id.
        /// </summary>
        public SequenceFeedbackArgs(bool success, string messageId) :
            base(success, "SequenceFeedback", messageId)
        {
        }
    }

    public class SuccessFeedback : FeedbackArgs
    {
        public SuccessFeedback() : base(true, "", "")
        {
        }
    }
}
