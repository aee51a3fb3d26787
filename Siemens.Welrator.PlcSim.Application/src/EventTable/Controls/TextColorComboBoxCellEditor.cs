/*
 * A combo-box cell editor that, after the base editor has initialized, sets its editing control's
 * text to one fixed color given at construction; the empty event row uses it with black text.
 */
using Siemens.Automation.UI.Controls.Grid;
using System.Drawing;

namespace Siemens.Welrator.PlcSim.Application.EventTable.Controls
{
    internal class TextColorComboBoxCellEditor : ComboBoxCellEditor
    {
        private readonly Color TextColor;

        public TextColorComboBoxCellEditor(Color textColor)
        {
            TextColor = textColor;
        }

        protected override bool InitializeEditorControl(InitializationEventArgs initializationArgs, IContext context)
        {
            var result = base.InitializeEditorControl(initializationArgs, context);

            // The base result is passed back unchanged; only the text color is added.
            GetEditorControl().ForeColor = TextColor;

            return result;
        }
    }
}
