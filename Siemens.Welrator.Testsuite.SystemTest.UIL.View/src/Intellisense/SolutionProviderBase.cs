using Siemens.Automation.Basics.DataBinding;
using Siemens.Welrator.Testsuite.Common.Entity.Semantic;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Siemens.Welrator.Testsuite.SystemTest.UIL.View.Intellisense
{
    /// <summary>
    /// Abstract base for completion providers. It owns the keyword and cache-item contributors, the
    /// last merged result and the column layout, and subclasses decide how the MatchingOnly and
    /// FullList searches run.
    /// </summary>
    internal abstract class SolutionProviderBase : IAutoCompletionSolutionProvider, IServiceProvider, IPreselectAutoCompletionSolution
    {
        private readonly AutoCompletionDisplayInfo m_DisplayInfo = new AutoCompletionDisplayInfo();
        private readonly IList<ISolutionContributor> m_Contributors;

        private ISolutionCollection m_SelectedSolution = SolutionCollection.Empty;

        /// <summary>
        /// Initializes a new instance of the <see cref="SolutionProviderBase"/> class.
        /// </summary>
        /// <param name="scopeData">The scope data.</param>
        protected SolutionProviderBase(ScopeData scopeData)
        {
            // Contributor order is keyword first, then cache items, and the successful ones are
            // merged in this order.
            m_Contributors = new List<ISolutionContributor> { new KeywordContributor(), new CacheItemContributor(scopeData) };

            Options = new AutoCompletionOptions();

            // The five-column layout built here is what GetService returns for
            // IAutoCompletionDisplayInfo.
            m_DisplayInfo = CreateDisplayInfo();
        }

        /// <summary>
        /// Number of solutions in the provider.
        /// </summary>
        /// <value></value>
        public int Count
        {
            // Count and the indexer read the last merged result. It starts as
            // SolutionCollection.Empty and is only replaced when some contributor succeeds.
            get { return m_SelectedSolution.Count; }
        }

        /// <summary>
        /// Boolean, representing whether intermediate solution calculation will be done or not.
        /// </summary>
        /// <value>
        /// <c>true</c> if UI has to calculate intermediate solution; otherwise, <c>false</c>.
        /// </value>
        public virtual bool CanContainIntermediateSolution
        {
            get { return false; }
        }

        /// <summary>
        /// Gets the list mode.
        /// </summary>
        /// <value>The list mode for the intellisense.</value>
        public AutoCompletionListMode ListMode
        {
            get
            {
                return Options.ListMode;
            }
            set
            {
                Options.ListMode = value;
            }
        }

        /// <summary>
        /// Gets options used to populate the intellisense.
        /// </summary>
        /// <value>The options.</value>
        protected AutoCompletionOptions Options { get; }

        /// <summary>
        /// Returns solution with the desired index.
        /// </summary>
        /// <param name="index">The index.</param>
        public IAutoCompleteSolution this[int index]
        {
            get
            {
                return m_SelectedSolution[index];
            }
        }

        /// <summary>
        /// Frees the unmangaed resources occupied by the provider.
        /// </summary>
        public virtual void FreeResources()
        {
            foreach (var contributor in m_Contributors)
            {
                contributor.FreeResources();
            }

            // Resetting the mode keeps a toggled full list from carrying into the next session.
            ListMode = AutoCompletionListMode.MatchingOnly;
        }

        #region events

        /// <summary>
        /// Fires when solution is available for the intellisense.
        /// </summary>
        public event EventHandler SolutionsAvailable;

        /// <summary>
        /// Raises the <see cref="E:SolutionsAvailable" /> event.
        /// </summary>
        /// <param name="args">The <see cref="EventArgs"/> instance containing the event data.</param>
        protected void OnSolutionsAvailable(EventArgs args)
        {
            var handler = SolutionsAvailable;
            if (handler != null)
            {
                handler(this, args);
            }
        }

        #endregion events

        /// <summary>
        /// Set the filter for the provider.
        /// </summary>
        /// <param name="filterInfo">filterInfo for new list of solutions.</param>
        public void SetFilter(AutoCompletionFilterInfo filterInfo)
        {
            if (filterInfo == null)
            {
                return;
            }

            if (filterInfo.FilterReason == AutoCompletionFilterReason.AutoCompletionListFilterToggled)
            {
                // The mode flips before the search below runs, so the new mode decides which
                // search is used.
                ListMode = ListMode == AutoCompletionListMode.MatchingOnly ? AutoCompletionListMode.FullList : AutoCompletionListMode.MatchingOnly;
                OnButtonPressed(this, EventArgs.Empty);
            }

            var confirmArgs = new ConfirmIntellisenseEventArgs();

            // A handler can set ExecuteIntellisense to false, but that cancels only a text change;
            // a toggle or any other reason still searches.
            OnConfirmIntellisense(this, ref confirmArgs);

            bool cancelOperation = (filterInfo.FilterReason == AutoCompletionFilterReason.AutoCompletionListFilterTextChanged &&
                                         confirmArgs.ExecuteIntellisense == false);

            if (cancelOperation)
            {
                return;
            }

            // FormC turns a letter plus combining mark into one code point, so 'e' followed by
            // U+0301 becomes 'é' and matches the composed form.
            string filterText = filterInfo.FilterText.Normalize(NormalizationForm.FormC);

            Search(filterText);
        }


        /// <summary>
        /// Returns the requested service.
        /// </summary>
        /// <param name="serviceType">Type of the service.</param>
        /// <returns>Service instance, if found; otherwise null.</returns>
        public object GetService(Type serviceType)
        {
            if (serviceType == typeof(IAutoCompletionDisplayInfo))
            {
                return m_DisplayInfo;
            }

            return null;
        }

        #region solution selection

        /// <summary>
        /// The index of the solution to be preselected.
        /// </summary>
        public int Index { get; protected set; }

        #region events

        /// <summary>
        /// Fires when index has changed to some value.
        /// </summary>
        public event EventHandler IndexChanged;

        /// <summary>
        /// Raises the <see cref="E:IndexChanged" /> event.
        /// </summary>
        /// <param name="args">The <see cref="EventArgs"/> instance containing the event data.</param>
        protected void OnIndexChanged(EventArgs args)
        {
            var handler = IndexChanged;
            if (handler != null)
            {
                handler(this, args);
            }
        }

        #endregion events

        #endregion solution selection

        /// <summary>
        /// Filters the solution and displays the relevant solutions for the given text.
        /// </summary>
        /// <param name="text">The text to be filtered.</param>
        internal void Search(string text)
        {
            // Any other mode value leaves the current list unchanged.
            switch (ListMode)
            {
                case AutoCompletionListMode.MatchingOnly:
                    SearchMatchingOnly(text);
                    break;
                case AutoCompletionListMode.FullList:
                    SearchFullList(text);
                    break;
            }
        }

        #region confirm intellisense

        /// <summary>
        /// Fires when intellisense is about to update its list.
        /// </summary>
        public event ConfirmIntellisenseEventHandler ConfirmIntellisense;

        /// <summary>
        /// Raises the <see cref="E:ConfirmIntellisense" /> event.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The <see cref="ConfirmIntellisenseEventArgs"/> instance containing the event data.</param>
        protected void OnConfirmIntellisense(object sender, ref ConfirmIntellisenseEventArgs e)
        {
            // The args are passed by ref so changes a handler makes, including replacing the
            // instance, are seen by SetFilter.
            if (ConfirmIntellisense != null)
            {
                ConfirmIntellisense(sender, ref e);
            }
        }

        #endregion confirm indellisense

        #region abstract method which will be overriden by concrete implementation.

        /// <summary>
        /// Gets the searched data with exact match.
        /// </summary>
        /// <param name="text">The text.</param>
        protected abstract void SearchMatchingOnly(string text);

        /// <summary>
        /// Gets the searched data with all options to view.
        /// </summary>
        /// <param name="text">The text.</param>
        protected abstract void SearchFullList(string text);

        #endregion abstract method which will be overriden by concrete implementation.

        /// <summary>
        /// Called after the list mode is toggled and before the search runs; the default does
        /// nothing.
        /// </summary>
        protected virtual void OnButtonPressed(object sender, EventArgs e)
        { }

        /// <summary>
        /// Invokes the filtering process to the contributors for the given text.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <returns>Results collection after invoking the text to the contributor.</returns>
        protected ISolutionCollection InvokeSearch(string text)
        {
            // Every contributor filters first, so Success and Solutions below reflect this text.
            foreach (var contributor in m_Contributors)
            {
                contributor.Filter(Options, text);
            }

            // When none succeed, Empty is returned and m_SelectedSolution, and so Count and the
            // indexer, become empty as well.
            if (m_Contributors.Any(contributor => contributor.Success))
            {
                var collections = m_Contributors.Where(contributor => contributor.Success).Select(contributor => contributor.Solutions);
                m_SelectedSolution = SolutionCollection.Merge(collections);
                return m_SelectedSolution;
            }

            m_SelectedSolution = SolutionCollection.Empty;
            return SolutionCollection.Empty;
        }

        #region display info

        /// <summary>
        /// The widths add up to 580: Name gets 180 and the other four columns get 100 each.
        /// </summary>
        private static AutoCompletionDisplayInfo CreateDisplayInfo()
        {
            return new AutoCompletionDisplayInfo
            {
                { AutoCompleteSolutionColumnType.Text, "Name", 180 },
                { AutoCompleteSolutionColumnType.Text, "Type", 100 },
                { AutoCompleteSolutionColumnType.Text, "AccessLevel", 100 },
                { AutoCompleteSolutionColumnType.Text, "Comment", 100 },
                { AutoCompleteSolutionColumnType.Text, "TagType", 100 }
            };
        }
        #endregion display info
    }
}
