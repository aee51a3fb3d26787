namespace Siemens.Welrator.Testsuite.ApplicationTest.Openness.RelationHandler
{
    using System;
    using Siemens.Automation.Basics.Browsing;
    using Siemens.Automation.CommonServices;
    using Siemens.Welrator.Testsuite.Openness;

    /// <summary>
    /// This class is responsible for retrieving the application test folder.
    /// </summary>
    internal class ApplicationTestFolder : IRelationMapper
    {
        /// <summary>
        /// Gets the collection.
        /// </summary>
        /// <param name="genericBrowser">The generic browser.</param>
        /// <param name="selectedBrowsable">The selected browsable.</param>
        /// <param name="collectionBehavior">The collection Behavior.</param>
        /// <returns>The browsable collection.</returns>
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

            BrowsableCollection retVal = new BrowsableCollection(collectionBehavior);
            // Only children whose target type is the application test virtual folder are
            // requested.
            IBrowsableCollection applicationTestFolder = genericBrowser.GetChildren(selectedBrowsable, new TargetTypeFilter("Siemens.Welrator.Testsuite.ApplicationTestVirtualFolder"), null, collectionBehavior);

            // Exactly one such folder is expected. None, several, or a null result all yield an
            // empty collection rather than an error.
            if (applicationTestFolder == null || applicationTestFolder.Count != 1)
            {
                return retVal;
            }

            // The folder goes into a fresh collection and the empty one created above is disposed,
            // so only one collection is handed back.
            BrowsableCollection applicationTestFolderCollection = new BrowsableCollection(collectionBehavior);
            applicationTestFolderCollection.Add(applicationTestFolder[0]);
            retVal.Dispose();

            return applicationTestFolderCollection;
        }
    }

    /// <summary>
    /// This class is responsible for retrieving the application test parent.
    /// </summary>
    internal class ApplicationTestParent : IRelationMapper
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
            if (genericBrowser == null)
            {
                throw new ArgumentNullException("genericBrowser");
            }

            if (selectedBrowsable == null)
            {
                throw new ArgumentNullException("selectedBrowsable");
            }

            // The result always holds exactly one entry: whatever GetParent returns for the
            // selection.
            return new BrowsableCollection(collectionBehavior) { genericBrowser.GetParent(selectedBrowsable) };
        }
    }
}
