using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces
{
    /// <summary>
    /// This helper class provides all the Image functions provided in .NET framework
    /// </summary>
    /// <remarks> It must not be used in CommonGlobals</remarks>
    public class DotNetImage : IImageObject
    {
        #region Attributes
        /// <summary>
        /// The Image variable 
        /// </summary>
        /// <remarks> Instance of .Net Image class </remarks>
        private Image m_Image;

        /// <summary>
        /// This is image instance which holds original image size
        /// </summary>
        /// <remarks> Instance of .Net Image class </remarks>
        private Image m_OrgImage;

        #endregion

        /// <summary>
        /// Provides the pixel format description
        /// </summary>
        public PixelFormat PixelFormat
        {
            get
            {
                // Needs a loaded image; Size is the member that tolerates an empty one.
                return m_Image.PixelFormat;
            }
        }
        /// <summary>
        /// Provides the Bitmap image instance
        /// </summary>
        /// <value>Instance of Image class</value>
        public Image Image
        {
            get
            {
                return m_Image;
            }
        }

        /// <summary>
        /// Get width and height of image.
        /// </summary>
        /// <value>Size of the image.</value>
        public Size Size
        {
            get
            {
                if (m_Image != null)
                {
                    return m_Image.Size;
                }
                // Reports 0x0 when no image was loaded or after Dispose.
                return new Size();
            }
        }
        #region Constructors And Destructors
        /// <summary>
        ///public DotNetImage(Image image) constructor, pass image instance to the constructor
        /// </summary>
        /// <param name="image">the instance which hold the image</param>
        public DotNetImage(Image image)
        {
            // To avid corruption of orginal image.
            m_Image = new Bitmap(image);
            // Two separate copies: m_Image is drawn and resized, m_OrgImage keeps the source so
            // every Resize starts from full quality.
            m_OrgImage = new Bitmap(image); //It will hold original image.
        }

        /// <summary>
        /// DotNetImage(Image image, Size size) constructor, pass image instance to the constructor
        /// </summary>
        /// <param name="image"> image instance</param>
        /// <param name="size"> size instance</param>
        public DotNetImage(Image image, Size size)
        {
            // m_Image starts at the requested size while m_OrgImage keeps the source size.
            m_Image = new Bitmap(image, size);
            m_OrgImage = new Bitmap(image); //It will hold original image.
        }

        /// <summary>
        /// constructor to create Image from file.
        /// </summary>
        /// <param name="fileInfo"> file info instance</param>
        public DotNetImage(FileInfo fileInfo)
        {
            // A null file, an unreadable stream, a short read or image data GDI+ rejects all leave
            // both images null; Size is then empty and Resize returns false.
            if (fileInfo != null)
            {
                // The file is copied into memory because a GDI+ bitmap built from a stream needs
                // that stream for its whole life, and the file handle is closed here.
                using (FileStream stream = fileInfo.OpenRead())
                {
                    if (stream != null && stream.CanRead)
                    {
                        byte[] buffer = new byte[stream.Length];
                        if (stream.Read(buffer, 0, (int) stream.Length) == buffer.Length)
                        {
                            MemoryStream mStream = new MemoryStream(buffer, false);
                            try
                            {
                                m_Image = new Bitmap(mStream);
                                m_OrgImage = new Bitmap(m_Image); //It will hold original image.
                            }
                            catch (ArgumentException)
                            {
                                // no valid Image type defined --> leave the picture empty
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// public void Dispose() it will clean up memory
        /// </summary>
        public void Dispose()
        {
            if (m_OrgImage != null)
            {
                m_OrgImage.Dispose();
            }
            m_OrgImage = null;

            if (m_Image != null)
            {
                m_Image.Dispose();
            }
            m_Image = null;

            // Both fields are nulled, so a second Dispose does nothing.
            GC.SuppressFinalize(this);
        }
        #endregion

        /// <summary>
        /// This brings size functionality.
        /// </summary>
        /// <param name="size"> size .net instance</param>
        public bool Resize(Size size)
        {
            // backup old one do not dispose until end :)
            Image oldOne = m_Image;

            if (m_Image == null)
            {
                return false;
            }
            // It just need to return true nothing else since it is the same.
            if (m_Image.Size.Width == size.Width && m_Image.Size.Height == size.Height)
            {
                // Same size returns true without building a new bitmap.
                return true;
            }

            // Zero or negative sizes are refused.
            if (size.Width < 1 || size.Height < 1)
            {
                return false;
            }

            // Change ONLY width or height to keep the image aspects!
            float changeRateWidth = (float)m_OrgImage.Width / (float)size.Width;
            float changeRateHeight = (float)m_OrgImage.Height / (float)size.Height;

            // Only one side is changed, so the aspect ratio is kept. Example: 200x100 to 100x100
            // gives ratios 2 and 1, so the height becomes 100/2+1 = 51 and the result is 100x51.
            // The +1 keeps a truncated side from becoming 0, and scaling always starts from
            // m_OrgImage.
            if (changeRateWidth > changeRateHeight)
            {
                // Chagen (downscale) picture width to max
                size.Height = (int)((float)m_OrgImage.Height / changeRateWidth) + 1;
            }
            else
            {
                // Chagen (upscale) picture height to max
                size.Width = (int)((float)m_OrgImage.Width / changeRateHeight) + 1;
            }

            // use orginal one to avoid corrption while re-sizing.
            m_Image = new Bitmap(m_OrgImage, size);

            // dispose old one
            oldOne.Dispose();
            oldOne = null;

            return true;
        }

    }
}
