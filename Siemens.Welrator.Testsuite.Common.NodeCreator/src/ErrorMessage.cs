using System;
using Siemens.Automation.CommonServices.TextEditor;
using Siemens.Automation.CommonServices;

namespace Siemens.Welrator.Testsuite.Common.NodeCreator
{
	/// <summary>
	/// This is a helper class collecting the data necessary to create an error message.
	/// </summary>
	public class ErrorMessage
	{
		/// <summary>
		/// Gets a value indicating whether the error was a syntax error.
		/// </summary>
		/// <value>true if it was a syntax error, <b>false</b> otherwise</value>
		public bool IsSyntaxError { get; }
		/// <summary>
		/// Gets the uId of the node the error came from.
		/// </summary>
		/// <value>uId of the node that caused the syntax error</value>
		public int UId { get; }
		/// <summary>
		/// Gets the node that caused the error.
		/// </summary>
		/// <value>error node</value>
		public IPLINode ErrorNode { get; }
		/// <summary>
		/// Gets a string identifier to be used for the lookup in the string table.
		/// </summary>
		/// <value>message identifier</value>
		public string MessageId { get; }
		/// <summary>
		/// Gets additional data to be used in the generation of the error message.
		/// </summary>
		/// <value>additional message data</value>
		public object[] AdditionalText { get; }
		/// <summary>
		///	Gets or sets the <see cref="ILocationNavigator"/> object to be used for 
		///	the navigation to the source code line causing the error.
		///	</summary>
		/// <value> the <see cref="ILocationNavigator"/> object</value>
		public ILocationNavigator LocationNavigator { get; set; }
		/// <summary>
		///	Constructor of <see cref="ErrorMessage"/>.
		///	</summary>
		/// <param name="messageId">message identifier</param>
		/// <param name="node">error node</param>
		/// <param name="additionalText">additional message data</param>
		/// <param name="isSyntaxError">indicates whether this is a syntax error (defaults to <b>true</b>)</param>
		public ErrorMessage(string messageId, IPLINode node, object[] additionalText, bool isSyntaxError = true)
		{
			// The node is required because its UId is read below; messageId and additionalText are
			// not checked and may be null.
			if (node == null)
			{
				throw new ArgumentNullException(nameof(node));
			}
			ErrorNode = node;
			// UId is copied once here, so any later change to the node's UId is not reflected in
			// this property.
			UId = node.UId;
			IsSyntaxError = isSyntaxError;
			MessageId = messageId;
			// The array is kept by reference, not copied. LocationNavigator is not set here and
			// stays null until a caller assigns it.
			AdditionalText = additionalText;
		}
	}
}
