/*
 * Wraps a failed result so it can stand in as a creation result. Object is always null and IsOK
 * always false, while service id, code and flags are read from the wrapped result. Feedback comes
 * from the wrapped result when it implements IResultFeedback, and otherwise from the generic
 * operation-not-supported result.
 */
using Siemens.Automation.Basics;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;

namespace Siemens.MC.Drives.Dcc.DccLogic.Common
{
    /// <summary>
    /// Instances of this class are dummies and are used to express that actual creation of a domain object was not successful.
    /// </summary>
    internal class CreationFailureResult : ICreationResult, IEsResult, IResultFeedback
    {
        public readonly IEsResult m_Result;

        public CreationFailureResult(IEsResult result)
        {
            m_Result = result;
        }

        public IDomainObject Object
        {
            get { return null; }
        }

        public bool IsOK
        {
            get { return false; }
        }

        public string ServiceId
        {
            get { return m_Result.ServiceId; }
        }

        public int Code
        {
            get { return m_Result.Code; }
        }

        public ResultFlags Flags
        {
            get { return m_Result.Flags; }
        }

        public FeedbackInfo GetFeedbackInfo(IWorkingContext workingContext)
        {
            // The fallback applies only when the wrapped result does not implement
            // IResultFeedback.
            return (m_Result as IResultFeedback)?.GetFeedbackInfo(workingContext) ?? SinamicsResult.OperationNotSupported.GetFeedbackInfo(workingContext);
        }
    }
}
