using System;
using System.Windows.Forms;
using Siemens.Automation.Setup.Sia.Gui;
using Siemens.Automation.Setup.Sia.Gui.Controls;
using Siemens.Automation.Setup.Sia.Gui.Controls.Install;
using Siemens.Automation.Setup.Sia.Gui.Environ;
namespace Siemens.Automation.Setup.Sia.Gui
{
    /// <summary>
    /// Base for installer screens. The IGuiBase members are empty virtual methods, so derived
    /// screens override only what they use.
    /// </summary>
    public class frmBase : System.Windows.Forms.Form, IGuiBase
    {
        private System.ComponentModel.IContainer components;

        #region Constructor
        public frmBase()
        {
            // Required for Windows.Forms Class Composition Designer support
            InitializeComponent();
        }

        #endregion

        #region Implementation of IGuiBase

        /// <summary>
        /// Sets the install CTRL.
        /// </summary>
        /// <param name="oInstallCtrl">The o install CTRL.</param>
        public virtual void SetInstallCtrl(BaseInstallCtrl oInstallCtrl)
        {
        }

        /// <summary>
        /// Sets the navigation behaviour.
        /// </summary>
        /// <param name="oNavigation">The o navigation.</param>
        public virtual void SetNavigationBehaviour(NavigationState oNavigation)
        {
        }
        #endregion


        /// <summary>
        /// Occurs when [GUI communication occured].
        /// </summary>
        public event EventHandler<GuiCommunicationEventArgs> GuiCommunicationOccured;

        /// <summary>
        /// Raises the <see cref="E:GuiCommunicationOccured"/> event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="Siemens.Automation.Setup.Sia.Gui.GuiCommunicationEventArgs"/> instance containing the event data.</param>
        protected void OnGuiCommunicationOccured(object sender, GuiCommunicationEventArgs e)
        {
            // A screen may have no subscriber yet; raising the event is then a no-op.
            if (GuiCommunicationOccured != null)
            {
                // The caller's sender is passed through, so a screen can raise the event on behalf
                // of one of its controls.
                GuiCommunicationOccured.Invoke(sender, e);
            }
        }

        /// <summary>
        /// Releases the used resources.
        /// </summary>
        /// <param name="disposing">True to release managed resources; otherwise false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Zero client height and no control box: derived screens are expected to set their own
        /// size and content.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // frmBase
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(366, 0);
            this.ControlBox = false;
            this.MaximizeBox = false;
            this.Name = "frmBase";
            this.Text = "This is just a dummy form for inheritance";
            this.ResumeLayout(false);
        }
    }
}
