namespace Siemens.Welrator.Testsuite.SystemTest.UIL.View.Intellisense
{
    using Siemens.Automation.Basics.DataBinding;
    using Siemens.Welrator.Testsuite.Common.Services.Utility;
    using Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.Editor.Intellisense;

    /// <summary>
    /// Base class for Intellisense solutions.
    /// </summary>
    /// <typeparam name="TData">The type of the data the solution wraps.</typeparam>
    internal abstract class AutoCompleteSolution<TData> : AutoCompleteSolutionBase
    {
        /// <summary>
        /// Fixed at construction; every displayed value is read from it.
        /// </summary>
        private readonly TData m_Data;

        /// <summary>
        /// Gets the data object.
        /// </summary>
        /// <value>The data object.</value>
        protected TData DataObject
        {
            get { return this.m_Data; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AutoCompleteSolution&lt;TData&gt;"/> class.
        /// </summary>
        /// <param name="data">The data.</param>
        protected AutoCompleteSolution(TData data)
        {
            this.m_Data = data;
        }

        #region AutoCompleteSolutionBase implementation

        /// <summary>
        /// Adds the property adapters.
        /// </summary>
        /// <param name="container">The target container for the property adapters.</param>
        protected override void AddPropertyAdapters(SolutionPropertyContainer container)
        {
            // Adapters take getters, so values are read when the container is queried, not when it
            // is built. Each column name may be added only once, since a repeat would throw in the
            // container.
            container.Add(new LazySolutionPropertyAdapter<string>(NameColumn, () => this.Name));
            container.Add(new LazySolutionPropertyAdapter<string>(TypeColumn, () => this.Type));
            container.Add(new LazySolutionPropertyAdapter<string>(AccessLevelColumn, () => this.AccessLevel));
            container.Add(new LazySolutionPropertyAdapter<string>(CommentColumn, () => this.Comment));
            container.Add(new LazySolutionPropertyAdapter<string>(TagTypeColumn, () => this.TagType));
        }

        /// <summary>
        /// Checks whether one would suggest this solution for the specified input.
        /// </summary>
        /// <param name="input">The input (used for matching).</param>
        /// <returns>true, if the solution should be suggested</returns>
        public override bool Matches(string input)
        {
            // Parsing here lets derived classes match on symbolic parts instead of raw text.
            var parsedInput = AutoCompletionInput.Parse(input);
            return this.Matches(parsedInput);
        }

        /// <summary>
        /// Checks whether one would suggest this solution for the specified input.
        /// </summary>
        /// <param name="input">The input (used for matching).</param>
        /// <returns>true, if the solution should be suggested</returns>
        protected virtual bool Matches(AutoCompletionInput input)
        {
            // The default never matches, so a derived solution must override this to be matched
            // through the string overload.
            return false;
        }

        #endregion
    }
}
