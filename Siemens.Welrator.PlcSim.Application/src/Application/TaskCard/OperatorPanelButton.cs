/*
 * Base for the operator panel buttons. It wraps a switch-mode button whose pressed and enabled
 * look come from the subclass's IsPressed and IsEnabled, both read from an
 * OperatingModeController. The controller properties the subclass names are bound to
 * UpdateButtonState, so a change to any of them refreshes the button. A click runs the subclass's
 * OnClick and then refreshes right away, without waiting for a notification.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Siemens.Automation.UI.Controls;
using Siemens.Welrator.PlcSim.BusinessLogic;
using Siemens.Welrator.PlcSim.Common;
using UserControl = Siemens.Automation.UI.Controls.UserControl;

namespace Siemens.Welrator.PlcSim.Application.Application.TaskCard
{
    internal abstract class OperatorPanelButton
        : UserControl
    {
        private readonly Siemens.Automation.UI.Controls.Button Button = new Siemens.Automation.UI.Controls.Button();
        protected readonly OperatingModeController Controller;
        private readonly PropertyBinding ControllerProperty;

        protected OperatorPanelButton(OperatingModeController controller,
            string name, IEnumerable<string> relevantProperties)
        {
            // Controller is set before the bindings and the first UpdateButtonState, because the
            // subclass's IsPressed and IsEnabled read it while this constructor is still running.
            Controller = controller;
            Button.Text = name;
            Button.Size = new System.Drawing.Size(90, 21);
            Button.SwitchMode = true;
            // The button shows the panel's font (Font below): with none of its own it would ask its parent, this panel, for it.
            Button.Font = base.Font;
            Button.Click += OnClick;
            Controls.Add(Button);

            ControllerProperty = new PropertyBinding(Controller);
            foreach (var propertyName in relevantProperties)
                ControllerProperty.Bind(propertyName, UpdateButtonState);

            UpdateButtonState();
        }

        protected abstract bool IsPressed { get; }

        protected abstract bool IsEnabled { get; }

        private void OnClick(object sender, EventArgs e)
        {
            OnClick();
            UpdateButtonState();
        }

        protected abstract void OnClick();

        public override System.Drawing.Font Font
        {
            get { return Button.Font; }
            set { Button.Font = value; }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                ControllerProperty.Dispose();
            base.Dispose(disposing);
        }

        private void UpdateButtonState()
        {
            // Calls from a non-UI thread are re-posted to the UI thread with BeginInvoke, because
            // the button may only be changed on the thread that owns it.
            if (InvokeRequired)
            {
                BeginInvoke(new Action(UpdateButtonState));
                return;
            }

            Button.Enabled = IsEnabled;
            Button.SwitchState = IsPressed;
        }
    }
}
