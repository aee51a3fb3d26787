using System;
using System.Collections.Generic;
using Siemens.Automation.Basics.Browsing;

namespace Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.Browsable
{
    /// <summary>
    /// Event arguments containing all necessary information for the event fired when we add the RulesAdditionalProperties
    /// into the Ruleset.
    /// </summary>
    public class AdditionalPropertyAddedEventArgs : EventArgs
    {
        /// <summary>
        /// Information about the rule additional properties added
        /// </summary>
        public List<IBrowsable> AdditionalPropertiesAddedAdded { get; }

        /// <summary>
        /// The constructor.
        /// </summary>
        public AdditionalPropertyAddedEventArgs(List<IBrowsable> additionalPropertiesAdded)
        {
            // Keeps the list reference as given, without copying. Null is accepted, and later
            // changes to the list show through.
            AdditionalPropertiesAddedAdded = additionalPropertiesAdded;
        }
    }
}
