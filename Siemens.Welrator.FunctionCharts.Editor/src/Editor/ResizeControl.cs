/*
 * Implements the small square handles drawn around a resizable object in the editor view. Each
 * handle adds itself to the view when created, follows the mouse while the left button is held,
 * and forwards start, move, end and cancel to its IResizeableObject together with its position and
 * index. A finished drag is applied inside a multi-command on the view; a refused resize, another
 * button, or Escape cancels it instead. For accessibility, the handle hands out an MSAAStdControl
 * through IServiceProvider.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Siemens.Automation.UI.Controls.WindowlessFramework;
using Siemens.Welrator.FunctionCharts.EditorKernel;
using Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Editor
{
    internal class ResizeControl : UIElement, IResizeControl, IServiceProvider
    {
        #region Constructor/Destructor

        /// <summary>
        /// Adding itself to the parent's ChildUIElements at construction makes the handle part of
        /// the view at once, and Dispose removes it again. The position's enum name becomes
        /// AccessibleName, so the handles of one object differ by position.
        /// </summary>
        public ResizeControl(EsEditorView parent, ResizePosition position, IResizeableObject control, int index)
        {
            m_Parent = parent;
            m_Index = index;
            m_Position = position;
            m_Enabled = false;
            m_Canceled = false;
            AccessibleDescription = "FCPResizeControl";
            AccessibleName = m_Position.ToString();
            m_Control = control;
            parent.ChildUIElements.Add(this);
            AccessibilityNotifyClients(AccessibleEvents.Show);
        }

        #endregion  // Constructor/Destructor

        #region IDisposable Members

        /// <summary>
        /// The host container is looked up while the handle is still attached. If the handle had
        /// focus, focus moves to that container after removal. base.Dispose runs in finally even if
        /// an earlier step throws.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            Control parentControl = null;
            try
            {
                HostElement host = FindHostElement();

                if (disposing && host != null)
                {
                    parentControl = host.ParentContainer;
                }

                if (Parent != null)
                {
                    Parent.ChildUIElements.Remove(this);
                }

                if (Focused && parentControl != null)
                {
                    parentControl.Focus();
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        #endregion IDisposable Members

        #region public methods

        /// <summary>
        /// Centers an 8x8 handle on the given point: for example, (100, 50) becomes a location of
        /// (96, 46), covering 96..103 by 46..53.
        /// </summary>
        public void Init(Point location)
        {
            location.Offset(-4, -4);
            Location = location;
            Size = new Size(8, 8);
        }

        #endregion

        # region IServiceProvider Members

        /// <summary>
        /// Only ITestObject is served, as a new MSAAStdControl on each request; any other type
        /// returns null.
        /// </summary>
        object IServiceProvider.GetService(Type serviceType)
        {
            if (serviceType == typeof(ITestObject))
                return new MSAAStdControl(this);

            return null;
        }

        #endregion IServiceProvider Members

        #region protected methodes

        /// <summary>
        /// The cursor follows the handle's axis: edge centers resize along one axis and corners
        /// resize diagonally. m_Enabled records that this handle set the cursor, so leaving or
        /// cancelling restores the arrow only in that case.
        /// </summary>
        protected override void OnMouseEnter(EventArgs e)
        {
            switch (m_Position)
            {
                case ResizePosition.TopCenter:
                case ResizePosition.BottomCenter:
                    Cursor = Cursors.SizeNS;
                    break;
                case ResizePosition.CenterRight:
                case ResizePosition.CenterLeft:
                    Cursor = Cursors.SizeWE;
                    break;
                case ResizePosition.TopRight:
                case ResizePosition.BottomLeft:
                    Cursor = Cursors.SizeNESW;
                    break;
                case ResizePosition.TopLeft:
                case ResizePosition.BottomRight:
                    Cursor = Cursors.SizeNWSE;
                    break;
            }
            m_Enabled = true;
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            if (m_Enabled)
            {
                Cursor = Cursors.Arrow;
            }
            m_Enabled = false;
            base.OnMouseLeave(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Pen pen = new Pen(WEColorSettings.ResizeRectColor);
            Brush briki = new SolidBrush(WEColorSettings.ResizeBackColor);
            // Width and height minus one keep the outline inside the 8x8 area. The pen and brush
            // are disposed right after drawing.
            e.Graphics.FillRectangle(briki, 0, 0, Size.Width - 1, Size.Height - 1);
            e.Graphics.DrawRectangle(pen, 0, 0, Size.Width - 1, Size.Height - 1);
            briki.Dispose();
            pen.Dispose();
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // A left press records the press point and starts the resize. Any other button cancels
            // the resize on the object directly, without setting m_Canceled.
            if (e.Button == MouseButtons.Left)
            {
                this.m_Canceled = false;
                this.m_MouseDown = e.Location;
                this.m_Control.ResizeStart(this.m_Position, m_Index);
            }
            else
            {
                this.m_Control.ResizeCancel();
            }
            base.OnMouseDown(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && !this.m_Canceled)
            {
                // The offset is taken from the press point, not from the previous move: pressing
                // at (4, 4) and moving to (10, 1) gives (6, -3).
                Size offset = new Size(e.Location.X - m_MouseDown.X, e.Location.Y - m_MouseDown.Y);
                this.m_Control.ResizeMove(offset, this.m_Position, m_Index);
            }
            base.OnMouseMove(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            bool bResized = false;
            if (e.Button == MouseButtons.Left && !this.m_Canceled)
            {
                Size offset = new Size(e.Location.X - m_MouseDown.X, e.Location.Y - m_MouseDown.Y);
                // The end step runs only if the object agrees to resize, and it runs inside the
                // named multi-command. bResized takes the command's result, and any path that
                // leaves it false ends in ResizeCancel.
                if (this.m_Control.CanResize())
                {
                    bResized = m_Parent.ExecuteMultiCommand("FunctionCharts.MultiCommandResize",
                        delegate()
                        {
                            m_Control.ResizeEnd(offset, m_Position, m_Index);
                            return true; 
                        });
                }   
            }
            if (!bResized)
            {
                ResizeCancel();
            }
            base.OnMouseUp(e);
        }

        /// <summary>
        /// pressing escape will cancel the operation
        /// </summary>
        /// <param name="e"></param>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                ResizeCancel();
            }
            base.OnKeyDown(e);
        }

        #endregion

        #region private methodes
        private void ResizeCancel()
        {
            // m_Canceled blocks further move and release handling until the next left press resets
            // it.
            m_Canceled = true;
            m_Control.ResizeCancel();
            if (m_Enabled)
            {
                this.Cursor = Cursors.Arrow;
            }
            m_Enabled = false;
        }

        #endregion private methodes

        #region private data member

        /// <summary>
        /// True while the pointer is over the handle and the handle has set the resize cursor.
        /// </summary>
        private bool m_Enabled;
        private bool m_Canceled;

        /// <summary>
        /// The object whose size the handle changes; every resize step is forwarded to it along
        /// with m_Position and m_Index.
        /// </summary>
        private IResizeableObject m_Control;
        private Point m_MouseDown;

        private int m_Index;
        private ResizePosition m_Position;
        private EsEditorView m_Parent;

        #endregion
    }
}
