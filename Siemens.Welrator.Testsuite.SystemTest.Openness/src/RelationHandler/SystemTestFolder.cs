/*
 * Resolves the system-test folder relation by asking the generic browser for the selected
 * browsable's children, filtered to the virtual system-test folder type.
 */
using System;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices;
using Siemens.Welrator.Testsuite.Openness;

namespace Siemens.Welrator.Testsuite.SystemTest.Openness.RelationHandler
{
    internal class SystemTestFolder : IRelationMapper
    {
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
            TargetTypeFilter filter = new TargetTypeFilter("Siemens.Welrator.Testsuite.SystemTestVirtualFolder");
            IBrowsableCollection browsableCollection = genericBrowser.GetChildren(selectedBrowsable, filter, null, collectionBehavior);
            // Exactly one match is required. Zero matches and two or more matches both give an
            // empty collection.
            if (browsableCollection == null || browsableCollection.Count != 1)
            {
                return new BrowsableCollection(collectionBehavior);
            }

            // The single child is copied into a new collection that carries the caller's behavior.
            return new BrowsableCollection(collectionBehavior) { browsableCollection[0] };
        }
    }
}
