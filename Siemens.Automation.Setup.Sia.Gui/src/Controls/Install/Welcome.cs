using System.Windows.Forms;
using System.Drawing;

using Siemens.Automation.Setup.Sia.Gui.Controls.Helper;

namespace Siemens.Automation.Setup.Sia.Gui.Controls.Install
{
    /// <summary>
    /// This user control is based on <see cref="BaseInstallCtrl"/>. In addition to <see cref="BaseInstallCtrl" /> it shows
    /// a welcome picture and a welcome message.
    /// </summary>
    public class Welcome : BaseInstallCtrl
    {
        private System.ComponentModel.IContainer components;
        private PictureBox m_picWelcome;
        private Label m_lblText;

        #region --- C'tor ---
        /// <summary>
        /// Initializes a new instance of the <see cref="Welcome"/> class.
        /// </summary>
        public Welcome()
        {            
            InitializeComponent();            
        }
        #endregion
        #region --- Public Properties ---
        /// <summary>
        /// Gets or sets the welcome text.
        /// </summary>
        /// <value>The welcome text.</value>
        public string WelcomeText
        {
            // The label is anchored on all four sides, so long text wraps inside a box that grows
            // with the content panel.
            get { return m_lblText.Text; }
            set { m_lblText.Text = value; }
        }

        /// <summary>
        /// Gets or sets the welcome picture.
        /// </summary>
        /// <value>The welcome picture.</value>
        public Image WelcomePicture
        {
            // The image is shown as the background, so ImageLayout.Zoom fits it into the 32x32 box
            // while keeping its aspect ratio. Assigning null clears it.
            get { return m_picWelcome.BackgroundImage; }
            set { m_picWelcome.BackgroundImage = value; }
        }
        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Managed children are released only when disposing. The base call runs in every case.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout is suspended on the inherited panels and on this control before edits. Positions
        /// are then computed once, at the final ResumeLayout(false).
        /// </summary>
        private void InitializeComponent()
        {
            m_lblText = new Label();
            m_picWelcome = new PictureBox();
            m_panContent.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)m_picLeftUpperIcon).BeginInit();
            m_panCaption.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)m_picWelcome).BeginInit();
            SuspendLayout();
            // 
            // m_panContent
            // 
            m_panContent.Controls.Add(m_picWelcome);
            m_panContent.Controls.Add(m_lblText);
            // 
            // m_lblCaption
            // 
            m_lblCaption.Font = new Font("Arial", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            m_lblCaption.Text = "Please select the product you want to install.\r\nIf you want to uninstall items, just unselect and proceed";
            // 
            // m_lblText
            // 
            m_lblText.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            m_lblText.BackColor = Color.Transparent;
            m_lblText.Location = new Point(84, 0);
            m_lblText.Name = "m_lblText";
            m_lblText.Size = new Size(445, 462);
            m_lblText.TabIndex = 0;
            m_lblText.Text = "WelcomeText";
            // 
            // m_picWelcome
            // 
            m_picWelcome.BackgroundImageLayout = ImageLayout.Zoom;
            m_picWelcome.Location = new Point(36, 0);
            m_picWelcome.Name = "m_picWelcome";
            m_picWelcome.Size = new Size(32, 32);
            m_picWelcome.TabIndex = 0;
            m_picWelcome.TabStop = false;
            // 
            // Welcome
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.None;
            CaptionFont = new Font("Arial", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            CaptionText = "Please select the product you want to install.\r\nIf you want to uninstall items, just unselect and proceed";
            Name = "Welcome";
            m_panContent.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)m_picLeftUpperIcon).EndInit();
            m_panCaption.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)m_picWelcome).EndInit();
            ResumeLayout(false);
        }
    }
}
