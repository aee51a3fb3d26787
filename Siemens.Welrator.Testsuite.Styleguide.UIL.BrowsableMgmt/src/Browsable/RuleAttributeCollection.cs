using Siemens.Automation.Basics.Browsing;

namespace Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.Browsable
{
    /// <summary>
    /// Attribute collection stores all Attribute browsables for a given Rule
    /// </summary>
    internal class RuleAttributeCollection : BrowsableCollection
    {
        /// <summary>
        /// Gets the type of the rule.
        /// </summary>
        /// <value>
        /// The type of the rule.
        /// </value>
        internal string RuleType { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="RuleAttributeCollection" /> class.
        /// </summary>
        /// <param name="ruleType">Type of the rule.</param>
        internal RuleAttributeCollection(string ruleType)
        {
            // Only the rule type is kept here. The rows are added by the caller.
            this.RuleType = ruleType;
        }

        /// <summary>
        /// Cleans up.
        /// </summary>
        internal void CleanUp()
        {
            // check if instance has been disposed
            if (IsDisposed)
            {
                // A second CleanUp stops here. CleanUp is the only path to the base disposal,
                // because Dispose below is overridden to do nothing.
                return;
            }

            // dispose the collection
            base.Dispose(true);
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources for the <see cref="RuleAttributeCollection"/>.
        /// </summary>
        /// <param name="disposing">
        /// <c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            // the ruleAttributeCollection contains RuleAttributeRow browsables that store a reference to Rule browsable,
            // do not do Dispose of the RuleAttributeRow browsables as it is done in Rule.Dispose
        }
    }
}
