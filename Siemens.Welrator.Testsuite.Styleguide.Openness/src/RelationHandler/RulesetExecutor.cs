/*
 * Maps the RulesetExecutor relation to a one-element collection holding a new RulesetExecutor
 * browsable that wraps the selected browsable; the generic browser is not used, and a fresh
 * wrapper is built on each call.
 */
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices;
using Siemens.Welrator.Testsuite.Openness;
using BrowsablesImpl = Siemens.Welrator.Testsuite.Styleguide.Openness.Browsables;


namespace Siemens.Welrator.Testsuite.Styleguide.Openness.RelationHandler
{
    internal class RulesetExecutor : IRelationMapper
    {
        public IBrowsableCollection GetCollection(IGenericBrowser genericBrowser, IBrowsable selectedBrowsable, BrowsableCollectionBehavior collectionBehavior)
        {
            var browsableCollection = new BrowsableCollection(collectionBehavior);
            {
                browsableCollection.Add(new BrowsablesImpl.RulesetExecutor(selectedBrowsable));
            }
            return browsableCollection;
        }
    }
}
