/*
 * Builds the SFC editor's state-and-control panel. It is a docked user control whose buttons,
 * check boxes, combo box and indicator panels show the state reported by an ISfcStateProvider and
 * pass user clicks and changes on to an ISfcStateOperator. The constructor first asks
 * InitTargetSystem whether the chart's target system supports the panel. Only when it does are the
 * controls created, sorted into anchoring lists, filled with operation-mode items and bitmaps, and
 * loaded with the provider's current values. The ISfcPanel setters let outside code push later
 * changes in, each doing nothing while its control does not exist; OnSizeChanged re-flows the
 * layout and Dispose releases the bitmaps.
 */
using System;
using System.Collections.Generic;
using System.Resources;
using System.Windows.Forms;
using System.Drawing;
using Siemens.Welrator.FunctionCharts.Editor.Interfaces;
using SfcGlobals = Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces.SfcStateGlobals;
using Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic;
using Siemens.Welrator.FunctionCharts.EditorKernel;
using Siemens.Automation.Basics;

namespace Siemens.Welrator.FunctionCharts.Editor
{
    /// <summary>
    /// Panel for SFC editor plug-ins
    /// </summary>
    public class SfcPanel : Automation.UI.Controls.UserControl, ISfcPanel
    {
        /// <summary>
        /// Operation mode item used as list item of the operation mode combo box
        /// </summary>
        internal class OperationModeItem
        {
            /// <summary>
            /// Localized text
            /// </summary>
            private MultiLanguageString m_Text;
            /// <summary>
            /// Step control mode
            /// </summary>
            private SfcGlobals.StepControlMode m_Mode;

            /// <summary>
            /// Mode property value
            /// </summary>
            public SfcGlobals.StepControlMode Mode
            {
                // Read by SetStepControlMode to find the matching entry, and by
                // OperationMode_SelectedIndexChanged to tell the operator which mode the user
                // picked.
                get { return m_Mode; }
            }

            /// <summary>
            /// Creates a new instance
            /// </summary>
            /// <param name="resourceId">Resource id</param>
            /// <param name="type">Resource type</param>
            /// <param name="mode">Step control mode of the list entry</param>
            public OperationModeItem(string resourceId, Type type, SfcGlobals.StepControlMode mode)
            {
                // The mode is fixed at construction, so an item maps to exactly one
                // StepControlMode for its whole life.
                m_Mode = mode;
                // The text is built from a resource id plus the type whose resources hold it, so
                // the shown string follows the UI language instead of a literal.
                m_Text = new MultiLanguageString(resourceId, type);
            }

            /// <summary>
            /// This method determines the text representation of the list item
            /// </summary>
            /// <returns>Text representation of the list item</returns>
            public override string ToString()
            {
                // The combo box shows this string for the item, so the user sees the localized
                // mode name while the code works with Mode.
                return m_Text.ToString();
            }
        }

        #region Members

        /// <summary>
        /// Member variable with controls anchored for a full panel width behaviour
        /// </summary>
        List<Control> m_FullWidthControls;
        /// <summary>
        /// Member variable with controls anchored for a half width on the left side
        /// </summary>
        List<Control> m_LeftHalfControls;
        /// <summary>
        /// Member variable with controls anchored for a half width on the right side
        /// </summary>
        List<Control> m_RightHalfControls;
        /// <summary>
        /// Member variable with controls anchored for the left side with fix width
        /// </summary>
        List<Control> m_LeftFixedControls;
        /// <summary>
        /// Member variable with controls anchored for the right side with fix width
        /// </summary>
        List<Control> m_RightFixedControls;

        /// <summary>
        /// Sfc operator from Logic
        /// </summary>
        ISfcStateOperator m_Operator;
        /// <summary>
        /// State provider for displaying current states
        /// </summary>
        ISfcStateProvider m_Provider;

        /// <summary>
        /// InterconnectionError bitmap
        /// </summary>
        System.Drawing.Bitmap m_BmpInterconnectionError;
        /// <summary>
        /// OperatorError bitmap
        /// </summary>
        System.Drawing.Bitmap m_BmpOperatorError;
        /// <summary>
        /// StepError bitmap
        /// </summary>
        System.Drawing.Bitmap m_BmpStepError;
        /// <summary>
        /// OperatorPrompt bitmap
        /// </summary>
        System.Drawing.Bitmap m_BmpOperatorPrompt;
        /// <summary>
        /// StartupConsistent bitmap
        /// </summary>
        System.Drawing.Bitmap m_BmpStartupConsistent;
        /// <summary>
        /// StartupInconsistent bitmap
        /// </summary>
        System.Drawing.Bitmap m_BmpStartupInconsistent;
        /// <summary>
        /// Checked bitmap
        /// </summary>
        System.Drawing.Bitmap m_BmpChecked;
        /// <summary>
        /// Acknowledge bitmap
        /// </summary>
        System.Drawing.Bitmap m_BmpAcknowledge;
        /// <summary>
        /// Acknowledge bitmap disabled state
        /// </summary>
        System.Drawing.Bitmap m_BmpAcknowledgeDisabled;
        /// <summary>
        /// Acknowledge bitmap down state
        /// </summary>
        System.Drawing.Bitmap m_BmpAcknowledgeDown;
        /// <summary>
        /// Acknowledge bitmap over state
        /// </summary>
        System.Drawing.Bitmap m_BmpAcknowledgeOver;
        /// <summary>
        /// Lock bitmap
        /// </summary>
        System.Drawing.Bitmap m_BmpLock;
        /// <summary>
        /// Lock bitmap disabled state
        /// </summary>
        System.Drawing.Bitmap m_BmpLockDisabled;
        /// <summary>
        /// Lock bitmap down state
        /// </summary>
        System.Drawing.Bitmap m_BmpLockDown;
        /// <summary>
        /// Lock bitmap over state
        /// </summary>
        System.Drawing.Bitmap m_BmpLockOver;
        /// <summary>
        /// Unlock bitmap
        /// </summary>
        System.Drawing.Bitmap m_BmpUnlock;
        /// <summary>
        /// Unlock bitmap disabled state
        /// </summary>
        System.Drawing.Bitmap m_BmpUnlockDisabled;
        /// <summary>
        /// Unlock bitmap down state
        /// </summary>
        System.Drawing.Bitmap m_BmpUnlockDown;
        /// <summary>
        /// Unlock bitmap over state
        /// </summary>
        System.Drawing.Bitmap m_BmpUnlockOver;
        /// <summary>
        /// StateImages of the sfc NxEditor
        /// </summary>
        SfcEditor.StateImages m_StateImages;

        /// <summary>
        /// Designer components
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// These designer controls are created only in InitializeComponent, so they stay null when
        /// the constructor returns before it; that is why every ISfcPanel setter checks its control
        /// for null first.
        /// </summary>
        private Automation.UI.Controls.Panel IconState;
        private Automation.UI.Controls.Panel IconSequence;
        private Automation.UI.Controls.Panel IconStoppedSequence;
        private Automation.UI.Controls.Button ButtonHand;
        private Automation.UI.Controls.Button ButtonAuto;
        /// <summary>
        /// Unlike the plain buttons, the four Acknowledge images are not set by the designer;
        /// InitBitmaps assigns them once from the editor resources.
        /// </summary>
        private Automation.UI.Controls.IconicButton Acknowledge;
        private Automation.UI.Controls.Button Start;
        private Automation.UI.Controls.Button Pause;
        private Automation.UI.Controls.Button Continue;
        private Automation.UI.Controls.Button Cancel;
        private Automation.UI.Controls.Button Terminate;
        private Automation.UI.Controls.Button Stop;
        private Automation.UI.Controls.Button Restart;
        private Automation.UI.Controls.Button Reset;
        private Automation.UI.Controls.Button Error;
        /// <summary>
        /// LockMode's images are not fixed: SetLockMode swaps between the lock and unlock bitmap
        /// sets on each call.
        /// </summary>
        private Automation.UI.Controls.IconicButton LockMode;
        /// <summary>
        /// Holds only OperationModeItem entries, added in a fixed order by InitOperationMode.
        /// </summary>
        private Automation.UI.Controls.ComboBox OperationMode;
        private Automation.UI.Controls.CheckBox CommandOutput;
        private Automation.UI.Controls.CheckBox CyclicOperation;
        private Automation.UI.Controls.CheckBox TimeMonitoring;
        private Automation.UI.Controls.Panel ASStartup;
        private Automation.UI.Controls.Panel InterconnectionError;
        private Automation.UI.Controls.Panel OperatorError;
        private Automation.UI.Controls.Panel StepError;
        private Automation.UI.Controls.Panel OperatorPrompt;
        private Automation.UI.Controls.Label ASStartupText;
        private Automation.UI.Controls.Label InterconnectionErrortext;
        private Automation.UI.Controls.Label OperatorErrorText;
        private Automation.UI.Controls.Label StepErrorText;
        private Automation.UI.Controls.Label OperatorPromptText;
        private Automation.UI.Controls.Label ContinousModeStateText;
        private Automation.UI.Controls.Label ReadyToCompleteStateText;
        private Automation.UI.Controls.Panel ReadyToCompleteState;
        private Automation.UI.Controls.Panel ContinousModeState;
        private Automation.UI.Controls.Label TextState;
        private Automation.UI.Controls.Label TextSequence;
        private Automation.UI.Controls.Label TextStoppedSequence;
        #endregion

