/*
 * A check box drawn as a toggle button whose caption and image switch between on and off variants
 * as Checked changes. Each image comes either from an Image object or from a file path, and
 * setting one source clears the other. Every setter recomputes Size from the larger label and the
 * larger image, so the button does not jump in size when toggled. Images loaded from paths are
 * tracked and disposed once they are replaced.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
namespace Siemens.Automation.Edd.BaseUI.Controls.SubControls
{
	public class SwitchButton : CheckBox
	{
		/// <summary>
		/// Extra pixels that CalculateControlSize adds to the computed height and width.
		/// </summary>
		private const int HEIGHT_OFFSET = 8;

		private const int WIDTH_OFFSET = 8;

		private string m_LabelOn;

		private string m_LabelOff;

		private string m_PathOn;

		private string m_PathOff;

		private Image m_ImageOn;

		private Image m_ImageOff;

		private IContainer components;

		private Image m_PathImage;

		public Image ImageOFF
		{
			get
			{
				return this.m_ImageOff;
			}
			set
			{
				// Setting an image clears the matching path, and setting a path clears the image,
				// so each state has one source.
				this.m_ImageOff = value;
				this.m_PathOff = null;
				base.Size = this.CalculateControlSize();
			}
		}

		public Image ImageON
		{
			get
			{
				return this.m_ImageOn;
			}
			set
			{
				this.m_ImageOn = value;
				this.m_PathOn = null;
				base.Size = this.CalculateControlSize();
			}
		}

		public string PathON
		{
			get
			{
				return this.m_PathOn;
			}
			set
			{
				this.m_PathOn = value;
				this.m_ImageOn = null;
				base.Size = this.CalculateControlSize();
			}
		}

		public string PathOFF
		{
			get
			{
				return this.m_PathOff;
			}
			set
			{
				this.m_PathOff = value;
				this.m_ImageOff = null;
				base.Size = this.CalculateControlSize();
			}
		}

		[Description("Label of the parameter."), Category("EDD")]
		public string LabelON
		{
			get
			{
				return this.m_LabelOn;
			}
			set
			{
				// Calling OnCheckedChanged refreshes the shown text and image for the current
				// state; this also raises CheckedChanged even though Checked is unchanged.
				this.m_LabelOn = value;
				base.Size = this.CalculateControlSize();
				this.OnCheckedChanged(EventArgs.Empty);
			}
		}

		[Description("Label of the parameter."), Category("EDD")]
		public string LabelOFF
		{
			get
			{
				return this.m_LabelOff;
			}
			set
			{
				this.m_LabelOff = value;
				base.Size = this.CalculateControlSize();
				this.OnCheckedChanged(EventArgs.Empty);
			}
		}

		public SwitchButton()
		{
			this.InitializeComponent();
			// AutoSize is off so that CalculateControlSize alone decides the size, with
			// MinimumSize 10x10 as its floor.
			base.Appearance = Appearance.Button;
			this.AutoSize = false;
			base.ImageAlign = ContentAlignment.MiddleRight;
			base.TextAlign = ContentAlignment.MiddleLeft;
			base.TextImageRelation = TextImageRelation.TextBeforeImage;
			base.Margin = new Padding(0);
			base.MinimumSize = new Size(10, 10);
		}

		protected override void OnPaint(PaintEventArgs pevent)
		{
			base.OnPaint(pevent);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new Container();
		}

		private Image GetImageFromPath(string path)
		{
			Image result = null;
			// Returns null when the file does not exist, in which case no image is shown.
			if (File.Exists(path))
			{
				result = Image.FromFile(path);
			}
			return result;
		}

		/// <summary>
		/// Combines the larger label and the larger image according to TextImageRelation, then
		/// applies MinimumSize, the margins and the offsets. Example with labels 40x15 and 30x15,
		/// one 16x16 image, TextBeforeImage and zero margin: width 40+16=56, height 16, giving
		/// 64x24 in the end.
		/// </summary>
		public Size CalculateControlSize()
		{
			Size[] imageSizes = new Size[2];
			Size contentSize = new Size(0, 0);
			Size imageSize = new Size(0, 0);
			Size labelSize = new Size(0, 0);
			Size minimumSize = base.MinimumSize;
			if (this.m_ImageOn != null)
			{
				imageSizes[0] = this.m_ImageOn.Size;
			}
			else
			{
				// Path images are loaded only to read their size and are disposed right away; a
				// null or missing path leaves the size at 0x0.
				if (File.Exists(this.PathON))
				{
					using (Image image = Image.FromFile(this.PathON))
					{
						imageSizes[0] = image.Size;
					}
				}
			}
			if (this.m_ImageOff != null)
			{
				imageSizes[1] = this.m_ImageOff.Size;
			}
			else
			{
				if (File.Exists(this.PathOFF))
				{
					using (Image image = Image.FromFile(this.PathOFF))
					{
						imageSizes[1] = image.Size;
					}
				}
			}
			imageSize.Width = Math.Max(imageSizes[0].Width, imageSizes[1].Width);
			imageSize.Height = Math.Max(imageSizes[0].Height, imageSizes[1].Height);
			Size labelOnSize = TextRenderer.MeasureText(this.LabelON, this.Font);
			Size labelOffSize = TextRenderer.MeasureText(this.LabelOFF, this.Font);
			labelSize.Width = Math.Max(labelOnSize.Width, labelOffSize.Width);
			labelSize.Height = Math.Max(labelOnSize.Height, labelOffSize.Height);
			contentSize.Width = Math.Max(labelSize.Width, imageSize.Width);
			contentSize.Height = Math.Max(labelSize.Height, imageSize.Height);
			// Side-by-side layouts add the widths, stacked layouts add the heights, and overlay
			// takes the larger of each.
			if (base.TextImageRelation == TextImageRelation.ImageBeforeText || base.TextImageRelation == TextImageRelation.TextBeforeImage)
			{
				minimumSize.Width = labelSize.Width + imageSize.Width;
				minimumSize.Height = contentSize.Height;
			}
			if (base.TextImageRelation == TextImageRelation.ImageAboveText || base.TextImageRelation == TextImageRelation.TextAboveImage)
			{
				minimumSize.Width = contentSize.Width;
				minimumSize.Height = labelSize.Height + imageSize.Height;
			}
			if (base.TextImageRelation == TextImageRelation.Overlay)
			{
				minimumSize.Width = contentSize.Width;
				minimumSize.Height = contentSize.Height;
			}
			minimumSize.Width = Math.Max(minimumSize.Width, base.MinimumSize.Width) + base.Margin.Horizontal + WIDTH_OFFSET;
			minimumSize.Height = Math.Max(minimumSize.Height, base.MinimumSize.Height) + base.Margin.Vertical + HEIGHT_OFFSET;
			return minimumSize;
		}

		// An image loaded from a path is disposed once the button shows another one.
		private void TrackPathImage()
		{
			if (this.m_PathImage != null && this.m_PathImage != this.Image)
			{
				this.m_PathImage.Dispose();
			}
			// Only an image that is neither ImageON nor ImageOFF, that is one loaded from a path,
			// is remembered. Directly assigned images are never disposed here.
			this.m_PathImage = ((this.Image != this.m_ImageOn && this.Image != this.m_ImageOff) ? this.Image : null);
		}

		protected override void OnHandleCreated(EventArgs e)
		{
			// The state is applied before the base handler, so the first display already matches
			// Checked.
			if (base.Checked)
			{
				this.Text = this.m_LabelOn;
				this.Image = ((this.m_ImageOn != null) ? this.m_ImageOn : this.GetImageFromPath(this.m_PathOn));
			}
			else
			{
				this.Text = this.m_LabelOff;
				this.Image = ((this.m_ImageOff != null) ? this.m_ImageOff : this.GetImageFromPath(this.m_PathOff));
			}
			this.TrackPathImage();
			this.AutoSize = false;
			base.Size = this.CalculateControlSize();
			base.OnHandleCreated(e);
		}

		protected override void OnCheckedChanged(EventArgs e)
		{
			// Path images are read from file again on every change, and TrackPathImage then
			// releases the previous one.
			if (base.Checked)
			{
				this.Text = this.m_LabelOn;
				this.Image = ((this.m_ImageOn != null) ? this.m_ImageOn : this.GetImageFromPath(this.m_PathOn));
			}
			else
			{
				this.Text = this.m_LabelOff;
				this.Image = ((this.m_ImageOff != null) ? this.m_ImageOff : this.GetImageFromPath(this.m_PathOff));
			}
			this.TrackPathImage();
			base.OnCheckedChanged(e);
		}
	}
}
