using System;
using Siemens.Automation.Basics.Collections.Generic;
using Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.Editor.Intellisense;

namespace Siemens.Welrator.Testsuite.SystemTest.UIL.View.Intellisense
{
    /// <summary>
    /// Encapsulates all properties that influence the evaluation of the keywords.
    /// </summary>
    internal class AutoCompletionInput
    {
        private const int c_CacheSize = 5;
        /// <summary>
        /// Shared by all callers and created with a size of 5, so repeated parses of the same text
        /// can reuse one instance instead of parsing again.
        /// </summary>
        private static readonly PECache<string, AutoCompletionInput> s_Cache = new PECache<string, AutoCompletionInput>(c_CacheSize);

        /// <summary>
        /// Gets the text for the tokenizer.
        /// </summary>
        public string Text { get; private set; }

        /// <summary>
        /// Gets the symbolic value for the intellisense.
        /// </summary>
        public SymbolicInfo Symbolic { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="AutoCompletionInput"/> class.
        /// </summary>
        /// <param name="input">The input string for the IntelliSense.</param>
        protected AutoCompletionInput(string input)
        {
            // The constructor is protected, so instances are normally obtained through Parse and
            // its cache.
            if (input == null)
            {
                throw new ArgumentNullException("input");
            }

            Text = input;
            Symbolic = SymbolicParser.Parse(input);
        }

        /// <summary>
        /// Parses the current Intellisense input.
        /// </summary>
        /// <param name="input">The current cursor text (before confirming the Intellisense).</param>
        /// <returns>The <see cref="AutoCompletionInput"/> instance.</returns>
        public static AutoCompletionInput Parse(string input)
        {
            // A cached instance is handed to every caller that parses the same text, so it must
            // not be changed after creation.
            return s_Cache.TryCache(input, delegate
            {
                return new AutoCompletionInput(input);
            });
        }
    }
}