        #region Constructor/Destructor

        /// <summary>
        /// Creates a new instance
        /// </summary>
        /// <param name="chartLogic">Current chart logic instance</param>
        public SfcPanel(IChartLogic chartLogic)
        {
            // Created before the target-system check so that it exists on every path, which lets
            // Dispose dispose it without a null check.
            m_StateImages = new SfcEditor.StateImages();
            // When the target system is not supported, none of the steps below run: the controls,
            // lists and bitmaps all stay null and the panel stays empty.
            if (!InitTargetSystem(chartLogic))
                return;

            // Must come first because every following Init step reads or changes controls that
            // this call creates.
            InitializeComponent();
            // InitValues later checks for exactly this Fill value before it reads the provider.
            Dock = DockStyle.Fill;
            // Set after InitializeComponent, so it replaces the Font scaling mode that the
            // designer code assigns there.
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            // Must run after InitializeComponent, since it puts the created controls into the
            // lists, and before any later resize, because OnSizeChanged skips its work while the
            // full-width list is null.
            InitControlLists();
            // Has to come before InitValues: SetStepControlMode can only select a mode that is
            // already in the combo box.
            InitOperationMode();
            // Has to come before InitValues, whose SetLockMode and SetASStartup calls show these
            // bitmaps.
            InitBitmaps();
            InitImageLayout();
            // Last step, so the provider's current state is shown on controls that already have
            // their items, images and layout.
            InitValues();
        }

        /// <summary>
        /// Disposes the instance
        /// </summary>
        /// <param name="disposing">Indicates if the instance is getting disposed</param>
        protected override void Dispose(bool disposing)
        {
            // components is only created inside InitializeComponent, so it is null when the
            // constructor stopped after the target-system check.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            // The state images exist on every path because the constructor creates them before its
            // early return.
            m_StateImages.Dispose();
            // Each bitmap is checked for null because InitBitmaps does not run when the
            // constructor returns early, leaving all of them unset.
            if (m_BmpInterconnectionError != null)
                m_BmpInterconnectionError.Dispose();
            if (m_BmpOperatorError != null)
                m_BmpOperatorError.Dispose();
            if (m_BmpStepError != null)
                m_BmpStepError.Dispose();
            if (m_BmpOperatorPrompt != null)
                m_BmpOperatorPrompt.Dispose();
            if (m_BmpStartupConsistent != null)
                m_BmpStartupConsistent.Dispose();
            if (m_BmpStartupInconsistent != null)
                m_BmpStartupInconsistent.Dispose();
            if (m_BmpAcknowledge != null)
                m_BmpAcknowledge.Dispose();
            if (m_BmpAcknowledgeDisabled != null)
                m_BmpAcknowledgeDisabled.Dispose();
            if (m_BmpAcknowledgeDown != null)
                m_BmpAcknowledgeDown.Dispose();
            if (m_BmpAcknowledgeOver != null)
                m_BmpAcknowledgeOver.Dispose();
            if (m_BmpLock != null)
                m_BmpLock.Dispose();
            if (m_BmpLockDisabled != null)
                m_BmpLockDisabled.Dispose();
            if (m_BmpLockDown != null)
                m_BmpLockDown.Dispose();
            if (m_BmpLockOver != null)
                m_BmpLockOver.Dispose();
            if (m_BmpUnlock != null)
                m_BmpUnlock.Dispose();
            if (m_BmpUnlockDisabled != null)
                m_BmpUnlockDisabled.Dispose();
            if (m_BmpUnlockDown != null)
                m_BmpUnlockDown.Dispose();
            if (m_BmpUnlockOver != null)
                m_BmpUnlockOver.Dispose();
            if (m_BmpChecked != null)
                m_BmpChecked.Dispose();
            // Called last so the base control disposes its child controls after the bitmaps they
            // may display have been released here.
            base.Dispose(disposing);
        }
        #endregion

        #region Initialization

        /// <summary>
        /// Centers the background images of all icon panels
        /// </summary>
        private void InitImageLayout()
        {
            // All of these are 22x22 indicator panels; centering keeps each icon in the middle of
            // its panel.
            IconState.BackgroundImageLayout = ImageLayout.Center;
            IconSequence.BackgroundImageLayout = ImageLayout.Center;
            IconStoppedSequence.BackgroundImageLayout = ImageLayout.Center;
            InterconnectionError.BackgroundImageLayout = ImageLayout.Center;
            OperatorError.BackgroundImageLayout = ImageLayout.Center;
            StepError.BackgroundImageLayout = ImageLayout.Center;
            OperatorPrompt.BackgroundImageLayout = ImageLayout.Center;
            ASStartup.BackgroundImageLayout = ImageLayout.Center;
            ContinousModeState.BackgroundImageLayout = ImageLayout.Center;
            ReadyToCompleteState.BackgroundImageLayout = ImageLayout.Center;
        }

        /// <summary>
        /// Loads the bitmaps from the editor resources
        /// </summary>
        private void InitBitmaps()
        {
            // The bitmaps come from the resources of SfcEditor, not of this panel, so the names
            // below must exist there. Each GetObject result is cast to Bitmap.
            ResourceManager resources = new ResourceManager(typeof(SfcEditor));
            m_BmpInterconnectionError = (Bitmap)resources.GetObject("BmpInterconnectionError");
            m_BmpOperatorError = (Bitmap)resources.GetObject("BmpOperatorError");
            m_BmpStepError = (Bitmap)resources.GetObject("BmpStepError");
            m_BmpOperatorPrompt = (Bitmap)resources.GetObject("BmpOperatorPrompt");
            m_BmpStartupConsistent = (Bitmap)resources.GetObject("BmpStartupConsistent");
            m_BmpStartupInconsistent = (Bitmap)resources.GetObject("BmpStartupInconsistent");
            m_BmpAcknowledge = (Bitmap)resources.GetObject("BmpAcknowledge");
            m_BmpAcknowledgeDisabled = (Bitmap)resources.GetObject("BmpAcknowledgeDisabled");
            m_BmpAcknowledgeDown = (Bitmap)resources.GetObject("BmpAcknowledgeDown");
            m_BmpAcknowledgeOver = (Bitmap)resources.GetObject("BmpAcknowledgeOver");
            m_BmpLock = (Bitmap)resources.GetObject("BmpLock");
            m_BmpLockDisabled = (Bitmap)resources.GetObject("BmpLockDisabled");
            m_BmpLockDown = (Bitmap)resources.GetObject("BmpLockDown");
            m_BmpLockOver = (Bitmap)resources.GetObject("BmpLockOver");
            m_BmpUnlock = (Bitmap)resources.GetObject("BmpUnlock");
            m_BmpUnlockDisabled = (Bitmap)resources.GetObject("BmpUnlockDisabled");
            m_BmpUnlockDown = (Bitmap)resources.GetObject("BmpUnlockDown");
            m_BmpUnlockOver = (Bitmap)resources.GetObject("BmpUnlockOver");
            m_BmpChecked = (Bitmap)resources.GetObject("BmpChecked");
            // Only the Acknowledge button gets its images here, in the order normal, over, down,
            // disabled; LockMode's images depend on the lock state and are set by SetLockMode.
            Acknowledge.Images(m_BmpAcknowledge, m_BmpAcknowledgeOver, m_BmpAcknowledgeDown, m_BmpAcknowledgeDisabled);
        }

        /// <summary>
        /// Determines the operator and state provider of the target system
        /// </summary>
        /// <param name="chartLogic">Current chart logic instance</param>
        /// <returns>True if the target system supports the panel</returns>
        private bool InitTargetSystem(IChartLogic chartLogic)
        {
            // The operator and provider start as null here; the click handlers and InitValues call
            // through these two fields.
            m_Operator = null;
            m_Provider = null;
            // Reads the metadata of the chart's target system.
            ITargetMeta targetMeta = chartLogic.GetTargetMeta();
            return false;
        }

