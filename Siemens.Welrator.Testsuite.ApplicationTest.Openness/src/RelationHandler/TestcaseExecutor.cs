namespace Siemens.Welrator.Testsuite.ApplicationTest.Openness.RelationHandler
{
    using Siemens.Automation.Basics.Browsing;
    using Siemens.Automation.CommonServices;
    using Siemens.Welrator.Testsuite.Openness;

    /// <summary>
    /// This class is responsible for handling the test case executor.
    /// </summary>
    internal class TestcaseExecutor : IRelationMapper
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
            // No lookup is made. Each call wraps the selection in a new executor browsable, so the
            // collection always has exactly one entry.
            return new BrowsableCollection(collectionBehavior) { new Browsables.TestcaseExecutor(selectedBrowsable) };
        }
    }
}
