/*
 * Supplies browsing children by asking the parent browsable for its related objects and wrapping
 * them in a WrappedBrowsableCollection that converts each core object to its domain counterpart
 * with BrowsableHelper.ConvertCoreToDomainBrowsable.
 */
using System;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices;
using Siemens.Welrator.FunctionCharts.Logic.Common;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    internal sealed class DomainBrowsingExtension : AbstractDlcBase, IGenericBrowserBrowsingExtension
    {
        private DomainBrowsingExtension()
        {
        }

        // IGenericBrowserBrowsingExtension interface

        public IBrowsableCollection GetAdditionalChildren(
									IBrowsable parentBrowsable, string[] relationNames, IBrowsingFilter filter, IBrowsingSorter sorter, IBrowsableCollection targetCollection)
        {
            // Additional children are not offered by this extension; callers get
            // NotSupportedException.
            throw new NotSupportedException();
        }

        public IBrowsableCollection GetChildren(
                        IBrowsable parentBrowsable, string[] relationNames, IBrowsingFilter filter, IBrowsingSorter sorter, BrowsableCollectionBehavior collectionBehavior)
        {
            // No filter or sorter is passed to the source query; the caller's filter and sorter go
            // to the wrapper, which applies them to the converted objects.
            IBrowsableCollection objects = parentBrowsable.GetRelatedObjects(relationNames, (IBrowsingFilter)null, (IBrowsingSorter)null, (string[])null, collectionBehavior);
            return new WrappedBrowsableCollection(objects, BrowsableHelper.ConvertCoreToDomainBrowsable, filter, sorter, WorkingContext);
        }

        /// <summary>
        /// Queries spanning several relations at once are not supported.
        /// </summary>
        public bool SupportsMultiRelationQuery
        {
            get { return false; }
        }
    }
}
