/*
 * Supplies the grid view data for the run-sequence view by adding a line-number cell factory for
 * the row-header column on top of the standard view data.
 */
using Siemens.Automation.FrameApplication.BrowsableGridSupport;
using Siemens.Automation.FrameApplication.BrowsableGridSupport.ViewData;
using Siemens.Automation.UI.Controls.Grid;
using System.Collections.Generic;

namespace Siemens.MC.Drives.Dcc.DccLogic.RunSequence.Logic
{
    internal class SequenceCustomDataViewSupport : ICustomViewDataSupport
    {
        /// <summary>
        /// Column id under which the line-number cell factory is registered, and which it is also
        /// given.
        /// </summary>
        private const string RowHeaderColumnId = "_rowheadercolumn_";

        public bool TakeOwnership
        {
            // Always true, so this support is reported as owning the view data it creates.
            get { return true; }
        }

        public IViewData Create(IColumnSupport columnSupport, IBrowsingSupport browsingSupport)
        {
            IDictionary<string, ICellDescriptionFactory> cellDescriptions = new Dictionary<string, ICellDescriptionFactory>();
            ICellDescriptionFactory lineNumberCellFactory = new LineNumberCellDescriptionFactory(RowHeaderColumnId);
            cellDescriptions.Add(RowHeaderColumnId, lineNumberCellFactory);

            return StandardViewDataFactory.Create(columnSupport, browsingSupport, cellDescriptions);
        }
    }
}
