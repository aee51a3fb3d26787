/*
 * Maps the RulesetExecutorParent relation by asking the selected browsable for its own relation of
 * the same name, with the requested collection behavior; the generic browser is neither used nor
 * checked for null.
 */
using System;

using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices;
using Siemens.Welrator.Testsuite.Openness;


namespace Siemens.Welrator.Testsuite.Styleguide.Openness.RelationHandler
{
    internal class RulesetExecutorParent : IRelationMapper
    {
        #region Methods

        public IBrowsableCollection GetCollection(IGenericBrowser genericBrowser, IBrowsable selectedBrowsable, BrowsableCollectionBehavior collectionBehavior)
        {
            if (selectedBrowsable == null)
            {
                throw new ArgumentNullException("selectedBrowsable");
            }

            return selectedBrowsable.GetRelatedObjects(new[] { "RulesetExecutorParent" }, null, null, null, collectionBehavior);
        }

        #endregion
    }
}
