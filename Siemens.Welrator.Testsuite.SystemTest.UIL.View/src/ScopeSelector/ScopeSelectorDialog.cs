using System;
using System.Windows.Forms;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.UI.Controls;
using Siemens.Automation.UI.Win32.FolderSelection;
using Siemens.Welrator.Testsuite.Base.UIL.Component.PropertyAdapter;
using Siemens.Welrator.Testsuite.Common.Entity.Semantic;
using Siemens.Welrator.Testsuite.Common.Resources.Enums;
using Siemens.Welrator.Testsuite.Common.Validators;
using Siemens.Welrator.Testsuite.SystemTest.Common;
using Siemens.Welrator.Testsuite.SystemTest.UIL.View.Utility;
using Label = Siemens.Automation.UI.Controls.Label;
using RadioButton = Siemens.Automation.UI.Controls.RadioButton;
using TextBox = Siemens.Automation.UI.Controls.TextBox;
using UserControl = Siemens.Automation.UI.Controls.UserControl;
using StringResources = Siemens.Welrator.Testsuite.SystemTest.Common.StringResources;

namespace Siemens.Welrator.Testsuite.SystemTest.UIL.View.ScopeSelector
{
    /// <summary>
    /// Control for setting OPC address and optional test scope folder path.
    /// </summary>
    internal class ScopeSelectorDialog : UserControl
    {
        private const int SmallMargin = 3;
        private const int MediumMargin = 10;
        private Label m_ServerAddressLabel;
        private Label m_FolderPathLabel;
        private TextBox m_OpcuaServerAddressText;
        private TextBox m_ServerAddressTextBox;
        private TextBox m_FolderPathTextBox;
        private RadioButton m_RenrebexServerRadioButton;
        private RadioButton m_UserDefinedServerRadioButton;
        private TextBoxFacade m_ServerAddressTextBoxFacade;
        private TextBoxFacade m_FolderPathTextBoxFacade;

        /// <summary>
        /// Initializes a new instance of the <see cref="ScopeSelectorDialog"/> class.
        /// </summary>
        /// <param name="initialValue">The initial value of the <see cref="ScopeSelectorDialog"/>.</param>
        public ScopeSelectorDialog(ScopeData initialValue)
        {
            // The null check runs before any control is built, so a null argument leaves no
            // half-built control behind.
            if (initialValue == null)
            {
                throw new ArgumentNullException("initialValue");
            }

            // InitializeComponent must run first, because RegisterEvents attaches to the text
            // boxes it creates and InitializeDefaultValues writes to the facades it creates.
            InitializeComponent();
            RegisterEvents();

            InitializeDefaultValues(initialValue);
        }

