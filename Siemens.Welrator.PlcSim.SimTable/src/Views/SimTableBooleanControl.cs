/*
 * Acts as a momentary push button for a single-bit simulation table entry. Pressing it with the
 * mouse or the Space key writes 1 to the entry's address through ProcessValueWriter, and releasing
 * it writes 0. The constructor resolves its services from Ioc, fills the label and button caption
 * from the row's IAddress, and looks up the parent table's MemoryOperationsEnabled property. Each
 * change to that property re-runs UpdateButtonState on the UI thread, which asks
 * SimTableDetailsViewWriteEnabler whether writing is allowed and enables or disables the button to
 * match.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.UI.Controls;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Common.PropertyAdapters;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.BL.VariableService;
using Siemens.Welrator.PlcSim.VariableService;
using UserControl = Siemens.Automation.UI.Controls.UserControl;

namespace Siemens.Welrator.PlcSim.SimTable.Views
{
    public class SimTableBooleanControl : UserControl
    {
        private readonly ISynchronizeInvoke UiThread;
        private readonly Address VariableServiceAddress;
        private readonly IPropertyAdapter EnableMemoryOperationsProperty;
        private readonly ProcessValueWriter ProcessValueWriter;
        private IContainer components;
        private System.Windows.Forms.Label lblTagAndAddress;
        private System.Windows.Forms.Button btnMomentaryBit1;

        public SimTableBooleanControl(ICoreObject rowCoreObject)
        {
            this.InitializeComponent();

            UiThread = Ioc.Resolve<ISynchronizeInvoke>();
            ProcessValueWriter = Ioc.Resolve<ProcessValueWriter>();

            var address = rowCoreObject.GetAttributes<IAddress>();
            var viewTagAddressText = Ioc.Resolve<ControlViewTagAddressText>();
            lblTagAndAddress.Text = viewTagAddressText.Get(address);
            // Replaces the 8-point font set in InitializeComponent with a 10-point one; the button
            // shows a shortened tag or address rather than the full label text.
            lblTagAndAddress.Font = new Font("Siemens TIA Portal Basic", 10F, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
            btnMomentaryBit1.Text = viewTagAddressText.GetTruncatedTagOrAddress(address);

            VariableServiceAddress = new Address(address);
            var simTable = rowCoreObject.GetParent();
            
            // The enable property is read from the parent table, not from the row, so one table
            // setting governs every row's button; if the table offers no IPropertyContainer, no
            // subscription is made.
            var container = simTable.GetCoreService(typeof(IPropertyContainer)) as IPropertyContainer;
            if (container != null)
            {
                EnableMemoryOperationsProperty = container["Siemens.Welrator.PlcSim.BL.ObjectModel.Model.ISimTable.MemoryOperationsEnabled"];
                EnableMemoryOperationsProperty.PropertyChanged += UpdateMemoryOperationsState;
            }
            UpdateButtonState();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                EnableMemoryOperationsProperty.PropertyChanged -= UpdateMemoryOperationsState;
                components?.Dispose();
            }

            base.Dispose(disposing);
        }

        private void UpdateMemoryOperationsState(object sender, System.EventArgs e)
        {
            // Queues the refresh through ISynchronizeInvoke.BeginInvoke so the button's Enabled is
            // set on the UI thread, whichever thread raised the change, and the raiser is not
            // blocked.
            UiThread.BeginInvoke(new System.Action(UpdateButtonState), null);
        }

        private void UpdateButtonState()
        {
            var detailsViewWriteEnabler = new SimTableDetailsViewWriteEnabler();
            // The table property is negated before it is passed on. With MemoryOperationsEnabled
            // true, an Input bit gets false and is locked, a Memory bit stays enabled, and a
            // peripheral Output bit is locked either way.
            var detailsViewEnabled = detailsViewWriteEnabler.ShouldModificationBeEnabled(!(bool) EnableMemoryOperationsProperty.PropertyValue, VariableServiceAddress.Area, VariableServiceAddress.IsPeripheral);
            btnMomentaryBit1.Enabled = detailsViewEnabled;
        }

        private void BtnMomentaryBit1MouseDown(object sender, System.EventArgs e)
        {
            SetToOne();
        }

        private void BtnMomentaryBit1MouseUp(object sender, MouseEventArgs e)
        {
            RestoreToZero();
        }

        private void SetToOne()
        {
            WriteBit(1);
        }

        private void RestoreToZero()
        {
            WriteBit(0);
        }

        private void WriteBit(byte value)
        {
            // Each write is one byte keyed by the row's address in a one-entry map, so the 1 and 0
            // written here are whole byte values.
            var valueToSet = new [] {value};
            var variableInformation = new Dictionary<Address, byte[]>
            {
                {VariableServiceAddress, valueToSet}
            };
            ProcessValueWriter.Write(variableInformation);
        }

        private void BtnMomentaryBit1KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Space) 
                return;

            SetToOne();
        }

        private void BtnMomentaryBit1KeyUp(object sender, KeyEventArgs e)
        {
            // Writes 0 when any key is released, while KeyDown reacts only to Space.
            RestoreToZero();
        }

        private void InitializeComponent()
        {
            this.lblTagAndAddress = new System.Windows.Forms.Label();
            this.btnMomentaryBit1 = new Siemens.Automation.UI.Controls.Button();
            this.SuspendLayout();
            // 
            // lblTagAndAddress
            // 
            this.lblTagAndAddress.AutoSize = true;
            this.lblTagAndAddress.Font = new System.Drawing.Font("Siemens TIA Portal Basic", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTagAndAddress.Location = new System.Drawing.Point(15, 14);
            this.lblTagAndAddress.Name = "lblTagAndAddress";
            this.lblTagAndAddress.Size = new System.Drawing.Size(93, 16);
            this.lblTagAndAddress.TabIndex = 14;
            this.lblTagAndAddress.Text = "Tag[address]";
            // 
            // btnMomentaryBit1
            // 
            this.btnMomentaryBit1.Location = new System.Drawing.Point(18, 49);
            this.btnMomentaryBit1.Name = "btnMomentaryBit1";
            this.btnMomentaryBit1.Size = new System.Drawing.Size(177, 34);
            this.btnMomentaryBit1.TabIndex = 16;
            this.btnMomentaryBit1.UseVisualStyleBackColor = true;
            this.btnMomentaryBit1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.BtnMomentaryBit1KeyDown);
            this.btnMomentaryBit1.KeyUp += new System.Windows.Forms.KeyEventHandler(this.BtnMomentaryBit1KeyUp);
            this.btnMomentaryBit1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.BtnMomentaryBit1MouseDown);
            this.btnMomentaryBit1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.BtnMomentaryBit1MouseUp);
            // 
            // SimTableBooleanControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnMomentaryBit1);
            this.Controls.Add(this.lblTagAndAddress);
            this.Name = "SimTableBooleanControl";
            this.Size = new System.Drawing.Size(751, 105);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
