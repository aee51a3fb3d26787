using System;
using System.Collections;
using System.Collections.Generic;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Welrator.Testsuite.SystemTest.Common;

namespace Siemens.Welrator.Testsuite.SystemTest.Openness.CustomExceptions
{
    /// <summary>
    /// Represents errors that occurs during the system test case execution
    /// </summary>
    [Serializable]
    internal class OpcuaServerAddressNotValidException : UserExceptionBase
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public OpcuaServerAddressNotValidException()
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public OpcuaServerAddressNotValidException(string message) : base(message)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public OpcuaServerAddressNotValidException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        protected OpcuaServerAddressNotValidException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// ServiceId
        /// </summary>
        public override string ServiceId
        {
            get
            {
                // Uses the same service and message IDs as the UserException results in
                // ExecuteTestcase, so this error appears in the same feedback message cell.
                return "Testsuite.SystemTest.FeedbackMessage";
            }
        }

        /// <summary>
        /// MessageId
        /// </summary>
        public override string MessageId
        {
            get
            {
                // The message cell text has a placeholder, and the parameters below fill it.
                return "Error_Text_MessageCell";
            }
        }

        /// <summary>
        /// Checks and create the collection of the parameters used to replace the placeholders in the user message.
        /// </summary>
        public override IEnumerable<MultilingualText> MessageParameters
        {
            get
            {
                // The exception's own message is the only parameter. An instance built with the
                // parameterless constructor therefore passes whatever the base class supplies as
                // its default message.
                return new List<MultilingualText> { Message };
            }
        }
    }
}
