/*
 * Shows a details view for the row selected in a PlcSimGrid and rebuilds it whenever the grid's
 * selection or the selected row's address changes. UpdateSelectedRow removes and disposes the
 * current hosted control. CreateNewHostedControl then builds a new one, chosen by the row's bit
 * width, that fills the host. It also moves the AddressAdapter subscription to the newly shown
 * row, so AddressChanged calls UpdateSelectedRow again for that row. Dispose drops both event
 * subscriptions.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Common.Presentation.BrowsableGrid;
using Siemens.Welrator.PlcSim.Common.PropertyAdapters;
using Siemens.Welrator.PlcSim.SimTable.Adapters;
using Siemens.Welrator.PlcSim.SimTable.BrowsableGrid;

namespace Siemens.Welrator.PlcSim.SimTable.Views
{
    public partial class SimTableDetailsViewHost : UserControl
    {
        private readonly PlcSimGrid SimTable;
        private Control HostedControl;
        private AddressAdapter AddressAdapter;
        private IContainer components;

        public SimTableDetailsViewHost(PlcSimGrid simTable)
        {
            this.InitializeComponent();
            this.SimTable = simTable;
            this.SimTable.SelectionChanged += UpdateSelectedRow;
        }

        private void UpdateSelectedRow()
        {
            // With nothing selected, the method returns early and the previous details view stays
            // in place.
            var rowProxy = this.SimTable.GetSelectedRows().FirstOrDefault();
            if (rowProxy == null)
                return;

            if (this.Controls.Contains(HostedControl))
                this.Controls.Remove(HostedControl);
            HostedControl?.Dispose();

            ICoreObject newSelectedCoreObject;
            // A row that is not a SimTableGridRow gives null here, which produces the empty
            // control.
            newSelectedCoreObject = (rowProxy as SimTableGridRow)?.CoreObject;
            HostedControl = CreateNewHostedControl(newSelectedCoreObject);
            if (HostedControl != null)
                this.Controls.Add(HostedControl);
            this.Refresh();
        }

        private UserControl CreateNewHostedControl(ICoreObject rowCoreObject)
        {
            try
            {
                // More than one selected row, a null core object, or a row with no parent table
                // each produce the empty control.
                if (rowCoreObject == null || this.SimTable.SelectionCount > 1)
                    return new SimTableEmptyControl { Dock = DockStyle.Fill };

                if (rowCoreObject.GetParent() == null)
                    return new SimTableEmptyControl { Dock = DockStyle.Fill };

                var row = rowCoreObject.GetAttributes<ISimTableRow>();
                // The old adapter is unhooked first so that only the shown row's address changes
                // trigger a rebuild.
                if (this.AddressAdapter != null)
                    this.AddressAdapter.PropertyChanged -= AddressChanged;
                this.AddressAdapter = AddressAdapter.GetBl(row.CoreObject);
                this.AddressAdapter.PropertyChanged += AddressChanged;
                var myAddress = row.CoreObject.GetAttributes<IAddress>();

                // Bit width decides the view: 16 bits gives the slider, 1 bit gives the momentary
                // button, and 4 bits falls through to the label-only generic control.
                if (myAddress.BitWidth >= 8)
                    return new SimTableSliderControl(rowCoreObject)
                    {
                        Dock = DockStyle.Fill
                    };
                if (myAddress.BitWidth == 1)
                    return new SimTableBooleanControl(rowCoreObject)
                    {
                        Dock = DockStyle.Fill
                    };
                return new SimTableGenericControl(rowCoreObject)
                {
                    Dock = DockStyle.Fill
                };
            }
            catch (Exception)
            {
                // Any failure while reading the row or building a control shows the empty control
                // instead of letting the exception propagate.
                return new SimTableEmptyControl { Dock = DockStyle.Fill };
            }
        }

        private void AddressChanged(object sender, Siemens.Automation.Basics.DataBinding.PropertyAdapterUpdateEventArgs e)
        {
            this.UpdateSelectedRow();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.SimTable.SelectionChanged -= UpdateSelectedRow;
                if (this.AddressAdapter != null)
                    this.AddressAdapter.PropertyChanged -= AddressChanged;
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
