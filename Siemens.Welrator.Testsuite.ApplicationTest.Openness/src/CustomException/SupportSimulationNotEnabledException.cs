namespace Siemens.Welrator.Testsuite.ApplicationTest.Openness.CustomException
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using Siemens.Automation.Basics;
    using Siemens.Automation.CommonServices;

    /// <summary>
    /// Used to provide information about any exception caused
    /// </summary>
    [Serializable]
    class SupportSimulationNotEnabledException : UserExceptionBase
    {
        #region Ctors
        /// <summary>
        /// Initializes a new instance of the <see cref="SupportSimulationNotEnabledException"/> class.
        /// </summary>
        public SupportSimulationNotEnabledException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SupportSimulationNotEnabledException"/> class.
        /// </summary>
        /// <param name="message">The exception message.</param>
        public SupportSimulationNotEnabledException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SupportSimulationNotEnabledException"/> class.
        /// </summary>
        /// <param name="message">The exception message.</param>
        /// <param name="innerException">An exception that is the inner exception of this exception.</param>
        public SupportSimulationNotEnabledException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SupportSimulationNotEnabledException"/> class.
        /// </summary>
        /// <param name="info">The serialization info.</param>
        /// <param name="context">The streaming context.</param>
        protected SupportSimulationNotEnabledException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
        #endregion

        #region User Exception Properties
        /// <inheritdoc />
        public override string ServiceId
        {
            // ServiceId and MessageId select the same feedback text as the UserException built in
            // CreateTestcaseFromMastercopy, so both errors share one message format.
            get { return "Testsuite.ApplicationTest.FeedbackMessage"; }
        }

        /// <inheritdoc />
        public override string MessageId
        {
            get { return "Error_Text_MessageCell"; }
        }

        /// <inheritdoc />
        public override IEnumerable<MultilingualText> MessageParameters
        {
            get
            {
                // The exception's own message is the single parameter filled into that text. With
                // the parameterless constructor this is the default exception message.
                return new List<MultilingualText>() { this.Message };
            }
        }
        #endregion
    }
}
