using System;
using System.Collections.Generic;
using System.Text;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.Editor.Intellisense;
using Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest;

namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.View.Intellisense._Solutions {
	/// <summary>
	/// Implements the <see cref="ISolutionProvider"/>.
	/// </summary>
	internal class SolutionProvider : SolutionProviderBase, ISolutionProvider {
		/// <summary>
		/// The default Kind of search used by this instance
		/// </summary>
		private const SearchKind c_DefaultKindOfSearch =
		   SearchKind.AllowNoScope | SearchKind.AllowNoIndex | SearchKind.AllowUnsorted;

		/// <summary>
		/// Cache to check if one path has been searched before
		/// </summary>
		private string m_LastPath;

		/// <summary>
		/// Solutions found by the last full-list search
		/// </summary>
		private ISolutionCollection m_LastSolutions = SolutionCollection.Empty;

		/// <summary>
		/// Gets and sets the working context
		/// </summary>
		public IWorkingContext WorkingContext {
			get {
				return Options.WorkingContext;
			}
			set {
				Options.WorkingContext = value;
				// A new working context frees the contributors' collections and resets the list
				// mode to matching-only, so the next search starts from scratch.
				FreeResources();
			}
		}

		/// <summary>
		/// Gets and sets the KindOfSearch, mostly for symbolic access
		/// i.e: DataBlocks are searched and optionally TagGroups.
		/// </summary>
		public SearchKind KindOfSearch {
			get {
				return Options.Scope;
			}
			set {
				Options.Scope = value;
			}
		}

		/// <summary>
		/// Gets and sets the controller a certain project is attached to. Allows shared edit
		/// or controller specification for online blocks
		/// </summary>
		public IBrowsable ControllerTarget {
			get {
				return Options.ControllerTarget;
			}
			set {
				Options.ControllerTarget = value;
			}
		}

		/// <summary>
		/// Gets the list of keywords used for auto completion
		/// </summary>
		public IList<IDataAccess> Keywords => Options.Keywords;

		/// <summary>
		/// Raised when the button of the auto completion has been pressed
		/// </summary>
		public event EventHandler ButtonPressed;

		/// <summary>
		/// Intializes a new instance of the <see cref="SolutionProvider"/> class
		/// </summary>
		/// <param name="dataProvider">to get target specific infos from</param>
		public SolutionProvider(ITargetDataProvider dataProvider)
			: base(dataProvider) {
			if (dataProvider == null) {
                throw new ArgumentNullException("Target configuration not available");
			}

			// This default allows no scope, no index and unsorted results. A later assignment to
			// KindOfSearch replaces all three flags at once.
			KindOfSearch = c_DefaultKindOfSearch;
		}

		public override bool CanContainIntermediateSolution => true;

		protected override void OnButtonPressed(object sender, EventArgs e) {
			if (ButtonPressed != null) {
				ButtonPressed(sender, e);
			}
		}

		/// <summary>
		/// Selects the first solution that emerges just after the search has been done.
		/// </summary>
		/// <remarks>
		/// This is used in <see cref="AutoCompletionListMode.MatchingOnly"/> mode.
		/// </remarks>
		protected override void SearchMatchingOnly(string text) {
			ISolutionCollection solutions = InvokeSearch(text);
			// In matching-only mode the first entry is always preselected.
			if (solutions.Count > 0) {
				Index = 0;
				OnSolutionsAvailable(EventArgs.Empty);
			}
			else {
				// With no result only IndexChanged is raised, not SolutionsAvailable.
				Index = -1;
				OnIndexChanged(EventArgs.Empty);
			}

			// Clearing the cached path makes the next full-list search run InvokeSearch again.
			m_LastPath = null;
		}

		/// <summary>
		/// Standard method of searhcing.
		/// </summary>
		protected override void SearchFullList(string text) {
			AutoCompletionInput input = AutoCompletionInput.Parse(text);

			StringBuilder path = new StringBuilder(text);
			string actualPath = path.ToString();

			// A search runs only when the path differs from m_LastPath. SearchMatchingOnly and
			// FreeResources clear the cache to force one.
			bool needsSearch = actualPath != m_LastPath;
			m_LastPath = actualPath;

			ISolutionCollection solutions = m_LastSolutions;
			if (needsSearch) {
				solutions = m_LastSolutions = InvokeSearch(text);
				if (solutions.Count == 0) {
					// With no result, SolutionsAvailable is raised and Index is -1. IndexChanged
					// is not raised on this path.
					Index = -1;
					OnSolutionsAvailable(EventArgs.Empty);
					return;
				}
			}

			// Preselects the first entry whose Matches accepts the text. Null entries are skipped,
			// and Index stays -1 if nothing matches.
			Index = -1;
			for (int loop = 0; loop < solutions.Count; loop++) {
				ISolution current = solutions[loop];
				if (current == null || !current.Matches(text)) {
					continue;
				}

				Index = loop;
				break;
			}

			// SolutionsAvailable follows only a new search, while IndexChanged is raised every
			// time.
			if (needsSearch) {
				OnSolutionsAvailable(EventArgs.Empty);
			}

			OnIndexChanged(EventArgs.Empty);
		}

		public override void FreeResources() {
			// Clears the path cache before the base class frees the contributors, so no stale path
			// survives.
			m_LastPath = null;
			base.FreeResources();
		}
	}
}
