using System.Collections.Generic;

namespace Siemens.Welrator.Testsuite.Common.Entity
{
    /// <summary>
    /// Event argument class for <c>PropertyChanged</c> event.
    /// </summary>
    public class PropertyChangedEventArgs : System.EventArgs
    {

        #region Properties

        /// <summary>
        /// Gets the ModifiedAttributes.
        /// </summary>
        public List<string> ModifiedAttributes { get; }

        /// <summary>
        /// Gets the context in which the event is raised.
        /// </summary>
        public EventContext Context { get; }

        #endregion

        #region Constructor
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="modifiedAttributes">AttributeDetail each perticular attribute</param>
        /// <param name="context">Context in which the event is raised.</param>
        public PropertyChangedEventArgs(List<string> modifiedAttributes, EventContext context)
        {
            // The list is stored as passed, not copied, and null is not rejected, so handlers
            // share the raiser's list and see any later changes made to it.
            ModifiedAttributes = modifiedAttributes;
            Context = context;
        }
        #endregion
    }
}
