namespace Siemens.Welrator.Testsuite.SystemTest.UIL.View.Intellisense
{
    using System;
    using System.Collections.Generic;
    using System.Text;
    using Siemens.Automation.Basics;
    using Siemens.Welrator.Testsuite.Common.Entity.Semantic;
    using Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.Editor.Intellisense;
    using IDataAccess = Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.Editor.Intellisense.IDataAccess;

    /// <summary>
    /// This class provides all kind of options belonging to the IntelliSense for a quote box edit
    /// </summary>
    internal class SolutionProvider : SolutionProviderBase, ISolutionProvider
    {
        #region Constants
        /// <summary>
        /// Only cache items are searched by default; keywords need the Keyword flag in
        /// KindOfSearch.
        /// </summary>
        private const SearchKind c_DefaultKindOfSearch = SearchKind.CacheItems;
        #endregion

        private string m_LastPath;

        private ISolutionCollection m_LastSolutions = SolutionCollection.Empty;

        /// <summary>
        /// Initializes a new instance of the <see cref="SolutionProvider"/> class.
        /// </summary>
        /// <param name="scopeData">The ScopeData instance.</param>
        public SolutionProvider(ScopeData scopeData)
            : base(scopeData)
        {
            this.KindOfSearch = c_DefaultKindOfSearch;
        }

        /// <summary>
        /// Occurs when the intellisense button was pressed.
        /// </summary>
        public event EventHandler ButtonPressed;

        /// <summary>
        /// Gets or sets the current working context.
        /// </summary>
        public IWorkingContext WorkingContext
        {
            get
            {
                return this.Options.WorkingContext;
            }

            set
            {
                this.Options.WorkingContext = value;
                // Solutions found for the old context are freed, and the last path is cleared, so
                // the next full-list search runs again.
                this.FreeResources();
            }
        }

        /// <summary>
        /// Gets a value indicating whether [can contain intermediate solution].
        /// </summary>
        public override bool CanContainIntermediateSolution
        {
            get { return true; }
        }

        /// <summary>
        /// Gets or sets the kind of search
        /// </summary>
        /// <value>The kind of search.</value>
        public SearchKind KindOfSearch
        {
            // Stored in Options.Scope, which the contributors test with HasFlag.
            get { return this.Options.Scope; }
            set { this.Options.Scope = value; }
        }

        /// <summary>
        /// Gets the keywords.
        /// </summary>
        /// <value>
        /// The keywords.
        /// </value>
        public IList<IDataAccess> Keywords
        {
            get
            {
                return this.Options.Keywords;
            }
        }

        #region Events
        /// <summary>
        /// Raises the <see cref="E:ButtonPressed"/> event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected override void OnButtonPressed(object sender, EventArgs e)
        {
            if (this.ButtonPressed != null)
            {
                this.ButtonPressed.Invoke(sender, e);
            }
        }
        #endregion

        #region Search methods
        /// <summary>
        /// Only return matching solutions.
        /// </summary>
        /// <param name="text">The text.</param>
        protected override void SearchMatchingOnly(string text)
        {
            // Any result selects the first entry and announces the list; no result sets the index
            // to -1 and raises only IndexChanged.
            if (this.InvokeSearch(text).Count > 0)
            {
                this.Index = 0;
                this.OnSolutionsAvailable(EventArgs.Empty);
            }
            else
            {
                this.Index = -1;
                this.OnIndexChanged(EventArgs.Empty);
            }

            // Cleared so the next full-list search queries again instead of reusing earlier state.
            m_LastPath = null;
        }

        /// <summary>
        /// Search and return full list, set index to found item or -1.
        /// </summary>
        /// <param name="text">The input string.</param>
        protected override void SearchFullList(string text)
        {
            AutoCompletionInput input = AutoCompletionInput.Parse(text);

            var path = new StringBuilder(text ?? string.Empty).ToString();

            bool searchDone = path != m_LastPath;
            m_LastPath = path;

            ISolutionCollection solutions = m_LastSolutions;
            if (searchDone)
            {
                solutions = this.InvokeSearch(text);
                m_LastSolutions = solutions;
                // An empty result sets the index to -1, raises SolutionsAvailable and returns
                // without IndexChanged.
                if (solutions.Count == 0)
                {
                    this.Index = -1;
                    this.OnSolutionsAvailable(EventArgs.Empty);
                    return;
                }
            }

            // Selects the first solution whose Matches accepts the raw text, or -1 if none does.
            this.Index = -1;
            for (int i = 0; i < solutions.Count; i++)
            {
                ISolution solution = solutions[i];
                if (solution != null && solution.Matches(text))
                {
                    this.Index = i;
                    break;
                }
            }

            // The list is announced only after a new search, while the index change is always
            // raised.
            if (searchDone)
            {
                this.OnSolutionsAvailable(EventArgs.Empty);
            }

            this.OnIndexChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Frees local resources.
        /// </summary>
        public override void FreeResources()
        {
            // Cleared before the base frees the solutions, so the next full-list call searches
            // anew.
            m_LastPath = null;
            m_LastSolutions = SolutionCollection.Empty;
            base.FreeResources();
        }
        #endregion
    }
}