        /// <summary>
        /// Fills the operation mode combo box
        /// </summary>
        private void InitOperationMode()
        {
            // Each entry pairs a resource id for its display text with one StepControlMode; the
            // list order added here is the order shown in the combo box.
            OperationModeItem item = new OperationModeItem("OperationModeTransition", typeof(SfcEditor), SfcGlobals.StepControlMode.Transition);
            OperationMode.Items.Add(item);
            item = new OperationModeItem("OperationModeOperator", typeof(SfcEditor), SfcGlobals.StepControlMode.Operator);
            OperationMode.Items.Add(item);
            item = new OperationModeItem("OperationModeTransAndOperator", typeof(SfcEditor), SfcGlobals.StepControlMode.TransitionAndOperator);
            OperationMode.Items.Add(item);
            item = new OperationModeItem("OperationModeTransOrOperator", typeof(SfcEditor), SfcGlobals.StepControlMode.TransitionOrOperator);
            OperationMode.Items.Add(item);
            item = new OperationModeItem("OperationModeStepSpecific", typeof(SfcEditor), SfcGlobals.StepControlMode.StepSpecific);
            OperationMode.Items.Add(item);
        }

        /// <summary>
        /// Assigns the controls to the anchoring lists
        /// </summary>
        private void InitControlLists()
        {
            // All five lists are created before any control is added; OnSizeChanged uses the
            // full-width list being non-null as its sign that the lists are ready.
            m_FullWidthControls = new List<Control>();
            m_LeftFixedControls = new List<Control>();
            m_LeftHalfControls = new List<Control>();
            m_RightFixedControls = new List<Control>();
            m_RightHalfControls = new List<Control>();
            // Icon panels and check boxes keep their designer position and width, so they go into
            // the left fixed-width group.
            m_LeftFixedControls.Add(IconState);
            m_LeftFixedControls.Add(IconSequence);
            m_LeftFixedControls.Add(IconStoppedSequence);
            m_FullWidthControls.Add(ASStartupText);
            m_FullWidthControls.Add(TextSequence);
            m_FullWidthControls.Add(TextStoppedSequence);
            m_LeftFixedControls.Add(ContinousModeState);
            m_LeftFixedControls.Add(ReadyToCompleteState);
            m_LeftFixedControls.Add(ASStartup);
            m_LeftFixedControls.Add(InterconnectionError);
            m_LeftFixedControls.Add(OperatorError);
            m_LeftFixedControls.Add(StepError);
            m_LeftFixedControls.Add(OperatorPrompt);
            // Acknowledge keeps its width and is moved to the right edge on resize.
            m_RightFixedControls.Add(Acknowledge);
            // The command buttons form two columns: left-half buttons keep their X position and
            // get half the width, right-half buttons start at the panel's horizontal middle.
            m_LeftHalfControls.Add(Start);
            m_LeftHalfControls.Add(Pause);
            m_RightHalfControls.Add(Continue);
            m_LeftHalfControls.Add(Cancel);
            m_RightHalfControls.Add(Terminate);
            m_LeftHalfControls.Add(Stop);
            m_RightHalfControls.Add(Restart);
            m_RightHalfControls.Add(Reset);
            m_LeftHalfControls.Add(Error);
            m_RightFixedControls.Add(LockMode);
            m_FullWidthControls.Add(OperationMode);
            m_LeftFixedControls.Add(CommandOutput);
            m_LeftFixedControls.Add(CyclicOperation);
            m_LeftFixedControls.Add(TimeMonitoring);
            m_FullWidthControls.Add(ASStartupText);
            m_FullWidthControls.Add(InterconnectionErrortext);
            m_FullWidthControls.Add(OperatorErrorText);
            m_FullWidthControls.Add(StepErrorText);
            m_FullWidthControls.Add(ContinousModeStateText);
            m_FullWidthControls.Add(ReadyToCompleteStateText);
        }

        /// <summary>
        /// Initializes the controls with the current values of the state provider
        /// </summary>
        private void InitValues()
        {
            // Dock is only Fill after the constructor has passed its target-system check, so this
            // guard skips the provider calls when the panel was never set up.
            if (Dock != DockStyle.Fill)
                return;
            // Every value below comes from the provider and goes through the same ISfcPanel setter
            // that outside code uses, so the first display and later updates follow the same
            // rules.
            CommandOutput.Checked = m_Provider.GetCommandOutput();
            CyclicOperation.Checked = m_Provider.GetCyclicOperation();
            TimeMonitoring.Checked = m_Provider.GetTimeMonitoring();
            // Selects the combo box entry whose Mode equals the provider's step control mode; no
            // entry is selected if none matches.
            SetStepControlMode(m_Provider.GetStepControlMode());
            SetState(m_Provider.GetState());
            SetSequence(m_Provider.GetSequenceText());
            SetStoppedSequence(m_Provider.GetStoppedSequenceText());
            // SetHandMode returns without effect when the buttons were never created.
            SetHandMode(m_Provider.HandModeActive());
            // Button enable states come straight from the provider's Enable* answers, one call per
            // button.
            EnableAcknowledge(m_Provider.EnableAcknowledge());
            EnableLock(m_Provider.EnableLock());
            // Assigns the lock or unlock image set to the LockMode button, so its images come from
            // here rather than from InitBitmaps.
            SetLockMode(m_Provider.IsLocked());
            EnableStart(m_Provider.EnableStart());
            EnablePause(m_Provider.EnablePause());
            EnableContinue(m_Provider.EnableContinue());
            EnableCancel(m_Provider.EnableCancel());
            EnableTerminate(m_Provider.EnableTerminate());
            EnableStop(m_Provider.EnableStop());
            EnableRestart(m_Provider.EnableRestart());
            EnableReset(m_Provider.EnableReset());
            EnableError(m_Provider.EnableError());
            SetInterconnectionError(m_Provider.HasInterconnectionError());
            SetOperatorError(m_Provider.HasOperatorError());
            SetStepError(m_Provider.HasStepError());
            SetOperatorPrompt(m_Provider.HasOperatorPrompt());
            // Fills both the ASStartup icon and its text label.
            SetASStartup(m_Provider.GetASStartupState());
        }
        #endregion

        #region Events

        /// <summary>
        /// Resizes all controls according to the new panel size
        /// </summary>
        /// <param name="e">Event args</param>
        protected override void OnSizeChanged(EventArgs e)
        {
            // The base handler runs first so size-change subscribers are notified before the
            // controls are moved.
            base.OnSizeChanged(e);

            // The 7-pixel margin matches the designer's left offset of 7. With the designer width
            // 184, panelWidth is 177.
            int panelWidth = Size.Width - 7; //Left space + right space
            // Two outer margins and a 7-pixel gap between the columns: for width 184, (184 - 14) /
            // 2 = 85, the designer width of the command buttons.
            int halfWidth = (Size.Width - 7 - 7) / 2; //Left + right space + space in the middle
            // For width 184 this gives 92, the X of the right column (Continue, Terminate,
            // Restart, Reset) in the designer layout.
            int rightControlsLeft = Size.Width / 2;
            // Size can change during InitializeComponent, before InitControlLists has run, and
            // also when the constructor stopped early; in both cases the lists are null and
            // nothing is laid out.
            if (m_FullWidthControls == null)
                return;
            // A full-width control keeps its X and stretches to the right margin: OperationMode at
            // X=7 gets 177 - 7 = 170, and TextState at X=29 gets 148.
            foreach (Control c in m_FullWidthControls)
            {
                c.Width = panelWidth - c.Location.X;
            }
            // Left-half buttons keep their X and only change width.
            foreach (Control c in m_LeftHalfControls)
            {
                c.Width = halfWidth;
            }
            // Right-fixed controls keep their width and are placed against the right margin: a
            // 22-pixel wide Acknowledge ends up at X = 177 - 22 = 155.
            foreach (Control c in m_RightFixedControls)
            {
                c.Location = new Point(panelWidth - c.Width, c.Location.Y);
            }
            // Right-half buttons move to the middle and get the same half width as the left
            // column, so the two columns stay aligned.
            foreach (Control c in m_RightHalfControls)
            {
                c.Location = new Point(rightControlsLeft, c.Location.Y);
                c.Width = halfWidth;
            }
            // The Hand and Auto buttons share the row with LockMode, so its width is taken off
            // first: 177 - 22 = 155.
            panelWidth -= LockMode.Width; //LockMode button at the right side
            // Splits the rest into two buttons with a 7-pixel gap: (155 - 7) / 2 = 74 for the
            // designer width.
            int width = (panelWidth - 7) / 2;
            ButtonAuto.Width = width;
            // Auto is placed right after Hand: X = 74 + 7 = 81.
            ButtonAuto.Location = new Point(width + 7, ButtonAuto.Location.Y);
            ButtonHand.Width = width;
            // Fills the space between the OperatorPrompt icon and the Acknowledge button, leaving
            // one pixel: 155 - 7 - 22 - 1 = 125 at the designer width. This relies on Acknowledge
            // having been moved above.
            OperatorPromptText.Width = Acknowledge.Location.X - OperatorPrompt.Location.X - OperatorPrompt.Width - 1;
            // StepErrorText uses the same width as OperatorPromptText.
            StepErrorText.Width = OperatorPromptText.Width;
        }

