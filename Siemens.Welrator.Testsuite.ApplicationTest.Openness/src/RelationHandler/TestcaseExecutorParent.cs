namespace Siemens.Welrator.Testsuite.ApplicationTest.Openness.RelationHandler
{
    using System;
    using Siemens.Automation.Basics.Browsing;
    using Siemens.Automation.CommonServices;
    using Siemens.Welrator.Testsuite.Openness;

    /// <summary>
    /// This class is responsible for retrieving the parent of the executor.
    /// </summary>
    internal class TestcaseExecutorParent : IRelationMapper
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
            if (selectedBrowsable == null)
            {
                throw new ArgumentNullException("selectedBrowsable");
            }

            // The parent comes from the browsable's own relation of the same name, so
            // genericBrowser is neither checked nor used here.
            return selectedBrowsable.GetRelatedObjects(new string[] { "TestcaseExecutorParent" }, null, null, null, collectionBehavior);
        }
    }
}
