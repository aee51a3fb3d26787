/*
 * A drop-down property editor that hosts a trigger control for a sequence table and writes the
 * chosen trigger into the table's first row. The constructor builds the control with its business
 * logic and wires its OK, Enter and Cancel events. HostedControl checks the context and then hands
 * that same control to the drop-down. OK and Enter store the trigger string inside a transaction,
 * then report to the caller's callback and close; Cancel reports without storing anything.
 */
using System;
using System.ComponentModel;
using Siemens.Automation.Basics.DataBinding;
using System.Drawing.Design;
using System.Windows.Forms;
using Siemens.Automation.CommonServices;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Sequence.Controls.InputTriggerControl;
using Siemens.Welrator.PlcSim.Sequence.Controls.InputTriggerControl.BusinessLogic;
using ICoreObject = Siemens.Automation.ObjectFrame.ICoreObject;
using DomainGrid = Siemens.Welrator.PlcSim.Application.SequenceTable.DomainGrid;

namespace Siemens.Welrator.PlcSim.Sequence
{
    internal class TriggerEditor : UITypeEditorBase
    {
        /// <summary>
        /// Callback that receives a flag and the control's current trigger data when the editor
        /// closes; it may be null.
        /// </summary>
        private readonly Action<bool, InputTriggerData> OnEditorClosing;
        private readonly TriggerControl TriggerControl;
        /// <summary>
        /// Starts at the enum default and becomes Trigger_Condition once a trigger is stored; it is
        /// exposed through Value.
        /// </summary>
        private ActionType ActionType;

        public TriggerEditor(ICoreObject table, InputTriggerData triggerData,
            Action<bool, InputTriggerData> onEditorClosing)
        {
            CoreObject = table;
            var businessLogic = new Controls.BusinessLogic.SequenceTriggerBusinessLogic(table);
            var control = new TriggerControl(CoreObject, businessLogic, triggerData);
            control.OnEnterPressed += StoreTriggerAndCloseEditor;
            TriggerControl = control;
            control.OkClicked += OnOkClicked;
            control.CancelClicked += OnCancelClick;
            Enabled = true;

            OnEditorClosing = onEditorClosing;
        }

        private ICoreObject CoreObject { get; }

        public override bool IsDropDownResizable => false;

        public sealed override bool Enabled
        {
            get => true;
            set => base.Enabled = value;
        }

        protected override bool HasAcknowledgeArea => true;

        protected override object Value => ActionType;

        /// <summary>
        /// The context must be an IPETypeDescriptorContext with a property adapter, or an
        /// ArgumentException is thrown. The value argument is not used, and the control built in
        /// the constructor is returned.
        /// </summary>
        protected override Control HostedControl(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            var propertyAdapterContext = context as IPETypeDescriptorContext;
            if (!(context is IPETypeDescriptorContext))
            {
                throw new ArgumentException("Cannot find a IPETypeDescriptorContext for the property adapter.",
                    nameof(context));
            }

            if (propertyAdapterContext.PropertyAdapter == null)
            {
                throw new ArgumentException("Cannot find the property adapter.");
            }

            return TriggerControl;
        }

        private void OnCancelClick(object sender, EventArgs e)
        {
            // Passes the control's current data to the callback without writing it into the row.
            OnEditorClosing?.Invoke(true, TriggerControl.GetTriggerData());
            CloseEditor(sender, e);
        }

        private void StoreTriggerData()
        {
            var trigger = TriggerControl.GetTriggerData();
            ActionType = ActionType.Trigger_Condition;

            // Only the first row of the table receives the trigger; if rowBl is null, the
            // null-conditional call writes nothing.
            var row = Controls.BusinessLogic.SequenceTriggerBusinessLogic.GetFirstRow(CoreObject);
            var rowBl = Application.SequenceTable.DomainGrid.SequenceGridRow.GetBl(row);


            // The write is wrapped in a lambda so that InTransaction can run it as one named step,
            // Sequence.TriggerChanged.
            Action action = () =>
            {
                rowBl?.SetAttribute("ActionParameter", trigger.CreateString());
            };

            CoreObject.InTransaction(action, (TargetUndoBehavior)1, null, null,
                "Sequence.TriggerChanged", null);
        }

        private void OnOkClicked(object sender, EventArgs e)
        {
            StoreTriggerAndCloseEditor(sender, e);
        }

        private void StoreTriggerAndCloseEditor(object sender, EventArgs e)
        {
            StoreTriggerData();
            // The store runs before the callback, so the row already holds the new string when the
            // caller is notified.
            OnEditorClosing?.Invoke(true, TriggerControl.GetTriggerData());
            CloseEditor(sender, e);
        }

        protected override void PerformCleanUp()
        {
            // The editor owns the control it built and disposes of it here.
            TriggerControl.Dispose();
        }

        #region UITypeEditorBase

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            // DropDown style makes the property grid show HostedControl in a drop-down instead of
            // a modal form.
            return UITypeEditorEditStyle.DropDown;
        }

        public override bool GetPaintValueSupported(ITypeDescriptorContext context)
        {
            return false;
        }

        #endregion
    }
}
