/*
 * Hosts the trace import grid below a localized label and returns the rows whose checkbox is
 * ticked. The constructor builds the grid into the GridHost panel through TraceImportGridFactory,
 * and resizing stretches that panel to fit the control.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Siemens.Automation.Basics;

using Siemens.Automation.UI.Controls;

using Siemens.Automation.UI.Controls.Grid;

using Siemens.Welrator.PlcSim.Sequence.BusinessLogic.TraceReader;
using Siemens.Welrator.PlcSim.Sequence.Controls.AddressList.BusinessLogic;
using Siemens.Welrator.PlcSim.Sequence.Controls.AddressList.DataBinding;
using UserControl = Siemens.Automation.UI.Controls.UserControl;

namespace Siemens.Welrator.PlcSim.Sequence.Controls.TraceImport
{
    public partial class TraceImportGridControl : UserControl
    {
        private readonly Dictionary<string, TraceObject> TraceObjects;
        private readonly IWorkingContext WorkingContext;

        private IGrid Grid;


        /**************************************
         **        Public Methods
         **************************************/

        public TraceImportGridControl(Dictionary<string, TraceObject> traceObjects, IWorkingContext context)
        {
            TraceObjects = traceObjects;
            WorkingContext = context;

            // The designer setup must run first, because the label and the GridHost panel used
            // next are created there.
            InitializeComponent();
            lblSelectSignal.Text = Resource.MeasurmentDialog_SelectSignal + ":";

            var gridFactory = new TraceImportGridFactory(TraceObjects, WorkingContext);
            Grid= gridFactory.CreateBrowsableGrid(GridHost.Controls);
        }

        public IEnumerable<TraceItem> GetSelectedItems()
        {
            // This is null when there is no grid, body or grid data, and in that case an empty
            // list is returned.
            var data = Grid?.Body?.GridData;
            if (data == null)
            {
                return new List<TraceItem>();
            }
            
            // Rows are read from the grid view, so the result follows the grid's current row
            // order; rows that are not TraceItems are skipped.
            var rows = data.GetRows().OfType<TraceItem>();

            var items = rows.Where(item => item.Checked).ToList();

            return items;
        }
        

        /**************************************
         **        Private Methods
         **************************************/

        private void AddressListControl_Resize(object sender, EventArgs e)
        {
            GridHost.Location = new Point(12, 35);
            // Keeps fixed margins: for example, a 316 by 304 control gives a 291 by 259 panel at
            // (12, 35).
            GridHost.Size = new Size(Width - 25, Height - 45);
        }
        
    }
}
