using System;
using Siemens.Automation.Basics.Collections.Generic;

namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.View.Intellisense
{
    /// <summary>
    /// Input for auto completion.
    /// </summary>
    internal class AutoCompletionInput
    {
        /// <summary>
        /// Maximum number of expressions cached for auto completion.
        /// </summary>
        private const int c_CacheSize = 5;

        /// <summary>
        /// Input Text.
        /// </summary>
        public string Text
        {
            get;
            private set;
        }

        /// <summary>
        /// Symbolic info.
        /// </summary>
        public SymbolicInfo Symbolic
        {
            // Get-only and, like Text, assigned only in the constructor. This is what lets one
            // cached instance be handed to several callers.
            get;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AutoCompletionInput"/> class.
        /// </summary>
        /// <param name="input">expression</param>
        protected AutoCompletionInput(string input)
        {
            if (input == null)
            {
                throw new ArgumentNullException("input");
            }

            this.Text = input;
            this.Symbolic = SymbolicParser.Parse(input);
        }

        /// <summary>
        /// Parse <see cref="AutoCompletionInput"/> from expression.
        /// </summary>
        /// <param name="input">expression</param>
        /// <returns>AutoCompletionInput reference</returns>
        public static AutoCompletionInput Parse(string input)
        {
            // The same text returns the cached instance, and the parser runs only on a miss. At
            // most c_CacheSize inputs are kept.
            return s_Cache.TryCache(
                 input, () =>
                 {
                     return new AutoCompletionInput(input);
                 });
        }

        /// <summary>
        /// Cache for auto completion
        /// </summary>
        private static readonly PECache<string, AutoCompletionInput> s_Cache = new PECache<string, AutoCompletionInput>(c_CacheSize);
    }
}
