/*
 * Describes an object being arranged: bounds and frame, the underlying object, a background flag,
 * source and sink neighbours, and a method to move it.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;

namespace Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces
{
    public interface IELArrangeObject
    {
        Rectangle Bounds { get; }
        Rectangle Frame { get; }
        IELObject BlObject { get; }
        bool BackgroundObject { get; }
        IList<IELArrangeObject> Sources { get; }
        IList<IELArrangeObject> Sinks { get; }

        void SetLocation(Point location);
    }
}
