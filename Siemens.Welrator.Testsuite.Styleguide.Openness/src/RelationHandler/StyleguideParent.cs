/*
 * Maps the StyleguideParent relation to a one-element collection holding the generic browser's
 * parent of the selected browsable; a null browser or browsable throws ArgumentNullException.
 */
using System;

using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices;
using Siemens.Welrator.Testsuite.Openness;


namespace Siemens.Welrator.Testsuite.Styleguide.Openness.RelationHandler
{
    internal class StyleguideParent : IRelationMapper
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

            return new BrowsableCollection(collectionBehavior){genericBrowser.GetParent(selectedBrowsable)};
        }
    }
}
