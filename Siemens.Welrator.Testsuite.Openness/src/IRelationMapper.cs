using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices;

namespace Siemens.Welrator.Testsuite.Openness
{
    /// <summary>
    /// Implementations supply the related objects listed under a selected item as a browsable
    /// collection.
    /// </summary>
    internal interface IRelationMapper
    {
        /// <summary>
        /// Gets a collection of browsable objects for 
        /// the given parameter
        /// </summary>
        IBrowsableCollection GetCollection(IGenericBrowser genericBrowser, IBrowsable selectedBrowsable, BrowsableCollectionBehavior collectionBehavior);
    }
}
