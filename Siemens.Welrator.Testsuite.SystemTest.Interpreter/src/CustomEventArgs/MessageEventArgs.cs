namespace Siemens.Welrator.Testsuite.SystemTest.Interpreter.CustomEventArgs
{
    using Siemens.Automation.CommonServices.TextEditor;
    using Siemens.Welrator.Testsuite.SystemTest.Common.OpcUaCustomException;
    using Siemens.Welrator.Testsuite.SystemTest.Interpreter.Enum;
    using System;
    using System.Runtime.CompilerServices;
    /// <summary>
    /// Payload for log messages. Message and AdditionalParameters are fixed at construction; type,
    /// parent and node stay settable.
    /// </summary>
    [CLSCompliant(false)]
    public class MessageEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets MessageCellParent.
        /// </summary>
        public MessageCellParentType MessageCellParent { get; set; }

        /// <summary>
        /// Gets or sets LogMessageType.
        /// </summary>
        public MessageType LogMessageType { get; set; }

        /// <summary>
        /// Gets Message.
        /// </summary>
        public string Message { get; private set; }

        /// <summary>
        /// Gets AdditionalParameters.
        /// </summary>
        public object[] AdditionalParameters { get; private set; }

        /// <summary>
        /// Gets or sets Node.
        /// </summary>
        public IPLINode Node { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="MessageEventArgs"/> class.
        /// </summary>
        /// <param name="message"></param>
        /// <param name="messageType"></param>
        /// <param name="messageCellParent"></param>
        /// <param name="parameters"></param>
        /// <exception cref="ArgumentNullException"></exception>
        public MessageEventArgs(string message, MessageType messageType, MessageCellParentType messageCellParent, object[] parameters = null, IPLINode node = null)
        {
            // Empty or whitespace text is also rejected with ArgumentNullException, so handlers
            // always receive a non-blank message.
            if (string.IsNullOrWhiteSpace(message))
            {
                throw new ArgumentNullException(nameof(message));
            }

            Message = message;
            LogMessageType = messageType;
            MessageCellParent = messageCellParent;
            // Parameters and node may be null; the array reference is stored as passed.
            AdditionalParameters = parameters;
            Node = node;
        }
    }
}
