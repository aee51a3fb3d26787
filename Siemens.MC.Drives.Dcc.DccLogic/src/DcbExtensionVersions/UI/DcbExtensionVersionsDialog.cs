namespace Siemens.MC.Drives.Dcc.DccLogic.DcbExtensionVersions.UI
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using Automation.Basics;
    using Automation.UI.Controls;
    using Automation.UI.Controls.Grid;
    using Automation.UI.Theming;
    using DcbExtensionVersions.Logic;
    using Label = Siemens.Automation.UI.Controls.Label;
    using Resources = Siemens.MC.Drives.Dcc.DccLogic.UI.Resources;

    /// <summary>
    /// UI for DCB extension versions dialog.
    /// </summary>
    internal class DcbExtensionVersionsDialog : DialogWindow
    {
        private readonly DcbExtensionVersionsViewData m_DcbExtensionVersionViewData;

        /// <summary>
        /// Raised when OK button is pressed.
        /// </summary>
        public event EventHandler ButtonOkClick;

        /// <summary>
        /// Initializes a new instance of the <see cref="DcbExtensionVersionsDialog" /> class.
        /// </summary>
        /// <param name="dcbExtensionVersionViewData">The data container.</param>
        public DcbExtensionVersionsDialog(DcbExtensionVersionsViewData dcbExtensionVersionViewData)
        {
            m_DcbExtensionVersionViewData = dcbExtensionVersionViewData;

            Init();
        }

        /// <inheritdoc />
        /// <remarks> Allows closing the dialog with "Esc" key. </remarks>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Return also closes the dialog. Neither key raises ButtonOkClick; only the OK button
            // does.
            if (keyData == Keys.Escape || keyData == Keys.Return)
            {
                Close();
                return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Initialize the dialog.
        /// </summary>
        private void Init()
        {
            BuildContent();
            // Only the OK button stays usable. The reject button is shrunk, disabled and hidden.
            HideRejectButton();

            OkButton.Click += OnOkButtonClick;
        }

        /// <summary>
        /// Builds content for the dialog.
        /// </summary>
        private void BuildContent()
        {
            SetDialogProperties();

            const int x = 0;
            const int y = 10;

            var infoTextLabel = CreateLabel(
                new MultiLanguageString(
                    Resources.DcbExtensionVersionsDialog_InfoText),
                ThemeManager.Instance.DefaultTheme.Font.MsgCoreInfo,
                x,
                y,
                "DcbExtensionInfoTextLabel");

            // The caption is placed 5 px below the info label, and CreateLabel adds another 5 px.
            // For example, the info label spans 15 to 37, so the caption spans 47 to 69.
            var captionLabel = CreateLabel(
                new MultiLanguageString(
                    Resources.DcbExtensionVersionsDialog_Caption),
                ThemeManager.Instance.DefaultTheme.Font.DialogHeadlineLV1,
                x,
                infoTextLabel.Top + infoTextLabel.Height + 5,
                "DcbExtensionCaptionLabel");

            // The grid starts at the caption's bottom (69), and CreateGrid adds 5, giving 74.
            var gridView = CreateGrid(
                Theme.Color.GridBody,
                Theme.Color.GridBorder,
                x,
                captionLabel.Top + captionLabel.Height,
                "DcbExtensionversionaViewGrid");

            Controls.Add(infoTextLabel);
            Controls.Add(captionLabel);
            Controls.Add(gridView);
        }

        /// <summary>
        /// Hides the cancel button from the dialog.
        /// </summary>
        private void HideRejectButton()
        {
            RejectButton.Size = new System.Drawing.Size(0, 0);
            RejectButton.Enabled = false;
            RejectButton.Visible = false;
        }

        /// <summary>
        /// Sets the dialog properties.
        /// </summary>
        private void SetDialogProperties()
        {
            ShowAcknowledgeArea = true;

            var title = new MultiLanguageString(Resources.DcbExtensionVersionsDialog_Title);
            Text = title.ToString();

            // CreateGrid and CreateLabel use their own width constants (785 and 780). Changing
            // this size does not resize their content.
            const int dialogWidth = 790;
            const int dialogHeight = 400;

            StartPosition = FormStartPosition.CenterScreen;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            SizeGripStyle = SizeGripStyle.Hide;
            AccessibleName = nameof(DcbExtensionVersionsViewData);
            Name = nameof(DcbExtensionVersionsViewData);
            Size = new Size(dialogWidth, dialogHeight);
        }

        /// <summary>
        /// Creates a grid.
        /// </summary>
        /// <param name="x">The location in X axis.</param>
        /// <param name="y">The location in Y axis.</param>
        /// <param name="name">The name.</param>
        /// <param name="backColor">The back color.</param>
        /// <param name="borderColor">The color of the border.</param>
        /// <returns>
        /// The created grid.
        /// </returns>
        private Grid CreateGrid(Color backColor, Color borderColor, int x = 0, int y = 0, string name = "DcbExtensionversionaViewGrid")
        {
            const int marginToTop = 5;
            const int marginToBottom = 10;
            const int marginToLeft = 5;
            const int dialogHeight = 400;
            const int dialogWidth = 785;

            const int typeCaptionHeight = 80;

            int gridLocationY = y + marginToTop;
            int gridLocationX = x + marginToLeft;

            // With y = 69, height = 400 - 69 - 80 - 10 = 241, and width = 785 - 2 × 5 = 775.
            int gridHeight = dialogHeight - y - typeCaptionHeight - marginToBottom;
            int gridWidth = dialogWidth - (2 * gridLocationX);

            var grid = new Grid
            {
                Location = new Point(gridLocationX, gridLocationY),
                Size = new Size(gridWidth, gridHeight),
                BackColor = backColor,
                AccessibleName = name,
                Name = name,
                BorderColor = borderColor,
                BorderStyle = BorderStyle.None,
            };

            // The base control is added before Create so that it is already in the dialog when the
            // grid is built.
            Controls.AddRange(new Control[] { grid.BaseControl });

            grid.Create(null, StockLayout.ListView);
            // The grid reads its rows from the view data passed to the constructor. The columns
            // below are added in the order the view data is expected to supply values.
            grid.Body.GridData = m_DcbExtensionVersionViewData;

            grid.AddColumn(new MultiLanguageString(Resources.DcbExtensionVersionsDialog_NameCaption), null);
            // Each width applies to the column just added. The five widths total 750 px, which
            // fits within the 775 px grid.
            grid.Body.Columns[grid.Body.Columns.Count - 1].Width = 230;

            grid.AddColumn(new MultiLanguageString(Resources.DcbExtensionVersionsDialog_OnlineVersionCaption), null);
            grid.Body.Columns[grid.Body.Columns.Count - 1].Width = 90;

            grid.AddColumn(new MultiLanguageString(Resources.DcbExtensionVersionsDialog_OnlineMinSINAMICSVersionCaption), null);
            grid.Body.Columns[grid.Body.Columns.Count - 1].Width = 170;

            grid.AddColumn(new MultiLanguageString(Resources.DcbExtensionVersionsDialog_OfflineVersionCaption), null);
            grid.Body.Columns[grid.Body.Columns.Count - 1].Width = 90;

            grid.AddColumn(new MultiLanguageString(Resources.DcbExtensionVersionsDialog_OfflineMinSINAMICSVersionCaption), null);
            grid.Body.Columns[grid.Body.Columns.Count - 1].Width = 170;

            grid.AllowDrag = false;
            grid.AllowDrop = false;

            grid.DoOperation();

            return grid;
        }

        /// <summary>
        /// Creates a label.
        /// </summary>
        /// <param name="text">The label text.</param>
        /// <param name="font">The font.</param>
        /// <param name="x">The location in X axis.</param>
        /// <param name="y">The location in Y axis.</param>
        /// <param name="name">The name.</param>
        /// <returns>
        /// The created label.
        /// </returns>
        private Label CreateLabel(MultiLanguageString text, Font font, int x = 0, int y = 0, string name = "DcbExtensionversionaVieLabel")
        {
            const int marginToTop = 5;
            const int dialogWidth = 780;
            const int marginToLeft = 5;

            const int height = 22;
            int locationY = y + marginToTop;
            int locationX = x + marginToLeft;

            return new Label
            {
                Text = text.ToString(),
                Location = new Point(locationX, locationY),
                Size = new Size(dialogWidth - (2 * locationX), height),
                AccessibleName = name,
                Name = name,
                Font = font,
            };
        }

        /// <summary>
        /// Called when OK button is pressed. Invokes ButtonOkClick event and closes the dialog.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="e">Event arguments.</param>
        private void OnOkButtonClick(object sender, EventArgs e)
        {
            // Subscribers run before the dialog closes, so they can still read its state.
            ButtonOkClick?.Invoke(sender, e);

            Close();
        }
    }
}
