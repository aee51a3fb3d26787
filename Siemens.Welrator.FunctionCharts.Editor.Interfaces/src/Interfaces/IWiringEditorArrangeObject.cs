/*
 * Describes one element to arrange: bounds and frame rectangles, the wrapped wiring object, a
 * background flag, its source and sink neighbours, and a setter for its location.
 */
using System.Collections.Generic;
using System.Drawing;


namespace Siemens.Welrator.FunctionCharts.Editor.Interfaces
{
    public interface IWiringEditorArrangeObject
    {
        Rectangle Bounds { get; }
        Rectangle Frame { get; }
        IWiringEditorObject BlObject { get; }
        bool BackgroundObject { get; }
        IList<IWiringEditorArrangeObject> Sources { get; }
        IList<IWiringEditorArrangeObject> Sinks { get; }
        void SetLocation(Point location);
    }
}
