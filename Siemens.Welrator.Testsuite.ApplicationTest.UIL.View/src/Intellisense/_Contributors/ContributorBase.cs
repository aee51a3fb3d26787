using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.View.Intellisense._Solutions;
using Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest.Enum;
using Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest.Filters;
using Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.Common.Intellisense._Parse;

namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.View.Intellisense._Contributors {
	/// <summary>
	/// Base class for solution conributors
	/// </summary>
	internal abstract class ContributorBase : ISolutionContributor {

		/// <summary>
		/// Stores away the solution collection
		/// </summary>
		private ISolutionCollection m_Solutions;

		#region ISolutionContributor Members

		/// <summary>
		/// Indicates a successful run. If this value is false there are no solutions
		/// to provide or the contributor is not for intellisense
		/// </summary>
		public bool Success { get; protected set; }

		/// <summary>
		/// Gets the solution collection determined from the filtering operation.
		/// </summary>
		public ISolutionCollection Solutions {
			get {
				return m_Solutions;
			}
			protected set {
				// Assigning frees the previous collection, so a replaced collection must no longer
				// be read. Assigning the same instance again frees it as well.
				if (m_Solutions != null) {
					m_Solutions.FreeResources();
				}
				m_Solutions = value;
			}
		}

		/// <summary>
		/// Gets the current context
		/// </summary>
		protected AutoCompletionOptions Context { get; private set; }

		/// <summary>
		/// Initiates a new run of filtering.
		/// </summary>
		/// <param name="context">to relate with</param>
		/// <param name="text">to parse</param>
		public void Filter(AutoCompletionOptions context, string text) {
			if (context == null) {
				throw new ArgumentNullException(nameof(context));
			}

			// Success is reset before each run, so a contributor that is not responsible reports
			// false and its old Solutions stay out of the merge.
			Success = false;
			Context = context;
			if (IsResponsible) {
				// Each contributor parses the raw text on its own.
				AutoCompletionInput input = AutoCompletionInput.Parse(text);
				Success = Filter(input);
			}
		}

		/// <summary>
		/// Defines the actual filter method
		/// </summary>
		/// <param name="input">to parse</param>
		protected abstract bool Filter(AutoCompletionInput input);

		/// <summary>
		/// Determines whether this contributor a responsible
		/// </summary>
		protected virtual bool IsResponsible => true;

		/// <summary>
		/// Releases the resources of this instance
		/// </summary>
		public virtual void FreeResources() {
			// Goes through the setter, so the previous collection is freed.
			Solutions = SolutionCollection.Empty;
		}

		/// <summary>
		/// Gets a filter for the name
		/// </summary>
		/// <param name="part">to check for</param>
		/// <param name="mode">mode to filter for</param>
		/// <returns>a filter</returns>
		protected AutoCompletionFilter GetNameFilter(Part part, AutoCompletionListMode mode) {
			if (mode == AutoCompletionListMode.FullList) {
				// Full-list mode applies no name filter. Matching-only keeps names that start with
				// the part's identifier, ignoring case.
				return (AutoCompletionFilter) true;
			}

			return AttributeSetFilters.CoreAttributes.Name.StartsWith(part.Identifier, CaseSensitivity.CaseInsensitive);
		}

		#region IEnumerable<ISolution> Members

		/// <summary>
		/// Returns an enumerator for this instance
		/// </summary>
		/// <returns>an IEnumerator&lt;ISolution&gt;</returns>
		public virtual IEnumerator<ISolution> GetEnumerator() {
			if (m_Solutions == null) {
				// Before the first assignment of Solutions, enumeration yields nothing.
				return Enumerable.Empty<ISolution>().GetEnumerator();
			}

			return m_Solutions.GetEnumerator();
		}

		#endregion

		#region IEnumerable Members

		/// <summary>
		/// Explicit clients
		/// </summary>
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
			return GetEnumerator();
		}

		#endregion
	}

	#endregion
}
