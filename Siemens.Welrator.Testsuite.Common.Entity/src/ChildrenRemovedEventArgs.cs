using System;
using System.Collections.Generic;

namespace Siemens.Welrator.Testsuite.Common.Entity
{
    /// <summary>
    /// Event argument class for <c>ChildrenRemoved</c> event.
    /// </summary>
    public class ChildrenRemovedEventArgs : EventArgs
    {
        #region Properties

        /// <summary>
        /// Gets the context in which the event is raised.
        /// </summary>
        public EventContext Context { get; }

        /// <summary>
        /// Gets the list of removed children.
        /// </summary>
        public List<string> RemovedChildren { get; }

        #endregion

        #region Constructor
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="removedChildren">The list of removed children.</param>
        /// <param name="context">Context in which the event is raised.</param>
        public ChildrenRemovedEventArgs(List<string> removedChildren, EventContext context)
        {
            // The list is stored as passed, not copied, and null is not rejected, so handlers
            // share the raiser's list and see any later edits to it.
            RemovedChildren = removedChildren;
            Context = context;
        }
        #endregion
    }
}
