using System;
using System.Collections.Generic;

namespace Siemens.Welrator.Testsuite.Common.Entity
{
    /// <summary>
    /// Event argument class for <c>ChildrenAdded</c> event.
    /// </summary>
    public class ChildrenAddedEventArgs : EventArgs
    {
        #region Properties

        /// <summary>
        /// Gets the context in which the event is raised.
        /// </summary>
        public EventContext Context { get; }

        /// <summary>
        /// Gets the list of added children.
        /// </summary>
        public List<string> AddedChildren { get; }

        #endregion

        #region Constructor
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="addedChildren">The list of added children.</param>
        /// <param name="context">Context in which the event is raised.</param>
        public ChildrenAddedEventArgs(List<string> addedChildren, EventContext context)
        {
            // The list is stored as passed, not copied, and null is not rejected, so handlers
            // share the raiser's list and see any later edits to it.
            AddedChildren = addedChildren;
            Context = context;
        }
        #endregion
    }
}
