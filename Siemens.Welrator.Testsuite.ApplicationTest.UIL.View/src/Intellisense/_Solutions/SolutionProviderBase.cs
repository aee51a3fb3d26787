using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.View.Intellisense._Contributors;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.Editor.Intellisense.Contributors;
using Siemens.Welrator.Testsuite.Common.Services.TargetProvider.BL;
using Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest;

namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.View.Intellisense._Solutions {
	/// <summary>
	/// Base class for all solution providers
	/// </summary>
	internal abstract class SolutionProviderBase : IAutoCompletionSolutionProvider, IPreselectAutoCompletionSolution {
		/// <summary>
		/// Stores away the auto completion display info
		/// </summary>
		private readonly AutoCompletionDisplayInfo m_DisplayInfo = new AutoCompletionDisplayInfo();

		/// <summary>
		/// Stores away the list of contributors
		/// </summary>
		private readonly IList<ISolutionContributor> m_Contributors;

		/// <summary>
		/// Stores away the currently selected solution
		/// </summary>
		private ISolutionCollection m_SelectedSolution = SolutionCollection.Empty;

		/// <summary>
		/// Searches only based on the matching.
		/// </summary>
		/// <param name="text">to search for</param>
		protected abstract void SearchMatchingOnly(string text);

		/// <summary>
		/// Searches the full list.
		/// </summary>
		/// <param name="text">to seach for</param>
		protected abstract void SearchFullList(string text);

		/// <summary>
		/// Gets and sets the list mode of the solution provider
		/// </summary>
		public AutoCompletionListMode ListMode {
			get {
				return Options.ListMode;
			}
			set {
				Options.ListMode = value;
			}
		}

		/// <summary>
		/// Gets the auto completion options of this instance
		/// </summary>
		protected AutoCompletionOptions Options {
			get;
		}

		/// <summary>
		/// This event is uses for raising confirm intellisense dialog.
		/// </summary>
		public event ConfirmIntellisenseEventHandler ConfirmIntellisense;

		/// <summary>
		/// Raises the confirm intellisense event
		/// </summary>
		protected void OnConfirmIntellisense(object sender, ref ConfirmIntellisenseEventArgs e) {
			if (ConfirmIntellisense != null) {
				ConfirmIntellisense(sender, ref e);
			}
		}

        /// <summary>
        /// Intializes a new instance of the <see cref="SolutionProviderBase"/> class
        /// </summary>
        /// <param name="dataProvider">the dataProvider for this instance</param>
        protected SolutionProviderBase(ITargetDataProvider dataProvider) {
            if (dataProvider == null) {
                throw new ArgumentNullException("Target configuration not available");
            }

            // The data block and tag contributors both need the BL provider, so a missing one
            // stops construction.
            ITargetBlDataProvider targetBlDataProvider = dataProvider.GetBlDataProvider();
            if (targetBlDataProvider == null) {
                throw new InvalidOperationException("Target-BL configuraion is null");
            }

            m_Contributors = new List<ISolutionContributor>();
            {
                // The contributor order is also the merge order for equal keys: an entry from an
                // earlier contributor comes first.
                m_Contributors.Add(new KeywordContributor());
                m_Contributors.Add(new DataBlockContributor(targetBlDataProvider));
                m_Contributors.Add(new TagContributor(targetBlDataProvider));
                m_Contributors.Add(new InterfaceContributor(dataProvider));
            }

            Options = new AutoCompletionOptions(dataProvider);
            // Replaces the instance from the field initializer. The columns become Name 180, Info
            // 100, Extra 100 and Comment 100.
            m_DisplayInfo = CreateDisplayInfo();
        }

		/// <summary>
		/// Gets the number of solutions
		/// </summary>
		public int Count => m_SelectedSolution.Count;

		public virtual bool CanContainIntermediateSolution => false;

		/// <summary>
		/// Gets the auto complete index
		/// </summary>
		/// <param name="index"> to get the IAutoCompleteSolution from</param>
		/// <returns>auto complete solution</returns>
		public IAutoCompleteSolution this[int index] => m_SelectedSolution[index];

		/// <summary>
		/// release the resources
		/// </summary>
		public virtual void FreeResources() {
			// Frees every contributor's solutions and returns to matching-only mode.
			foreach (ISolutionContributor contributor in m_Contributors) {
				contributor.FreeResources();
			}

			ListMode = AutoCompletionListMode.MatchingOnly;
		}

		/// <summary>
		/// gets or sets the index
		/// </summary>
		public int Index { get; protected set; }

		#region IAutoCompletionSolutionProvider Members

		/// <summary>
		/// Broadcast, whenever solutions are available
		/// </summary>
		public event EventHandler SolutionsAvailable;

		protected void OnSolutionsAvailable(EventArgs args) {
			if (SolutionsAvailable != null) {
				SolutionsAvailable(this, args);
			}
		}

		/// <summary>
		/// Initiates a new search for solutions
		/// </summary>
		/// <remarks>Our filter specification knows two reasons for restarting a search:
		/// 1. The button was pressed
		/// 2. Text has been changed.</remarks>
		/// <param name="filterInfo">needed for updating the selected solution</param>
		public void SetFilter(AutoCompletionFilterInfo filterInfo) {
			// Null filter info is ignored and starts no search.
			if (filterInfo == null) {
				return;
			}

			// Query whether we want to display a list or do the intellisense
			// functionality
			if (filterInfo.FilterReason == AutoCompletionFilterReason.ButtonPressed) {
				// The button toggles the mode before searching, so the search below already runs
				// in the new mode.
				ListMode = (ListMode == AutoCompletionListMode.MatchingOnly) ?
					AutoCompletionListMode.FullList : AutoCompletionListMode.MatchingOnly;
				OnButtonPressed(this, EventArgs.Empty);
			}

			// Handlers are asked on every call, but ExecuteIntellisense only decides for
			// TextChanged. A button press always searches.
			ConfirmIntellisenseEventArgs e = new ConfirmIntellisenseEventArgs();
			OnConfirmIntellisense(this, ref e);

			if (filterInfo.FilterReason == AutoCompletionFilterReason.TextChanged && !e.ExecuteIntellisense) {
				return;
			}

			// FormC makes composed and decomposed input equal, so "e" followed by a combining
			// acute becomes the single "é". FilterText must not be null.
			string text = filterInfo.FilterText.Normalize(NormalizationForm.FormC);
			Search(text);
		}

		#endregion

		#region IServiceProvider Members

		/// <summary>
		/// Query method for querying some services
		/// </summary>
		/// <param name="serviceType">to query</param>
		/// <returns>service object</returns>
		public object GetService(Type serviceType) {
			if (serviceType == typeof(IAutoCompletionDisplayInfo)) {
				return m_DisplayInfo;
			}

			return null;
		}

		#endregion

		/// <summary>
		/// Event, indicating index has changed
		/// </summary>
		public event EventHandler IndexChanged;

		protected void OnIndexChanged(EventArgs args) {
			if (IndexChanged != null) {
				IndexChanged(this, args);
			}
		}

		/// <summary>
		/// Internal search method
		/// </summary>
		/// <param name="text">to search for</param>
		internal void Search(string text) {
			// Any other list mode starts no search.
			switch (ListMode) {
				case AutoCompletionListMode.MatchingOnly:
					SearchMatchingOnly(text);
					break;
				case AutoCompletionListMode.FullList:
					SearchFullList(text);
					break;
			}
		}

		protected virtual void OnButtonPressed(object sender, EventArgs e) {
		}

		protected void AddColumn(AutoCompleteSolutionColumnType type, string name, int width) {
			m_DisplayInfo.Add(type, name, width);
		}

		protected ISolutionCollection InvokeSearch(string text) {
			foreach (ISolutionContributor contributor in m_Contributors) {
				// Every contributor filters on every search, and each one resets its Success flag
				// first.
				contributor.Filter(Options, text);
			}

			// Only successful contributors feed the merge. If none succeeds, Empty is returned
			// and m_SelectedSolution, and so Count and the indexer, become empty as well.
			if (m_Contributors.Any(contributor => contributor.Success)) {
				IEnumerable<ISolutionCollection> collections =
					m_Contributors.Where(contributor => contributor.Success).Select(contributor => contributor.Solutions);

				// This merged collection is what Count and the indexer serve until the next
				// search.
				m_SelectedSolution = SolutionCollection.Merge(collections);
				return m_SelectedSolution;
			}

			m_SelectedSolution = SolutionCollection.Empty;
			return SolutionCollection.Empty;
		}

		private static AutoCompletionDisplayInfo CreateDisplayInfo() {
			AutoCompletionDisplayInfo displayInfo = new AutoCompletionDisplayInfo();
			displayInfo.Add(AutoCompleteSolutionColumnType.Textual, AutoCompleteSolutionBase.NameColumn, 180);
			displayInfo.Add(AutoCompleteSolutionColumnType.Textual, AutoCompleteSolutionBase.InfoColumn, 100);
			displayInfo.Add(AutoCompleteSolutionColumnType.Textual, AutoCompleteSolutionBase.ExtraColumn, 100);
			displayInfo.Add(AutoCompleteSolutionColumnType.Textual, AutoCompleteSolutionBase.CommentColumn, 100);
			return displayInfo;
		}
	}
}
