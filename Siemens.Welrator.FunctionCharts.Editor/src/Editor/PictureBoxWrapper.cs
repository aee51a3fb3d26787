/*
 * Exposes a WinForms PictureBox to the layout kernel as an ILayoutPicture, forwarding position and
 * size to the control. The constructor adds the picture box to the parent's controls and moves it
 * to child index 0, the front of the z-order. Dispose disposes the picture box.
 */
using System.Drawing;
using System.Windows.Forms;
using Siemens.Welrator.FunctionCharts.Editor.Interfaces;
using Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Editor
{
    internal class PictureBoxWrapper : ILayoutPicture
    {
        private PictureBox m_Picture;

        public PictureBoxWrapper(PictureBox picture, Control parent)
        {
            m_Picture = picture;
            parent.Controls.Add(m_Picture);
            parent.Controls.SetChildIndex(m_Picture, 0);
        }

        #region ILayoutPicture Members

        public void Dispose()
        {
            m_Picture.Dispose();
        }

        public Point Location
        {
            get
            {
                return m_Picture.Location;
            }
            set
            {
                m_Picture.Location = value;
            }
        }

        public Size Size
        {
            get
            {
                return m_Picture.Size;
            }
            set
            {
                m_Picture.Size = value;
            }
        }

        public int Width
        {
            get
            {
                return m_Picture.Width;
            }
        }

        public int Height
        {
            get
            {
                return m_Picture.Height;
            }
        }

        public IImageObject Image
        {
            get
            {
                // Each read creates a new DotNetImage around the picture box's current Image.
                return new DotNetImage(m_Picture.Image);
            }
        }

        #endregion
    }
}
