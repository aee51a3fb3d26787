using System;
using System.Drawing;

using Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces;
using static Siemens.Welrator.FunctionCharts.EditorKernel.WEElementFactory;

namespace Siemens.Welrator.FunctionCharts.EditorKernel
{
    /// <summary>
    /// This class implements animated controls based on the IAnimatedObject
    /// interface.  Although a common base for LayoutAnimatedControl and
    /// LayoutButton would seem practical, this would ruin the layout
    /// organization code.
    /// Note: Custom object LayoutAnimatedControl shouldn't be eliminated because
    /// the layout relies on it in some places (z.b. update)
    /// </summary>
    internal class LayoutAnimatedControl : LayoutObject
    {
        #region INSTANCE VARIABLES

        /// <summary>
        /// Null when the editor returns no IAnimatedObject for the attribute; nothing is painted
        /// then.
        /// </summary>
        private IAnimatedObject m_Image;

        #endregion INTANCE VARIABLES

        #region Construction/Disposing

        // Default Constructor
        //
        // data : internal data to construct this object from
        public LayoutAnimatedControl(WEElementInternalData data)
            : base(data)
        {
        }

        // Dispose
        public override void Dispose()
        {
            // base.Dispose runs even if disposing the image throws.
            try
            {
                if (m_Image != null)
                {
                    m_Image.Dispose();
                }
            }
            finally
            {
                base.Dispose();
            }
        }

        #endregion

        #region Public Methods

        // HitTest
        //
        // overridden. always returns false (no hit)
        public override bool HitTest(Point position)
        {
            return false;
        }

        #endregion

        #region Protected Methods

        // Initialize this object. This function is called by PostCreate.
        protected override void Init()
        {
            m_Image = m_Container.ParentEditor.GetObject(m_Data.Attribute) as IAnimatedObject;
            if (m_Image != null)
            {
                // Bound to the first represented object only, so BLObjects must not be empty here.
                m_Image.SetRepresentedObject(m_Container.BLObjects[0]);
            }
        }

        // UpdateData
        // Updates content of m_Data
        protected override void UpdateData()
        {
            // Nothing to do. The decisions to update are based on the ILayoutObject's
            // of m_Image, which will not change.
        }

        // OnPaint
        //
        // Overriden. Paints the represented object.
        protected override void OnPaint(IGraphics graphics, Rectangle bounds, WEElement.DisplayModes disModes, bool first)
        {
            Rectangle screenRect = Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces.Raster.RasterToScreen(RasterRectangle);

            // The bounds are reset on every paint, so the image follows when the element moves.
            screenRect.Offset(bounds.Location);

            if (m_Image != null)
            {
                m_Image.SetBounds(screenRect);
                m_Image.Draw(graphics);
            }
        }

        #endregion
    }
}
