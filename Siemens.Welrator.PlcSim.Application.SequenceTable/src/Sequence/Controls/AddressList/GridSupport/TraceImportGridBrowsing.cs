using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.FrameApplication.BrowsableGridSupport;
using Siemens.Automation.FrameApplication.BrowsableGridSupport.ViewData;

namespace Siemens.Welrator.PlcSim.Sequence.Controls.AddressList.GridSupport
{
    /// <summary>
    /// Browses a fixed root collection with no provider, and SetFilter ignores any filter it is
    /// given.
    /// </summary>
    internal class TraceImportGridBrowsing : IBrowsingSupport
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="TraceImportGridBrowsing" /> class.
        /// </summary>
        /// <param name="rootObjects">The root objects.</param>
        public TraceImportGridBrowsing(IBrowsableCollection rootObjects)
        {
            RootObjects = rootObjects;
        }

        /// <summary>
        ///     Gets the browsable provider.
        /// </summary>
        /// <value>The browsable provider.</value>
        public IBrowsableProvider BrowsableProvider => null;

        /// <summary>
        ///     Gets the root objects.
        /// </summary>
        /// <value>The root objects.</value>
        public IBrowsableCollection RootObjects { get; }

        /// <summary>
        ///     Sets the filter.
        /// </summary>
        /// <param name="filter">The filter.</param>
        public void SetFilter(IBrowsingFilter filter)
        {
        }

        /// <summary>
        ///     Sets the sorter.
        /// </summary>
        /// <param name="sorter">The sorter.</param>
        public void SetSorter(IBrowsingSorter sorter)
        {
            // The sorter is applied before the refresh so that the refreshed view shows the new
            // order.
            RootObjects.ApplySorter(sorter);
            RootObjects.Refresh();
        }

        /// <summary>
        ///     Gets the view data structure.
        /// </summary>
        /// <value>The view data structure.</value>
        public ViewDataStructure ViewDataStructure =>
            ViewDataStructure.RowHeaderColumn;
    }
}
