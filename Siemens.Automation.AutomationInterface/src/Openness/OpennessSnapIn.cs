/*
 * Extends generic browsing so that a parent object gets one chart-provider child for the
 * "ChartProviderS7" relation and an empty collection for any other single relation. Common object
 * ids resolve to the parent object unchanged.
 */
using System;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.CommonObjectIdService.Provider;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Welrator.FunctionCharts.Logic.Common;

namespace Siemens.Automation.AutomationInterface.Openness
{
    internal class OpennessSnapIn : AbstractDlcBase, IGenericBrowserBrowsingExtension,
        IStrongCommonObjectIdResolver
    {
        #region IGenericBrowserBrowsingExtension implementation

        /// <summary>
        /// False because GetChildren accepts only one relation name per query and throws when given
        /// more.
        /// </summary>
        public bool SupportsMultiRelationQuery => false;

        public IBrowsableCollection GetAdditionalChildren(IBrowsable parentBrowsable, string[] relationNames,
            IBrowsingFilter filter, IBrowsingSorter sorter, IBrowsableCollection targetCollection)
        {
            // Adds no extra children, and callers get null rather than an empty collection.
            return null;
        }

        public IBrowsableCollection GetChildren(IBrowsable parentBrowsable, string[] relationNames,
            IBrowsingFilter filter, IBrowsingSorter sorter, BrowsableCollectionBehavior collectionBehavior)
        {
            if (parentBrowsable == null)
                throw new ArgumentNullException(nameof(parentBrowsable));

            if (relationNames == null || relationNames.Length == 0)
                throw new ArgumentNullException(nameof(relationNames));
            if (relationNames.Length > 1)
                throw new ArgumentException("Multi relation query is not supported.", nameof(relationNames));

            if (relationNames[0] == "ChartProviderS7")
            {
                // The child wraps the parent it was browsed from and is the only item in the
                // collection.
                return new BrowsableCollection(new[] {new ChartProviderBrowsable(parentBrowsable)}, collectionBehavior);
            }

            return new BrowsableCollection(new IBrowsable[0], collectionBehavior);
        }

        #endregion
        #region CommonServices.CommonObjectIdService.Provider.IStrongCommonObjectIdResolver Members

        public object Resolve(ICommonObjectIdReader reader, object parent)
        {
            // The string is read only to move the reader past it, and its value has no effect on
            // the result.
            string _ = reader.ReadString();

            return parent;

        }
        #endregion
    }
}
