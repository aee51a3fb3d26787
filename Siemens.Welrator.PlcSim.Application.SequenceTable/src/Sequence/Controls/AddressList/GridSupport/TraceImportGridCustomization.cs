using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.FrameApplication.BrowsableGridSupport;
using Siemens.Automation.FrameApplication.BrowsableGridSupport.ViewData;

namespace Siemens.Welrator.PlcSim.Sequence.Controls.AddressList.GridSupport
{
    /// <summary>
    /// Builds the trace import grid's support objects, each freshly created except the layout.
    /// </summary>
    internal class TraceImportGridCustomization : AbstractSupportCreatorProvider
    {
        private readonly IBrowsableCollection RootObjects;

        /// <summary>
        ///     Initializes a new instance of the <see cref="TraceImportGridCustomization" /> class.
        /// </summary>
        /// <param name="rootObjects">The root objects.</param>
        public TraceImportGridCustomization(IBrowsableCollection rootObjects)

        {
            RootObjects = rootObjects;
        }

        /// <summary>
        ///     Called when [create sorting support].
        /// </summary>
        protected override ISortingSupport OnCreateSortingSupport()
        {
            return new TraceImportGridSorter();
        }

        /// <summary>
        ///     Called when [create column support].
        /// </summary>
        protected override IColumnSupport OnCreateColumnSupport()
        {
            return new TraceImportGridColumns();
        }

        /// <summary>
        ///     Called when [create browsing support].
        /// </summary>
        protected override IBrowsingSupport OnCreateBrowsingSupport()
        {
            // The same root collection is handed on, so sorters are always applied to it.
            return new TraceImportGridBrowsing(RootObjects);
        }

        /// <summary>
        ///     Called when [create initialization support].
        /// </summary>
        protected override IInitializationSupport OnCreateInitializationSupport()
        {
            // Resolved from Ioc rather than constructed, so the registered layout instance and its
            // header checkbox are used.
            return PlcSim.Common.Ioc.Resolve<TraceImportGridLayout>();
        }

        /// <summary>
        ///     Called when [create tool tip support].
        /// </summary>
        protected override IToolTipSupport OnCreateToolTipSupport()
        {
            return new TraceImportGridToolTips();
        }

        /// <summary>
        ///     Called when [create custom view data support].
        /// </summary>
        protected override ICustomViewDataSupport OnCreateCustomViewDataSupport()
        {
            // Supplies the view data with its numbered row header column.
            return new TraceImportGridCustomViewData();
        }
    }
}
