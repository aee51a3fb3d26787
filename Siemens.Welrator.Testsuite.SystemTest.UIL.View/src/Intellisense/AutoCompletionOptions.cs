using System.Collections.Generic;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Collections.Generic;
using Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.Editor.Intellisense;

namespace Siemens.Welrator.Testsuite.SystemTest.UIL.View.Intellisense
{
    /// <summary>
    /// Encapsulates all properties that influence the evaluation of the keywords.
    /// </summary>
    internal class AutoCompletionOptions
    {
        /// <summary>
        /// Gets or sets the AI <see cref="IWorkingContext"/>.
        /// </summary>
        public IWorkingContext WorkingContext { get; set; }

        /// <summary>
        /// Gets or sets the current scope of the IntelliSense window.
        /// </summary>
        public SearchKind Scope { get; set; }

        /// <summary>
        /// Gets the keyword for the search in the IntelliSense.
        /// </summary>
        public IList<IDataAccess> Keywords { get; }

        /// <summary>
        /// Gets or sets the list mode (which columns should be displayed where etc.)
        /// </summary>
        public AutoCompletionListMode ListMode { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="AutoCompletionOptions"/> class.
        /// </summary>
        internal AutoCompletionOptions()
        {
            // Keywords has no setter and is never null after construction, so callers fill this
            // list in place.
            Keywords = new PEList<IDataAccess>();
        }
    }
}
