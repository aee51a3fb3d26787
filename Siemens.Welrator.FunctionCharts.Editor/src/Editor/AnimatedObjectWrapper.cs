/*
 * Adapts an IAnimatedControl to the kernel's IAnimatedObject interface by forwarding each call to
 * the wrapped control. The constructor attaches the control to a WinForms parent, and Draw unwraps
 * the kernel graphics object into a System.Drawing Graphics before delegating.
 */
using System.Drawing;
using System.Windows.Forms;
using Siemens.Welrator.FunctionCharts.Editor.Interfaces;
using Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Editor
{
    internal class AnimatedObjectWrapper : IAnimatedObject
    {
        private IAnimatedControl m_Control;

        public AnimatedObjectWrapper(IAnimatedControl control, System.Windows.Forms.Control parent)
        {
            m_Control = control;
            m_Control.SetParent(parent);
        }

        #region IAnimatedObject Members

        public void Dispose()
        {
            // Disposing the wrapper disposes the wrapped control, so the control must not be used
            // after the wrapper is disposed.
            m_Control.Dispose();
        }

        public void SetRepresentedObject(object obj)
        {
            m_Control.SetRepresentedObject(obj);
        }

        public void SetBounds(Rectangle bounds)
        {
            m_Control.SetBounds(bounds);
        }

        public void Draw(IGraphics graphics)
        {
            DotNetGraphics dependedGraps = graphics as DotNetGraphics;
            // Draw expects the kernel to pass a DotNetGraphics, whose Graphics is handed on to the
            // control.
            m_Control.Draw(dependedGraps.Graphics);
        }

        public string GetTooltip()
        {
            return m_Control.GetTooltip();
        }

        #endregion
    }
}
