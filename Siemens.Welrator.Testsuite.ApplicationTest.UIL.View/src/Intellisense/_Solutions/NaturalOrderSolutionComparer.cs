using System.Collections.Generic;
using System.Globalization;
using Siemens.Automation.Basics.Collections;

namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.View.Intellisense._Solutions {
	/// <summary>
	/// Compares solutions by sort position and then in natural order of their sort names.
	/// </summary>
	internal class NaturalOrderSolutionComparer : IComparer<ISolution> {
		/// <summary>
		/// Stores away the instance of the natural order solution comparer.
		/// </summary>
		private static NaturalOrderSolutionComparer s_Instance;

		/// <summary>
		/// Stores away the instance of the string comparer.
		/// </summary>
		private static readonly IComparer<string> s_NaturalStringComparer;

		/// <summary>
		/// Singleton instance
		/// </summary>
		public static NaturalOrderSolutionComparer Instance => s_Instance ?? (s_Instance = new NaturalOrderSolutionComparer());

		/// <summary>
		/// Initializes the natural order string comparer once (static initialization is thread safe)
		/// </summary>
		static NaturalOrderSolutionComparer() {
			// Takes the culture current when the type is first used. A later culture change does
			// not alter the ordering.
			s_NaturalStringComparer = new NaturalOrderStringComparer(CultureInfo.CurrentCulture);
		}

		/// <summary>
		/// Hidden ctor.
		/// </summary>
		private NaturalOrderSolutionComparer() {
		}

		#region IComparer Members

		/// <summary>
		/// Actually does the comparing of <c>x</c> and <c>y</c>. 
		/// </summary>
		/// <param name="x">Solution to sort (first to compare).</param>
		/// <param name="y">Solution to sort (second to compare).</param>
		/// <returns>&lt; 0 if <c>x</c> less than (comes before)<c>y</c></returns>
		public int Compare(ISolution x, ISolution y) {
			// Null solutions sort before all others, and null sort names do the same below.
			if (x == null && y == null) {
				return 0;
			}

			if (x == null) {
				return -1;
			}

			if (y == null) {
				return 1;
			}

			// SortPosition outranks the name: a lower position always comes first, whatever the
			// names.
			if (x.SortPosition < y.SortPosition) {
				return -1;
			}

			if (x.SortPosition > y.SortPosition) {
				return 1;
			}

			if (x.SortName == null && y.SortName == null) {
				return 0;
			}

			if (x.SortName == null) {
				return -1;
			}

			if (y.SortName == null) {
				return 1;
			}

			// Natural order compares digit runs by value, so "Tag2" sorts before "Tag10".
			return s_NaturalStringComparer.Compare(x.SortName, y.SortName);
		}

		#endregion
	}
}
