using System;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.Editor.Intellisense;
using Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.Common.Intellisense._Parse;

namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.View.Intellisense._Solutions {
	/// <summary>
	/// Implements auto complete capability for common blocks
	/// Note: Common means that the blocks do not belong to a special browsable hierarchy
	/// Examples: Symbolic Access (tags, data blocks, interface), absolute address
	/// </summary>
	internal class BlockSolution : AutoCompleteSolution<IDataAccess> {
		/// <summary>
		/// Initializes a new instance of the <see cref="BlockSolution"/> class.
		/// </summary>
		/// <param name="access">to the underlying data object</param>
		internal BlockSolution(IDataAccess access)
			: base(access) {
		}

		/// <summary>
		/// Gets the comment of the block
		/// </summary>
		public override string Comment => DataObject.Comment;

		/// <summary>
		/// Name of the solution
		/// </summary>
		public override string Name => DataObject.DisplayName;

		/// <summary>
		/// Name for sorting
		/// </summary>
		public override string SortName => DataObject.Name;

		/// <summary>
		/// Name of the info column
		/// </summary>
		public override string Info => DataObject.DataType;
		/// <summary>
		/// Name of the extra column
		/// </summary>
		public override string Extra => DataObject.AbsoluteAddress;



		/// <summary>
		/// Matches the input against the name of the block
		/// </summary>
		/// <param name="input"> to match</param>
		protected override bool Matches(AutoCompletionInput input) {
			if (input == null) {
				throw new ArgumentNullException(nameof(input));
			}

			// If the symbolic part of the input is not valid, a block never counts as a match.
			if (!input.Symbolic.IsValid) {
				return false;
			}

			// Only the last part of the symbolic input is compared, against the plain Name rather
			// than the shown DisplayName, ignoring case. Identifier "mo" matches "Motor1".
			Part lastPart = input.Symbolic.Parts.Last;
			return DataObject.Name.StartsWith(lastPart.Identifier, StringComparison.InvariantCultureIgnoreCase);
		}
	}
}
