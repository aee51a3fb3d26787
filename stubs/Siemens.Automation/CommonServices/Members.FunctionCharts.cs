// Stand-in for the engineering platform's Siemens.Automation.CommonServices (outside host): the generic browser's
// internal view on the collection that holds a shown node.
using Siemens.Automation.Basics.Browsing;

namespace Siemens.Automation.CommonServices
{
    public partial interface IGenericBrowserInternals
    {
        IBrowsableCollection GetParentCollection(IBrowsable node, BrowsableCollectionBehavior collectionBehavior);
    }
}
