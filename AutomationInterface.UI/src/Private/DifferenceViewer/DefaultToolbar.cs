using System;
using System.Windows.Forms;

namespace Siemens.AutomationInterface.UI.Private.DifferenceViewer
{
    /// <summary>
    /// Standard Toolbar for the Difference Toolbar 
    /// </summary>
    partial class DefaultToolbar : Toolbar
    {
        #region Events

        /// <summary>
        /// Handler Called when "close" is clicked in the Toolbar.
        /// Signals Parent to execute the Close-Command
        /// </summary>
        /// <param name="sender">Sender of the Clickevent</param>
        /// <param name="e">Eventarguments</param>
        private void closeButton_Click(object sender, EventArgs e)
        {
            // The toolbar only reports the command. Closing is up to whoever handles the
            // item-clicked notification.
            OnItemClicked(Commands.Close);
        }

        /// <summary>
        /// Handler Called when "LastDiff" is clicked in the Toolbar.
        /// Signals Parent to execute the LastDiff-Command.
        /// </summary>
        /// <param name="sender">Sender of the Clickevent</param>
        /// <param name="e">Eventarguments</param>
        private void lastDiff_Click(object sender, EventArgs e)
        {
            OnItemClicked(Commands.LastDifference);
        }

        /// <summary>
        /// Handler Called when "PrevDiff" is clicked in the Toolbar.
        /// Signals Parent to execute the PrevDiff-Command.
        /// </summary>
        /// <param name="sender">Sender of the Clickevent</param>
        /// <param name="e">Eventarguments</param>
        private void prevDiff_Click(object sender, EventArgs e)
        {
            OnItemClicked(Commands.PrevDifference);
        }

        /// <summary>
        /// Handler Called when "ActDiff" is clicked in the Toolbar.
        /// Signals Parent to execute the ActDiff-Command.
        /// </summary>
        /// <param name="sender">Sender of the Clickevent</param>
        /// <param name="e">Eventarguments</param>
        private void actDiff_Click(object sender, EventArgs e)
        {
            OnItemClicked(Commands.ActDifference);
        }

        /// <summary>
        /// Handler Called when "Continue" is clicked in the Toolbar.
        /// Signals Parent to execute the Continue-Command.
        /// </summary>
        /// <param name="sender">Sender of the Clickevent</param>
        /// <param name="e">Eventarguments</param>
        private void contDiff_Click(object sender, EventArgs e)
        {
            OnItemClicked(Commands.Continue);
        }

        /// <summary>
        /// Handler Called when "NextDiff" is clicked in the Toolbar.
        /// Signals Parent to execute the NextDiff-Command.
        /// </summary>
        /// <param name="sender">Sender of the Clickevent</param>
        /// <param name="e">Eventarguments</param>
        private void nextDiff_Click(object sender, EventArgs e)
        {
            OnItemClicked(Commands.NextDifference);
        }

        /// <summary>
        /// Handler Called when "FirstDiff" is clicked in the Toolbar.
        /// Signals Parent to execute the FirstDiff-Command.
        /// </summary>
        /// <param name="sender">Sender of the Clickevent</param>
        /// <param name="e">Eventarguments</param>
        private void firstDiff_Click(object sender, EventArgs e)
        {
            OnItemClicked(Commands.FirstDifference);
        }

        /// <summary>
        /// Handler Called when "AToB" is clicked in the Toolbar.
        /// Signals Parent to execute the AToB-Command.
        /// </summary>
        /// <param name="sender">Sender of the Clickevent</param>
        /// <param name="e">Eventarguments</param>
        private void aToB_Click(object sender, EventArgs e)
        {
            OnItemClicked(Commands.AToB);
        }

        /// <summary>
        /// Handler Called when "BToA" is clicked in the Toolbar.
        /// Signals Parent to execute the BToA-Command.
        /// </summary>
        /// <param name="sender">Sender of the Clickevent</param>
        /// <param name="e">Eventarguments</param>
        private void bToA_Click(object sender, EventArgs e)
        {
            OnItemClicked(Commands.BToA);
        }

        /// <summary>
        /// Enable Item in the Toolbar.
        /// </summary>
        /// <remarks>
        /// Sets the Enabled-Property of the specified Toolbar-Item to "enabled".
        /// Called from Parentcontrol to change the state of the Toolbarbuttons
        /// </remarks>
        /// <param name="command">Item which has to change his State</param>
        /// <param name="enable">State the Item will get</param>
        public override void EnableItem(Commands command, bool enable)
        {
            // Each command enables or disables exactly one button. A command without a case, such
            // as Close, is ignored and leaves every button unchanged.
            switch (command)
            {
                case Commands.FirstDifference:
                    firstDiff.Enabled = enable;
                    break;
                case Commands.LastDifference:
                    lastDiff.Enabled = enable;
                    break;
                case Commands.NextDifference:
                    nextDiff.Enabled = enable;
                    break;
                case Commands.PrevDifference:
                    prevDiff.Enabled = enable;
                    break;
                case Commands.ActDifference:
                    actDiff.Enabled = enable;
                    break;
                case Commands.Continue:
                    contDiff.Enabled = enable;
                    break;
                case Commands.AToB:
                    aToB.Enabled = enable;
                    break;
                case Commands.BToA:
                    bToA.Enabled = enable;
                    break;
            }
        }

        #endregion

        #region Dispose

        /// <summary>
        /// Indicates whether the toolbar has already been disposed.
        /// </summary>
        private bool disposedValue;

        /// <summary>
        /// The field is passed by reference so it can be cleared after disposal. A second call on
        /// the same field then finds null and does nothing.
        /// </summary>
        private static void DisposeObject<T>(ref T objectToDispose) where T : IDisposable
        {
            if (objectToDispose != null)
            {
                objectToDispose.Dispose();
                objectToDispose = default(T);
            }
        }

        /// <summary>
        /// Releases the toolbar buttons.
        /// </summary>
        /// <param name="disposing">disposing</param>
        protected override void Dispose(bool disposing)
        {
            // This guard makes repeated Dispose calls release the buttons and reach base.Dispose
            // only once.
            if (!this.disposedValue)
            {
                // Buttons are released only on an explicit Dispose. On the finalizer path
                // (disposing is false), other managed objects may already be finalized and must
                // not be touched.
                if (disposing)
                {
                    DisposeObject<ToolStripButton>(ref this.closeButton);
                    DisposeObject<ToolStripButton>(ref this.lastDiff);
                    DisposeObject<ToolStripButton>(ref this.prevDiff);
                    DisposeObject<ToolStripButton>(ref this.actDiff);
                    DisposeObject<ToolStripButton>(ref this.contDiff);
                    DisposeObject<ToolStripButton>(ref this.nextDiff);
                    DisposeObject<ToolStripButton>(ref this.firstDiff);
                    DisposeObject<ToolStripButton>(ref this.aToB);
                    DisposeObject<ToolStripButton>(ref this.aToB);
                    DisposeObject<ToolStripButton>(ref this.bToA);
                }

                // The flag is set before calling base, so any later call skips both the button
                // release and base.Dispose.
                this.disposedValue = true;

                base.Dispose(disposing);
            }
        }

        #endregion
    }
}
