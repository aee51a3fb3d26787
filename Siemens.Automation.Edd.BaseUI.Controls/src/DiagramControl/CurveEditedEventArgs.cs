/*
 * Event data carrying the edited curve diagram item, set once by the constructor.
 */
using System;

namespace Siemens.Automation.Edd.BaseUI.Controls.DiagramControl
{
    public class CurveEditedEventArgs : EventArgs
    {

        public CurveDiagramItem Curve { get; }

        public CurveEditedEventArgs(CurveDiagramItem curve)
        {
            Curve = curve;
        }
    }
}
