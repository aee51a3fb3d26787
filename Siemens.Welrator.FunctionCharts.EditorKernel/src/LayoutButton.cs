using System;
using System.Drawing;

using Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces;
using static Siemens.Welrator.FunctionCharts.EditorKernel.WEElementFactory;

namespace Siemens.Welrator.FunctionCharts.EditorKernel
{
    /// <summary>
    /// Layout object that shows a button and executes its command when clicked.
    /// </summary>
    internal class LayoutButton : LayoutObject, IDrawable
    {
        #region INSTANCE VARIABLES

        protected IImageObject m_Image;

        #endregion INSTANCE VARIABLES

        #region Construction/Disposing

        // Default Constructor
        // Creates a new instance of LayoutButton
        //
        // data : data to create this object from
        public LayoutButton(WEElementInternalData data)
            : base(data)
        {
        }
        #endregion

        #region Protected Member Functions

        //Init
        // Initialize this object after creation
        protected override void Init()
        {
            // The button stays ignored unless a non-empty attribute names a command that can
            // currently execute; HitTest rejects ignored buttons.
            m_Ignore = true;

            if (null != m_Data.Attribute && m_Data.Attribute.Length > 0)
            {
                CommandInfo commandInfo;

                m_Container.GetCommandInfo(m_Data.Attribute,
                                           out commandInfo);

                if (true == commandInfo.CanExecute)
                {
                    m_Ignore = false;
                    ExtractTooltip(commandInfo.Text);
                    m_Image = commandInfo.Image;
                }
            }
        }

        // OnPaint
        // Paints the Button.
        protected override void OnPaint(IGraphics graphics, Rectangle bounds, WEElement.DisplayModes disModes, bool first)
        {
            // Only the first paint is wrapped, and BeginObject and EndObject must stay paired.
            if (first)
            {
                graphics.BeginObject(null, this, false);
            }

            Rectangle rect = Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces.Raster.RasterToScreen(RasterRectangle);

            rect.Offset(bounds.Location);

            // Now we can paint the button
            // If we use a custom image paint 
            // it and do nothing more. 
            // If we use standard representation 
            // paint a button frame and text.
            if (null != m_Image)
                DrawImage(graphics, m_Image, rect, 1f);
            else
            {
                IBrush brushForeColor = graphics.GetBrush(m_Data.ForeColor);
                graphics.FillRectangle(brushForeColor, rect);
                brushForeColor.Dispose();

                Rectangle innerRect = rect;
                // The back color is drawn 2 units inside the fore color fill, so the fore color
                // shows as a 2-unit frame.
                innerRect.Inflate(-2, -2);

                IBrush brushBackColor = graphics.GetBrush(m_Data.BackColor);
                graphics.FillRectangle(brushBackColor, innerRect);
                brushBackColor.Dispose();
            }

            if (m_MouseHover)
            {
                // Alpha 80 of 255 tints the button without hiding it.
                IBrush brush = graphics.GetBrush(Color.FromArgb(80, CommonGlobals.MouseHoverColor));
                graphics.FillRectangle(brush, rect);
                brush.Dispose();
            }

            if (first)
            {
                graphics.EndObject(null, this);
            }
        }

        // OnMouseHover
        // Overriden. Called whenever the mouse hover state changes.
        protected override void OnMouseHover()
        {
            base.OnMouseHover();
            if (m_MouseHover == true)
            {
                m_Container.ParentEditor.SetCursor(EsCursors.Arrow);
            }
            else
            {
                m_Container.ParentEditor.ResetCursor();
            }

            // Repaints so the hover tint appears or disappears.
            m_Container.Invalidate(false);
        }

        /// <summary>
        /// Runs the command named by the attribute on all represented objects, then drops the
        /// selection.
        /// </summary>
        public void Click()
        {
            if (null != m_Data.Attribute)
            {
                IWiringEditorAdapter app = Container.ParentEditor.App;
                object[] objs = m_Container.BLObjects;
                app.Execute(objs, m_Data.Attribute);
                Selected = false;
            }
        }

        public override bool HitTest(Point position)
        {
            if (m_Ignore || m_Hide) return false;

            return ContainsPosition(position);
        }

        #endregion Protected Member Functions

        #region IDrawable Members

        public Color SelectedColor
        {
            get
            {
                // This button shouldn't become displayed with selection rectangle,
                // Thus return transparent
                return Color.Transparent;
            }
        }

        public bool Movable
        {
            get
            {
                // This button isn't movable
                return false;
            }
        }

        public bool Selectable
        {
            get
            {
                // This button isn't selectable
                return false;
            }
        }

        Rectangle IDrawable.Bounds
        {
            get
            {
                // Return screen coordinates
                return Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces.Raster.RasterToScreen(RasterRectangle);
            }
        }

        public Rectangle HoverRectangle
        {
            get
            {
                // Return screen coordinates
                return Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces.Raster.RasterToScreen(RasterRectangle);
            }
        }

        /// <summary>
        /// Returns the graphics attributes of the represented object for this button.
        /// </summary>
        /// <value></value>
        object IDrawable.CustomObjects
        {
            get
            {
                // The key is "Button;" plus the command attribute, read from the first represented
                // object.
                return m_Container.BLObjects[0].GetGraphicsAttributes("Button" + ";" + m_Data.Attribute);
            }
        }

        #endregion IDrawable Members
    }
}
