namespace Siemens.AutomationInterface.UI.Private.DifferenceViewer
{
    partial class DefaultToolbar
    {
        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        protected override void InitializeComponent()
        {
            base.InitializeComponent();
            this.m_ToolStrip.SuspendLayout();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Siemens.AutomationInterface.UI.Private.DifferenceViewer.Toolbar));
            this.firstDiff = new System.Windows.Forms.ToolStripButton();
            this.prevDiff = new System.Windows.Forms.ToolStripButton();
            this.actDiff = new System.Windows.Forms.ToolStripButton();
            this.contDiff = new System.Windows.Forms.ToolStripButton();
            this.nextDiff = new System.Windows.Forms.ToolStripButton();
            this.lastDiff = new System.Windows.Forms.ToolStripButton();
            this.aToB = new System.Windows.Forms.ToolStripButton();
            this.bToA = new System.Windows.Forms.ToolStripButton();
            this.closeButton = new System.Windows.Forms.ToolStripButton();
            // 
            // m_ToolStrip
            // 
            this.m_ToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.firstDiff,
            this.prevDiff,
            this.actDiff,
            this.contDiff,
            this.nextDiff,
            this.lastDiff,
            this.aToB,
            this.bToA,
            this.closeButton});
            // 
            // firstDiff
            // 
            this.firstDiff.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.firstDiff.Image = ((System.Drawing.Image)(resources.GetObject("firstDiff.Image")));
            this.firstDiff.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.firstDiff.Name = "firstDiff";
            this.firstDiff.Size = new System.Drawing.Size(23, 22);
            this.firstDiff.Text = "FirstDiff";
            this.firstDiff.Click += new System.EventHandler(this.firstDiff_Click);
            // 
            // prevDiff
            // 
            this.prevDiff.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.prevDiff.Image = ((System.Drawing.Image)(resources.GetObject("prevDiff.Image")));
            this.prevDiff.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.prevDiff.Name = "prevDiff";
            this.prevDiff.Size = new System.Drawing.Size(23, 22);
            this.prevDiff.Text = "PrevDiff";
            this.prevDiff.Click += new System.EventHandler(this.prevDiff_Click);
            // 
            // actDiff
            // 
            this.actDiff.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.actDiff.Image = ((System.Drawing.Image)(resources.GetObject("actDiff.Image")));
            this.actDiff.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.actDiff.Name = "actDiff";
            this.actDiff.Size = new System.Drawing.Size(23, 22);
            this.actDiff.Text = "AtDiff";
            this.actDiff.Click += new System.EventHandler(this.actDiff_Click);
            // 
            // contDiff
            // 
            this.contDiff.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.contDiff.Image = ((System.Drawing.Image)(resources.GetObject("contDiff.Image")));
            this.contDiff.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.contDiff.Name = "contDiff";
            this.contDiff.Size = new System.Drawing.Size(23, 22);
            this.contDiff.Text = "ContDiff";
            this.contDiff.Click += new System.EventHandler(this.contDiff_Click);
            // 
            // nextDiff
            // 
            this.nextDiff.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.nextDiff.Image = ((System.Drawing.Image)(resources.GetObject("nextDiff.Image")));
            this.nextDiff.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.nextDiff.Name = "nextDiff";
            this.nextDiff.Size = new System.Drawing.Size(23, 22);
            this.nextDiff.Text = "NextDiff";
            this.nextDiff.Click += new System.EventHandler(this.nextDiff_Click);
            // 
            // lastDiff
            // 
            this.lastDiff.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.lastDiff.Image = ((System.Drawing.Image)(resources.GetObject("lastDiff.Image")));
            this.lastDiff.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.lastDiff.Name = "lastDiff";
            this.lastDiff.Size = new System.Drawing.Size(23, 22);
            this.lastDiff.Text = "LastDiff";
            this.lastDiff.Click += new System.EventHandler(this.lastDiff_Click);
            // 
            // aToB
            // 
            this.aToB.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.aToB.Image = ((System.Drawing.Image)(resources.GetObject("aToB.Image")));
            this.aToB.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.aToB.Name = "aToB";
            this.aToB.Size = new System.Drawing.Size(23, 22);
            this.aToB.Text = "AToB";
            this.aToB.Click += new System.EventHandler(this.aToB_Click);
            // 
            // bToA
            // 
            this.bToA.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.bToA.Image = ((System.Drawing.Image)(resources.GetObject("bToA.Image")));
            this.bToA.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.bToA.Name = "bToA";
            this.bToA.Size = new System.Drawing.Size(23, 22);
            this.bToA.Text = "BToA";
            this.bToA.Click += new System.EventHandler(this.bToA_Click);
            // 
            // closeButton
            // 
            this.closeButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.closeButton.Image = ((System.Drawing.Image)(resources.GetObject("closeButton.Image")));
            this.closeButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.closeButton.Name = "closeButton";
            this.closeButton.Size = new System.Drawing.Size(23, 22);
            this.closeButton.Text = "Close";
            this.closeButton.Click += new System.EventHandler(this.closeButton_Click);
            this.m_ToolStrip.ResumeLayout(false);
            this.m_ToolStrip.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.ToolStripButton closeButton;
        private System.Windows.Forms.ToolStripButton lastDiff;
        private System.Windows.Forms.ToolStripButton prevDiff;
        private System.Windows.Forms.ToolStripButton actDiff;
        private System.Windows.Forms.ToolStripButton contDiff;
        private System.Windows.Forms.ToolStripButton nextDiff;
        private System.Windows.Forms.ToolStripButton firstDiff;
        private System.Windows.Forms.ToolStripButton aToB;
        private System.Windows.Forms.ToolStripButton bToA;
    }
}