        /// <summary>
        /// Releases the unmanaged resources used by this
        /// <see cref="ScopeSelectorDialog"/> and optionally releases the
        /// managed resources.
        /// </summary>
        /// <param name="disposing">
        /// True to release both managed and unmanaged resources; false to release
        /// only unmanaged resources.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            // Handlers are detached only on the managed path; on the finalizer path the child
            // controls may already be gone.
            if (disposing)
            {
                UnRegisterEvents();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Gets the property adapters of this dialog.
        /// </summary>
        /// <returns>The Property Adapters of this dialog.</returns>
        public IPropertyAdapter[] GetPropertyAdapters()
        {
            // The server address adapter comes first and the folder path adapter second.
            return new[]
            {
                m_ServerAddressTextBoxFacade.Adapter,
                m_FolderPathTextBoxFacade.Adapter,
            };
        }

        /// <summary>
        /// Gets the scope data.
        /// </summary>
        /// <param name="systemTestcaseId">The system test case identifier.</param>
        /// <returns>The scope data.</returns>
        public ScopeData GetScopeData(string systemTestcaseId)
        {
            // The folder text loses its left-to-right embedding character and is then trimmed; the
            // null-conditional lets a null result pass through instead of throwing. The address
            // gets its scheme back through GetFullOpcuaAddress.
            return new ScopeData(
                systemTestcaseId,
                GetFullOpcuaAddress(),
                FolderPathUtility.RemoveLeftToRightEmbeddingUnicodeCharacter(m_FolderPathTextBox.Text)?.Trim(),
                GetSelectedServerInterface());
        }

        /// <summary>
        /// Layout is suspended while the three Organize methods run. Their order matters: the
        /// folder controls are placed from the server label's position, and the radio buttons from
        /// the folder label's.
        /// </summary>
        private void InitializeComponent()
        {
            m_ServerAddressLabel = new Label();
            m_FolderPathLabel = new Label();
            m_ServerAddressTextBox = new TextBox();
            m_FolderPathTextBox = new TextBox();
            m_OpcuaServerAddressText = new TextBox();
            m_RenrebexServerRadioButton = new RadioButton();
            m_UserDefinedServerRadioButton = new RadioButton();

            SuspendLayout();
            OrganizeServerAddressControls();
            OrganizeFolderPathControls();
            OrganizeServerControls();

            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = System.Drawing.SystemColors.Control;
            Name = "ScopeSelectorDialog";
            Size = new System.Drawing.Size(450, 330);
            ResumeLayout(false);
        }

        private void OrganizeServerAddressControls()
        {
            // ServerAddressLabel
            m_ServerAddressLabel.Size = new System.Drawing.Size(90, 20);
            // With a margin of 10 and a 90-wide label, the scheme box starts at X = 10 + 90 + 3 =
            // 103, and the address box at 103 + 80 = 183.
            m_ServerAddressLabel.Location = new System.Drawing.Point(MediumMargin, 20);
            m_ServerAddressLabel.Name = "ServerAddressLabel";
            m_ServerAddressLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            m_ServerAddressLabel.MultiLanguageText = new MultiLanguageString(StringResources.Scope.ServerAddressLabel);

            // OpcuaServerAddressText
            m_OpcuaServerAddressText.Location = new System.Drawing.Point(
                m_ServerAddressLabel.Location.X + m_ServerAddressLabel.Width + SmallMargin,
                m_ServerAddressLabel.Location.Y);
            m_OpcuaServerAddressText.Name = "OpcuaServerAddressText";
            m_OpcuaServerAddressText.Size = new System.Drawing.Size(80, 20);
            m_OpcuaServerAddressText.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            m_OpcuaServerAddressText.Text = "opc.tcp://";
            m_OpcuaServerAddressText.ReadOnly = true;
            m_OpcuaServerAddressText.TabStop = false;

            // ServerAddressTextBox
            m_ServerAddressTextBox.Location = new System.Drawing.Point(
                m_OpcuaServerAddressText.Location.X + m_OpcuaServerAddressText.Width,
                m_ServerAddressLabel.Location.Y);
            m_ServerAddressTextBox.Name = "TargetDeviceTextBox";
            m_ServerAddressTextBox.Size = new System.Drawing.Size(250, 20);
            m_ServerAddressTextBox.TabIndex = 2;
            m_ServerAddressTextBox.ShouldValidateValue = true;
            m_ServerAddressTextBox.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
                            | AnchorStyles.Right)));
            // The adapter holds the address without its scheme, defaults to an empty string and is
            // checked by OpcuaServerAddressUiValidator. ShouldValidateValue enables that check on
            // the text box.
            m_ServerAddressTextBoxFacade = new TextBoxFacade(m_ServerAddressTextBox)
            {
                Adapter = new BasePropertyAdapter<string>(
                                                                "ServerAddress",
                                                                string.Empty,
                                                                null,
                                                                null,
                                                                new OpcuaServerAddressUiValidator(), null, null)
            };

