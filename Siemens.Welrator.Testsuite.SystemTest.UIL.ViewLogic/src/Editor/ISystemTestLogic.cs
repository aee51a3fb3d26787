using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.TextEditor;
using Siemens.Welrator.Testsuite.Common.Entity.Semantic;
using Siemens.Welrator.Testsuite.Common.ParserServiceLibrary.Interfaces;
using Siemens.Welrator.Testsuite.Common.Semantics;
using Siemens.Welrator.Testsuite.SystemTest.Common.Enum;
using Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.EditorRules;
using Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.Execution.Dependency;
using System;

namespace Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.Editor
{
	/// <summary>
	/// The editor logic that rules cast PLLogic to for operator, delimiter and finish-keyword
	/// checks. Implementations must also satisfy IPLLogic, IDlc and ICommandTarget.
	/// </summary>
	internal interface ISystemTestLogic : IPLLogic, IDlc, ICommandTarget
	{
		IBrowsable TestcaseBrowsable { get; }

		/// <summary>
		/// Gets the pending context.
		/// Current context of language construct when type is shifted to perform intellisense.
		/// </summary>
		/// <value>
		/// The pending context.
		/// </value>
		RuleContext PendingContext { get; }

		/// <summary>
		/// This property returns a delegate; the caller must invoke it to run it.
		/// </summary>
		System.Action SetCaretToThePositionBeforeTreeReset { get; }

		IParserResult ParserResult { get; }

		PLLAction Action { get; }

		bool IsUndoRedoAction { get; }

		ScopeData SelectedScope { get; }

		ST_SemanticData SemanticData { get; }

		IFeedbackContext FeedbackContext { get; }

		/// <summary>
		/// Determines whether [is operator] [the specified text to be evaluated].
		/// </summary>
		/// <param name="textToBeEvaluated">The text to be evaluated.</param>
		/// <returns><c>true</c> if [is operator] [the specified text to be evaluated]; otherwise, <c>false</c>.</returns>
		bool IsOperator(string textToBeEvaluated);

		/// <summary>
		/// Determines whether [is finish keyword] [the specified text].
		/// </summary>
		/// <param name="text">The text.</param>
		/// <returns><c>true</c> if [is finish keyword] [the specified text]; otherwise, <c>false</c>.</returns>
		bool IsFinishKeyword(string text);

		/// <summary>
		/// Whether the text is an operator or the statement-ending semicolon.
		/// </summary>
		bool IsDelimiter(string strDelimiter);

		/// <summary>
		/// Takes the test case content as one string.
		/// </summary>
		void PerformValidation(string testcaseData);

		void HandleFolding();
	}
}
