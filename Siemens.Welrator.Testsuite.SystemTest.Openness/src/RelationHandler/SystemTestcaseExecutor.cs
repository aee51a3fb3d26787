/*
 * Resolves the executor relation as a one-element collection that wraps the selected browsable in
 * an executor browsable.
 */
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices;
using Siemens.Welrator.Testsuite.SystemTest.Openness.Browsables;
using Siemens.Welrator.Testsuite.Openness;

namespace Siemens.Welrator.Testsuite.SystemTest.Openness.RelationHandler
{
    internal class SystemTestcaseExecutor : IRelationMapper
    {
        public IBrowsableCollection GetCollection(IGenericBrowser genericBrowser, IBrowsable selectedBrowsable, BrowsableCollectionBehavior collectionBehavior)
        {
            // A new wrapper is built on every query, so each caller gets a distinct object.
            return new BrowsableCollection(collectionBehavior) { new Browsables.SystemTestcaseExecutor(selectedBrowsable) };
        }
    }
}
