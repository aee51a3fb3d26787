/*
 * Resolves the executor-parent relation by asking the selected browsable for its own related
 * objects under the same relation name.
 */
using System;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices;
using Siemens.Welrator.Testsuite.Openness;

namespace Siemens.Welrator.Testsuite.SystemTest.Openness.RelationHandler
{
    internal class SystemTestcaseExecutorParent : IRelationMapper
    {
        public IBrowsableCollection GetCollection(IGenericBrowser genericBrowser, IBrowsable selectedBrowsable, BrowsableCollectionBehavior collectionBehavior)
        {
            if (selectedBrowsable == null)
            {
                throw new ArgumentNullException(nameof(selectedBrowsable));
            }

            // The generic browser is not used here, and no filter or sorter is passed to the
            // related-object lookup.
            return selectedBrowsable.GetRelatedObjects(new[]{"SystemTestcaseExecutorParent"}, null, null, null, collectionBehavior);
        }
    }
}