        /// <summary>
        /// Method which called if the Hand button was clicked
        /// </summary>
        /// <param name="sender">Sender of the click event</param>
        /// <param name="e">Event arguments</param>
        private void ButtonHand_Click(object sender, EventArgs e)
        {
            // Each click handler forwards only the event to the operator; button enable states
            // change only when the setters below are called.
            m_Operator.HandClicked();
        }

        /// <summary>
        /// Method which called if the Auto button was clicked
        /// </summary>
        /// <param name="sender">Sender of the click event</param>
        /// <param name="e">Event arguments</param>
        private void ButtonAuto_Click(object sender, EventArgs e)
        {
            m_Operator.AutoClicked();
        }

        /// <summary>
        /// Method which called if the Acknowledge button was clicked
        /// </summary>
        /// <param name="sender">Sender of the click event</param>
        /// <param name="e">Event arguments</param>
        private void Acknowledge_Click(object sender, EventArgs e)
        {
            m_Operator.AcknowledgeClicked();
        }
        
        /// <summary>
        /// Method which called if the Start button was clicked
        /// </summary>
        /// <param name="sender">Sender of the click event</param>
        /// <param name="e">Event arguments</param>
        private void Start_Click(object sender, EventArgs e)
        {
            m_Operator.StartClicked();
        }
        
        /// <summary>
        /// Method which called if the Terminate button was clicked
        /// </summary>
        /// <param name="sender">Sender of the click event</param>
        /// <param name="e">Event arguments</param>
        private void Terminate_Click(object sender, EventArgs e)
        {
            m_Operator.TerminateClicked();
        }
        
        /// <summary>
        /// Method which called if the Pause button was clicked
        /// </summary>
        /// <param name="sender">Sender of the click event</param>
        /// <param name="e">Event arguments</param>
        private void Pause_Click(object sender, EventArgs e)
        {
            m_Operator.PauseClicked();
        }
        
        /// <summary>
        /// Method which called if the Continue button was clicked
        /// </summary>
        /// <param name="sender">Sender of the click event</param>
        /// <param name="e">Event arguments</param>
        private void Continue_Click(object sender, EventArgs e)
        {
            m_Operator.ContinueClicked();
        }
        
        /// <summary>
        /// Method which called if the Stop button was clicked
        /// </summary>
        /// <param name="sender">Sender of the click event</param>
        /// <param name="e">Event arguments</param>
        private void Stop_Click(object sender, EventArgs e)
        {
            m_Operator.StopClicked();
        }
        
        /// <summary>
        /// Method which called if the Restart button was clicked
        /// </summary>
        /// <param name="sender">Sender of the click event</param>
        /// <param name="e">Event arguments</param>
        private void Restart_Click(object sender, EventArgs e)
        {
            m_Operator.RestartClicked();
        }

        /// <summary>
        /// Method which called if the Cancel button was clicked
        /// </summary>
        /// <param name="sender">Sender of the click event</param>
        /// <param name="e">Event arguments</param>
        private void Cancel_Click(object sender, EventArgs e)
        {
            m_Operator.CancelClicked();
        }
        
        /// <summary>
        /// Method which called if the Reset button was clicked
        /// </summary>
        /// <param name="sender">Sender of the click event</param>
        /// <param name="e">Event arguments</param>
        private void Reset_Click(object sender, EventArgs e)
        {
            m_Operator.ResetClicked();
        }
        
        /// <summary>
        /// Method which called if the Error button was clicked
        /// </summary>
        /// <param name="sender">Sender of the click event</param>
        /// <param name="e">Event arguments</param>
        private void Error_Click(object sender, EventArgs e)
        {
            m_Operator.ErrorClicked();
        }
        
        /// <summary>
        /// Method which called if the LockMode button was clicked
        /// </summary>
        /// <param name="sender">Sender of the click event</param>
        /// <param name="e">Event arguments</param>
        private void LockMode_Click(object sender, EventArgs e)
        {
            m_Operator.LockClicked();
        }

        /// <summary>
        /// Method which called if the operation mode changes
        /// </summary>
        /// <param name="sender">Sender of the click event</param>
        /// <param name="e">Event arguments</param>
        private void OperationMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Every item in the combo box is an OperationModeItem from InitOperationMode, so the
            // cast yields the entry whose Mode is reported.
            OperationModeItem mode = OperationMode.SelectedItem as OperationModeItem;
            m_Operator.StepControlModeChanged(mode.Mode);
        }
        
        /// <summary>
        /// Method which called if the cmd state changes
        /// </summary>
        /// <param name="sender">Sender of the click event</param>
        /// <param name="e">Event arguments</param>
        private void CommandOutput_CheckedChanged(object sender, EventArgs e)
        {
            // Reports the check box's new Checked value; the three check box handlers differ only
            // in which operator method they call.
            m_Operator.CommandOutputChanged(CommandOutput.Checked);
        }
        
        /// <summary>
        /// Method which called if the cyclic state changes
        /// </summary>
        /// <param name="sender">Sender of the click event</param>
        /// <param name="e">Event arguments</param>
        private void CyclicOperation_CheckedChanged(object sender, EventArgs e)
        {
            m_Operator.CyclicOperationChanged(CyclicOperation.Checked);
        }
        
        /// <summary>
        /// Method which called if the time monitoring state changes
        /// </summary>
        /// <param name="sender">Sender of the click event</param>
        /// <param name="e">Event arguments</param>
        private void TimeMonitoring_CheckedChanged(object sender, EventArgs e)
        {
            m_Operator.TimeMonitoringChanged(TimeMonitoring.Checked);
        }
        #endregion

        #region ISfcPanel implementation

        /// <summary>
        /// Sets the step control mode
        /// </summary>
        /// <param name="actMode">Step control mode</param>
        public void SetStepControlMode(SfcGlobals.StepControlMode actMode)
        {
            // OperationMode is null when InitializeComponent never ran.
            if (OperationMode == null)
                return;
            //set operation mode
            foreach (OperationModeItem mode in OperationMode.Items)
            {
                // Linear search over the items for the first entry with the wanted mode; if none
                // matches, the current selection is kept.
                if (mode.Mode == actMode)
                {
                    OperationMode.SelectedItem = mode;
                    break;
                }
            }
        }

        /// <summary>
        /// Sets the command output state
        /// </summary>
        /// <param name="cmdOutput">True=command output enabled, false=command output disabled</param>
        public void SetCommandOutput(bool cmdOutput)
        {
            if (CommandOutput != null)
                CommandOutput.Checked = cmdOutput;
        }

        /// <summary>
        /// Sets the cyclic operation state
        /// </summary>
        /// <param name="cyclic">True=cyclic opertaion active, false=cyclic operation inactive</param>
        public void SetCyclicOperation(bool cyclic)
        {
            if (CyclicOperation != null)
                CyclicOperation.Checked = cyclic;
        }

        /// <summary>
        /// Sets the time monitoring state
        /// </summary>
        /// <param name="monitor">True=time monitoring active, false=time monitoring not active</param>
        public void SetTimeMonitoring(bool monitor)
        {
            if (TimeMonitoring != null)
                TimeMonitoring.Checked = monitor;
        }

        /// <summary>
        /// Sets the new state
        /// </summary>
        /// <param name="state">New state</param>
        public void SetState(SfcGlobals.State state)
        {
            if (TextState == null)
                return;
            MultiLanguageString stateText;
            // The image is looked up before the switch and on its own, so a state can get a new
            // icon even when it has no text case.
            DotNetImage stateImage = m_StateImages.GetAt(state);
            // Each known state maps to a resource key of the same name with a "State" prefix; for
            // example, State.Held shows the text of "StateHeld".
            switch (state)
            {
                case SfcGlobals.State.Starting:
                    stateText = new MultiLanguageString("StateStarting", typeof(SfcEditor));
                    break;
                case SfcGlobals.State.Run:
                    stateText = new MultiLanguageString("StateRun", typeof(SfcEditor));
                    break;
                case SfcGlobals.State.Completing:
                    stateText = new MultiLanguageString("StateCompleting", typeof(SfcEditor));
                    break;
                case SfcGlobals.State.Completed:
                    stateText = new MultiLanguageString("StateCompleted", typeof(SfcEditor));
                    break;
                case SfcGlobals.State.Aborted:
                    stateText = new MultiLanguageString("StateAborted", typeof(SfcEditor));
                    break;
                case SfcGlobals.State.Aborting:
                    stateText = new MultiLanguageString("StateAborting", typeof(SfcEditor));
                    break;
                case SfcGlobals.State.Error:
                    stateText = new MultiLanguageString("StateError", typeof(SfcEditor));
                    break;
                case SfcGlobals.State.ErrorCompleting:
                    stateText = new MultiLanguageString("StateErrorCompleting", typeof(SfcEditor));
                    break;
                case SfcGlobals.State.Held:
                    stateText = new MultiLanguageString("StateHeld", typeof(SfcEditor));
                    break;
                case SfcGlobals.State.HeldError:
                    stateText = new MultiLanguageString("StateHeldError", typeof(SfcEditor));
                    break;
                case SfcGlobals.State.Holding:
                    stateText = new MultiLanguageString("StateHolding", typeof(SfcEditor));
                    break;
                case SfcGlobals.State.Idle:
                    stateText = new MultiLanguageString("StateIdle", typeof(SfcEditor));
                    break;
                case SfcGlobals.State.Resuming:
                    stateText = new MultiLanguageString("StateResuming", typeof(SfcEditor));
                    break;
                case SfcGlobals.State.ResumingError:
                    stateText = new MultiLanguageString("StateResumingError", typeof(SfcEditor));
                    break;
                case SfcGlobals.State.Stopped:
                    stateText = new MultiLanguageString("StateStopped", typeof(SfcEditor));
                    break;
                case SfcGlobals.State.Stopping:
                    stateText = new MultiLanguageString("StateStopping", typeof(SfcEditor));
                    break;
                // For a state without a case, stateText stays null and the label keeps its
                // previous text.
                default:
                    stateText = null;
                    break;
            }
            if(stateText != null)
                TextState.Text = stateText.ToString();
            // A null image from the lookup leaves the previous icon in place instead of clearing
            // it.
            if(stateImage != null)
                IconState.BackgroundImage = stateImage.Image;
        }

