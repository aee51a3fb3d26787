namespace Siemens.Welrator.Testsuite.ApplicationTest.Openness.RelationHandler
{
    using System;
    using System.Linq;
    using Siemens.Automation.Basics.Browsing;
    using Siemens.Automation.CommonServices;
    using Siemens.Welrator.Testsuite.ApplicationTest.UIL.BrowsableMgmt.Browsable;
    using Siemens.Welrator.Testsuite.Openness;

    /// <summary>
    /// This class is responsible for retrieving the testcase composition.
    /// </summary>
    internal class TestcaseComposition : IRelationMapper
    {
        /// <summary>
        /// To access the folder relation.
        /// </summary>
        private const string FolderRelation = "Folders";

        /// <summary>
        /// Gets the collection.
        /// </summary>
        /// <param name="genericBrowser">The generic browser.</param>
        /// <param name="selectedBrowsable">The selected browsable.</param>
        /// <param name="collectionBehavior">The collection Behavior.</param>
        /// <returns> The browsable collection.</returns>
        public IBrowsableCollection GetCollection(IGenericBrowser genericBrowser, IBrowsable selectedBrowsable, BrowsableCollectionBehavior collectionBehavior)
        {
            if (genericBrowser == null)
            {
                throw new ArgumentNullException("genericBrowser");
            }

            if (selectedBrowsable == null)
            {
                throw new ArgumentNullException("selectedBrowsable");
            }

            // The folders collection is disposed on every return path, including the early empty
            // ones.
            using (IBrowsableCollection foldersCollection = selectedBrowsable.GetRelatedObjects(new string[] { FolderRelation }, null, null, null, collectionBehavior))
            {
                // The first folder whose type name matches exactly is used; any other folders are
                // ignored.
                var applicationTestFolder = foldersCollection.Cast<IBrowsable>().FirstOrDefault(folder => folder.GetBrowsableType().TypeName == "Siemens.Automation.DomainModel.FolderData.ApplicationTestFolder");

                // If the application test folder not found, return empty collection.
                if (applicationTestFolder == null)
                {
                    return new BrowsableCollection(collectionBehavior);
                }

                // Get the child of application test folder which is of type testcase collection
                TestcaseCollection testcaseCollection = genericBrowser.GetChildren(applicationTestFolder, null, null, null, collectionBehavior) as TestcaseCollection;
                // A child result of any other collection type also counts as missing and gives an
                // empty collection.
                if (testcaseCollection == null)
                {
                    return new BrowsableCollection(collectionBehavior);
                }

                // The unsorted view is returned, so no sorting is applied on this path.
                return testcaseCollection.UnsortedCollection;
            }
        }
    }
}
