/*
 * Displays a fixed 16x16 icon for a progress state, picking between item and sub-item icons.
 * Setting Status or IsItemNotSubItem stores the value and at once replaces the picture box
 * background from the resources. The constructor does the same after building the child picture
 * box, so the default None state shows from the start.
 */
using System.Drawing;
using Siemens.Automation.Setup.Sia.Gui.Properties;
using System.Windows.Forms;

namespace Siemens.Automation.Setup.Sia.Gui.Controls
{
	/// <summary>
	/// Shows an icon for the progress state of an item or sub item.
	/// </summary>
	public class StatusImage : System.Windows.Forms.UserControl
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.PictureBox m_pictureBox;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// disposing is true on an explicit Dispose call; only then are the managed designer
			// components released, and the base control is disposed in both cases.
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.m_pictureBox = new System.Windows.Forms.PictureBox();
			((System.ComponentModel.ISupportInitialize)(this.m_pictureBox)).BeginInit();
			this.SuspendLayout();
			// 
			// pictureBox
			// 
			this.m_pictureBox.BackColor = System.Drawing.Color.Transparent;
			this.m_pictureBox.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.m_pictureBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_pictureBox.Location = new System.Drawing.Point(0, 0);
			this.m_pictureBox.Name = "m_pictureBox";
			this.m_pictureBox.Size = new System.Drawing.Size(16, 16);
			this.m_pictureBox.TabIndex = 0;
			this.m_pictureBox.TabStop = false;
			// 
			// StatusImage
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.BackColor = System.Drawing.Color.Transparent;
			this.Controls.Add(this.m_pictureBox);
			this.MaximumSize = new System.Drawing.Size(16, 16);
			this.MinimumSize = new System.Drawing.Size(16, 16);
			this.Name = "StatusImage";
			this.Size = new System.Drawing.Size(16, 16);
			((System.ComponentModel.ISupportInitialize)(this.m_pictureBox)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		#region Control properties
		public bool IsItemNotSubItem
		{
			get
			{
				return m_bItemNotSubItem;
			}
			set
			{
				m_bItemNotSubItem = value;
				// The field is stored before the refresh because UpdateStatusImage reads it back
				// through the property.
				UpdateStatusImage();
			}
		}

		public ProgressState.ProgState Status
		{
			get
			{
				return m_eStatus;
			}
			set
			{
				// As with IsItemNotSubItem, the new state must be stored first so the refresh
				// picks the matching icon.
				m_eStatus = value;
				UpdateStatusImage();
			}
		}
		#endregion

		#region Implementation
		enum StatusImageType
		{
			StatusNone,
			StatusRun,
			StatusFinished,
			StatusError,
			SubStatusNone,
			SubStatusRun,
			SubStatusFinished,
			SubStatusError
		}
		
		/// <summary>
		/// Defaults to true, so item icons are shown until a caller marks the control as a sub
		/// item.
		/// </summary>
		bool m_bItemNotSubItem = true;
		ProgressState.ProgState m_eStatus = ProgressState.ProgState.None;
		#endregion

		#region Construction
		public StatusImage()
		{
			InitializeComponent();
			// Must follow InitializeComponent, because UpdateStatusImage writes to m_pictureBox,
			// which is null until the designer code creates it.
			UpdateStatusImage();
		}
		#endregion

		#region update
		/// <summary>
		/// Updates the status image based on Item or SubItem and the Status.
		/// </summary>
		private void UpdateStatusImage()
		{
			// Each case turns an icon resource into a new bitmap and sets it as the background,
			// centred by the picture box layout. A state not listed here falls to default and
			// leaves the previous image in place.
			switch (m_eStatus)
			{
				case ProgressState.ProgState.None:
					if (IsItemNotSubItem)
						m_pictureBox.BackgroundImage = Resources.StatusNone.ToBitmap();
					else
						m_pictureBox.BackgroundImage = Resources.SubStatusNone.ToBitmap();
					break;
				case ProgressState.ProgState.Run:
					if (IsItemNotSubItem)
						m_pictureBox.BackgroundImage = Resources.StatusRun.ToBitmap();
					else
						m_pictureBox.BackgroundImage = Resources.SubStatusRun.ToBitmap();
					break;
				case ProgressState.ProgState.Finished:
					if (IsItemNotSubItem)
						m_pictureBox.BackgroundImage = Resources.StatusFinished.ToBitmap();
					else
						m_pictureBox.BackgroundImage = Resources.SubStatusFinished.ToBitmap();
					break;
				case ProgressState.ProgState.Error:
					if (IsItemNotSubItem)
						m_pictureBox.BackgroundImage = Resources.StatusError.ToBitmap();
					else
						m_pictureBox.BackgroundImage = Resources.StatusError.ToBitmap();
					break;
				default:
					break;

			}
		}
		#endregion
	}
}
