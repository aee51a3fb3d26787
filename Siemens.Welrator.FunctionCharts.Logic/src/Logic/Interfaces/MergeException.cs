using Siemens.Automation.MicroFrame;
using Siemens.Automation.MicroFrame.Util;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.CoreModel;
using Siemens.Welrator.FunctionCharts.MicroModel;
using System;
using System.Runtime.Serialization;

namespace Siemens.Welrator.FunctionCharts.Logic.Interfaces
{
	/// <summary>
	/// Exception that is considered non-fatal but that might represent a user error.
	/// The user has to be informed about this type of exception.
	/// </summary>
    [Serializable]
    internal class MergeException : OperationAbortedException
    {
        /// <summary>
        /// Initializes the exception.
        /// </summary>
        /// <param name="message">Exception message.</param>
        public MergeException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes the exception.
        /// </summary>
        /// <param name="message">Exception message.</param>
        /// <param name="result">Exception result.</param>
        public MergeException(string message, IEsResult result)
            : base(message, result)
        {
        }

        /// <summary>
        /// Initializes the exception.
        /// </summary>
        /// <param name="message">Exception message.</param>
        /// <param name="innerException">Inner exception.</param>
        public MergeException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Initializes the exception.
        /// </summary>
        /// <param name="serializationInfo">Serialization info.</param>
        /// <param name="streamingContext">Streaming context.</param>
        protected MergeException(SerializationInfo serializationInfo, StreamingContext streamingContext) 
            : base(serializationInfo, streamingContext)
        {
        }
    }
}