            // The scheme box and the address box touch with no gap, so together they read as one
            // address field.
            Controls.Add(m_OpcuaServerAddressText);
            Controls.Add(m_ServerAddressLabel);
            Controls.Add(m_ServerAddressTextBox);
        }

        private void OrganizeFolderPathControls()
        {
            // FolderPathLabel
            m_FolderPathLabel.Location = new System.Drawing.Point(
                m_ServerAddressLabel.Location.X,
                m_ServerAddressLabel.Location.Y + m_ServerAddressLabel.Height + MediumMargin);
            // The 170-wide label puts the folder box at X = 10 + 170 + 3 = 183, lined up with the
            // address box. Both boxes are anchored right, so they widen with the control. The
            // label sits at Y = 20 + 20 + 10 = 50.
            m_FolderPathLabel.Size = new System.Drawing.Size(170, 20);
            m_FolderPathLabel.Name = "FolderPathLabel";
            m_FolderPathLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            m_FolderPathLabel.MultiLanguageText = new MultiLanguageString(StringResources.Scope.TargetPathLabel);

            // FolderPathTextBox
            m_FolderPathTextBox.Location = new System.Drawing.Point(
                m_FolderPathLabel.Location.X + m_FolderPathLabel.Width + SmallMargin,
                m_FolderPathLabel.Location.Y);
            m_FolderPathTextBox.Name = "FolderPathTextBox";
            m_FolderPathTextBox.Size = new System.Drawing.Size(250, 20);
            m_FolderPathTextBox.TabIndex = 3;
            m_FolderPathTextBox.AllowDrop = true;
            m_FolderPathTextBox.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
                            | AnchorStyles.Right)));
            // The folder-selection editor style gives the box a drop-down button, whose DropDown
            // event opens the folder browser in OnFolderPathBrowseButtonClick.
            m_FolderPathTextBox.TypeEditorStyle = TextBoxEditorStyle.FolderSelection;
            m_FolderPathTextBoxFacade = new TextBoxFacade(m_FolderPathTextBox)
            {
                Adapter = new BasePropertyAdapter<string>("FolderPath", string.Empty, null, null, new FolderPathUiValidator(), null, null)
            };

            Controls.Add(m_FolderPathLabel);
            Controls.Add(m_FolderPathTextBox);
        }

        private void OrganizeServerControls()
        {
            // The radio buttons sit at X 25, the first at Y = 50 + 20 + 10 = 80 and the second at
            // 80 + 20 + 3 = 103. Tab order runs through both radio buttons (0, 1), then the
            // address (2) and the folder (3); the scheme box is left out of it.
            m_UserDefinedServerRadioButton = new RadioButton();
            m_UserDefinedServerRadioButton.Name = "UserDefinedServerRadioButton";
            m_UserDefinedServerRadioButton.Size = new System.Drawing.Size(200, 20);
            m_UserDefinedServerRadioButton.Location = new System.Drawing.Point(25, m_FolderPathLabel.Location.Y + m_FolderPathLabel.Height + MediumMargin);
            m_UserDefinedServerRadioButton.MultiLanguageText = new MultiLanguageString(StringResources.Scope.UserDefinedRadioButtonText);
            m_UserDefinedServerRadioButton.TabIndex = 0;

            m_RenrebexServerRadioButton = new RadioButton();
            m_RenrebexServerRadioButton.Name = "RenrebexServerRadioButton";
            m_RenrebexServerRadioButton.Size = new System.Drawing.Size(200, 20);
            m_RenrebexServerRadioButton.Location = new System.Drawing.Point(
                m_UserDefinedServerRadioButton.Location.X,
                m_UserDefinedServerRadioButton.Location.Y + m_UserDefinedServerRadioButton.Height + SmallMargin);
            m_RenrebexServerRadioButton.MultiLanguageText = new MultiLanguageString(StringResources.Scope.WelratorRadioButtonText);
            m_RenrebexServerRadioButton.TabIndex = 1;

            Controls.Add(m_RenrebexServerRadioButton);
            Controls.Add(m_UserDefinedServerRadioButton);
        }

        /// <summary>
        /// The handlers attached here must match those detached in UnRegisterEvents one for one.
        /// </summary>
        private void RegisterEvents()
        {
            m_ServerAddressTextBox.TextChanged += new EventHandler(OnServerAddressTextChanged);
            m_FolderPathTextBox.DropDown += new TextBoxDropDownEventHandler(OnFolderPathBrowseButtonClick);
            m_FolderPathTextBox.TextChanged += new EventHandler(OnFolderPathTextChanged);
        }

        private void InitializeDefaultValues(ScopeData initialValue)
        {
            m_ServerAddressTextBoxFacade.Adapter.PropertyValue = RemoveOpcuaProtocolFromAddress(initialValue.OpcuaAddress);
            m_FolderPathTextBoxFacade.Adapter.PropertyValue = initialValue.TargetLocation;
            SetServerInterface(initialValue.ServerInterfaceType);
        }

        private string RemoveOpcuaProtocolFromAddress(string fullOpcuaAddress)
        {
            // Replace removes every occurrence of the scheme anywhere in the string, not just a
            // leading one.
            return fullOpcuaAddress.Replace("opc.tcp://", string.Empty);
        }

        private void SetServerInterface(ServerInterface serverInterface)
        {
            // Only Welrator and UserDefined are accepted. Any other value throws, so a ScopeData
            // holding one makes the constructor fail.
            switch (serverInterface)
            {
                case ServerInterface.Welrator:
                    m_RenrebexServerRadioButton.Checked = true;
                    break;
                case ServerInterface.UserDefined:
                    m_UserDefinedServerRadioButton.Checked = true;
                    break;
                default:
                    throw new ArgumentOutOfRangeException("serverInterface");
            }
        }

        private string GetFullOpcuaAddress()
        {
            // An empty or whitespace-only entry yields an empty string rather than the bare
            // scheme.
            if (string.IsNullOrWhiteSpace(m_ServerAddressTextBox.Text))
            {
                return string.Empty;
            }

            return "opc.tcp://" + m_ServerAddressTextBox.Text;
        }

        /// <summary>
        /// Any state other than the Welrator button being checked maps to UserDefined, including
        /// neither button checked.
        /// </summary>
        private ServerInterface GetSelectedServerInterface()
        {
            if (m_RenrebexServerRadioButton.Checked)
            {
                return ServerInterface.Welrator;
            }

            return ServerInterface.UserDefined;
        }

        private void OnServerAddressTextChanged(object sender, EventArgs e)
        {
            // Every text change pushes the raw text into the adapter, which keeps the adapter in
            // step with what was typed.
            m_ServerAddressTextBoxFacade.Adapter.PropertyValue = m_ServerAddressTextBox.Text;
        }

        private void OnFolderPathTextChanged(object sender, EventArgs e)
        {
            m_FolderPathTextBoxFacade.Adapter.PropertyValue = m_FolderPathTextBox.Text;
        }

        private void OnFolderPathBrowseButtonClick(object sender, DropDownDialogEventArgs e)
        {
            // The using block disposes the browser once it closes, whatever the user picked.
            using (var browser = new FolderSelectionDialog())
            {
                var validator = new FolderPathValidator();
                // The current path is preselected only if FolderPathValidator accepts it;
                // otherwise the browser opens at its own default location.
                if (validator.Validate(m_FolderPathTextBox.Text) == FolderPathValidationResult.Ok)
                {
                    browser.SelectedPath = m_FolderPathTextBox.Text;
                }

                browser.SetTitle(StringResources.Scope.FolderSelectionDialogHeader);
                // Only an OK result writes the chosen path, and it goes to the adapter rather than
                // straight to the text box. A cancel leaves the existing path unchanged.
                if (browser.ShowDialog(null) == DialogResult.OK)
                {
                    m_FolderPathTextBoxFacade.Adapter.PropertyValue = browser.SelectedPath;
                }
            }
        }

        private void UnRegisterEvents()
        {
            // Removing a freshly created delegate works because delegates compare equal when their
            // target and method match.
            m_ServerAddressTextBox.TextChanged -= new EventHandler(OnServerAddressTextChanged);
            m_FolderPathTextBox.DropDown -= new TextBoxDropDownEventHandler(OnFolderPathBrowseButtonClick);
            m_FolderPathTextBox.TextChanged -= new EventHandler(OnFolderPathTextChanged);
        }
    }
}
