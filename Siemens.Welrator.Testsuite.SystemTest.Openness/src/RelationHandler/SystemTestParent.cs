/*
 * Answers a parent relation by asking the generic browser for the selected browsable's parent and
 * wrapping it in a new collection with the caller's behaviour.
 */
using System;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices;
using Siemens.Welrator.Testsuite.SystemTest.UIL.BrowsableMgmt.Browsables;
using Siemens.Welrator.Testsuite.Openness;

namespace Siemens.Welrator.Testsuite.SystemTest.Openness.RelationHandler
{
    internal class SystemTestParent : IRelationMapper
    {
        public IBrowsableCollection GetCollection(IGenericBrowser genericBrowser, IBrowsable selectedBrowsable, BrowsableCollectionBehavior collectionBehavior)
        {
            // Both arguments are checked before the browser is used, so a null input throws
            // ArgumentNullException instead of reaching GetParent.
            if (genericBrowser == null)
            {
                throw new ArgumentNullException(nameof(genericBrowser));
            }

            if (selectedBrowsable == null)
            {
                throw new ArgumentNullException(nameof(selectedBrowsable));
            }

            // The result always holds exactly one element, whatever GetParent returns.
            return new BrowsableCollection(collectionBehavior) { genericBrowser.GetParent(selectedBrowsable) };
        }
    }
}
