/*
 * Resolves the test-case composition relation. It looks among the selected browsable's related
 * "Folders" objects for the first folder whose type name equals the system-test folder type, then
 * returns that folder's children from the generic browser in unsorted order. When no such folder
 * exists, or the children are not a SystemTestcaseCollection, it returns an empty collection with
 * the caller's behavior.
 */
using System;
using System.Linq;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices;
using Siemens.Welrator.Testsuite.SystemTest.UIL.BrowsableMgmt.Browsables;
using Siemens.Welrator.Testsuite.Openness;

namespace Siemens.Welrator.Testsuite.SystemTest.Openness.RelationHandler
{
    internal class SystemTestCaseComposition : IRelationMapper
    {
        private const string FolderRelation = "Folders";


        public IBrowsableCollection GetCollection(IGenericBrowser genericBrowser, IBrowsable selectedBrowsable, BrowsableCollectionBehavior collectionBehavior)
        {
            if (genericBrowser == null)
            {
                throw new ArgumentNullException(nameof(genericBrowser));
            }
            if (selectedBrowsable == null)
            {
                throw new ArgumentNullException(nameof(selectedBrowsable));
            }

            // The related-folder collection is disposed when the block ends. The collection
            // returned comes from the browser, not from this one.
            using (IBrowsableCollection childBrowsableCollection =
                selectedBrowsable.GetRelatedObjects(new[] { FolderRelation }, null, null, null, collectionBehavior))
            {
                // The type name is compared exactly, and only the first match is used when several
                // folders qualify.
                IBrowsable browsable =
                    childBrowsableCollection.Cast<IBrowsable>()
                        .FirstOrDefault(
                            folder =>
                                folder.GetBrowsableType().TypeName.Equals(
                                    "Siemens.Automation.DomainModel.FolderData.SystemTestFolder"));
                if (browsable == null)
                {
                    return new BrowsableCollection(collectionBehavior);
                }

                SystemTestcaseCollection testCases =
                    genericBrowser.GetChildren(browsable, null, null, null, collectionBehavior) as
                        SystemTestcaseCollection;

                if (testCases == null)
                {
                    return new BrowsableCollection(collectionBehavior);
                }

                // The unsorted view is returned, so the children keep the order in which the
                // collection holds them.
                return testCases.UnsortedCollection;

            }
        }
    }
}
