using Siemens.Automation.Basics.Browsing;

namespace Siemens.MC.Drives.Dcc.DccLogic.RunSequence.Browsing
{
    /// <summary>
    /// Wraps a single browsable in a one-element collection. Filter and sorter are passed through
    /// as given, including null.
    /// </summary>
    public static class BrowsableHelper
    {
        public static readonly IBrowsableTypeInfo[] EmptyBaseTypes = new IBrowsableTypeInfo[0];

        /// <summary>
        /// Helper to create a browsable collection object from a single non-null IBrowsable
        /// </summary>
        /// <returns></returns>
        public static BrowsableCollection MakeCollection(IBrowsable browsable, BrowsableCollectionBehavior collectionBehavior, IBrowsingFilter filter = null, IBrowsingSorter sorter = null)
        {
            return new BrowsableCollection(new IBrowsable[]{ browsable }, sorter, filter, collectionBehavior);
        }
    }
}
