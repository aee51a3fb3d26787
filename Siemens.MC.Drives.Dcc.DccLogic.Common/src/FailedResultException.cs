/*
 * Exception the CFC adapters throw when an ES call returns a result that is not OK; it carries
 * that IEsResult so callers can inspect it.
 */
using System;
using System.Runtime.Serialization;
using Siemens.Welrator.ES.ErrorHandling;

namespace Siemens.MC.Drives.Dcc.DccLogic.Common.ESAdapter
{
    /// <summary>
    /// Wraps a failed ES API call result.
    /// </summary>
    [Serializable]
    public class FailedResultException : Exception
    {
        public FailedResultException(IEsResult result)
        {
            this.Result = result;
        }

        public FailedResultException()
        {
        }

        public FailedResultException(string message)
            : base(message)
        {
        }

        public FailedResultException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected FailedResultException(
          SerializationInfo info,
          StreamingContext context) :
          base(info, context)
        { }

        public IEsResult Result { get; private set; }

        /// <summary>
        /// Uses the wrapped result's text if there is one; the standard constructors leave Result
        /// null and fall back to the ordinary exception message.
        /// </summary>
        public override string Message
        {
            get { return  this.Result?.ToString() ?? base.Message; }
        }
    }
}
