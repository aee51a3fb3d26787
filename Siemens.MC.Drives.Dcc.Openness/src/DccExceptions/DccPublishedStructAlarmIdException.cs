using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Automation.Basics;

namespace Siemens.MC.Drives.Dcc.Openness.DccExceptions
{
    /// <summary>
    /// Offers only the FeedbackInfo constructor, so it cannot be built from service and message
    /// ids.
    /// </summary>
    internal class DccPublishedStructAlarmIdException : DccException
    {
        public DccPublishedStructAlarmIdException(FeedbackInfo feedbackInfo) : base(feedbackInfo)
        {
        }
    }
}
