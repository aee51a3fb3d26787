/*
 * Collects the settings for a new chart (name, version, comment, author, family, target and chart
 * type) and hosts the selected target's own inlay control in panelUser. Hosted in a dialog it
 * shows Ok/Cancel; hosted inline it shows Execute, which sends the "FunctionCharts.ExecuteCreate"
 * command instead. The constructor runs InitControl, which builds the designer controls, hosts the
 * first inlay and grows the layout to fit the largest inlay of any target. Changing the target
 * swaps the inlay and suggests a new name and version, while ExecuteCreate validates the input,
 * fills CreationParams and stores the create-and-open setting. The size handlers keep the control,
 * and in dialog mode the form, no smaller than m_MinSize.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Automation.FrameApplication;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.UI.Controls;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.FunctionCharts.Editor.Customization;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Automation.UI.Theming;


namespace Siemens.Welrator.FunctionCharts.Editor.Portal
{
    internal partial class NewChartControl : Siemens.Automation.UI.Controls.UserControl
    {
        /// <summary>
        /// Chart type codes written to CreationParams.ChartType and passed to SuggestNewChartName;
        /// ChartType combo index 1 maps to SFC and any other index to CFC.
        /// </summary>
        private const int ChartTypeCfc = 10;
        private const int ChartTypeSfc = 11;

        private IWorkingContext m_WorkingContext;
        private NewChartDlc m_Dlc;
        private CreationParams m_Params;
        private ICoreObject m_ControllerTarget;
        /// <summary>
        /// Inlay of the currently selected target, hosted in panelUser, or null when that target
        /// has none; its SizeChanged is subscribed only while it is hosted.
        /// </summary>
        private System.Windows.Forms.UserControl m_Control;
        /// <summary>
        /// Lower bound for the control and parent sizes in the size handlers; m_OrgSize is the size
        /// captured before any inlay growth, and it floors m_MinSize when an inlay resizes.
        /// </summary>
        private Size m_MinSize;
        /// <summary>
        /// Tallest inlay over all targets; caps panelUser height in Parent_SizeChanged.
        /// </summary>
        private int m_MaxUserHeight;
        private Size m_OrgSize;
        /// <summary>
        /// True only while UpdatePaletteOptions runs, so Parent_SizeChanged in dialog mode leaves
        /// the form resize made there alone.
        /// </summary>
        private bool m_UpdateSize;
        private bool m_InDialog;
        private NewChartDlc.TargetInfo m_SelectedTarget;
        /// <summary>
        /// Holds the create-and-open value while the checkbox is disabled, so ExecuteCreate can
        /// write it back unchanged.
        /// </summary>
        private bool m_AddAndOpenSetting = false;
        /// <summary>
        /// CreationParams is a struct, so this returns a copy filled by the last successful
        /// ExecuteCreate.
        /// </summary>
        public CreationParams Params => m_Params;

        public bool OpenChart => AddAndOpen.Checked;

        public IWorkingContext WorkingContext => m_WorkingContext;

        /// <summary>
        /// targetInfos needs at least one entry and selectedTarget must index it, since InitControl
        /// reads targetInfos[selectedTarget]; a non-null parent selects dialog mode.
        /// </summary>
        public NewChartControl(ICoreObject controllerTarget, IWorkingContext wc, NewChartDlc dlc, NewChartDlc.TargetInfo[] targetInfos, int selectedTarget, NewChartDlg parent)
        {
            this.m_ControllerTarget = controllerTarget;
            m_Control = null;
            m_AddAndOpenSetting = false;
            m_SelectedTarget = null;
            m_WorkingContext = wc;
            m_MaxUserHeight = 0;
            m_Params = new CreationParams();
            m_Dlc = dlc;
            // Must run before the code below, because InitializeComponent inside it creates Ok,
            // Cancel, Target and the other controls used here.
            InitControl(targetInfos, selectedTarget);
            if (parent != null)
            {
                // In the dialog, Enter and Escape trigger Ok and Cancel.
                parent.AcceptButton = Ok;
                parent.CancelButton = Cancel;
                parent.StartPosition = FormStartPosition.CenterParent;
                Execute.Hide();
                panelButtons.BackColor = ThemeManager.Instance.GetTheme().Color.DialogDark;
                m_InDialog = true;
            }
            else
            {
                Ok.Hide();
                Cancel.Hide();
                m_InDialog = false;
            }
            // Target is filled only after InitControl, so during InitControl the combo is still
            // empty and the target is read straight from targetInfos.
            foreach (NewChartDlc.TargetInfo info in targetInfos)
            {
                Target.Items.Add(info);
            }
            // The target selector appears only with more than one target; its handler is attached
            // after the initial index is set, so the inlay InitControl already hosted is not
            // swapped.
            if (targetInfos.Length > 1)
            {
                TargetLabel.Visible = true;
                Target.Visible = true;
                Target.SelectedIndex = selectedTarget;
                Target.SelectedIndexChanged += Target_SelectedIndexChanged;
            }
            else
            {
                Target.SelectedIndex = 0;
            }
            EsEditorSnapIns snapins = m_WorkingContext.DlcManager.Load("Siemens.Welrator.FunctionCharts.Editor.EsEditorSnapIns") as EsEditorSnapIns;
            // The checkbox is enabled only when the snap-ins allow another editor to be opened.
            AddAndOpen.Enabled = snapins.CanOpenNewEditor(true);
            // The default comes from the selected target's settings under "General/CreateAndOpen".
            var addAndOpenDefault = targetInfos[Target.SelectedIndex].Meta.GetSettingsService(m_WorkingContext).GetValue<bool>("General/CreateAndOpen");
            if (AddAndOpen.Enabled)
            {
                AddAndOpen.Checked = addAndOpenDefault;
            }
            else
            {
                // don't have the controll, but want to remember the setting might eventually be re-enabled
                m_AddAndOpenSetting = addAndOpenDefault;
            }
        }

		/// <summary>
		/// Removes the handlers wired in code rather than by the designer; the parent's SizeChanged
		/// is detached only if a parent is still set.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
            Ok.Click -= Ok_Click;
            Execute.Click -= Execute_Click;
            Cancel.Click -= Cancel_Click;
            ChartName.TextChanged -= ChartName_TextChanged;
            Target.SelectedIndexChanged -= Target_SelectedIndexChanged;
            this.ParentChanged -= NewChartControl_ParentChanged;
            if (this.Parent != null)
            {
                Parent.SizeChanged -= Parent_SizeChanged;
            }
            if (m_Control != null)
            {
                m_Control.SizeChanged -= UserControl_SizeChanged;
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Offers the chart types of the selected target and selects CFC.
        /// </summary>
        private void FillChartTypes()
        {
            // CFC is always item 0 and SFC item 1 only when supported, which is the index mapping
            // used by ExecuteCreate and ChartType_SelectedIndexChanged. With no SFC support the
            // combo and its label are hidden, since CFC is the only choice. Setting SelectedIndex
            // here can raise ChartType_SelectedIndexChanged.
            System.Resources.ResourceManager rm = new System.Resources.ResourceManager(typeof(EsEditor));
            ChartType.Items.Clear();
            string desc = rm.GetString("CfcChartType");
            ChartType.Items.Add(desc);
            if (m_SelectedTarget.SupportSfc)
            {
                desc = rm.GetString("SfcChartType");
                ChartType.Items.Add(desc);
            }
            ChartType.SelectedIndex = 0; // CFC
            ChartType.Visible = m_SelectedTarget.SupportSfc;
            ChartTypeLabel.Visible = m_SelectedTarget.SupportSfc;
        }

        private void InitControl(NewChartDlc.TargetInfo[] targetInfos, int selectedTarget)
        {
            InitializeComponent();

            // Set before FillChartTypes, which reads SupportSfc from it.
            m_SelectedTarget = targetInfos[selectedTarget];
            FillChartTypes();

            m_UpdateSize = false;
            m_MinSize = base.Size;
            // Captured before InitUserControls grows the control, so m_OrgSize is the designer
            // size.
            m_OrgSize = base.Size;
            InitUserControls(targetInfos, selectedTarget);
            paletteOptions.RendererStyle = RendererStyles.Wizard;
            // CFC is passed because FillChartTypes has just selected index 0.
            ChartName.Text = EditorHelper.SuggestNewChartName(m_ControllerTarget, m_SelectedTarget.Meta, ChartTypeCfc);
            // Version_TextChanged is wired by the designer, so this assignment already runs
            // CheckFields while Target has no items, which passes a null target system.
            Version.Text = EditorHelper.SuggestNewChartVersion(m_SelectedTarget.Meta);

            // events are not wired earlier because control wouldn't have been initialized properly
            ChartName.TextChanged += ChartName_TextChanged;
            this.ParentChanged += NewChartControl_ParentChanged;
            // events are not wired earlier because control wouldn't have been initialized properly
            Ok.Click += Ok_Click;
            Execute.Click += Execute_Click;
            Cancel.Click += Cancel_Click;

        }

        /// <summary>
        /// Sizes panelUser once for the largest inlay of all targets, so switching targets needs no
        /// further growth. Example: panelUser 100 high and the tallest inlay 160 gives addHeight
        /// 60, so the control grows by 60 and the palette and buttons move down 60. For width only
        /// the control grows, by the widest inlay minus panelUser width.
        /// </summary>
        private void InitUserControls(NewChartDlc.TargetInfo[] targetInfos, int selectedTarget)
        {
            int width = 0;
            m_MaxUserHeight = 0;
            if (targetInfos.Length != 0)
            {
                foreach (NewChartDlc.TargetInfo info in targetInfos)
                {
                    if (info != null && info.Control != null)
                    {
                        if (info.Control.Width > width)
                        {
                            width = info.Control.Width;
                        }
                        if (info.Control.Height > m_MaxUserHeight)
                        {
                            m_MaxUserHeight = info.Control.Height;
                        }
                    }
                }
                m_Control = targetInfos[selectedTarget].Control;
            }
            if (m_MaxUserHeight > panelUser.Height)
            {
                int addHeight = m_MaxUserHeight - panelUser.Height;
                Height = Height + addHeight;
                panelUser.Height = m_MaxUserHeight;
                paletteOptions.Top = (paletteOptions.Top + addHeight);
                panelButtons.Top = (panelButtons.Top + addHeight);
            }
            if (width > panelUser.Width)
            {
                Width = Width + (width - panelUser.Width);
            }
            if (m_Control != null)
            {
                panelUser.Controls.Add(m_Control);
                m_Control.SizeChanged += UserControl_SizeChanged;
            }
            // The grown size becomes the new minimum.
            m_MinSize = base.Size;
        }

        private void Target_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The old inlay is unsubscribed and removed before the new one is hosted, so at most
            // one inlay sits in panelUser.
            if (m_Control != null)
            {
                m_Control.SizeChanged -= UserControl_SizeChanged;
                panelUser.Controls.Remove(m_Control);
                m_Control = null;
            }
            NewChartDlc.TargetInfo info = Target.SelectedItem as NewChartDlc.TargetInfo;
            if (info != null)
            {
                m_SelectedTarget = info;
                FillChartTypes();
                ChartName.Text = EditorHelper.SuggestNewChartName(m_ControllerTarget, info.Meta, ChartTypeCfc);
                Version.Text = EditorHelper.SuggestNewChartVersion(info.Meta);
                if (info.Control != null)
                {
                    m_Control = info.Control;
                    m_Control.SizeChanged += UserControl_SizeChanged;
                    panelUser.Controls.Add(m_Control);
                }
                // When the checkbox is disabled, m_AddAndOpenSetting keeps the value read for the
                // previous target.
                if(AddAndOpen.Enabled)
                {
                    AddAndOpen.Checked = info.Meta.GetSettingsService(m_WorkingContext).GetValue<bool>("General/CreateAndOpen");
                }
            }
        }

        /// <summary>
        /// Grows or shrinks the layout by the inlay's size minus panelUser's size. Example:
        /// panelUser 200x100 and the inlay now 240x130 gives a delta of (40,30): the control and
        /// form get 30 taller, palette and buttons move down 30, and the widths grow by 40. The
        /// minimum never drops below m_OrgSize. ParentForm must be set when an inlay resizes.
        /// </summary>
        private void UserControl_SizeChanged(object sender, EventArgs e)
        {
            Size size = new Size(m_Control.Width - panelUser.Width, m_Control.Height - panelUser.Height);
            panelUser.Size = m_Control.Size;
            base.Height = base.Height + size.Height;
            paletteOptions.Top = paletteOptions.Top + size.Height;
            panelButtons.Top = panelButtons.Top + size.Height;
            base.Width = base.Width + size.Width;
            panelName.Width = panelName.Width + size.Width;
            panelUser.Width = panelUser.Width + size.Width;
            paletteOptions.Width += size.Width;
            panelButtons.Width += size.Width;
            m_MinSize = base.Size;
            if (m_OrgSize.Height > m_MinSize.Height)
            {
                m_MinSize.Height = m_OrgSize.Height;
            }
            if (m_OrgSize.Width > m_MinSize.Width)
            {
                m_MinSize.Width = m_OrgSize.Width;
            }
            ParentForm.Height = ParentForm.Height + size.Height;
            ParentForm.Width = ParentForm.Width + size.Width;
            if (ParentForm.Width < m_MinSize.Width)
            {
                ParentForm.Width = m_MinSize.Width;
            }
            if (ParentForm.Height < m_MinSize.Height)
            {
                ParentForm.Height = m_MinSize.Height;
            }
        }

        private void Ok_Click(object sender, EventArgs e)
        {
            // On validation failure the dialog stays open; false means no Dlc notification, since
            // the dialog owner reads Params and OpenChart instead.
            if (!ExecuteCreate(false))
            {
                return;
            }
            ParentForm.DialogResult = DialogResult.OK;
            ParentForm.Close();
        }

        private void Cancel_Click(object sender, EventArgs e)
        {
            ParentForm.DialogResult = DialogResult.Cancel;
            ParentForm.Close();
        }

        private void Execute_Click(object sender, EventArgs e)
        {
            // The inline path routes creation through a command carrying this control as the
            // "Control" argument.
            EsCommandProcessor esCommandProcessor = new EsCommandProcessor(WorkingContext);
            ICommand command = esCommandProcessor.CreateCommand("FunctionCharts.ExecuteCreate");
            command.Arguments.Add("Control", this);
            esCommandProcessor.SendCommand(command);
        }

        /// <summary>
        /// Checks run in order: target, name, version, then the inlay's CanClose veto. Any failure
        /// returns false with m_Params unchanged, and a failed field turns the error color. On
        /// success the setting is saved to the target's settings, and the Dlc is notified when
        /// notifyDlc is set.
        /// </summary>
        public bool ExecuteCreate(bool notifyDlc)
        {
            PortalNotification notification;
            NewChartDlc.TargetInfo info = Target.SelectedItem as NewChartDlc.TargetInfo;
            if (info == null)
            {
                return false;
            }
            IEsResult error = EditorHelper.ValidateNewChartName(m_ControllerTarget, info.TargetSystem, ChartName.Text);
            if (!EsResultHelper.IsNullOrOK(error))
            {
                ChartName.ForeColor = WEColorSettings.ErrorTextColor;
                return false;
            }
            error = EditorHelper.ValidateNewChartVersion(info.TargetSystem, Version.Text);
            if (!EsResultHelper.IsNullOrOK(error))
            {
                Version.ForeColor = WEColorSettings.ErrorTextColor;
                return false;
            }
            if (m_Control != null)
            {
                INewChartDialogInlay inlay = this.GetInlay();
                if ((inlay != null) && !inlay.CanClose())
                {
                    return false;
                }
            }
            m_Params.Name = ChartName.Text;
            m_Params.Comment = Comment.Text;
            m_Params.Author = Author.Text;
            m_Params.Family = Family.Text;
            m_Params.Version = Version.Text;
            m_Params.TargetId = info.Ident;
            // Index 1 means SFC; any other index, including -1, gives CFC.
            int i = ChartType.SelectedIndex;
            if (i == 1)
                m_Params.ChartType = ChartTypeSfc;
            else
                m_Params.ChartType = ChartTypeCfc;

            // remeber setting
            if (this.AddAndOpen.Enabled)
            {
                m_AddAndOpenSetting = AddAndOpen.Checked;
            }
            // Saved on every successful create: the checkbox value when enabled, the remembered
            // value otherwise.
            info.Meta.GetSettingsService(m_WorkingContext).SetValue<bool>("General/CreateAndOpen", m_AddAndOpenSetting, null);
            if (notifyDlc)
            {
                if (AddAndOpen.Checked)
                {
                    notification = PortalNotification.CreateFCChartAndOpen;
                }
                else
                {
                    notification = PortalNotification.CreateFCChart;
                }
                m_Dlc?.OnNotify(this, new PortalViewNotificationEventArgs(notification, this));
            }
            return true;
        }

        private void paletteOptions_CollapsedChanged(object sender, EventArgs e)
        {
            UpdatePaletteOptions();
        }

        /// <summary>
        /// Only dialog mode resizes: collapsing subtracts panelOptions.Height from the minimum,
        /// original and control heights and the form height, and moves the buttons up; expanding
        /// reverses it. Example: with panelOptions 150 high, collapsing shrinks the form by 150.
        /// </summary>
        private void UpdatePaletteOptions()
        {
            m_UpdateSize = true;
            if (paletteOptions.Collapsed)
            {
                if (m_InDialog)
                {
                    m_MinSize.Height -= panelOptions.Height;
                    m_OrgSize.Height -= panelOptions.Height;
                    base.Height -= panelOptions.Height;
                    ParentForm.Height -= panelOptions.Height;
                    panelButtons.Top -= panelOptions.Height;
                }
            }
            else if (m_InDialog)
            {
                m_MinSize.Height += panelOptions.Height;
                m_OrgSize.Height += panelOptions.Height;
                panelButtons.Top += panelOptions.Height;
                ParentForm.Height += panelOptions.Height;
                base.Height += panelOptions.Height;
            }
            m_UpdateSize = false;
        }

        internal void HideOptions()
        {
            // Goes through the palette's CollapsedChanged handling when the palette raises that
            // event.
            paletteOptions.Collapsed = true;
        }

        private void NewChartControl_ParentChanged(object sender, EventArgs e)
        {
            if (this.Parent != null)
            {
                // Subscribes each time the control gets a parent.
                Parent.SizeChanged += Parent_SizeChanged;
            }
        }

        private void Parent_SizeChanged(object sender, EventArgs e)
        {
            // Inline mode always follows the parent; dialog mode does so except during
            // UpdatePaletteOptions.
            if (!m_InDialog || !m_UpdateSize)
            {
                // Fits the control to its parent but not below m_MinSize. Example: parent 400x300
                // with minimum 350x320 gives 400x320.
                Size size = base.Parent.Size;
                if (size.Width < m_MinSize.Width)
                {
                    size.Width = m_MinSize.Width;
                }
                if (size.Height < m_MinSize.Height)
                {
                    size.Height = m_MinSize.Height;
                }
                base.Size = size;
                // Moves the buttons so their bottom meets the control's bottom and shifts the
                // palette by the same amount; e.g. control bottom 320 and buttons bottom 290 move
                // both down 30.
                int num = base.Bottom - panelButtons.Bottom;
                panelButtons.Top += num;
                paletteOptions.Top += num;
                if (m_Control != null)
                {
                    // The inlay area fills the gap between the name panel and the palette, capped
                    // at the tallest inlay.
                    panelUser.Height = Math.Min(m_MaxUserHeight, paletteOptions.Top - panelName.Bottom);
                }
            }
        }

        private void ChartName_TextChanged(object sender, EventArgs e)
        {
            CheckFields();
        }

        private void Version_TextChanged(object sender, EventArgs e)
        {
            CheckFields();
        }

        /// <summary>
        /// Live validation used while typing; a null target is passed through as a null target
        /// system. Ok and Execute are enabled only when both name and version pass.
        /// </summary>
        private void CheckFields()
        {
            bool valid = true;
            NewChartDlc.TargetInfo info = Target.SelectedItem as NewChartDlc.TargetInfo;
            if (EsResultHelper.IsNullOrOK(EditorHelper.ValidateNewChartName(m_ControllerTarget, info?.TargetSystem, ChartName.Text)))
            {
                ChartName.ForeColor = WEColorSettings.TextColor;
            }
            else
            {
                ChartName.ForeColor = WEColorSettings.ErrorTextColor;
                valid = false;
            }
            if (EsResultHelper.IsNullOrOK(EditorHelper.ValidateNewChartVersion(info?.TargetSystem, Version.Text)))
            {
                Version.ForeColor = WEColorSettings.TextColor;
            }
            else
            {
                Version.ForeColor = WEColorSettings.ErrorTextColor;
                valid = false;
            }
            Execute.Enabled = valid;
            Ok.Enabled = valid;
        }

        internal INewChartDialogInlay GetInlay()
        {
            // Null when no inlay is hosted or the inlay does not implement INewChartDialogInlay.
            return (this.m_Control as INewChartDialogInlay);
        }



        private void ChartType_SelectedIndexChanged(object sender, EventArgs e)
        {
            int chartType;
            int i = ChartType.SelectedIndex;
            if (i == 1)
                chartType = ChartTypeSfc;
            else
                chartType = ChartTypeCfc;

            // Replaces the name with a fresh suggestion for the chosen type, overwriting any typed
            // name.
            ChartName.Text = EditorHelper.SuggestNewChartName(m_ControllerTarget, m_SelectedTarget.Meta, chartType);

        }

        /// <summary>
        /// Value type filled by ExecuteCreate; ChartType holds ChartTypeCfc or ChartTypeSfc and
        /// TargetId the selected target's Ident.
        /// </summary>
        public struct CreationParams
        {
            public string Name;
            public string Version;
            public string Comment;
            public string Author;
            public string Family;
            public string TargetId;
            public int ChartType;
        }
    }
}
