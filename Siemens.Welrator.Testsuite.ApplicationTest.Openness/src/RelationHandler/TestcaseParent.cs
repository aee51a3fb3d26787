namespace Siemens.Welrator.Testsuite.ApplicationTest.Openness.RelationHandler
{
    using System;
    using Siemens.Automation.Basics.Browsing;
    using Siemens.Automation.CommonServices;
    using Siemens.Welrator.Testsuite.Openness;

    /// <summary>
    /// This class is responsible for retrieving the parent of the testcase.
    /// </summary>
    internal class TestcaseParent : IRelationMapper
    {
        /// <summary>
        /// Gets the collection.
        /// </summary>
        /// <param name="genericBrowser">The generic browser.</param>
        /// <param name="selectedBrowsable">The selected browsable.</param>
        /// <param name="collectionBehavior">The collection Behavior.</param>
        /// <returns> The browsable collection.</returns>
        public IBrowsableCollection GetCollection(IGenericBrowser genericBrowser, IBrowsable selectedBrowsable, BrowsableCollectionBehavior collectionBehavior)
        {
            // Both arguments must be non-null.
            if (genericBrowser == null)
            {
                throw new ArgumentNullException("genericBrowser");
            }

            if (selectedBrowsable == null)
            {
                throw new ArgumentNullException("selectedBrowsable");
            }

            // This is the same lookup as ApplicationTestParent: exactly one entry, whatever
            // GetParent returns for the selected testcase.
            return new BrowsableCollection(collectionBehavior) { genericBrowser.GetParent(selectedBrowsable) };
        }
    }
}
