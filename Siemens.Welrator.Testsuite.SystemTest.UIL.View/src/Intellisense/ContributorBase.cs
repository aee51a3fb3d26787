namespace Siemens.Welrator.Testsuite.SystemTest.UIL.View.Intellisense
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.Editor.Intellisense;

    /// <summary>
    /// Base class for <see cref="ISolutionContributor"/> implementations.
    /// </summary>
    internal abstract class ContributorBase : ISolutionContributor, IEnumerable<ISolution>
    {
        private ISolutionCollection m_Solutions;

        #region ISolutionContributor Members

        /// <summary>
        /// Gets the options.
        /// </summary>
        /// <value>
        /// Configuration options used to start the contributor
        /// </value>
        protected AutoCompletionOptions Context { get; private set; }

        /// <summary>
        /// Filters the specified context.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="text">The text.</param>
        /// <exception cref="System.ArgumentNullException">context</exception>
        public void Filter(AutoCompletionOptions context, string text)
        {
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }

            // Reset first, so a contributor that is not responsible reports false instead of a
            // stale result.
            this.Success = false;
            // Context must be set before IsResponsible, because the derived checks read
            // Context.Scope and Context.Keywords.
            this.Context = context;

            if (this.IsResponsible)
            {
                AutoCompletionInput input = AutoCompletionInput.Parse(text);
                // In the shown contributors, Solutions change only when this returns true; on
                // false the old collection stays.
                this.Success = this.Filter(input);
            }
        }

        /// <summary>
        /// Gets the solutions.
        /// </summary>
        /// <value>
        ///   The solutions.
        /// </value>
        public ISolutionCollection Solutions
        {
            get { return this.m_Solutions; }
            protected set
            {
                // The previous collection is freed before replacement, so a collection assigned
                // here is freed when the next one arrives. Only collections whose FreeResources
                // does nothing, like SolutionCollection.Empty, can be shared.
                if (this.m_Solutions != null)
                {
                    this.m_Solutions.FreeResources();
                }

                this.m_Solutions = value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is able to handle the text.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is able to handle the text; otherwise, <c>false</c>.
        /// </value>
        public bool Success { get; protected set; }

        /// <summary>
        /// Gets a value indicating whether this contributor is responsible.
        /// </summary>
        protected virtual bool IsResponsible
        {
            get { return true; }
        }

        /// <summary>
        /// Frees the contributor`s resources.
        /// </summary>
        public virtual void FreeResources()
        {
            // Assigns Empty rather than null, and the setter frees the current collection.
            this.Solutions = SolutionCollection.Empty;
        }

        /// <summary>
        /// Returns an enumerator that iterates through the collection.
        /// </summary>
        public virtual IEnumerator<ISolution> GetEnumerator()
        {
            // Before the first assignment there is no collection, so enumeration yields nothing.
            if (this.m_Solutions == null)
            {
                return System.Linq.Enumerable.Empty<ISolution>().GetEnumerator();
            }

            return this.m_Solutions.GetEnumerator();
        }
        #endregion

        #region IEnumerable Members

        /// <summary>
        /// Returns an enumerator that iterates through a collection.
        /// </summary>
        /// <returns>An <see cref="T:System.Collections.IEnumerator"/> object that can be used to iterate through the collection.</returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
        #endregion

        /// <summary>
        /// Actual filtering process.
        /// </summary>
        /// <param name="input">The input.</param>
        /// <returns>
        /// true, if this instance is able to handle the text; otherwise, false.
        /// </returns>
        protected abstract bool Filter(AutoCompletionInput input);
    }
}
