using System;
using Siemens.Welrator.Testsuite.ApplicationTest.Runtime.Utilities;

namespace Siemens.Welrator.Testsuite.ApplicationTest.Runtime
{
    /// <summary>
    /// Carries the operation that failed and a message key derived from it. The base Message is set
    /// only by the constructors that take a message.
    /// </summary>
    [Serializable()]
    public class RuntimeException : Exception, System.Runtime.Serialization.ISerializable
    {
        /// <summary>
        /// Gets ExceptionMessage
        /// </summary>
        public string ExceptionMessage { get; }

        /// <summary>
        /// Gets Operation
        /// </summary>
        public RuntimeOperation Operation { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="RuntimeException"/> class.
        /// Default constructor
        /// </summary>
        public RuntimeException()
        {
            // Operation keeps its default value here. The key is the same one used for the
            // simulator operations.
            this.ExceptionMessage = "Testcase_PLCSIM_Initialize_Failed";
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RuntimeException"/> class.
        /// </summary>
        /// <param name="operation">The operation.</param>
        public RuntimeException(RuntimeOperation operation)
        {
            this.Operation = operation;
            // Must come after Operation is assigned, because GetExceptionMessage switches on it.
            this.ExceptionMessage = this.GetExceptionMessage();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RuntimeException"/> class.
        /// </summary>
        /// <param name="operation">The operation.</param>
        /// <param name="message">The message.</param>
        public RuntimeException(RuntimeOperation operation, string message) : base(message)
        {
            this.Operation = operation;
            // The key depends only on the operation, not on the supplied message text.
            this.ExceptionMessage = this.GetExceptionMessage();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RuntimeException"/> class.
        /// </summary>
        /// <param name="operation">The operation.</param>
        /// <param name="message">The message.</param>
        /// <param name="innerException">The inner exception.</param>
        public RuntimeException(RuntimeOperation operation, string message, Exception innerException) : base(message, innerException)
        {
            this.Operation = operation;
            this.ExceptionMessage = this.GetExceptionMessage();
        }

        protected RuntimeException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }

        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            if (info == null)
            {
                return;
            }

            base.GetObjectData(info, context);

            // Both values are written in addition to the base exception data.
            info.AddValue("ExceptionMessage", this.ExceptionMessage);
            info.AddValue("Operation", this.Operation);
        }

        /// <summary>
        /// Gets exception message for given operation
        /// </summary>
        /// <returns>The exception message.</returns>
        private string GetExceptionMessage()
        {
            // Operations not listed below get an empty key.
            string exceptionMessage = string.Empty;
            switch (this.Operation)
            {
                // Every listed operation except DownloadFailure shares the initialize-failed key.
                case RuntimeOperation.PowerOn:
                case RuntimeOperation.PowerOff:
                case RuntimeOperation.Initialize:
                case RuntimeOperation.UpdateTagList:
                case RuntimeOperation.GetTag:
                case RuntimeOperation.SetTag:
                case RuntimeOperation.SyncPointNotReached:
                case RuntimeOperation.GetRuntime:
                case RuntimeOperation.QueueEventNotInitialized:
                    exceptionMessage = "Testcase_PLCSIM_Initialize_Failed";
                    break;
                case RuntimeOperation.DownloadFailure:
                    exceptionMessage = "Testcase_PLC_Download_Failed";
                    break;
                default:
                    break;
            }

            return exceptionMessage;
        }
    }
}
