namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.View.Intellisense._Solutions
{
    /// <summary>
    /// Base class for the solutions that wrap one data object.
    /// </summary>
    /// <typeparam name="TData">The type of the data the solution wraps.</typeparam>
    internal abstract class AutoCompleteSolution<TData> : AutoCompleteSolutionBase
    {
        protected AutoCompleteSolution(TData data)
        {
            DataObject = data;
        }

        /// <summary>
        /// Gets the data object.
        /// </summary>
        protected TData DataObject { get; }

        protected override void AddPropertyAdapters(SolutionPropertyContainer container)
        {
            container.Add(new SolutionPropertyAdapter<string>(NameColumn, Name));
            container.Add(new SolutionPropertyAdapter<string>(InfoColumn, Info));
            container.Add(new SolutionPropertyAdapter<string>(ExtraColumn, Extra));
            container.Add(new SolutionPropertyAdapter<string>(CommentColumn, Comment));
        }

        public override bool Matches(string input)
        {
            return Matches(AutoCompletionInput.Parse(input));
        }

        /// <summary>
        /// A solution that matches on the parsed input overrides this; the default never matches.
        /// </summary>
        protected virtual bool Matches(AutoCompletionInput input)
        {
            return false;
        }
    }
}
