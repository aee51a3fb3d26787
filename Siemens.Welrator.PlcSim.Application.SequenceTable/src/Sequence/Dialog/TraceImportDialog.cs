/*
 * Shows a modal dialog that lists trace objects in a grid and reports which ones the user picked.
 * Show first indexes the incoming objects by name or address and hands that dictionary to the grid
 * control. It then blocks in ShowDialog, while the OK and reject handlers record the result and
 * close the window. After the window closes, the grid's selected items are mapped back to the
 * original trace objects through the same dictionary and stored in SelectedItems.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Siemens.Automation.Basics;
using Siemens.Automation.UI.Controls;
using Siemens.Welrator.PlcSim.Common.Util;
using Siemens.Welrator.PlcSim.Sequence.BusinessLogic.TraceReader;
using Siemens.Welrator.PlcSim.Sequence.Controls.TraceImport;

namespace Siemens.Welrator.PlcSim.Sequence.Dialog {
    public class TraceImportDialog {
        private readonly IWorkingContext WorkingContext;
        /// <summary>
        /// The key is Name, or Address when Name is empty. The dictionary is rebuilt on each call
        /// to Show and shared with EvalListSelection.
        /// </summary>
        private Dictionary<string, TraceObject> TraceObjects;

        public TraceImportDialog(IWorkingContext context) {
            WorkingContext = context;
        }

        public List<TraceObject> SelectedItems {
            get;
            private set;
        }

        private DialogWindow DialogWindow {
            get;
            set;
        }

        /// <summary>
        /// Set only by the two button handlers; until either of them runs, it holds the enum
        /// default, None.
        /// </summary>
        private DialogResult DialogResult {
            get;
            set;
        }

        private TraceImportGridControl CreateAddressListControl() {
            return new TraceImportGridControl(TraceObjects, WorkingContext) {
                Anchor = AnchorStyles.Top,
                Dock = DockStyle.Fill
            };
        }

        public DialogResult Show(IEnumerable<TraceObject> items) {
            DialogWindow = new DialogWindow();
            //build dictionary
            TraceObjects = new Dictionary<string, TraceObject>();
            // The first object with a given key wins and later duplicates are dropped. For
            // example, of two objects named X only the first is kept, while an unnamed object at
            // address A is keyed by A.
            foreach (var to in items) {
                if (string.IsNullOrEmpty(to.Name)) {
                    if (!TraceObjects.ContainsKey(to.Address)) {
                        TraceObjects.Add(to.Address, to);
                    }
                } else {
                    if (!TraceObjects.ContainsKey(to.Name)) {
                        TraceObjects.Add(to.Name, to);
                    }
                }
            }
            var traceImportGridControl = CreateAddressListControl();
            DialogWindow.Text = Resource.TraceDialogHeaderText;
            DialogWindow.Controls.Add(traceImportGridControl);
            DialogWindow.ShowAcknowledgeArea = true;
            DialogWindow.ShowCloseButton = true;
            DialogWindow.OkButton.Click += OkButton_Click;
            DialogWindow.RejectButton.Click += RejectButton_Click;
            DialogWindow.OkButton.BackColor = System.Drawing.Color.SpringGreen;
            DialogWindow.StartPosition = FormStartPosition.CenterParent;
            // The current size becomes the minimum, so the dialog cannot shrink below its initial
            // layout.
            DialogWindow.MinimumSize = DialogWindow.Size;
            DialogWindow.ShowDialog(Gui.PEMainWindow());
            // Runs after ShowDialog returns, whichever way the window was closed.
            SelectedItems = EvalListSelection(traceImportGridControl.GetSelectedItems());
            return DialogResult;
        }

        private void RejectButton_Click(object sender, System.EventArgs e) {
            DialogResult = DialogResult.Cancel;
            DialogWindow.Close();
        }

        private void OkButton_Click(object sender, System.EventArgs e) {
            DialogResult = DialogResult.OK;
            DialogWindow.Close();
        }

        private List<TraceObject> EvalListSelection(IEnumerable<Controls.AddressList.DataBinding.TraceItem> selectedItems) {
            if (selectedItems == null) {
                return null;
            }
            var result = new List<TraceObject>();
            foreach (var item in selectedItems) {
                var key = "";
                // The name lookup is tried before the address, matching how the keys were built;
                // items that match neither are skipped.
                if (!string.IsNullOrEmpty(item.Name) && TraceObjects.ContainsKey(item.Name)) {
                    key = item.Name;
                } else if (!string.IsNullOrEmpty(item.Address) && TraceObjects.ContainsKey(item.Address)) {
                    key = item.Address;
                }
                if (key != "") {
                    result.Add(TraceObjects[key]);
                }
            }
            return result;
        }
    }
}
