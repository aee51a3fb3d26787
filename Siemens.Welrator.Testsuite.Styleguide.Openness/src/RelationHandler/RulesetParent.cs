/*
 * Maps the RulesetParent relation to a one-element collection holding whatever the generic browser
 * reports as the parent of the selected browsable; a null for either argument throws
 * ArgumentNullException.
 */
using System;

using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices;
using Siemens.Welrator.Testsuite.Openness;


namespace Siemens.Welrator.Testsuite.Styleguide.Openness.RelationHandler
{
    internal class RulesetParent : IRelationMapper
    {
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

            return new BrowsableCollection(collectionBehavior) {genericBrowser.GetParent(selectedBrowsable)};
        }
    }
}
