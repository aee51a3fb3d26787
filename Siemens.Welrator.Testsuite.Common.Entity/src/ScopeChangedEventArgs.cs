using System;
using System.Collections.Generic;

namespace Siemens.Welrator.Testsuite.Common.Entity
{
    /// <summary>
    /// Event argument class for <c>ScopeChanged</c> event.
    /// </summary>
    public class ScopeChangedEventArgs : EventArgs
    {
        #region Properties

        /// <summary>
        /// Gets list of scope objects after being updated
        /// </summary>
        public object ScopeList { get; }

       
        /// <summary>
        /// Gets the context in which the event is raised.
        /// </summary>
        public EventContext Context { get; }

        #endregion

        #region Constructor
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="updatedScopeList">List of scope objects after being updated</param>
        /// <param name="context">Context in which the event is raised.</param>
        public ScopeChangedEventArgs(object updatedScopeList, EventContext context)
        {
            // The list is stored as passed and null is not rejected, so handlers may receive null
            // and must cast the object themselves.
            ScopeList = updatedScopeList;
            Context = context;
        }
        #endregion
    }
    #region SystemTestScopeChangedEventArgs

    /// <summary>
    /// Event argument class for <c>SystemTestScopeChanged</c> event.
    /// </summary>
    public class SystemTestScopeChangedEventArgs : EventArgs
    {

        #region Properties

        /// <summary>
        /// Gets list of scope objects after being updated
        /// </summary>
        public object ScopeList { get; }


        /// <summary>
        /// Gets the context in which the event is raised.
        /// </summary>
        public EventContext Context { get; }

        /// <summary>
        /// Gets the list of modified attributes.
        /// </summary>
        public List<string> ModifiedAttributes { get; }


        #endregion

        #region Constructor
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="updatedScopeList">List of scope objects after being updated</param>
        /// <param name="context">Context in which the event is raised.</param>
        /// <param name="modifiedAttributes">List of Modified Attributes</param>
        public SystemTestScopeChangedEventArgs(object updatedScopeList, EventContext context, List<string> modifiedAttributes = null)
        {
            // Same rules as ScopeChangedEventArgs: the value is stored as passed and is never
            // checked.
            ScopeList = updatedScopeList;
            Context = context;
            // Stays null when the caller leaves it out, so handlers must check for null before
            // reading it.
            ModifiedAttributes = modifiedAttributes;
        }
        #endregion
    }
    #endregion
}
