namespace Siemens.AutomationInterface.UI.Private.DifferenceViewer
{
    partial class DifferenceTreeControl
    {
        private System.ComponentModel.IContainer components = null;

        private DiffTreeView m_Tree;

        private event System.EventHandler<UI.Interfaces.DifferenceViewer.TreeNodeSelectionEventArgs> m_SelectionChanged;

        private event System.EventHandler<UI.Interfaces.DifferenceViewer.TreeNodeExpandInfoEventArgs> m_RequestExpandInfo;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            m_Tree = new DiffTreeView();
            SuspendLayout();

            m_Tree.Dock = System.Windows.Forms.DockStyle.Fill;
            m_Tree.Location = new System.Drawing.Point(0, 0);
            m_Tree.Name = "m_Tree";
            m_Tree.Size = new System.Drawing.Size(265, 337);
            m_Tree.TabIndex = 0;

            // automatic scaling support
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;

            // TreeControl
            Controls.Add(m_Tree);
            Name = "DifferenceTree";
            Size = new System.Drawing.Size(265, 337);
            ResumeLayout(false);
        }
    }
}
