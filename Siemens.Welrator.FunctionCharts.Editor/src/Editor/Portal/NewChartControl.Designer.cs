namespace Siemens.Welrator.FunctionCharts.Editor.Portal
{
    partial class NewChartControl
    {
        private System.ComponentModel.IContainer components = null;
        private Siemens.Automation.UI.Controls.Panel panelName;
        private Siemens.Automation.UI.Controls.Panel panelButtons;
        private Siemens.Automation.UI.Controls.Panel panelUser;
        private Siemens.Automation.UI.Controls.Palette paletteOptions;
        private Siemens.Automation.UI.Controls.Panel panelOptions;
        private Siemens.Automation.UI.Controls.TextBox ChartName;
        private Siemens.Automation.UI.Controls.Label LabelName;
        private Siemens.Automation.UI.Controls.TextBox Family;
        private Siemens.Automation.UI.Controls.TextBox Comment;
        private Siemens.Automation.UI.Controls.Label label4;
        private Siemens.Automation.UI.Controls.Label label1;
        private Siemens.Automation.UI.Controls.TextBox Author;
        private Siemens.Automation.UI.Controls.Label label2;
        private Siemens.Automation.UI.Controls.Label label3;
        private Siemens.Automation.UI.Controls.TextBox Version;
        private Siemens.Automation.UI.Controls.Button Cancel;
        private Siemens.Automation.UI.Controls.Button Ok;
        private Siemens.Automation.UI.Controls.CheckBox AddAndOpen;
        private Siemens.Automation.UI.Controls.Button Execute;
        private Siemens.Automation.UI.Controls.ComboBox Target;
        private Siemens.Automation.UI.Controls.Label TargetLabel;
        private Siemens.Automation.UI.Controls.ComboBox ChartType;
        private Siemens.Automation.UI.Controls.Label ChartTypeLabel;

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NewChartControl));
            this.panelName = new Siemens.Automation.UI.Controls.Panel();
            this.ChartType = new Siemens.Automation.UI.Controls.ComboBox();
            this.Target = new Siemens.Automation.UI.Controls.ComboBox();
            this.TargetLabel = new Siemens.Automation.UI.Controls.Label();
            this.ChartName = new Siemens.Automation.UI.Controls.TextBox();
            this.ChartTypeLabel = new Siemens.Automation.UI.Controls.Label();
            this.LabelName = new Siemens.Automation.UI.Controls.Label();
            this.panelButtons = new Siemens.Automation.UI.Controls.Panel();
            this.Cancel = new Siemens.Automation.UI.Controls.Button();
            this.Ok = new Siemens.Automation.UI.Controls.Button();
            this.AddAndOpen = new Siemens.Automation.UI.Controls.CheckBox();
            this.Execute = new Siemens.Automation.UI.Controls.Button();
            this.panelUser = new Siemens.Automation.UI.Controls.Panel();
            this.paletteOptions = new Siemens.Automation.UI.Controls.Palette();
            this.panelOptions = new Siemens.Automation.UI.Controls.Panel();
            this.Family = new Siemens.Automation.UI.Controls.TextBox();
            this.Comment = new Siemens.Automation.UI.Controls.TextBox();
            this.label4 = new Siemens.Automation.UI.Controls.Label();
            this.label1 = new Siemens.Automation.UI.Controls.Label();
            this.Author = new Siemens.Automation.UI.Controls.TextBox();
            this.label2 = new Siemens.Automation.UI.Controls.Label();
            this.label3 = new Siemens.Automation.UI.Controls.Label();
            this.Version = new Siemens.Automation.UI.Controls.TextBox();
            this.panelName.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ChartName)).BeginInit();
            this.panelButtons.SuspendLayout();
            this.paletteOptions.SuspendLayout();
            this.panelOptions.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Family)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Comment)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Author)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Version)).BeginInit();
            this.SuspendLayout();
            // 
            // panelName
            // 
            resources.ApplyResources(this.panelName, "panelName");
            this.panelName.Controls.Add(this.ChartType);
            this.panelName.Controls.Add(this.Target);
            this.panelName.Controls.Add(this.TargetLabel);
            this.panelName.Controls.Add(this.ChartName);
            this.panelName.Controls.Add(this.ChartTypeLabel);
            this.panelName.Controls.Add(this.LabelName);
            this.panelName.Name = "panelName";
            // 
            // ChartType
            // 
            resources.ApplyResources(this.ChartType, "ChartType");
            this.ChartType.ComoBoxDropDownListWidth = Siemens.Automation.UI.Controls.ComboBoxDropDownListWidth.AutoSize;
            this.ChartType.DisplayContextMenu = true;
            this.ChartType.FormattingEnabled = true;
            this.ChartType.ImageList = null;
            this.ChartType.MouseHover = false;
            this.ChartType.MultiLanguageText = null;
            this.ChartType.Name = "ChartType";
            this.ChartType.PromptText = null;
            this.ChartType.SeparatorsList = ((System.Collections.Generic.List<int>)(resources.GetObject("ChartType.SeparatorsList")));
            this.ChartType.ShowPromptText = false;
            this.ChartType.ShowUnitText = false;
            this.ChartType.UnitText = null;
            this.ChartType.SelectedIndexChanged += new System.EventHandler(this.ChartType_SelectedIndexChanged);
            // 
            // Target
            // 
            resources.ApplyResources(this.Target, "Target");
            this.Target.ComoBoxDropDownListWidth = Siemens.Automation.UI.Controls.ComboBoxDropDownListWidth.AutoSize;
            this.Target.DisplayContextMenu = true;
            this.Target.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Target.FormattingEnabled = true;
            this.Target.ImageList = null;
            this.Target.MouseHover = false;
            this.Target.MultiLanguageText = null;
            this.Target.Name = "Target";
            this.Target.PromptText = null;
            this.Target.SeparatorsList = ((System.Collections.Generic.List<int>)(resources.GetObject("Target.SeparatorsList")));
            this.Target.ShowPromptText = false;
            this.Target.ShowUnitText = false;
            this.Target.UnitText = null;
            // 
            // TargetLabel
            // 
            resources.ApplyResources(this.TargetLabel, "TargetLabel");
            this.TargetLabel.LabelLines = Siemens.Automation.UI.Controls.LabelLine.MultiLine;
            this.TargetLabel.Name = "TargetLabel";
            this.TargetLabel.SchemaType = Siemens.Automation.UI.Controls.SchemaType.Default;
            this.TargetLabel.Style = Siemens.Automation.UI.Controls.LabelStyle.Normal;
            // 
            // ChartName
            // 
            resources.ApplyResources(this.ChartName, "ChartName");
            this.ChartName.Name = "ChartName";
            this.ChartName.ShouldValidateValue = true;
            // 
            // ChartTypeLabel
            // 
            resources.ApplyResources(this.ChartTypeLabel, "ChartTypeLabel");
            this.ChartTypeLabel.LabelLines = Siemens.Automation.UI.Controls.LabelLine.MultiLine;
            this.ChartTypeLabel.Name = "ChartTypeLabel";
            this.ChartTypeLabel.SchemaType = Siemens.Automation.UI.Controls.SchemaType.Default;
            this.ChartTypeLabel.Style = Siemens.Automation.UI.Controls.LabelStyle.Normal;
            // 
            // LabelName
            // 
            resources.ApplyResources(this.LabelName, "LabelName");
            this.LabelName.LabelLines = Siemens.Automation.UI.Controls.LabelLine.MultiLine;
            this.LabelName.Name = "LabelName";
            this.LabelName.SchemaType = Siemens.Automation.UI.Controls.SchemaType.Default;
            this.LabelName.Style = Siemens.Automation.UI.Controls.LabelStyle.Normal;
            // 
            // panelButtons
            // 
            resources.ApplyResources(this.panelButtons, "panelButtons");
            this.panelButtons.Controls.Add(this.Cancel);
            this.panelButtons.Controls.Add(this.Ok);
            this.panelButtons.Controls.Add(this.AddAndOpen);
            this.panelButtons.Controls.Add(this.Execute);
            this.panelButtons.Name = "panelButtons";
            // 
            // Cancel
            // 
            resources.ApplyResources(this.Cancel, "Cancel");
            this.Cancel.IconDisabled = ((System.Drawing.Bitmap)(resources.GetObject("Cancel.IconDisabled")));
            this.Cancel.IconDown = ((System.Drawing.Bitmap)(resources.GetObject("Cancel.IconDown")));
            this.Cancel.IconNormal = ((System.Drawing.Bitmap)(resources.GetObject("Cancel.IconNormal")));
            this.Cancel.IconOver = ((System.Drawing.Bitmap)(resources.GetObject("Cancel.IconOver")));
            this.Cancel.Name = "Cancel";
            this.Cancel.UseVisualStyleBackColor = true;
            // 
            // Ok
            // 
            resources.ApplyResources(this.Ok, "Ok");
            this.Ok.IconDisabled = ((System.Drawing.Bitmap)(resources.GetObject("Ok.IconDisabled")));
            this.Ok.IconDown = ((System.Drawing.Bitmap)(resources.GetObject("Ok.IconDown")));
            this.Ok.IconNormal = ((System.Drawing.Bitmap)(resources.GetObject("Ok.IconNormal")));
            this.Ok.IconOver = ((System.Drawing.Bitmap)(resources.GetObject("Ok.IconOver")));
            this.Ok.Name = "Ok";
            this.Ok.UseVisualStyleBackColor = true;
            // 
            // AddAndOpen
            // 
            resources.ApplyResources(this.AddAndOpen, "AddAndOpen");
            this.AddAndOpen.AreaRectangle = new System.Drawing.Rectangle(0, 0, 295, 21);
            this.AddAndOpen.LabelLines = Siemens.Automation.UI.Controls.LabelLine.MultiLine;
            this.AddAndOpen.Name = "AddAndOpen";
            this.AddAndOpen.ReadOnly = false;
            this.AddAndOpen.UseVisualStyleBackColor = true;
            // 
            // Execute
            // 
            resources.ApplyResources(this.Execute, "Execute");
            this.Execute.IconDisabled = ((System.Drawing.Bitmap)(resources.GetObject("Execute.IconDisabled")));
            this.Execute.IconDown = ((System.Drawing.Bitmap)(resources.GetObject("Execute.IconDown")));
            this.Execute.IconNormal = ((System.Drawing.Bitmap)(resources.GetObject("Execute.IconNormal")));
            this.Execute.IconOver = ((System.Drawing.Bitmap)(resources.GetObject("Execute.IconOver")));
            this.Execute.Name = "Execute";
            this.Execute.UseVisualStyleBackColor = true;
            // 
            // panelUser
            // 
            resources.ApplyResources(this.panelUser, "panelUser");
            this.panelUser.Name = "panelUser";
            // 
            // paletteOptions
            // 
            resources.ApplyResources(this.paletteOptions, "paletteOptions");
            this.paletteOptions.ChildContainer = this.panelOptions;
            this.paletteOptions.ContainerHeight = 163;
            this.paletteOptions.Controls.Add(this.panelOptions);
            this.paletteOptions.ExtraControl = null;
            this.paletteOptions.FloatControl = null;
            this.paletteOptions.ForeColor = System.Drawing.Color.FromArgb(0, 0, 0);
            this.paletteOptions.HeaderBackColor = System.Drawing.Color.FromArgb(217, 217, 217);
            this.paletteOptions.HeaderHeight = 21;
            this.paletteOptions.HoverColor = System.Drawing.Color.FromArgb(51, 102, 211);
            this.paletteOptions.Name = "paletteOptions";
            this.paletteOptions.RendererStyle = Siemens.Automation.UI.Controls.RendererStyles.Default;
            this.paletteOptions.StatusIcon = null;
            this.paletteOptions.StatusText = "";
            this.paletteOptions.CollapsedChanged += new Siemens.Automation.UI.Controls.PaletteOnCollapsedChangedEventHandler(this.paletteOptions_CollapsedChanged);
            // 
            // panelOptions
            // 
            this.panelOptions.Controls.Add(this.Family);
            this.panelOptions.Controls.Add(this.Comment);
            this.panelOptions.Controls.Add(this.label4);
            this.panelOptions.Controls.Add(this.label1);
            this.panelOptions.Controls.Add(this.Author);
            this.panelOptions.Controls.Add(this.label2);
            this.panelOptions.Controls.Add(this.label3);
            this.panelOptions.Controls.Add(this.Version);
            resources.ApplyResources(this.panelOptions, "panelOptions");
            this.panelOptions.Name = "panelOptions";
            // 
            // Family
            // 
            resources.ApplyResources(this.Family, "Family");
            this.Family.Name = "Family";
            this.Family.ShouldValidateValue = true;
            // 
            // Comment
            // 
            resources.ApplyResources(this.Comment, "Comment");
            this.Comment.Name = "Comment";
            this.Comment.ShouldValidateValue = true;
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.LabelLines = Siemens.Automation.UI.Controls.LabelLine.MultiLine;
            this.label4.Name = "label4";
            this.label4.SchemaType = Siemens.Automation.UI.Controls.SchemaType.Default;
            this.label4.Style = Siemens.Automation.UI.Controls.LabelStyle.Normal;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.LabelLines = Siemens.Automation.UI.Controls.LabelLine.MultiLine;
            this.label1.Name = "label1";
            this.label1.SchemaType = Siemens.Automation.UI.Controls.SchemaType.Default;
            this.label1.Style = Siemens.Automation.UI.Controls.LabelStyle.Normal;
            // 
            // Author
            // 
            resources.ApplyResources(this.Author, "Author");
            this.Author.Name = "Author";
            this.Author.ShouldValidateValue = true;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.LabelLines = Siemens.Automation.UI.Controls.LabelLine.MultiLine;
            this.label2.Name = "label2";
            this.label2.SchemaType = Siemens.Automation.UI.Controls.SchemaType.Default;
            this.label2.Style = Siemens.Automation.UI.Controls.LabelStyle.Normal;
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.LabelLines = Siemens.Automation.UI.Controls.LabelLine.MultiLine;
            this.label3.Name = "label3";
            this.label3.SchemaType = Siemens.Automation.UI.Controls.SchemaType.Default;
            this.label3.Style = Siemens.Automation.UI.Controls.LabelStyle.Normal;
            // 
            // Version
            // 
            resources.ApplyResources(this.Version, "Version");
            this.Version.Name = "Version";
            this.Version.ShouldValidateValue = true;
            this.Version.TextChanged += new System.EventHandler(this.Version_TextChanged);
            // 
            // NewChartControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.paletteOptions);
            this.Controls.Add(this.panelUser);
            this.Controls.Add(this.panelButtons);
            this.Controls.Add(this.panelName);
            this.Name = "NewChartControl";
            resources.ApplyResources(this, "$this");
            this.panelName.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ChartName)).EndInit();
            this.panelButtons.ResumeLayout(false);
            this.paletteOptions.ResumeLayout(false);
            this.panelOptions.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.Family)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Comment)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Author)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Version)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
