using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;

namespace Siemens.Welrator.FunctionCharts.EditorKernel
{
	/// <summary>
	/// The class that describes a DragImage
	/// </summary>
	internal class DragImage : IDisposable
	{
		/// <summary>
		/// The Image member variable
		/// </summary>
		private System.Drawing.Image m_Image;

		/// <summary>
		/// The Location member variable
		/// </summary>
		private System.Drawing.Point m_Location;

		/// <summary>
		/// Gets or sets the image of the DragImage
		/// </summary>
		public System.Drawing.Image Image
		{
			get { return m_Image; }
			set { m_Image = value; }
		}

		/// <summary>
		/// Gets or sets the location of the drag image
		/// </summary>
		public System.Drawing.Point Location
		{
			get { return m_Location; }
			set { m_Location = value; }
		}

		/// <summary>
		/// The constructor for a drag image.
		/// </summary>
		/// <param name="image">the used image</param>
		/// <param name="location">the location to be used</param>
		public DragImage(System.Drawing.Image image, System.Drawing.Point location)
		{
			// The image is copied, so the caller keeps ownership of the passed image and may
			// dispose it.
			MakeImage(image);
			m_Location = location;
		}

		/// <summary>
		/// The constructor for a drag image.
		/// </summary>
		/// <param name="image">the used image</param>
		/// <param name="x">the x of the location</param>
		/// <param name="y">the y of the location</param>
		public DragImage(System.Drawing.Image image, int x, int y)
		{
			MakeImage(image);
			m_Location = new Point(x, y);
		}

		/// <summary>
		/// Creates a DragImage from a byte stream
		/// </summary>
		/// <param name="reader">the input stream</param>
		public DragImage(BinaryReader reader)
		{
			// create the drag image, by loading the image from the buffer
			int  x = reader.ReadInt32();
			// Fields are read in the order Serialize writes them: X, Y, byte count, then the PNG
			// bytes.
			int  y = reader.ReadInt32();
			int  bufferSize = reader.ReadInt32();
			byte[] buffer = reader.ReadBytes(bufferSize);
			m_Location = new Point(x, y);
      MemoryStream imageStream = new MemoryStream(buffer);
			Image image = Image.FromStream(imageStream);
      // The temporary bitmap is used only as the source for the copy and is disposed once
      // MakeImage has drawn it.
      using(Bitmap bitmap = new Bitmap(image))
			{
				MakeImage(bitmap);
			}
      // The image reads its source stream until it is copied, so the stream is closed only now.
      imageStream.Close();
		}

		/// <summary>
		/// Make a copy of the provided image with white drawn transparent
		/// </summary>
		/// <param name="image">the image to copy</param>
		private void MakeImage(System.Drawing.Image image)
		{
			int w = image.Width;
			int h = image.Height;
			ImageAttributes imageAttributes = new ImageAttributes();
			// The key range is White to White, so only pure white (255, 255, 255) turns
			// transparent and near-white pixels stay visible.
			imageAttributes.SetColorKey(System.Drawing.Color.White, System.Drawing.Color.White);
			// A new Bitmap defaults to 32 bits per pixel with alpha, so the keyed-out pixels stay
			// transparent.
			m_Image = new Bitmap(w, h);
			Rectangle rectangle = new Rectangle(0, 0, w, h);
			Graphics graphics = Graphics.FromImage(m_Image);
			// Source and destination are both w by h pixels from the origin, so the copy is drawn
			// without scaling.
			graphics.DrawImage(image, rectangle, 0,0, rectangle.Width, rectangle.Height, GraphicsUnit.Pixel, imageAttributes);
			graphics.Dispose();
		}

    public void Serialize(BinaryWriter writer)
    {
      MemoryStream imageStream = new MemoryStream();
      // PNG keeps the alpha channel, so transparent pixels survive being packed and restored.
      m_Image.Save(imageStream, ImageFormat.Png);

      byte[] buffer = imageStream.GetBuffer();
      imageStream.Close();

      writer.Write(this.Location.X);
      writer.Write(this.Location.Y);
      // The length prefix tells the reader exactly how many bytes belong to this image.
      writer.Write(buffer.Length);
      writer.Write(buffer);

    }

		/// <summary>
		/// implements IDisposable
		/// </summary>
		public void Dispose()
		{
			// This disposes only the copy this instance owns.
			if (m_Image != null)
				m_Image.Dispose();
		}
	}

	/// <summary>
	/// This class holds all drag images.
	/// The class has the possibility to serialize itself into a stream and
	/// to get this streem back.
	/// </summary>
	internal class DragImages : List<DragImage>, IDisposable
	{
    /// <summary>
    /// calls the default constructor of the base class
    /// </summary>
    public DragImages() : base()
    {
    }

    /// <summary>
    /// Creates the drag images from the buffer that is given by the method ToByte()
    /// </summary>
    /// <param name="buffer">the buffer with the drag images</param>
    public DragImages(byte[] buffer) : this()
    {
      FromBytes(buffer);
    }

		/// <summary>
		/// writes the content of the DragImages class to a buffer
		/// </summary>
		/// <returns>the buffer with all drag images.</returns>
		internal byte[] ToByte()
		{
			byte[] buffer;
      using(MemoryStream stream = new MemoryStream())
			{
        using(BinaryWriter writer = new BinaryWriter(stream))
				{
					// The count comes first because FromBytes reads it to know how many entries
					// follow; an empty list writes only this count of 0.
					writer.Write(this.Count);
					for (int i = 0; i < this.Count; i++)
            this[i].Serialize(writer);
				}
				buffer = stream.GetBuffer();
			}
			return buffer;
		}

    /// <summary>
    /// Creates the drag images from a byte stream
    /// </summary>
    /// <param name="buffer">the byte stream to be used</param>
    private void FromBytes(byte[] buffer)
    {
      BinaryReader reader = new BinaryReader(new MemoryStream(buffer));
      int count = reader.ReadInt32(); 
      for (int i = 0; i < count; i++)
      {
        // Each DragImage consumes exactly its own bytes, so entries must be read back in the order
        // ToByte wrote them.
        this.Add(new DragImage(reader));
      }
    }

		/// <summary>
		/// Nice to have to free the used resources
		/// <para>implements IDisposable</para>
		/// </summary>
		public void Dispose()
		{
			// Disposes each entry's image but leaves the entries in the list.
			foreach (DragImage dragImage in this)
			{
				dragImage.Dispose();
			}
		}
	}
}
