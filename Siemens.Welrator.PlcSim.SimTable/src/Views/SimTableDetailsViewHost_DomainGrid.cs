/*
 * Hosts the details view in the same way as the grid-based host, but is driven by an
 * ILocalSelectionProvider and tied to one simulation table core object. On each selection change,
 * UpdateSelectedRow checks that the worked-on object is this table and turns the primary selection
 * into a row core object. It then disposes the previous hosted control and adds the one
 * CreateNewHostedControl picks by bit width. The shown row's AddressAdapter is re-subscribed on
 * every rebuild, so an address edit redraws the view.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Siemens.Automation.CommonServices;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.BusinessLogic;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Common.PropertyAdapters;
using Siemens.Welrator.PlcSim.SimTable.Adapters;

namespace Siemens.Welrator.PlcSim.SimTable.Views
{
    public partial class SimTableDetailsViewHost_DomainGrid : UserControl
    {
        private readonly ISelectionProvider Selection;
        private Control HostedControl;
        private readonly ICoreObject SimTable;
        private AddressAdapter AddressAdapter;
        private IContainer components;

        /// <summary>
        /// Leaves Selection and SimTable null and subscribes to nothing, so this instance never
        /// rebuilds; Dispose allows for the null Selection.
        /// </summary>
        public SimTableDetailsViewHost_DomainGrid()
        {
            this.InitializeComponent();
        }

        public SimTableDetailsViewHost_DomainGrid(ILocalSelectionProvider selection, ICoreObject simTable)
        {
            this.InitializeComponent();

            SimTable = simTable;
            Selection = selection;
            Selection.SelectionChanged += UpdateSelectedRow;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (Selection != null)
                    Selection.SelectionChanged -= UpdateSelectedRow;

                if (AddressAdapter != null)
                    AddressAdapter.PropertyChanged -= AddressChanged;
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void UpdateSelectedRow(object sender, EventArgs e)
        {
            object selection = null;
            try
            {
                // If the provider is already disposed, selection stays null and the method returns
                // without touching the view.
                selection = Selection.PrimarySelection;
            }
            catch (ObjectDisposedException) { }

            if (selection == null)
                return;

            var editor = Selection.WorkedOnObject as ICoreObject;
            // Both reference identity and Id must match the table given at construction;
            // selections made in another table's editor are ignored.
            if (editor != SimTable)
                return;
            if (editor.Id != SimTable.Id)
                return;

            ICoreObject newSelectedCoreObject = null;
            // A core object selection counts only when its runtime type name is
            // SimTableRowImplementation; otherwise newSelectedCoreObject stays null and the empty
            // control is shown.
            if (selection is CoreObjectSelection) 
            {
                var cos = (CoreObjectSelection)selection;
                if (cos.SelectedObject.GetType().Name == "SimTableRowImplementation")
                    newSelectedCoreObject = cos.SelectedObject;
            }
            else if (selection is IServiceProvider)
            {
                var dgrow = selection as IServiceProvider;
                // A service-provider selection of any other type leaves the current view
                // untouched, unlike a core object selection that is not a row.
                if (dgrow.GetType().Name != "SimTableGridRowProxy")
                    return;
                // The row comes from the IBusinessLogicObject service; if that service is absent,
                // the result is null and the empty control is shown.
                newSelectedCoreObject = dgrow.GetService<IBusinessLogicObject>()?.CoreObject;
            }

            if (this.Controls.Contains(HostedControl))
                this.Controls.Remove(HostedControl);
            HostedControl?.Dispose();

            HostedControl = CreateNewHostedControl(newSelectedCoreObject);
            if (HostedControl != null)
                this.Controls.Add(HostedControl);
            this.Refresh();
        }

        private UserControl CreateNewHostedControl(ICoreObject rowCoreObject)
        {
            try
            {
                // A null object, more than one selected row, a parentless row, or any exception
                // gives the empty control; a width of 8 or more gives the slider, exactly 1 gives
                // the button, and any other width gives the generic label.
                if (rowCoreObject == null || Selection.SelectionCount > 1)
                    return new SimTableEmptyControl {Dock = DockStyle.Fill};

                if (rowCoreObject.GetParent() == null)
                    return new SimTableEmptyControl {Dock = DockStyle.Fill};

                var row = rowCoreObject.GetAttributes<ISimTableRow>();
                if (this.AddressAdapter != null)
                    this.AddressAdapter.PropertyChanged -= AddressChanged;
                this.AddressAdapter = AddressAdapter.GetBl(row.CoreObject);
                this.AddressAdapter.PropertyChanged += AddressChanged;
                var myAddress = row.CoreObject.GetAttributes<IAddress>();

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
                return new SimTableEmptyControl {Dock = DockStyle.Fill};
            }
        }

        private void AddressChanged(object sender, Siemens.Automation.Basics.DataBinding.PropertyAdapterUpdateEventArgs e)
        {
            // Passes on the adapter's sender and arguments; UpdateSelectedRow ignores them and
            // re-reads the current selection.
            this.UpdateSelectedRow(sender, e);
        }
    }
}
