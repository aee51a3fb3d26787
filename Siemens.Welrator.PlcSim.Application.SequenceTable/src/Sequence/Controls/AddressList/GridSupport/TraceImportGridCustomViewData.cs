/*
 * Builds the grid's view data with the standard factory. It adds a
 * LineNumberCellDescriptionFactory for the row header column that the browsing support's
 * RowHeaderColumn structure calls for.
 */
using System.Collections.Generic;
using Siemens.Automation.FrameApplication.BrowsableGridSupport;
using Siemens.Automation.FrameApplication.BrowsableGridSupport.ViewData;
using Siemens.Automation.UI.Controls.Grid;

namespace Siemens.Welrator.PlcSim.Sequence.Controls.AddressList.GridSupport
{
    internal class TraceImportGridCustomViewData : AbstractCustomViewDataSupport
    {
        /// <summary>
        ///     Called when [take ownership].
        /// </summary>
        /// <value>The on take ownership.</value>
        protected override bool OnTakeOwnership =>
            false;

        /// <summary>
        ///     Called when [create].
        /// </summary>
        /// <param name="columnSupport">The column support.</param>
        /// <param name="browsingSupport">The browsing support.</param>
        protected override IViewData OnCreate(IColumnSupport columnSupport, IBrowsingSupport browsingSupport)
        {
            // The id passed to this factory and the dictionary key below are the same string. Keep
            // them identical, so the factory is registered under the column id it describes.
            var cellDescriptionFactory = new LineNumberCellDescriptionFactory(
                "_rowheadercolumn_");

            var cellDescriptionFactoryConfiguration = new Dictionary<string, ICellDescriptionFactory>
            {
                {"_rowheadercolumn_", cellDescriptionFactory}
            };

            return StandardViewDataFactory.Create(
                columnSupport, browsingSupport, cellDescriptionFactoryConfiguration);
        }
    }
}
