namespace Siemens.Welrator.Testsuite.SystemTest.UIL.View.Intellisense
{
    using IDataAccess = Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.Editor.Intellisense.IDataAccess;

    /// <summary>
    /// Solution for struct and variables.
    /// </summary>
    internal class KeywordSolution : AutoCompleteSolution<IDataAccess>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="KeywordSolution"/> class.
        /// </summary>
        /// <param name="keyword">The Keyword.</param>
        /// <exception cref="System.ArgumentNullException">keyword</exception>
        public KeywordSolution(IDataAccess keyword)
            : base(keyword)
        {
            // The base constructor stores the value first; this check still rejects null before
            // the instance can be used.
            if (keyword == null)
            {
                throw new System.ArgumentNullException("keyword");
            }
        }

        /// <summary>
        /// Gets the SolutionName.
        /// </summary>
        public override string Name => this.DataObject.DisplayName;

        /// <summary>
        /// Sorted by Name although DisplayName is shown, so list order may differ from the order of
        /// the visible text.
        /// </summary>
        public override string SortName => this.DataObject.Name;


        /// <summary>
        /// Gets the Type of the Keyword.
        /// </summary>
        /// <value>The type of the solution.</value>
        public override string Type => this.DataObject.DataType;

        /// <summary>
        /// Gets the access level of the solution.
        /// </summary>
        /// <value>The access level.</value>
        public override string AccessLevel => this.DataObject.AccessLevel;

        /// <summary>
        /// Gets the comment.
        /// </summary>
        /// <value>The comment.</value>
        public override string Comment => this.DataObject.Comment;

        /// <summary>
        /// Gets the type of the tag.
        /// </summary>
        /// <value>The type of the tag.</value>
        public override string TagType => this.DataObject.TagType;

        /// <summary>
        /// Checks whether one would suggest this solution for the specified input.
        /// </summary>
        /// <param name="input">The input (used for matching).</param>
        /// <returns>true, if the solution should be suggested</returns>
        public override bool Matches(string input)
        {
            // Replaces the parsing match: the raw text is compared as a case-insensitive prefix of
            // DisplayName, without trimming quotes.
            return this.Name.StartsWith(input, System.StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Gets the position of the solution.
        /// </summary>
        /// <value>The position.</value>
        public override SortPosition SortPosition
        {
            get 
            { 
                // Earlier puts keywords ahead of entries with the Normal position, such as cache
                // items, whatever their names.
                return SortPosition.Earlier; 
            }
        }
    }
}
