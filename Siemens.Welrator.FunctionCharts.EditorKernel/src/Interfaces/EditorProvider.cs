/*
 * Factory that builds a wiring or SFC editor kernel for a host adapter and a diagram or sequencer,
 * sets its InternalDragStart flag and returns it as an interface.
 */
using System.Windows.Forms;

namespace Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces
{
    public class EditorProvider
    {
        public static IWiringEditorKernel GetWiringEditor(IWiringEditorAdapter app, IELDiagram el, bool hidden, bool internalDragStart)
        {
            // The flag is assigned only after the constructor returns, so code in the constructor
            // still sees its default.
            var editor = new WiringEditor(app, el, hidden);
            editor.InternalDragStart = internalDragStart;
            return editor;
        }

        public static ISfcEditorKernel GetSfcEditor(ISfcEditorAdapter app, IELSequencer el, bool hidden, bool internalDragStart)
        {
            var editor = new SfcEditorKernel(app, el, hidden);
            editor.InternalDragStart = internalDragStart;
            return editor;
        }
    }
}
