namespace Siemens.Automation.Setup.Gui.Controls
{
    partial class GridInstallableItems
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if( disposing && (components != null) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            this.ctlGrid = new System.Windows.Forms.DataGridView();
            this.lblTitle = new System.Windows.Forms.Label();
            this.colSetupClass = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colState = new System.Windows.Forms.DataGridViewImageColumn();
            this.colRequest = new System.Windows.Forms.DataGridViewImageColumn();
            this.colAction = new System.Windows.Forms.DataGridViewImageColumn();
            this.InUse = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.colName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colInstalled = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colAvailable = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.ctlGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // ctlGrid
            // 
            this.ctlGrid.AllowUserToAddRows = false;
            this.ctlGrid.AllowUserToDeleteRows = false;
            this.ctlGrid.AllowUserToOrderColumns = true;
            this.ctlGrid.AllowUserToResizeRows = false;
            this.ctlGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font( "Tahoma", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)) );
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.ctlGrid.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.ctlGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.ctlGrid.Columns.AddRange( new System.Windows.Forms.DataGridViewColumn[] {
            this.colSetupClass,
            this.colState,
            this.colRequest,
            this.colAction,
            this.InUse,
            this.colName,
            this.colInstalled,
            this.colAvailable} );
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font( "Tahoma", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)) );
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.ctlGrid.DefaultCellStyle = dataGridViewCellStyle2;
            this.ctlGrid.Location = new System.Drawing.Point( 0, 21 );
            this.ctlGrid.MultiSelect = false;
            this.ctlGrid.Name = "ctlGrid";
            this.ctlGrid.RowHeadersWidth = 16;
            this.ctlGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.ctlGrid.Size = new System.Drawing.Size( 298, 136 );
            this.ctlGrid.TabIndex = 0;
            this.ctlGrid.CellMouseUp += new System.Windows.Forms.DataGridViewCellMouseEventHandler( this.ctlGrid_CellMouseUp );
            // 
            // lblTitle
            // 
            this.lblTitle.AutoSize = true;
            this.lblTitle.Font = new System.Drawing.Font( "Tahoma", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)) );
            this.lblTitle.Location = new System.Drawing.Point( 3, 0 );
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size( 78, 18 );
            this.lblTitle.TabIndex = 1;
            this.lblTitle.Text = "Grid Title";
            // 
            // colSetupClass
            // 
            this.colSetupClass.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
            this.colSetupClass.DataPropertyName = "SetupClass";
            this.colSetupClass.FillWeight = 70F;
            this.colSetupClass.HeaderText = "Class";
            this.colSetupClass.Name = "colSetupClass";
            this.colSetupClass.ReadOnly = true;
            this.colSetupClass.Width = 5;
            // 
            // colState
            // 
            this.colState.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
            this.colState.DataPropertyName = "State";
            this.colState.HeaderText = "State";
            this.colState.Name = "colState";
            this.colState.ReadOnly = true;
            this.colState.Width = 5;
            // 
            // colRequest
            // 
            this.colRequest.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
            this.colRequest.DataPropertyName = "Request";
            this.colRequest.HeaderText = "Request";
            this.colRequest.Name = "colRequest";
            this.colRequest.ReadOnly = true;
            this.colRequest.Width = 5;
            // 
            // colAction
            // 
            this.colAction.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
            this.colAction.DataPropertyName = "Action";
            this.colAction.HeaderText = "Action";
            this.colAction.Name = "colAction";
            this.colAction.ReadOnly = true;
            this.colAction.Width = 5;
            // 
            // InUse
            // 
            this.InUse.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
            this.InUse.DataPropertyName = "InUse";
            this.InUse.HeaderText = "Used";
            this.InUse.Name = "InUse";
            this.InUse.ReadOnly = true;
            this.InUse.Width = 5;
            // 
            // colName
            // 
            this.colName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
            this.colName.DataPropertyName = "Name";
            this.colName.HeaderText = "Name";
            this.colName.Name = "colName";
            this.colName.ReadOnly = true;
            this.colName.Width = 5;
            // 
            // colInstalled
            // 
            this.colInstalled.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
            this.colInstalled.DataPropertyName = "Installed";
            this.colInstalled.HeaderText = "Installed";
            this.colInstalled.Name = "colInstalled";
            this.colInstalled.Width = 5;
            // 
            // colAvailable
            // 
            this.colAvailable.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colAvailable.DataPropertyName = "Available";
            this.colAvailable.HeaderText = "Available";
            this.colAvailable.Name = "colAvailable";
            // 
            // GridInstallableItems
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add( this.lblTitle );
            this.Controls.Add( this.ctlGrid );
            this.Name = "GridInstallableItems";
            this.Size = new System.Drawing.Size( 298, 157 );
            ((System.ComponentModel.ISupportInitialize)(this.ctlGrid)).EndInit();
            this.ResumeLayout( false );
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.DataGridView ctlGrid;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.DataGridViewTextBoxColumn colSetupClass;
        private System.Windows.Forms.DataGridViewImageColumn colState;
        private System.Windows.Forms.DataGridViewImageColumn colRequest;
        private System.Windows.Forms.DataGridViewImageColumn colAction;
        private System.Windows.Forms.DataGridViewCheckBoxColumn InUse;
        private System.Windows.Forms.DataGridViewTextBoxColumn colName;
        private System.Windows.Forms.DataGridViewTextBoxColumn colInstalled;
        private System.Windows.Forms.DataGridViewTextBoxColumn colAvailable;
    }
}
