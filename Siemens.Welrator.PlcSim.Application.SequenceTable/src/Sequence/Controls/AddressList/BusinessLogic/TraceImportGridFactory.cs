/*
 * Builds the trace import grid. Each trace object becomes a TraceItem holding its address and
 * name, and all items are wrapped in a TraceItemList that the grid customization browses. The grid
 * control is then added to the caller's control collection. The header checkbox is set once from
 * the list's aggregate state after creation. After that it stays in sync because the list calls
 * OnCheckboxChanged whenever an item's checkbox changes. That callback writes to the Grid field,
 * which CreateBrowsableGrid assigns.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.Basics.MasterData;
using Siemens.Automation.Basics.UI;

using Siemens.Automation.DataExchange.MassDataHandler;
using Siemens.Automation.DataExchange.MassDataHandler.Search;

using Siemens.Automation.FrameApplication.BrowsableGridSupport;

using Siemens.Automation.UI.Controls.Grid;

using Siemens.Welrator.PlcSim.Common;

using Siemens.Welrator.PlcSim.Sequence.BusinessLogic.TraceReader;
using Siemens.Welrator.PlcSim.Sequence.Controls.AddressList.DataBinding;
using Siemens.Welrator.PlcSim.Sequence.Controls.AddressList.DataModel;
using Siemens.Welrator.PlcSim.Sequence.Controls.AddressList.GridSupport;


namespace Siemens.Welrator.PlcSim.Sequence.Controls.AddressList.BusinessLogic
{
    public class TraceImportGridFactory
    {
        private readonly Dictionary<string, TraceObject> TraceObjects;
        private readonly IWorkingContext WorkingContext;
        private readonly TraceImportGridColumnHeaderCheckbox CheckboxHeader;

        private IGrid Grid;
        private TraceItemList TraceItemList;
        

        /**************************************
           **        Public Methods
         **************************************/

        public TraceImportGridFactory(Dictionary<string, TraceObject> traceObjects, IWorkingContext context)
        {
            TraceObjects = traceObjects;
            WorkingContext = context;
            CheckboxHeader = Ioc.Resolve<TraceImportGridColumnHeaderCheckbox>();
        }


        public IGrid CreateBrowsableGrid(Control.ControlCollection controlCollection)
        {
            // Only the dictionary values are used, and the keys play no part in the rows. Row
            // order follows the dictionary's enumeration order until a sorter is applied.
            var items = from traceData in TraceObjects.Values
                        select new TraceItem(traceData.Address, traceData.Name);

            TraceItemList = new TraceItemList(items.ToList(), OnCheckboxChanged);

            var gridCustomization = new TraceImportGridCustomization(TraceItemList);

            Grid = BrowsableGridCreator.CreateGrid(WorkingContext, gridCustomization, Supports.ColumnOrder
                            | Supports.ColumnWidth
                            | Supports.ObjectSelection
                            | Supports.MultiSelect
                            | Supports.ScrollBars
                            | Supports.ClearSelectionWhenLeaveGrid
                            | Supports.ColumnHeader);

            controlCollection.AddRange(new Control[] { Grid.BaseControl });
            // Sets the initial header state: for example, three checked items give Checked, and
            // one checked out of three gives Indeterminate.
            CheckboxHeader.Set(Grid, TraceItemList.GetAggregateCheckState());

            return Grid;
        }

        /// <summary>
        /// Receives the aggregate state computed by TraceItemList and mirrors it into the header
        /// checkbox of the grid built above.
        /// </summary>
        private void OnCheckboxChanged(CheckState checkState)
        {
            CheckboxHeader.Set(Grid, checkState);
        }
    }
}