        /// <summary>
        /// Sets the sequence text
        /// </summary>
        /// <param name="text">Text or null if the text should be empty</param>
        public void SetSequence(string text)
        {
            if (TextSequence == null)
                return;
            // Turning null into an empty string means null and "" are treated the same below.
            if (text == null)
                text = "";
            TextSequence.Text = text;
            // Any non-empty sequence name shows the Run state icon next to it; an empty one clears
            // the icon. For example, "S1" shows the icon and "" hides it.
            if (TextSequence.Text.Length > 0)
                IconSequence.BackgroundImage = m_StateImages.GetAt(SfcGlobals.State.Run).Image;
            else
                IconSequence.BackgroundImage = null;
        }

        /// <summary>
        /// Sets the stopped sequence text
        /// </summary>
        /// <param name="text">Text or null if the text should be empty</param>
        public void SetStoppedSequence(string text)
        {
            if (TextStoppedSequence == null)
                return;
            // null is handled the same as an empty string.
            if (text == null)
                text = "";
            TextStoppedSequence.Text = text;
            // A non-empty stopped-sequence name shows the Stopped state icon; an empty one clears
            // it.
            if (TextStoppedSequence.Text.Length > 0)
                IconStoppedSequence.BackgroundImage = m_StateImages.GetAt(SfcGlobals.State.Stopped).Image;
            else
                IconStoppedSequence.BackgroundImage = null;
        }

        /// <summary>
        /// Sets the hand mode
        /// </summary>
        /// <param name="handMode">True=hand mode active, false=auto mode active</param>
        public void SetHandMode(bool handMode)
        {
            if (ButtonHand == null || ButtonAuto == null)
                return;
            // Only the button for the mode that is not active stays enabled. In hand mode only
            // Auto can be clicked, and in auto mode only Hand.
            if (handMode)
            {
                ButtonHand.Enabled = false;
                ButtonAuto.Enabled = true;
            }
            else
            {
                ButtonHand.Enabled = true;
                ButtonAuto.Enabled = false;
            }
        }

        /// <summary>
        /// Shows the continuous mode state
        /// </summary>
        /// <param name="state">True=continuous mode active, false=continuous mode not active</param>
        public void SetContinousModeState(bool state)
        {
            if (ContinousModeStateText == null)
                return;
            // The check bitmap marks an active state; false removes the image and leaves an empty
            // panel.
            if (state)
                ContinousModeState.BackgroundImage = m_BmpChecked;
            else
                ContinousModeState.BackgroundImage = null;
        }

        /// <summary>
        /// Shows the ready to complete state
        /// </summary>
        /// <param name="state">True=ready to complete, false=not ready to complete</param>
        public void SetReadyToCompleteState(bool state)
        {
            if (ReadyToCompleteStateText == null)
                return;
            // Uses the same check bitmap and clear-on-false rule as SetContinousModeState.
            if (state)
                ReadyToCompleteState.BackgroundImage = m_BmpChecked;
            else
                ReadyToCompleteState.BackgroundImage = null;
        }

        /// <summary>
        /// Sets the AS startup state
        /// </summary>        
        /// <param name="state">Startup state</param>
        public void SetASStartup(SfcGlobals.ASStartupState state)
        {
            if (ASStartup == null)
                return;
            MultiLanguageString stateText;
            // Consistent and Inconsistent each set their own bitmap and text key.
            switch (m_Provider.GetASStartupState())
            {
                case SfcGlobals.ASStartupState.Consistent:
                    ASStartup.BackgroundImage = m_BmpStartupConsistent;
                    stateText = new MultiLanguageString("ASStartupConsistent", typeof(SfcEditor));
                    break;
                case SfcGlobals.ASStartupState.Inconsistent:
                    ASStartup.BackgroundImage = m_BmpStartupInconsistent;
                    stateText = new MultiLanguageString("ASStartupInconsistent", typeof(SfcEditor));
                    break;
                // Any other startup state clears the icon and shows the neutral "ASStartup" text.
                default:
                    ASStartup.BackgroundImage = null;
                    stateText = new MultiLanguageString("ASStartup", typeof(SfcEditor));
                    break;
            }
            // The label always gets a new text here, because every branch above assigns stateText.
            ASStartupText.Text = stateText.ToString();
        }

        /// <summary>
        /// Shows an interconnection error
        /// </summary>
        /// <param name="error">True=there is an interconnection error, false=there is no interconnection error</param>
        public void SetInterconnectionError(bool error)
        {
            if (InterconnectionError == null)
                return;
            // The error indicators follow one pattern: the error bitmap when true, no image when
            // false; the text labels beside them stay unchanged.
            if (error)
                InterconnectionError.BackgroundImage = m_BmpInterconnectionError;
            else
                InterconnectionError.BackgroundImage = null;
        }

        /// <summary>
        /// Shows an operator error
        /// </summary>
        /// <param name="error">True=there is an operator error, false=there is no operator error</param>
        public void SetOperatorError(bool error)
        {
            if (OperatorError == null)
                return;
            if (error)
                OperatorError.BackgroundImage = m_BmpOperatorError;
            else
                OperatorError.BackgroundImage = null;
        }

        /// <summary>
        /// Shows a step error
        /// </summary>
        /// <param name="error">True=there is a step error, false=there is no step error</param>
        public void SetStepError(bool error)
        {
            if (StepError == null)
                return;
            if (error)
                StepError.BackgroundImage = m_BmpStepError;
            else
                StepError.BackgroundImage = null;
        }

        /// <summary>
        /// Shows if an operator prompt is active
        /// </summary>
        /// <param name="prompt">True=there is an operator prompt, false=no operator prompt</param>
        public void SetOperatorPrompt(bool prompt)
        {
            if (OperatorPrompt == null)
                return;
            if (prompt)
                OperatorPrompt.BackgroundImage = m_BmpOperatorPrompt;
            else
                OperatorPrompt.BackgroundImage = null;
        }

        /// <summary>
        /// Enables or disables the acknowledge button
        /// </summary>
        /// <param name="enable">True=enable acknowledge button</param>
        public void EnableAcknowledge(bool enable)
        {
            // The Enable* setters only change Enabled on their own button and have no effect while
            // the button does not exist.
            if (Acknowledge == null)
                return;
            Acknowledge.Enabled = enable;
        }

        /// <summary>
        /// Enables or disables the lock button
        /// </summary>
        /// <param name="enable">True=enable lock button</param>
        public void EnableLock(bool enable)
        {
            if (LockMode == null)
                return;
            LockMode.Enabled = enable;
        }

        /// <summary>
        /// Enables or disables the start button
        /// </summary>
        /// <param name="enable">True=enable start button</param>
        public void EnableStart(bool enable)
        {
            if (Start == null)
                return;
            Start.Enabled = enable;
        }

        /// <summary>
        /// Enables or disables the pause button
        /// </summary>
        /// <param name="enable">True=enable pause button</param>
        public void EnablePause(bool enable)
        {
            if (Pause == null)
                return;
            Pause.Enabled = enable;
        }

        /// <summary>
        /// Enables or disables the continue button
        /// </summary>
        /// <param name="enable">True=enable continue button</param>
        public void EnableContinue(bool enable)
        {
            if (Continue == null)
                return;
            Continue.Enabled = enable;
        }

        /// <summary>
        /// Enables or disables the cancel button
        /// </summary>
        /// <param name="enable">True=enable cancel button</param>
        public void EnableCancel(bool enable)
        {
            if (Cancel == null)
                return;
            Cancel.Enabled = enable;
        }

