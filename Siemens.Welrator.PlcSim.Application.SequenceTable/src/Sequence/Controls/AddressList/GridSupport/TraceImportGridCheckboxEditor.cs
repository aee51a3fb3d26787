/*
 * Provides the in-place checkbox editor that TraceImportGridColumns hands out for the checkbox
 * column. One CheckBox is created lazily and reused for every edit. InitializeEditorControl gives
 * it the current cell's key handler, area, colors and bool value, and GetEditedValue reads the
 * checked state back as a boxed bool.
 */
using Siemens.Automation.UI.Controls.Grid;
using System.Windows.Forms;

namespace Siemens.Welrator.PlcSim.Sequence.Controls.AddressList.GridSupport
{
    /// <summary>
    /// Editor to edit value of Trace AddressList grid row.
    /// </summary>
    public class TraceImportGridCheckboxEditor : CellEditor
    {
        /// <summary>
        /// One control shared by every edit session of this editor; it is created only when the
        /// field is null.
        /// </summary>
        private CheckBox Check;

        /// <summary>
        /// Holds the handler attached at the last initialization, so the next initialization can
        /// detach it and just one handler stays subscribed to KeyDown.
        /// </summary>
        private KeyEventHandler AttachedKeyHandler;

        protected override Control CreateEditorControl()
        {
            return Check ?? (Check = new CheckBox());
        }

        protected override bool InitializeEditorControl(
            InitializationEventArgs initializationArgs,
            IContext context)
        {
            if (null == initializationArgs || null == Check || Check.IsDisposed)

            {
                return false;
            }

            if (AttachedKeyHandler != null)
            {
                Check.KeyDown -= AttachedKeyHandler;
            }

            AttachedKeyHandler = initializationArgs.KeyHandler;
            Check.KeyDown += AttachedKeyHandler;

            if (null == context)
            {
                return false;
            }

            Check.Location = new System.Drawing.Point(context.UsableRectangle.X, context.UsableRectangle.Y);
            Check.Size = new System.Drawing.Size(context.UsableRectangle.Width, context.UsableRectangle.Height);
            Check.BackColor = context.BackColor;
            Check.ForeColor = context.ForeColor;
            Check.Font = context.Font;
            Check.Dock = DockStyle.Fill;

            {
                // A current value that is not a bool, including null, leaves the checkbox as it
                // was and still counts as a successful initialization.
                if (!(context.CurrentValue is bool))
                {
                    return true;
                }

                var val = (bool)context.CurrentValue;
                Check.Checked = val;
                // bool.ToString gives "True" or "False", so the caption follows the checked state.
                Check.Text = val.ToString();
                return true;
            }
        }

        protected override Control GetEditorControl()
        {
            if (Check == null)
            {
                Check = new CheckBox();
            }

            // A disposed control is reported as null instead of being handed back.
            return Check == null || Check.IsDisposed ? null : Check;
        }

        protected override object GetEditedValue()
        {
            // Returns the checked state boxed as bool, or null once the control is missing or
            // disposed.
            return Check == null || Check.IsDisposed ? null : (object)Check.Checked;
        }

        protected override bool DisposeAttachedSubControls()
        {
            return true;
        }

        protected override void ProcessKeyForSpecificEditor(object sender, KeyEventArgs args)
        {
            // nothing to do
        }
    }
}
