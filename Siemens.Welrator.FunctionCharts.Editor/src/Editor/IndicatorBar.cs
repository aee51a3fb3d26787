/*
 * Defines a bar docked at the top, 50 pixels high, showing a lock icon from resources next to a
 * single-line message label that ends in an ellipsis when too long, plus event data carrying a
 * fixed online flag.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Siemens.Automation.Basics;
using Siemens.Automation.UI.Controls;

namespace Siemens.Welrator.FunctionCharts.Editor 
{
    internal sealed class IndicatorBar : Siemens.Automation.UI.Controls.UserControl
    {
        #region Constructors

        public IndicatorBar()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The lock icon is converted to a bitmap only when the resource exists; otherwise the
        /// picture box stays empty.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IndicatorBar));
            this.labelMessage = new Siemens.Automation.UI.Controls.Label();
            this.pictureBoxIcon = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxIcon)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBoxIcon
            // 
            resources.ApplyResources(this.pictureBoxIcon, "pictureBoxIcon");
            System.Drawing.Icon icon = resources.GetObject("IconLock") as System.Drawing.Icon;
            if (icon != null)
            {
                this.pictureBoxIcon.Image = icon.ToBitmap();
            }
            this.pictureBoxIcon.Location = new System.Drawing.Point(9, 9);
            this.pictureBoxIcon.Size = new System.Drawing.Size(32, 32);
            this.pictureBoxIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pictureBoxIcon.TabIndex = 4;
            this.pictureBoxIcon.TabStop = false;
            // 
            // labelMessage
            // 
            resources.ApplyResources(this.labelMessage, "labelMessage");
            this.labelMessage.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.labelMessage.AutoEllipsis = true;
            this.labelMessage.Font = new System.Drawing.Font("Siemens TIA Portal Basic", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.labelMessage.ForeColor = System.Drawing.Color.Black;
            this.labelMessage.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.labelMessage.MultiLanguageText = new Siemens.Automation.Basics.MultiLanguageString("labelMessage.Text", typeof(IndicatorBar));
            this.labelMessage.LabelLines = Siemens.Automation.UI.Controls.LabelLine.Single;
            this.labelMessage.Location = new System.Drawing.Point(40, 15);
            this.labelMessage.SchemaType = Siemens.Automation.UI.Controls.SchemaType.Design;
            this.labelMessage.Size = new System.Drawing.Size(405, 19);
            this.labelMessage.Style = Siemens.Automation.UI.Controls.LabelStyle.Normal;
            this.labelMessage.TabIndex = 1;
            this.labelMessage.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // IndicatorBar
            // 
            this.Controls.Add(this.pictureBoxIcon);
            this.Controls.Add(this.labelMessage);
            this.Dock = System.Windows.Forms.DockStyle.Top;
            this.ForeColor = System.Drawing.Color.White;
            this.Name = "IndicatorBar";
            this.Padding = new System.Windows.Forms.Padding(6);
            this.Size = new System.Drawing.Size(561, 50);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxIcon)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion


        private PictureBox pictureBoxIcon;
        private Siemens.Automation.UI.Controls.Label labelMessage;
    }

    internal class OnlineModeChangedEventArgs : EventArgs
    {
        private bool m_Online;

        public bool Online
        {
            get
            {
                return m_Online;
            }
        }

        public OnlineModeChangedEventArgs(bool online)
        {
            m_Online = online;
        }
    }
}