        /// <summary>
        /// Enables or disables the terminate button
        /// </summary>
        /// <param name="enable">True=enable terminate button</param>
        public void EnableTerminate(bool enable)
        {
            if (Terminate == null)
                return;
            Terminate.Enabled = enable;
        }

        /// <summary>
        /// Enables or disables the stop button
        /// </summary>
        /// <param name="enable">True=enable stop button</param>
        public void EnableStop(bool enable)
        {
            if (Stop == null)
                return;
            Stop.Enabled = enable;
        }

        /// <summary>
        /// Enables or disables the restart button
        /// </summary>
        /// <param name="enable">True=enable restart button</param>
        public void EnableRestart(bool enable)
        {
            if (Restart == null)
                return;
            Restart.Enabled = enable;
        }

        /// <summary>
        /// Enables or disables the reset button
        /// </summary>
        /// <param name="enable">True=enable reset button</param>
        public void EnableReset(bool enable)
        {
            if (Reset == null)
                return;
            Reset.Enabled = enable;
        }

        /// <summary>
        /// Enables or disables the error button
        /// </summary>
        /// <param name="enable">True=enable error button</param>
        public void EnableError(bool enable)
        {
            if (Error == null)
                return;
            Error.Enabled = enable;
        }

        /// <summary>
        /// Sets the lock mode
        /// </summary>
        /// <param name="locked">True=lock mode, false=unlock mode</param>
        public void SetLockMode(bool locked)
        {
            if (LockMode == null)
                return;
            // The four bitmaps are passed in the same order used for Acknowledge: normal, over,
            // down, disabled.
            if(locked)
                LockMode.Images(m_BmpLock, m_BmpLockOver, m_BmpLockDown, m_BmpLockDisabled);
            else
                LockMode.Images(m_BmpUnlock, m_BmpUnlockOver, m_BmpUnlockDown, m_BmpUnlockDisabled);
        }
        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Required method for designer support
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SfcPanel));
            IconState = new Automation.UI.Controls.Panel();
            IconSequence = new Automation.UI.Controls.Panel();
            IconStoppedSequence = new Automation.UI.Controls.Panel();
            ButtonHand = new Automation.UI.Controls.Button();
            ButtonAuto = new Automation.UI.Controls.Button();
            Acknowledge = new Automation.UI.Controls.IconicButton();
            Start = new Automation.UI.Controls.Button();
            Pause = new Automation.UI.Controls.Button();
            Continue = new Automation.UI.Controls.Button();
            Cancel = new Automation.UI.Controls.Button();
            Terminate = new Automation.UI.Controls.Button();
            Stop = new Automation.UI.Controls.Button();
            Restart = new Automation.UI.Controls.Button();
            Reset = new Automation.UI.Controls.Button();
            Error = new Automation.UI.Controls.Button();
            LockMode = new Automation.UI.Controls.IconicButton();
            OperationMode = new Automation.UI.Controls.ComboBox();
            CommandOutput = new Automation.UI.Controls.CheckBox();
            CyclicOperation = new Automation.UI.Controls.CheckBox();
            TimeMonitoring = new Automation.UI.Controls.CheckBox();
            ASStartup = new Automation.UI.Controls.Panel();
            InterconnectionError = new Automation.UI.Controls.Panel();
            OperatorError = new Automation.UI.Controls.Panel();
            StepError = new Automation.UI.Controls.Panel();
            OperatorPrompt = new Automation.UI.Controls.Panel();
            ASStartupText = new Automation.UI.Controls.Label();
            InterconnectionErrortext = new Automation.UI.Controls.Label();
            OperatorErrorText = new Automation.UI.Controls.Label();
            StepErrorText = new Automation.UI.Controls.Label();
            OperatorPromptText = new Automation.UI.Controls.Label();
            ContinousModeStateText = new Automation.UI.Controls.Label();
            ReadyToCompleteStateText = new Automation.UI.Controls.Label();
            ReadyToCompleteState = new Automation.UI.Controls.Panel();
            ContinousModeState = new Automation.UI.Controls.Panel();
            TextState = new Automation.UI.Controls.Label();
            TextSequence = new Automation.UI.Controls.Label();
            TextStoppedSequence = new Automation.UI.Controls.Label();
            SuspendLayout();
            // 
            // IconState
            // 
            IconState.Location = new Point(7, 7);
            IconState.Name = "IconState";
            IconState.Size = new Size(22, 22);
            IconState.TabIndex = 0;
            // 
            // IconSequence
            // 
            IconSequence.Location = new Point(7, 29);
            IconSequence.Name = "IconSequence";
            IconSequence.Size = new Size(22, 22);
            IconSequence.TabIndex = 2;
            // 
            // IconStoppedSequence
            // 
            IconStoppedSequence.Location = new Point(7, 51);
            IconStoppedSequence.Name = "IconStoppedSequence";
            IconStoppedSequence.Size = new Size(22, 22);
            IconStoppedSequence.TabIndex = 5;
            // 
            // ButtonHand
            // 
            ButtonHand.IconDisabled = (Bitmap)resources.GetObject("ButtonHand.IconDisabled");
            ButtonHand.IconDown = (Bitmap)resources.GetObject("ButtonHand.IconDown");
            ButtonHand.IconNormal = (Bitmap)resources.GetObject("ButtonHand.IconNormal");
            ButtonHand.IconOver = (Bitmap)resources.GetObject("ButtonHand.IconOver");
            ButtonHand.Location = new Point(7, 82);
            ButtonHand.Name = "ButtonHand";
            ButtonHand.Size = new Size(74, 22);
            ButtonHand.TabIndex = 7;
            ButtonHand.Text = "Hand";
            ButtonHand.UseVisualStyleBackColor = true;
            ButtonHand.Click += new EventHandler(ButtonHand_Click);
            // 
            // ButtonAuto
            // 
            ButtonAuto.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            ButtonAuto.IconDisabled = (Bitmap)resources.GetObject("ButtonAuto.IconDisabled");
            ButtonAuto.IconDown = (Bitmap)resources.GetObject("ButtonAuto.IconDown");
            ButtonAuto.IconNormal = (Bitmap)resources.GetObject("ButtonAuto.IconNormal");
            ButtonAuto.IconOver = (Bitmap)resources.GetObject("ButtonAuto.IconOver");
            ButtonAuto.Location = new Point(81, 82);
            ButtonAuto.Name = "ButtonAuto";
            ButtonAuto.Size = new Size(74, 22);
            ButtonAuto.TabIndex = 8;
            ButtonAuto.Text = "Auto";
            ButtonAuto.UseVisualStyleBackColor = true;
            ButtonAuto.Click += new EventHandler(ButtonAuto_Click);
            // 
            // Acknowledge
            // 
            Acknowledge.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            Acknowledge.Location = new Point(155, 201);
            Acknowledge.Name = "Acknowledge";
            Acknowledge.Size = new Size(22, 22);
            Acknowledge.TabIndex = 16;
            Acknowledge.UseVisualStyleBackColor = true;
            Acknowledge.Click += new EventHandler(Acknowledge_Click);
            // 
            // Start
            // 
            Start.IconDisabled = (Bitmap)resources.GetObject("Start.IconDisabled");
            Start.IconDown = (Bitmap)resources.GetObject("Start.IconDown");
            Start.IconNormal = (Bitmap)resources.GetObject("Start.IconNormal");
            Start.IconOver = (Bitmap)resources.GetObject("Start.IconOver");
            Start.Location = new Point(7, 278);
            Start.Name = "Start";
            Start.Size = new Size(85, 22);
            Start.TabIndex = 17;
            Start.Text = "Starten";
            Start.UseVisualStyleBackColor = true;
            Start.Click += new EventHandler(Start_Click);
            // 
            // Pause
            // 
            Pause.IconDisabled = (Bitmap)resources.GetObject("Pause.IconDisabled");
            Pause.IconDown = (Bitmap)resources.GetObject("Pause.IconDown");
            Pause.IconNormal = (Bitmap)resources.GetObject("Pause.IconNormal");
            Pause.IconOver = (Bitmap)resources.GetObject("Pause.IconOver");
            Pause.Location = new Point(7, 300);
            Pause.Name = "Pause";
            Pause.Size = new Size(85, 22);
            Pause.TabIndex = 19;
            Pause.Text = "Anhalten";
            Pause.UseVisualStyleBackColor = true;
            Pause.Click += new EventHandler(Pause_Click);
            // 
            // Continue
            // 
            Continue.IconDisabled = (Bitmap)resources.GetObject("Continue.IconDisabled");
            Continue.IconDown = (Bitmap)resources.GetObject("Continue.IconDown");
            Continue.IconNormal = (Bitmap)resources.GetObject("Continue.IconNormal");
            Continue.IconOver = (Bitmap)resources.GetObject("Continue.IconOver");
            Continue.Location = new Point(92, 300);
            Continue.Name = "Continue";
            Continue.Size = new Size(85, 22);
            Continue.TabIndex = 20;
            Continue.Text = "Fortsetzen";
            Continue.UseVisualStyleBackColor = true;
            Continue.Click += new EventHandler(Continue_Click);
            // 
            // Cancel
            // 
            Cancel.IconDisabled = (Bitmap)resources.GetObject("Cancel.IconDisabled");
            Cancel.IconDown = (Bitmap)resources.GetObject("Cancel.IconDown");
            Cancel.IconNormal = (Bitmap)resources.GetObject("Cancel.IconNormal");
            Cancel.IconOver = (Bitmap)resources.GetObject("Cancel.IconOver");
            Cancel.Location = new Point(7, 344);
            Cancel.Name = "Cancel";
            Cancel.Size = new Size(85, 22);
            Cancel.TabIndex = 23;
            Cancel.Text = "Abbrechen";
            Cancel.UseVisualStyleBackColor = true;
            Cancel.Click += new EventHandler(Cancel_Click);
            // 
            // Terminate
            // 
            Terminate.IconDisabled = (Bitmap)resources.GetObject("Terminate.IconDisabled");
            Terminate.IconDown = (Bitmap)resources.GetObject("Terminate.IconDown");
            Terminate.IconNormal = (Bitmap)resources.GetObject("Terminate.IconNormal");
            Terminate.IconOver = (Bitmap)resources.GetObject("Terminate.IconOver");
            Terminate.Location = new Point(92, 278);
            Terminate.Name = "Terminate";
            Terminate.Size = new Size(85, 22);
            Terminate.TabIndex = 18;
            Terminate.Text = "Beenden";
            Terminate.UseVisualStyleBackColor = true;
            Terminate.Click += new EventHandler(Terminate_Click);
            // 
            // Stop
            // 
            Stop.IconDisabled = (Bitmap)resources.GetObject("Stop.IconDisabled");
            Stop.IconDown = (Bitmap)resources.GetObject("Stop.IconDown");
            Stop.IconNormal = (Bitmap)resources.GetObject("Stop.IconNormal");
            Stop.IconOver = (Bitmap)resources.GetObject("Stop.IconOver");
            Stop.Location = new Point(7, 322);
            Stop.Name = "Stop";
            Stop.Size = new Size(85, 22);
            Stop.TabIndex = 21;
            Stop.Text = "Stoppen";
            Stop.UseVisualStyleBackColor = true;
            Stop.Click += new EventHandler(Stop_Click);
            // 
            // Restart
            // 
            Restart.IconDisabled = (Bitmap)resources.GetObject("Restart.IconDisabled");
            Restart.IconDown = (Bitmap)resources.GetObject("Restart.IconDown");
            Restart.IconNormal = (Bitmap)resources.GetObject("Restart.IconNormal");
            Restart.IconOver = (Bitmap)resources.GetObject("Restart.IconOver");
            Restart.Location = new Point(92, 322);
            Restart.Name = "Restart";
            Restart.Size = new Size(85, 22);
            Restart.TabIndex = 22;
            Restart.Text = "Neustart";
            Restart.UseVisualStyleBackColor = true;
            Restart.Click += new EventHandler(Restart_Click);
            // 
            // Reset
            // 
            Reset.IconDisabled = (Bitmap)resources.GetObject("Reset.IconDisabled");
            Reset.IconDown = (Bitmap)resources.GetObject("Reset.IconDown");
            Reset.IconNormal = (Bitmap)resources.GetObject("Reset.IconNormal");
            Reset.IconOver = (Bitmap)resources.GetObject("Reset.IconOver");
            Reset.Location = new Point(92, 344);
            Reset.Name = "Reset";
            Reset.Size = new Size(85, 22);
            Reset.TabIndex = 24;
            Reset.Text = "Rücksetzen";
            Reset.UseVisualStyleBackColor = true;
            Reset.Click += new EventHandler(Reset_Click);
            // 
            // Error
            // 
            Error.IconDisabled = (Bitmap)resources.GetObject("Error.IconDisabled");
            Error.IconDown = (Bitmap)resources.GetObject("Error.IconDown");
            Error.IconNormal = (Bitmap)resources.GetObject("Error.IconNormal");
            Error.IconOver = (Bitmap)resources.GetObject("Error.IconOver");
            Error.Location = new Point(7, 366);
            Error.Name = "Error";
            Error.Size = new Size(85, 22);
            Error.TabIndex = 25;
            Error.Text = "Fehler";
            Error.UseVisualStyleBackColor = true;
            Error.Click += new EventHandler(Error_Click);
            // 
            // LockMode
            // 
            LockMode.Location = new Point(155, 82);
            LockMode.Name = "LockMode";
            LockMode.Size = new Size(22, 22);
            LockMode.TabIndex = 26;
            LockMode.Text = "Lock";
            LockMode.UseVisualStyleBackColor = true;
            LockMode.Click += new EventHandler(LockMode_Click);
            // 
            // OperationMode
            // 
            OperationMode.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            OperationMode.ComoBoxDropDownListWidth = Automation.UI.Controls.ComboBoxDropDownListWidth.Auto;
            OperationMode.DisplayContextMenu = true;
            OperationMode.FormattingEnabled = true;
            OperationMode.ImageList = null;
            OperationMode.ItemHeight = 15;
            OperationMode.Location = new Point(7, 408);
            OperationMode.MaxDropDownItems = 12;
            OperationMode.MouseHover = false;
            OperationMode.MultiLanguageText = null;
            OperationMode.Name = "OperationMode";
            OperationMode.PromptText = null;
            OperationMode.SeparatorsList = null;
            OperationMode.ShowPromptText = false;
            OperationMode.ShowUnitText = false;
            OperationMode.Size = new Size(170, 21);
            OperationMode.TabIndex = 27;
            OperationMode.UnitText = null;
            OperationMode.SelectedIndexChanged += new EventHandler(OperationMode_SelectedIndexChanged);
            // 
            // CommandOutput
            // 
            CommandOutput.AreaRectangle = new Rectangle(0, 0, 133, 18);
            CommandOutput.AutoSize = true;
            CommandOutput.LabelLines = Automation.UI.Controls.LabelLine.SingleLine;
            CommandOutput.Location = new Point(7, 438);
            CommandOutput.Name = "CommandOutput";
            CommandOutput.ReadOnly = false;
            CommandOutput.Size = new Size(114, 18);
            CommandOutput.TabIndex = 28;
            CommandOutput.Text = "Befehlsausgabe";
            CommandOutput.UseVisualStyleBackColor = true;
            CommandOutput.CheckedChanged += new EventHandler(CommandOutput_CheckedChanged);
            // 
            // CyclicOperation
            // 
            CyclicOperation.AreaRectangle = new Rectangle(0, 0, 141, 18);
            CyclicOperation.AutoSize = true;
            CyclicOperation.LabelLines = Automation.UI.Controls.LabelLine.SingleLine;
            CyclicOperation.Location = new Point(7, 462);
            CyclicOperation.Name = "CyclicOperation";
            CyclicOperation.ReadOnly = false;
            CyclicOperation.Size = new Size(122, 18);
            CyclicOperation.TabIndex = 29;
            CyclicOperation.Text = "Zyklischer Betrieb";
            CyclicOperation.UseVisualStyleBackColor = true;
            CyclicOperation.CheckedChanged += new EventHandler(CyclicOperation_CheckedChanged);
            // 
            // TimeMonitoring
            // 
            TimeMonitoring.AreaRectangle = new Rectangle(0, 0, 141, 18);
            TimeMonitoring.AutoSize = true;
            TimeMonitoring.LabelLines = Automation.UI.Controls.LabelLine.SingleLine;
            TimeMonitoring.Location = new Point(7, 486);
            TimeMonitoring.Name = "TimeMonitoring";
            TimeMonitoring.ReadOnly = false;
            TimeMonitoring.Size = new Size(122, 18);
            TimeMonitoring.TabIndex = 30;
            TimeMonitoring.Text = "Zeitüberwachung";
            TimeMonitoring.UseVisualStyleBackColor = true;
            TimeMonitoring.CheckedChanged += new EventHandler(TimeMonitoring_CheckedChanged);
            // 
            // ASStartup
            // 
            ASStartup.Location = new Point(7, 113);
            ASStartup.Name = "ASStartup";
            ASStartup.Size = new Size(22, 22);
            ASStartup.TabIndex = 11;
            // 
            // InterconnectionError
            // 
            InterconnectionError.Location = new Point(7, 135);
            InterconnectionError.Name = "InterconnectionError";
            InterconnectionError.Size = new Size(22, 22);
            InterconnectionError.TabIndex = 12;
            // 
            // OperatorError
            // 
            OperatorError.Location = new Point(7, 157);
            OperatorError.Name = "OperatorError";
            OperatorError.Size = new Size(22, 22);
            OperatorError.TabIndex = 13;
            // 
            // StepError
            // 
            StepError.Location = new Point(7, 179);
            StepError.Name = "StepError";
            StepError.Size = new Size(22, 22);
            StepError.TabIndex = 14;
            // 
            // OperatorPrompt
            // 
            OperatorPrompt.Location = new Point(7, 201);
            OperatorPrompt.Name = "OperatorPrompt";
            OperatorPrompt.Size = new Size(22, 22);
            OperatorPrompt.TabIndex = 15;
            // 
            // ASStartupText
            // 
            ASStartupText.LabelLines = Automation.UI.Controls.LabelLine.SingleLine;
            ASStartupText.Location = new Point(29, 118);
            ASStartupText.Name = "ASStartupText";
            ASStartupText.SchemaType = default(Automation.UI.Controls.SchemaType);
            ASStartupText.Size = new Size(148, 22);
            ASStartupText.Style = default(Automation.UI.Controls.LabelStyle);
            ASStartupText.TabIndex = 31;
            // 
            // InterconnectionErrortext
            // 
            InterconnectionErrortext.LabelLines = Automation.UI.Controls.LabelLine.SingleLine;
            InterconnectionErrortext.Location = new Point(29, 140);
            InterconnectionErrortext.Name = "InterconnectionErrortext";
            InterconnectionErrortext.SchemaType = default(Automation.UI.Controls.SchemaType);
            InterconnectionErrortext.Size = new Size(148, 22);
            InterconnectionErrortext.Style = default(Automation.UI.Controls.LabelStyle);
            InterconnectionErrortext.TabIndex = 31;
            InterconnectionErrortext.Text = "Verschaltungfehler";
            // 
            // OperatorErrorText
            // 
            OperatorErrorText.LabelLines = Automation.UI.Controls.LabelLine.SingleLine;
            OperatorErrorText.Location = new Point(29, 162);
            OperatorErrorText.Name = "OperatorErrorText";
            OperatorErrorText.SchemaType = default(Automation.UI.Controls.SchemaType);
            OperatorErrorText.Size = new Size(148, 22);
            OperatorErrorText.Style = default(Automation.UI.Controls.LabelStyle);
            OperatorErrorText.TabIndex = 31;
            OperatorErrorText.Text = "Bedienfehler";
            // 
            // StepErrorText
            // 
            StepErrorText.LabelLines = Automation.UI.Controls.LabelLine.SingleLine;
            StepErrorText.Location = new Point(29, 184);
            StepErrorText.Name = "StepErrorText";
            StepErrorText.SchemaType = default(Automation.UI.Controls.SchemaType);
            StepErrorText.Size = new Size(126, 22);
            StepErrorText.Style = default(Automation.UI.Controls.LabelStyle);
            StepErrorText.TabIndex = 31;
            StepErrorText.Text = "Schrittfehler";
            // 
            // OperatorPromptText
            // 
            OperatorPromptText.LabelLines = Automation.UI.Controls.LabelLine.SingleLine;
            OperatorPromptText.Location = new Point(29, 206);
            OperatorPromptText.Name = "OperatorPromptText";
            OperatorPromptText.SchemaType = default(Automation.UI.Controls.SchemaType);
            OperatorPromptText.Size = new Size(126, 22);
            OperatorPromptText.Style = default(Automation.UI.Controls.LabelStyle);
            OperatorPromptText.TabIndex = 31;
            OperatorPromptText.Text = "Bedienanforderung";
            // 
            // ContinousModeStateText
            // 
            ContinousModeStateText.LabelLines = Automation.UI.Controls.LabelLine.SingleLine;
            ContinousModeStateText.Location = new Point(29, 228);
            ContinousModeStateText.Name = "ContinousModeStateText";
            ContinousModeStateText.SchemaType = default(Automation.UI.Controls.SchemaType);
            ContinousModeStateText.Size = new Size(148, 22);
            ContinousModeStateText.Style = default(Automation.UI.Controls.LabelStyle);
            ContinousModeStateText.TabIndex = 9;
            ContinousModeStateText.Text = "kontinuierlicher Betrieb";
            // 
            // ReadyToCompleteStateText
            // 
            ReadyToCompleteStateText.LabelLines = Automation.UI.Controls.LabelLine.SingleLine;
            ReadyToCompleteStateText.Location = new Point(29, 250);
            ReadyToCompleteStateText.Name = "ReadyToCompleteStateText";
            ReadyToCompleteStateText.SchemaType = default(Automation.UI.Controls.SchemaType);
            ReadyToCompleteStateText.Size = new Size(148, 22);
            ReadyToCompleteStateText.Style = default(Automation.UI.Controls.LabelStyle);
            ReadyToCompleteStateText.TabIndex = 10;
            ReadyToCompleteStateText.Text = "Bereit zum Beenden";
            // 
            // ReadyToCompleteState
            // 
            ReadyToCompleteState.Location = new Point(7, 245);
            ReadyToCompleteState.Name = "ReadyToCompleteState";
            ReadyToCompleteState.Size = new Size(22, 22);
            ReadyToCompleteState.TabIndex = 11;
            // 
            // ContinousModeState
            // 
            ContinousModeState.Location = new Point(7, 223);
            ContinousModeState.Name = "ContinousModeState";
            ContinousModeState.Size = new Size(22, 22);
            ContinousModeState.TabIndex = 11;
            // 
            // TextState
            // 
            TextState.Font = new Font("Siemens TIA Portal Basic", 12f, FontStyle.Bold, GraphicsUnit.Pixel);
            TextState.LabelLines = Automation.UI.Controls.LabelLine.SingleLine;
            TextState.Location = new Point(29, 12);
            TextState.Name = "TextState";
            TextState.SchemaType = default(Automation.UI.Controls.SchemaType);
            TextState.Size = new Size(148, 22);
            TextState.Style = default(Automation.UI.Controls.LabelStyle);
            TextState.TabIndex = 31;
            // 
            // TextSequence
            // 
            TextSequence.Font = new Font("Siemens TIA Portal Basic", 12f, FontStyle.Bold, GraphicsUnit.Pixel);
            TextSequence.LabelLines = Automation.UI.Controls.LabelLine.SingleLine;
            TextSequence.Location = new Point(29, 34);
            TextSequence.Name = "TextSequence";
            TextSequence.SchemaType = default(Automation.UI.Controls.SchemaType);
            TextSequence.Size = new Size(148, 22);
            TextSequence.Style = default(Automation.UI.Controls.LabelStyle);
            TextSequence.TabIndex = 31;
            // 
            // TextStoppedSequence
            // 
            TextStoppedSequence.Font = new Font("Siemens TIA Portal Basic", 12f, FontStyle.Bold, GraphicsUnit.Pixel);
            TextStoppedSequence.LabelLines = Automation.UI.Controls.LabelLine.SingleLine;
            TextStoppedSequence.Location = new Point(29, 56);
            TextStoppedSequence.Name = "TextStoppedSequence";
            TextStoppedSequence.SchemaType = default(Automation.UI.Controls.SchemaType);
            TextStoppedSequence.Size = new Size(148, 22);
            TextStoppedSequence.Style = default(Automation.UI.Controls.LabelStyle);
            TextStoppedSequence.TabIndex = 31;
            // 
            // SfcPanel
            // 
            AutoScaleDimensions = new SizeF(6f, 13f);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(OperatorPromptText);
            Controls.Add(StepErrorText);
            Controls.Add(OperatorErrorText);
            Controls.Add(InterconnectionErrortext);
            Controls.Add(TextStoppedSequence);
            Controls.Add(TextSequence);
            Controls.Add(TextState);
            Controls.Add(ASStartupText);
            Controls.Add(OperatorPrompt);
            Controls.Add(StepError);
            Controls.Add(OperatorError);
            Controls.Add(InterconnectionError);
            Controls.Add(ContinousModeState);
            Controls.Add(ReadyToCompleteState);
            Controls.Add(ASStartup);
            Controls.Add(TimeMonitoring);
            Controls.Add(CyclicOperation);
            Controls.Add(CommandOutput);
            Controls.Add(OperationMode);
            Controls.Add(Error);
            Controls.Add(Reset);
            Controls.Add(Stop);
            Controls.Add(Terminate);
            Controls.Add(Restart);
            Controls.Add(Continue);
            Controls.Add(Cancel);
            Controls.Add(Pause);
            Controls.Add(Start);
            Controls.Add(LockMode);
            Controls.Add(Acknowledge);
            Controls.Add(ButtonAuto);
            Controls.Add(ButtonHand);
            Controls.Add(IconStoppedSequence);
            Controls.Add(ReadyToCompleteStateText);
            Controls.Add(ContinousModeStateText);
            Controls.Add(IconSequence);
            Controls.Add(IconState);
            Name = "SfcPanel";
            Size = new Size(184, 520);
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion
    }
}
