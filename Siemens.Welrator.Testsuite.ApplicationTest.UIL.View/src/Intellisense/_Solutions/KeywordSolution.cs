using System;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.Editor.Intellisense;

namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.View.Intellisense._Solutions {
	/// <summary>
	/// Implements the auto complete capability for keywords.
	/// </summary>
	internal class KeywordSolution : AutoCompleteSolution<IDataAccess> {
		/// <summary>
		/// Initializes a new instance of the <see cref="KeywordSolution"/> class
		/// </summary>
		/// <param name="keyword">to use</param>
		public KeywordSolution(IDataAccess keyword)
			: base(keyword) {
			// The base constructor has already run with the argument when this check rejects null.
			if (keyword == null) {
				throw new ArgumentNullException(nameof(keyword));
			}
		}

		/// <summary>
		/// Name of the solution
		/// </summary>
		public override string Name => DataObject.DisplayName;

		/// <summary>
		/// Name of the sorting object
		/// </summary>
		public override string SortName => DataObject.Name;

		/// <summary>
		/// Gets the info
		/// </summary>
		public override string Info => DataObject.DataType;

		/// <summary>
		/// Gets the comment
		/// </summary>
		public override string Comment => DataObject.Comment;

		/// <summary>
		/// Determines the used sort position for keywords
		/// </summary>
		public override SortPosition SortPosition => SortPosition.Earlier;


		/// <summary>
		/// Matches the input against the name
		/// </summary>
		/// <param name="input">to match</param>
		public override bool Matches(string input) {
			// Compares the display name with the whole raw input, ignoring case. An empty input
			// matches every keyword, and a null input throws.
			return Name.StartsWith(input, StringComparison.InvariantCultureIgnoreCase);
		}
	}
}
