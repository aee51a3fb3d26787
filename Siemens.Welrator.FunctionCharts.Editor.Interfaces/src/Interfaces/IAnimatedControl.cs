using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;
using Siemens.Automation.Basics;

namespace Siemens.Welrator.FunctionCharts.Editor.Interfaces
{
    /// <summary>
    /// Important: An implementation of this interface can never implement Control. Derive from it instead!
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    public interface IAnimatedControl : IDlc, IDisposable
    {
        /// <summary>
        /// The object to render. Draw paints onto a Graphics that is passed in, so implementations
        /// do not need to be a Control themselves.
        /// </summary>
        void SetRepresentedObject(object obj);

        void SetParent(Control parent);

        /// <summary>
        /// The area given to Draw and hit by GetTooltip, relative to the parent set by SetParent.
        /// </summary>
        void SetBounds(Rectangle bounds);

        void Draw(Graphics graphics);
        
        string GetTooltip();
    }
}
