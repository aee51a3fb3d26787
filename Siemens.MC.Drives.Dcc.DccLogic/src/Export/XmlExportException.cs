namespace Siemens.MC.Drives.Dcc.DccLogic.Export
{
    using System;
    using Common;

    /// <summary>
    /// Exception for export issues.
    /// </summary>
    [Serializable]
    public class XmlExportException : Exception
    {
        /// <summary>
        /// This is null unless the single-string constructor was used, so TryGenerateDccExportData
        /// then reports Export_Error_Info.
        /// </summary>
        private readonly string m_MessageId;

        /// <summary>
        /// Gets the message ID corresponding to a message in the UI resources with the given localized string.
        /// </summary>
        /// <value>
        /// The message identifier.
        /// </value>
        public string MessageId => m_MessageId;

        /// <summary>
        /// Initializes a new instance of the <see cref="XmlExportException"/> class.
        /// </summary>
        public XmlExportException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="XmlExportException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="exception">The exception.</param>
        public XmlExportException(string message, Exception exception)
            : base(message, exception)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="XmlExportException"/> class.
        /// </summary>
        /// <param name="messageId">The message identifier.</param>
        public XmlExportException(string messageId)
        {
            m_MessageId = messageId;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="XmlExportException"/> class.
        /// </summary>
        /// <param name="serializationInfo">The serialization info.</param>
        /// <param name="context">The context.</param>
        protected XmlExportException(
            System.Runtime.Serialization.SerializationInfo serializationInfo,
            System.Runtime.Serialization.StreamingContext context)
            :
            base(serializationInfo, context)
        {
        }
    }
}
