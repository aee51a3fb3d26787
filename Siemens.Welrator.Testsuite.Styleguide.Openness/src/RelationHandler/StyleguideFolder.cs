/*
 * Maps the StyleguideFolder relation to the single StyleguideVirtualFolder child of the selected
 * browsable, found through the generic browser with a target type filter.
 */
using System;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices;
using Siemens.Welrator.Testsuite.Openness;


namespace Siemens.Welrator.Testsuite.Styleguide.Openness.RelationHandler
{
    internal class StyleguideFolder : IRelationMapper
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

            var children = genericBrowser.GetChildren(selectedBrowsable, new TargetTypeFilter("Siemens.Welrator.Testsuite.StyleguideVirtualFolder"), null, collectionBehavior);
            // Exactly one match is required: a null result, no match or several matches all yield
            // an empty collection rather than a choice among them.
            if(children == null || children.Count != 1)
            {
                return new BrowsableCollection(collectionBehavior);
            }

            return new BrowsableCollection(collectionBehavior){children[0]};
        }
    }
}
