/*
 * A WinForms user control for editing a sequence trigger, made of a tag name or address, a
 * comparison event and a compare value. At construction it fills its fields from the table's
 * stored trigger, or from the passed InputTriggerData when the table holds no valid trigger. The
 * tag text is resolved as a name or an address when it changes, when it loses focus, and when
 * Return or Tab is pressed. The event list is refilled from the business logic's comparison
 * strings only when the resolved tag type differs from the last one recorded. The selected event
 * controls the value box: a boolean event locks it to "1" or "0". GetTriggerData packs the current
 * state and validity flags into a new InputTriggerData, and the OK and Cancel clicks are exposed
 * as events.
 */
using System;
using System.Collections.Generic;
using Siemens.Automation.Basics;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.UI.Controls;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;

namespace Siemens.Welrator.PlcSim.Sequence.Controls.InputTriggerControl
{
    #region Uses

    using Automation.Basics.DataBinding;
    using BL.VariableService;
    using Siemens.Welrator.PlcSim.Sequence.Controls.BusinessLogic;
    using Siemens.Welrator.PlcSim.Sequence.BusinessLogic.Sequence;
    using Siemens.Welrator.PlcSim.Sequence.BusinessLogic.Trigger;
    using Common;
    using Siemens.Welrator.PlcSim.Sequence.Controls.InputTriggerControl.BusinessLogic;
    using System.Drawing;
    using System.Windows.Forms;
    using VariableService.Oms.TagUpload;
    using VariableService.Tags;
    using VariableService;

    #endregion

    /// <summary>
    /// TagName is kept apart from the tag name box text, because address resolution can replace it
    /// with a symbolic name or a "%"-prefixed address.
    /// </summary>
    public class TriggerControl : UserControl
    {
        /// <summary>
        /// The table whose trigger is read through SequenceTriggerBl.GetBl, both at load time and
        /// by GetTagEvent.
        /// </summary>
        private readonly ICoreObject Table;
        /// <summary>
        /// Last tag type recorded by CheckIfTagTypeHasChangedAndRecordPreviousTagType; while it is
        /// null or empty, the next type always counts as a change.
        /// </summary>
        private string PreviousTagType;
        private readonly SequenceTriggerBusinessLogic TriggerBusinessLogic;
        /// <summary>
        /// Passed by ref to the tag name box when auto-completion opens and closes, so the session
        /// state carries over between openings.
        /// </summary>
        private AutoCompletionSessionInfo SessionInfo;
        /// <summary>
        /// Fallback values that SetTriggerDialogValues shows when the table has no valid trigger.
        /// </summary>
        private readonly InputTriggerData TriggerData;
        private readonly TextBoxFacade TagNameTextBoxFacade;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label lblTriggerTag;
        private System.Windows.Forms.Label lblEvent;
        private System.Windows.Forms.Label lblValue;
        private System.Windows.Forms.TextBox tbTagAddress;
        private System.Windows.Forms.Panel btnPanel;
        private Siemens.Automation.UI.Controls.ComboBox ComparisonOperationComboBox;
        private Siemens.Automation.UI.Controls.TextBox tbTagName;
        private Siemens.Automation.UI.Controls.IconicButton btnOk;
        private Siemens.Automation.UI.Controls.IconicButton btnCancel;
        private Siemens.Automation.UI.Controls.TextBox tbValue;

        public delegate void EnterPressedHandler(object o, EventArgs e);

        /// <summary>
        /// Raised with a null sender after Return in any of the three input boxes, once the tag
        /// text has been resolved.
        /// </summary>
        public event EnterPressedHandler OnEnterPressed;

        public TriggerControl(ICoreObject table, SequenceTriggerBusinessLogic sequenceTriggerBusinessLogic, InputTriggerData triggerData)
        {
            // A null table returns before InitializeComponent, so no child controls are created.
            if (table == null)
            {
                return;
            }
            // The business logic must be assigned before LoadTriggerDataFromTable, because setting
            // the tag name box text there raises TextChanged, and that handler validates through
            // TriggerBusinessLogic.
            this.Table = table;
            this.TriggerBusinessLogic = sequenceTriggerBusinessLogic;
            this.TriggerData = triggerData;
            this.InitializeComponent();
            this.InitalizeLabels();
            // Everything starts disabled except the tag name box and OK; the event box is enabled
            // later by a valid tag or a loaded trigger.
            this.EnableAllControls(false);
            this.EnableTagNameTextBox(true);
            this.EnableOkButton(true);
            this.SetBackgroundFromAcknowledgeArea();
            // Index 1 marks the value box pink until OnValueTextChanged accepts a value.
            this.SetValueBackgroundColor(1);

            // The facade is created here rather than through components, so Dispose releases it
            // separately.
            this.TagNameTextBoxFacade = new TextBoxFacade(tbTagName) { Adapter = new TriggerEditorTagNameAdapter() };
            var errProvider = new Siemens.Automation.UI.Controls.ErrorProvider();
            Siemens.Automation.UI.Controls.ErrorProvider.RegisterErrorProvider(tbTagName, errProvider);
            tbTagName.AutoCompletionControlOpening += this.OnAutoCompletionControlOpening;
            tbTagName.AutoCompletionControlClosing += this.OnAutoCompletionControlClosing;
            this.LoadTriggerDataFromTable(table);
            this.ShowButtonPanel(true);
        }

        public string TagAddress => this.tbTagAddress.Text;

        public string TagName { get; private set; }

        private bool IsTagValid { get; set; }

        private bool IsValueValid { get; set; }

        /// <summary>
        /// Selected display text converted by ParseOperation; empty when nothing is selected.
        /// </summary>
        private string ComparisonOperation
        {
            get
            {
                var index = this.ComparisonOperationComboBox.SelectedIndex;
                if (index < 0)
                {
                    return string.Empty;
                }
                return SequenceTriggerBusinessLogic.ParseOperation(this.ComparisonOperationComboBox.Items[index] as string);
            }
        }

        /// <summary>
        /// Resolved again on every read from the current TagName; used for value validation and
        /// GetTriggerData.
        /// </summary>
        private IAddress Address => this.TriggerBusinessLogic.GetValidAddress(this.TagName);

        public string ValueFromValueTextBox { get { return this.tbValue.Text; } }

        /// <summary>
        /// Raw display text of the selection; empty when nothing is selected or the item is not a
        /// string.
        /// </summary>
        public string Event
        {
            get
            {
                if (this.ComparisonOperationComboBox.SelectedIndex < 0)
                {
                    return string.Empty;
                }
                return this.ComparisonOperationComboBox.SelectedItem as string ?? string.Empty;
            }
        }

        /// <summary>
        /// The validity flags are whatever the last text-change handlers set; nothing is
        /// re-validated here.
        /// </summary>
        public InputTriggerData GetTriggerData()
        {
            return new InputTriggerData(Address, this.TagAddress, this.TagName, this.ValueFromValueTextBox, this.ComparisonOperation, this.IsTagValid, this.IsValueValid);
        }

        /// <summary>
        /// True only when the table has trigger business logic with a non-empty tag name and a
        /// non-null address.
        /// </summary>
        private static bool HasValidTriggerData(ICoreObject table)
        {
            var triggerBL = SequenceTriggerBl.GetBl(table);
            if (string.IsNullOrEmpty(triggerBL?.GetTagName()))
            {
                return false;
            }
            return triggerBL.GetAddress() != null;
        }

        /// <summary>
        /// Action of the table's first sequence row; Trigger_Condition when there is no first row
        /// or it has no row attributes.
        /// </summary>
        private static ActionType InitTriggerMode(ICoreObject table)
        {
            var firstRow = SequenceTriggerBusinessLogic.GetFirstRow(table);
            var row = firstRow?.GetAttributes<ISequenceRow>();
            return row == null ? ActionType.Trigger_Condition : row.Action;
        }

        private AddressAndTagParser TagParser => Ioc.Resolve<AddressAndTagParser>();

        /// <summary>
        /// Uses the format of the tag if the tag service finds it, otherwise the default type for
        /// the parsed address, then returns the display name of that format's default format from
        /// the format support table.
        /// </summary>
        private string GetTagType(string tagName)
        {
            var service = Ioc.Resolve<TagService>();
            var formatSupport = Ioc.Resolve<FormatSupport>();
            var addressAndTag = this.TagParser.GetAddress(tagName);
            var tagInstance = service.FindMemberTag(addressAndTag.Tag);
            var tagFormat = tagInstance != null ? tagInstance.Format : SimTable.Variable.BusinessLogic.DefaultFormat.GetDefaultTypeForAddress(addressAndTag);
            return formatSupport.GetAllFormats()[tagFormat.DefaultFormat].ToString();
        }

        /// <summary>
        /// Fills the fields from the constructor's InputTriggerData; when both tag name and address
        /// are empty, only the address box is cleared.
        /// </summary>
        private void SetTriggerDialogValues()
        {
            this.tbTagAddress.Text = string.Empty;
            if (string.IsNullOrEmpty(this.TriggerData?.TagName) && string.IsNullOrEmpty(this.TriggerData?.TagAddress))
            {
                return;
            }

            // Setting the box text raises TextChanged, which runs the tag validation handlers.
            this.tbTagName.Enabled = true;
            this.TagName = TriggerData.TagName;
            this.tbTagName.Text = this.TagName;
            this.tbTagAddress.Text = TriggerData.TagAddress;
            if (string.IsNullOrEmpty(TriggerData.TagAddress))
            {
                return;
            }
            var tagInfo = this.TriggerBusinessLogic.GetTagInfo(TriggerData.TagAddress);
            this.tbTagAddress.Text = tagInfo.AddressString;
            // Addresses are shown with a leading "%", so "Q1.2" would be shown as "%Q1.2".
            if (!tagInfo.AddressString.StartsWith(@"%"))
            {
                this.tbTagAddress.Text = string.Concat(@"%", tagInfo.AddressString);
            }
            var comparisonString = this.TriggerBusinessLogic.GetComparisonString(tagInfo.Type);
            // The list is refilled only on a type change, so an existing event selection survives
            // a reload with the same type.
            var changed = CheckIfTagTypeHasChangedAndRecordPreviousTagType(tagInfo.Type);
            if (changed)
            {
                UpdateComparisonOperationComboBox(comparisonString);
            }
        }

        /// <summary>
        /// Leaves the fields at the constructor's InputTriggerData when the table lacks a valid
        /// trigger, and leaves them empty when the first row is in Start_Sequence mode.
        /// </summary>
        private void LoadTriggerDataFromTable(ICoreObject table)
        {
            if (table == null)
            {
                return;
            }
            // Check if there is a valid tag
            if (!HasValidTriggerData(table))
            {
                this.SetTriggerDialogValues();
                return;
            }
            // Check if button mode is set
            if (InitTriggerMode(table) == ActionType.Start_Sequence)
            {
                return;
            }
            // retrieve trigger from table
            var trigger = SequenceTriggerBl.GetBl(table);
            if (trigger == null)
            {
                return;
            }
            var tagName = trigger.GetTagName();
            if (!string.IsNullOrEmpty(tagName))
            {
                this.tbTagName.Enabled = true;
            }

            // The event box is enabled even when the stored tag name is empty.
            this.ComparisonOperationComboBox.Enabled = true;
            var tagAddress = trigger.GetTagAddress();
            var value = trigger.GetTriggerValue();
            var triggerEvent = trigger.GetComparisonType();
            this.TagName = tagName;
            this.tbTagName.Text = tagName;
            this.tbTagAddress.Text = tagAddress;
            // OnAddressChanged re-sets the address box, refills the events when the type changed,
            // selects the stored event and sets the value box.
            this.OnAddressChanged(new Trigger(tagName, tagAddress, GetTagType(tagName), value), triggerEvent);
        }

        private void EnableOkButton(bool enabled)
        {
            this.btnOk.Enabled = enabled;
        }

        private void EnableTriggerEventComboBox(bool enabled)
        {
            this.ComparisonOperationComboBox.Enabled = enabled;
        }

        private void EnableTagAddressTextBox(bool enabled)
        {
            this.tbTagAddress.Enabled = enabled;
        }

        private void EnableTagNameTextBox(bool enabled)
        {
            this.tbTagName.Enabled = enabled;
        }

        private void EnableValueTextBox(bool enabled)
        {
            this.tbValue.Enabled = enabled;
        }

        private void EnableAllControls(bool enabled)
        {
            this.EnableTriggerEventComboBox(enabled);
            this.EnableTagAddressTextBox(enabled);
            this.EnableTagNameTextBox(enabled);
            this.EnableValueTextBox(enabled);
        }

        private void ShowButtonPanel(bool show)
        {
            this.btnPanel.Visible = show;
        }

        /// <summary>
        /// Clears both items and text; a null list leaves the box empty, otherwise the first item
        /// is selected, which raises SelectedIndexChanged and so TriggerControlUpdate.
        /// </summary>
        private void UpdateComparisonOperationComboBox(IEnumerable<string> events)
        {
            this.ComparisonOperationComboBox.Items.Clear();
            this.ComparisonOperationComboBox.Text = string.Empty;
            if (events == null)
            {
                return;
            }

            foreach (var compareType in events)
            {
                this.ComparisonOperationComboBox.Items.Add(compareType);
            }
            if (this.ComparisonOperationComboBox.Items.Count > 0)
            {
                this.ComparisonOperationComboBox.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Returns -1 when there are no comparison strings, 0 when no event is named, and otherwise
        /// the index found by IndexOf, which is -1 if absent. Boolean lists are searched for the
        /// name as is, other lists for name + " Value", so "Greater" is looked up as "Greater
        /// Value".
        /// </summary>
        private int EvaluateEventIndex(Trigger trigger, string eventName, bool isBoolean)
        {
            var comparisonString = this.TriggerBusinessLogic.GetComparisonString(trigger.Format);
            if (comparisonString == null)
            {
                return -1;
            }
            if (comparisonString.Count <= 0)
            {
                return -1;
            }
            if (string.IsNullOrEmpty(eventName))
            {
                return 0;
            }

            return isBoolean ? comparisonString.IndexOf(eventName) : comparisonString.IndexOf(eventName + @" Value");
        }

        /// <summary>
        /// Exact, case-sensitive match on the type name.
        /// </summary>
        private static bool IsBooleanType(string type)
        {
            return type == @"Bool";
        }

        /// <summary>
        /// Stored comparison type of the table's trigger; empty when the table has no trigger
        /// business logic.
        /// </summary>
        private string GetTagEvent()
        {
            var trigger = SequenceTriggerBl.GetBl(this.Table);
            if (trigger == null)
            {
                return string.Empty;
            }
            return trigger.GetComparisonType();
        }

        /// <summary>
        /// Example: with nothing recorded, "Int" gives true; a following "Int" gives false; then
        /// "Bool" gives true and records "Bool".
        /// </summary>
        private bool CheckIfTagTypeHasChangedAndRecordPreviousTagType(string type)
        {
            if (string.IsNullOrEmpty(this.PreviousTagType))
            {
                this.PreviousTagType = type;
                return true;
            }

            if (this.PreviousTagType == type)
            {
                return false;
            }

            this.PreviousTagType = type;
            return true;
        }

        /// <summary>
        /// Returns false for a null trigger or an unchanged type, and in both cases callers leave
        /// the event selection and value untouched.
        /// </summary>
        private bool TryHandleTagChange(Trigger trigger)
        {
            if (trigger == null)
            {
                return false;
            }

            var comparisonString = this.TriggerBusinessLogic.GetComparisonString(trigger.Format);
            var changed = CheckIfTagTypeHasChangedAndRecordPreviousTagType(trigger.Format);
            if (changed)
            {
                UpdateComparisonOperationComboBox(comparisonString);
            }
            return changed;
        }

        private void OnAddressChanged(Trigger trigger, string tagEvent)
        {
            // The button panel is shown and the address cleared even when the trigger is null.
            this.btnPanel.Visible = true;
            this.tbTagAddress.Text = string.Empty;
            if (trigger == null)
            {
                return;
            }
            // A null or empty TagName falls back to the address; when both are empty
            // TagName keeps its previous value.
            if (!string.IsNullOrEmpty(trigger.TagName))
            {
                this.TagName = trigger.TagName;
                this.tbTagName.Text = this.TagName;
            }
            else if (!string.IsNullOrEmpty(trigger.Address))
            {
                this.TagName = trigger.Address;
                this.tbTagName.Text = this.TagName;
            }
            this.tbTagAddress.Text = trigger.Address;
            // When the type is unchanged, the user's event and value choices are kept.
            if (!this.TryHandleTagChange(trigger))
            {
                return;
            }
            var isBooleanType = IsBooleanType(trigger.Format);
            var newSelectedIndex = this.EvaluateEventIndex(trigger, tagEvent, isBooleanType);
            // With no matching event, the first item chosen by UpdateComparisonOperationComboBox
            // stays selected and the value box is not touched.
            if (newSelectedIndex < 0)
            {
                return;
            }
            this.ComparisonOperationComboBox.SelectedIndex = newSelectedIndex;
            this.UpdateValueTextBox(isBooleanType, newSelectedIndex, trigger);
        }

        /// <summary>
        /// For a boolean type the value box is disabled and set to "1" for index 0 and "0" for any
        /// other index; otherwise it is enabled and shows the trigger's value.
        /// </summary>
        private void UpdateValueTextBox(bool isBoolean, int index, Trigger trigger)
        {
            if (!isBoolean)
            {
                this.EnableValueTextBox(true);
                this.tbValue.Text = trigger.Value;
            }
            else
            {
                this.EnableValueTextBox(false);
                this.tbValue.Text = @"1";

                if (index != 0)
                {
                    this.tbValue.Text = @"0";
                }
            }
        }

        private void InitalizeLabels()
        {
            // The resource texts replace the designer's label texts, each with ":" appended.
            this.lblEvent.Text = Resource.ID_Trigger_Event+@":";
            this.lblTriggerTag.Text = Resource.ID_Trigger_Tag+@":";
            this.lblValue.Text = Resource.ID_Trigger_Value+@":";
        }

        /// <summary>
        /// Index 0 gives white, 1 gives pink, and any other index leaves the colour unchanged.
        /// </summary>
        private void SetTagNameBackgroundColor(int index)
        {
            if (index == 0)
            {
                this.tbTagName.BackColor = Color.White;
            }

            if (index == 1)
            {
                this.tbTagName.BackColor = Color.LightPink;
            }
        }

        private void SetBackgroundFromAcknowledgeArea()
        {
            // Overrides the Silver colour set in InitializeComponent.
            this.btnPanel.BackColor = Color.FromArgb(0xB2, 0xB2, 0xB2);
        }

        private void SetValueBackgroundColor(int index)
        {

            if (index == 0)
            {
                this.tbValue.BackColor = Color.White;
            }

            if (index == 1)
            {
                this.tbValue.BackColor = Color.LightPink;
            }
        }

        /// <summary>
        /// Returns false and changes nothing when the business logic rejects the text. Otherwise it
        /// adds "%" unless the text already starts with it or is a valid tag name. If a tag exists
        /// at that address, TagName becomes its name. The address box shows the upper-cased
        /// address, except that tag names keep their case.
        /// </summary>
        private bool IsValidTagAddress(string inputAddress)
        {
            if (!this.TriggerBusinessLogic.IsValidTagAddress(inputAddress))
            {
                return false;
            }
            var foundAddress = inputAddress;
            var isTagName = this.TriggerBusinessLogic.IsValidTagName(foundAddress);
            if (!foundAddress.StartsWith(@"%") && !isTagName)
            {
                foundAddress = string.Concat(@"%", inputAddress);
            }
            var solution = this.TriggerBusinessLogic.FindTagByAddress(foundAddress);

            if (solution != null)
            {
                this.TagName = solution.Name;
            }
            this.tbTagAddress.Text = foundAddress.ToUpperInvariant();
            if (isTagName)
            {
                this.tbTagAddress.Text = foundAddress;
            }
            return true;
        }

        private void OnTagNameChangedHandler(object sender)
        {
            // The sender is cast to TextBox, so only the text boxes may be wired to this path.
            var newText = ((TextBox)sender).Text;
            this.IsTagValid = this.IsValidTagAddress(newText);
            this.EnableTriggerEventComboBox(this.IsTagValid);
            this.SetTagNameBackgroundColor(this.IsTagValid ? 0 : 1);
            // Invalid text is still kept as TagName and shown as the address, so GetTriggerData
            // reports what the user typed together with IsTagValid false.
            if (!this.IsTagValid)
            {
                this.TagName = newText;
                this.tbTagAddress.Text = newText;
            }
            // Re-applies the value box rules for the current event selection.
            this.TriggerControlUpdate();
        }

        private static string GetTextBoxText(object sender)
        {
            return ((TextBox)sender).Text;
        }

        /// <summary>
        /// Empty text is ignored. An optimized data block is marked valid without the address
        /// checks, and the event box state and colours are left as they were.
        /// </summary>
        private void OnTagNameTextChanged(object sender, EventArgs e)
        {
            var newText = this.tbTagName.Text;
            if (string.IsNullOrEmpty(newText))
            {
                return;
            }

            if (this.TriggerBusinessLogic.IsOptimizedDataBlock(newText))
            {
                this.IsTagValid = true;
                return;
            }
            this.OnTagNameChangedHandler(sender);
        }

        /// <summary>
        /// The trigger is built with an empty value, so a type change on a non-boolean tag clears
        /// the value box; the event to select comes from the table, not from the combo box.
        /// </summary>
        private void EvaluateIfTriggerHasChanged()
        {
            var tag = this.TriggerBusinessLogic.GetTagInfo(this.tbTagName.Text);
            var trigger = new Trigger(tag.Name, tag.AddressString, tag.Type, string.Empty);
            this.OnAddressChanged(trigger, this.GetTagEvent());
        }

        /// <summary>
        /// TagName first takes the raw text. Text that is neither a valid name nor a valid address
        /// stays raw. Text valid as both only gets its address looked up by name. A valid name
        /// alone returns unchanged. A pure address goes through AdjustTagName, and then TagName
        /// becomes the upper-cased box text.
        /// </summary>
        private void TagNameChanged()
        {
            var givenTagName = this.TagName = this.tbTagName.Text;
            this.tbTagAddress.Text = string.Empty;
            if (string.IsNullOrEmpty(givenTagName))
            {
                return;
            }
            var isTagName = this.TriggerBusinessLogic.IsValidTagName(givenTagName);
            var isTagAddress = this.TriggerBusinessLogic.IsValidTagAddress(givenTagName);
            if (!isTagName && !isTagAddress)
            {
                return;
            }
            //Both
            if (isTagName && isTagAddress)
            {
                this.AttemptToFindTagByNameAndUpdateTagAddressText(givenTagName);
                return;
            }
            //It's an address!
            if (!isTagAddress)
            {
                return;
            }
            this.AdjustTagName(givenTagName);
            this.TagName = this.tbTagName.Text.ToUpperInvariant();
        }

        private void AttemptToFindTagByNameAndUpdateTagAddressText(string tagName)
        {
            // No match leaves the address box empty, as cleared by TagNameChanged.
            var foundTag = this.TriggerBusinessLogic.FindTagByName(tagName);
            if (foundTag == null)
            {
                return;
            }
            this.tbTagAddress.Text = foundTag.AddressString.ToUpperInvariant();
        }

        /// <summary>
        /// Within this control it is only called with onTagNameChanged false, so the tag name box
        /// is rewritten along with TagName.
        /// </summary>
        private void AdjustTagName(string tagName, bool onTagNameChanged = false)
        {
            var typeBySymbol = this.TriggerBusinessLogic.GetTagInfo(tagName);
            var addressAsString = typeBySymbol.AddressString.ToUpperInvariant();
            this.tbTagAddress.Text = typeBySymbol.AddressString.ToUpperInvariant();
            this.TagName = typeBySymbol.AddressString;
            if (!onTagNameChanged)
            {
                this.tbTagName.Text = this.TagName;
            }
            // A "%" is added unless the address already has one or is itself a valid tag name.
            if (!addressAsString.StartsWith(@"%") &&
                !this.TriggerBusinessLogic.IsValidTagName(typeBySymbol.AddressString))
            {
                this.tbTagAddress.Text = string.Concat(@"%", addressAsString);
                this.TagName = string.Concat(@"%", addressAsString);
                if (!onTagNameChanged)
                {
                    this.tbTagName.Text = this.TagName;
                }
            }

            // A resolved symbolic name wins over the address for both TagName and the box.
            if (!string.IsNullOrEmpty(typeBySymbol.Name))
            {
                this.TagName = this.tbTagName.Text = typeBySymbol.Name;
            }
        }

        /// <summary>
        /// Runs on LostFocus, so leaving the tag box resolves the text the same way as Return or
        /// Tab.
        /// </summary>
        private void HandleTagNameChange(object sender, EventArgs eventArgs)
        {
            this.TagNameChanged();
            this.EvaluateIfTriggerHasChanged();
        }

        /// <summary>
        /// Shared by the tag name, event and value boxes; Return and Tab both resolve the tag text,
        /// and only Return raises OnEnterPressed afterwards.
        /// </summary>
        private void OnPreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            if (e.KeyCode != Keys.Return && e.KeyCode != Keys.Tab)
            {
                return;
            }
            this.TagNameChanged();
            this.EvaluateIfTriggerHasChanged();
            if (e.KeyCode == Keys.Return)
            {
                this.OnEnterPressed?.Invoke(null, EventArgs.Empty);
            }
        }

        private bool IsTriggerBoolean()
        {
            // Compares the selected display text with the two boolean event strings exactly.
            var text = this.ComparisonOperationComboBox.SelectedItem.ToString();
            return text == @"= TRUE" || text == @"= FALSE";
        }

        /// <summary>
        /// No selection does nothing. A non-boolean event enables the value box and keeps its text.
        /// A boolean event locks it to "1" for index 0 and "0" for index 1.
        /// </summary>
        private void TriggerControlUpdate()
        {
            if (this.ComparisonOperationComboBox.SelectedIndex == -1)
            {
                return;
            }
            this.EnableValueTextBox(true);

            if (!this.IsTriggerBoolean())
            {
                return;
            }
            var index = this.ComparisonOperationComboBox.SelectedIndex;
            switch (index)
            {
                case 0:
                    {
                        //true
                        this.EnableValueTextBox(false);
                        this.tbValue.Text = @"1";
                        break;
                    }

                case 1:
                    {
                        //false
                        this.EnableValueTextBox(false);
                        this.tbValue.Text = @"0";
                        break;
                    }
            }
        }
        private void OnTriggerEventKeyPress(object sender, KeyPressEventArgs e)
        {
            // Every key press is swallowed, so an event can only be chosen from the list and never
            // typed.
            e.Handled = true;
        }

        private void OnTriggerEventSelectedIndexChanged(object sender, EventArgs e)
        {
            this.TriggerControlUpdate();
        }

        /// <summary>
        /// The colour is reset to white first and turned pink if the value fails validation against
        /// the address resolved from the current TagName.
        /// </summary>
        private void OnValueTextChanged(object sender, EventArgs e)
        {
            this.SetValueBackgroundColor(0);
            this.IsValueValid = this.TriggerBusinessLogic.CheckIfValueOfTriggerIsValid(this.Address, this.tbValue.Text);
            if (!this.IsValueValid)
            {
                this.SetValueBackgroundColor(1);
            }
        }

        /// <summary>
        /// Handlers are attached directly to the OK button's Click, so the sender they receive is
        /// the button.
        /// </summary>
        public event EventHandler OkClicked
        {
            add
            {
                this.btnOk.Click += value;
            }
            remove
            {
                this.btnOk.Click -= value;
            }
        }

        public event EventHandler CancelClicked
        {
            add
            {
                this.btnCancel.Click += value;
            }
            remove
            {
                this.btnCancel.Click -= value;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.components?.Dispose();
                // The facade is not in components, so it is disposed here explicitly.
                this.TagNameTextBoxFacade?.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout and wires the input events: the tag name box handles TextChanged,
        /// PreviewKeyDown and LostFocus, the value box handles TextChanged, and the event box
        /// blocks typing. The address box is hidden and read-only, and only holds the resolved
        /// address read through TagAddress.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TriggerControl));
            this.lblTriggerTag = new System.Windows.Forms.Label();
            this.lblEvent = new System.Windows.Forms.Label();
            this.lblValue = new System.Windows.Forms.Label();
            this.tbTagAddress = new System.Windows.Forms.TextBox();
            this.btnPanel = new System.Windows.Forms.Panel();
            this.btnCancel = new Siemens.Automation.UI.Controls.IconicButton();
            this.btnOk = new Siemens.Automation.UI.Controls.IconicButton();
            this.ComparisonOperationComboBox = new Siemens.Automation.UI.Controls.ComboBox();
            this.tbTagName = new Siemens.Automation.UI.Controls.TextBox();
            this.tbValue = new Siemens.Automation.UI.Controls.TextBox();
            this.btnPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tbTagName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbValue)).BeginInit();
            this.SuspendLayout();
            //
            // lblTriggerTag
            //
            this.lblTriggerTag.AutoSize = false;
            this.lblTriggerTag.Location = new System.Drawing.Point(10, 15);
            this.lblTriggerTag.Name = "lblTriggerTag";
            this.lblTriggerTag.Size = new System.Drawing.Size(90, 13);
            this.lblTriggerTag.TabIndex = 1;
            this.lblTriggerTag.Text = "Trigger tag:";
            this.lblTriggerTag.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lblTriggerTag.Font = new System.Drawing.Font("Siemens TIA Portal Basic", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            //
            // lblEvent
            //
            this.lblEvent.AutoSize = false;
            this.lblEvent.Location = new System.Drawing.Point(10, 42);
            this.lblEvent.Name = "lblEvent";
            this.lblEvent.Size = new System.Drawing.Size(90, 13);
            this.lblEvent.TabIndex = 2;
            this.lblEvent.Text = "Event:";
            this.lblEvent.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lblEvent.Font = new System.Drawing.Font("Siemens TIA Portal Basic", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            //
            // lblValue
            //
            this.lblValue.AutoSize = false;
            this.lblValue.Location = new System.Drawing.Point(10, 71);
            this.lblValue.Name = "lblValue";
            this.lblValue.Size = new System.Drawing.Size(90, 13);
            this.lblValue.TabIndex = 3;
            this.lblValue.Text = "Value:";
            this.lblValue.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lblValue.Font = new System.Drawing.Font("Siemens TIA Portal Basic", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            //
            // tbTagAddress
            //
            this.tbTagAddress.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tbTagAddress.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbTagAddress.Location = new System.Drawing.Point(100, 92);
            this.tbTagAddress.Multiline = true;
            this.tbTagAddress.Name = "tbTagAddress";
            this.tbTagAddress.ReadOnly = true;
            this.tbTagAddress.Size = new System.Drawing.Size(206, 17);
            this.tbTagAddress.TabIndex = 23;
            this.tbTagAddress.Visible = false;
            //
            // btnPanel
            //
            this.btnPanel.AutoSize = true;
            this.btnPanel.BackColor = System.Drawing.Color.Silver;
            this.btnPanel.Controls.Add(this.btnCancel);
            this.btnPanel.Controls.Add(this.btnOk);
            this.btnPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.btnPanel.Location = new System.Drawing.Point(0, 98);
            this.btnPanel.Margin = new System.Windows.Forms.Padding(0);
            this.btnPanel.MinimumSize = new System.Drawing.Size(330, 32);
            this.btnPanel.Name = "btnPanel";
            this.btnPanel.Size = new System.Drawing.Size(330, 32);
            this.btnPanel.TabIndex = 20;
            //
            // btnCancel
            //
            this.btnCancel.ButtonLayout = Siemens.Automation.UI.Controls.IconicButtonLayout.IconOnly;
            this.btnCancel.EnableAutoPreselect = true;
            this.btnCancel.IconDefault = global::Siemens.Welrator.PlcSim.Sequence.Controls.Resource.ICO_PE_ButtonCancel;
            this.btnCancel.IconDisabled = global::Siemens.Welrator.PlcSim.Sequence.Controls.Resource.ICO_PE_ButtonCancel;
            this.btnCancel.IconDown = global::Siemens.Welrator.PlcSim.Sequence.Controls.Resource.ICO_PE_ButtonCancel;
            this.btnCancel.IconNormal = global::Siemens.Welrator.PlcSim.Sequence.Controls.Resource.ICO_PE_ButtonCancel;
            this.btnCancel.IconOver = global::Siemens.Welrator.PlcSim.Sequence.Controls.Resource.ICO_PE_ButtonCancel;
            this.btnCancel.Location = new System.Drawing.Point(295, 6);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.ShowIcon = Siemens.Automation.UI.Controls.ShowIcon.Normal;
            this.btnCancel.Size = new System.Drawing.Size(20, 20);
            this.btnCancel.TabIndex = 22;
            this.btnCancel.UseVisualStyleBackColor = false;
            //
            // btnOk
            //
            this.btnOk.ButtonLayout = Siemens.Automation.UI.Controls.IconicButtonLayout.IconOnly;
            this.btnOk.EnableAutoPreselect = true;
            this.btnOk.IconDefault = global::Siemens.Welrator.PlcSim.Sequence.Controls.Resource.ICO_PE_ButtonOK;
            this.btnOk.IconDisabled = global::Siemens.Welrator.PlcSim.Sequence.Controls.Resource.ICO_PE_ButtonOK;
            this.btnOk.IconDown = global::Siemens.Welrator.PlcSim.Sequence.Controls.Resource.ICO_PE_ButtonOK;
            this.btnOk.IconNormal = global::Siemens.Welrator.PlcSim.Sequence.Controls.Resource.ICO_PE_ButtonOK;
            this.btnOk.IconOver = global::Siemens.Welrator.PlcSim.Sequence.Controls.Resource.ICO_PE_ButtonOK;
            this.btnOk.Location = new System.Drawing.Point(268, 6);
            this.btnOk.Name = "btnOk";
            this.btnOk.ShowIcon = Siemens.Automation.UI.Controls.ShowIcon.Normal;
            this.btnOk.Size = new System.Drawing.Size(20, 20);
            this.btnOk.TabIndex = 21;
            this.btnOk.UseVisualStyleBackColor = false;
            //
            // ComparisonOperationComboBox
            //
            this.ComparisonOperationComboBox.ComoBoxDropDownListWidth = Siemens.Automation.UI.Controls.ComboBoxDropDownListWidth.BoxAndContentWidthEqually;
            this.ComparisonOperationComboBox.DisplayContextMenu = true;
            this.ComparisonOperationComboBox.FormattingEnabled = true;
            this.ComparisonOperationComboBox.ImageList = null;
            this.ComparisonOperationComboBox.ItemHeight = 12;
            this.ComparisonOperationComboBox.Location = new Point(100, 40);
            this.ComparisonOperationComboBox.MaxDropDownItems = 12;
            this.ComparisonOperationComboBox.MouseHover = false;
            this.ComparisonOperationComboBox.MultiLanguageText = null;
            this.ComparisonOperationComboBox.Name = "ComparisonOperationComboBox";
            this.ComparisonOperationComboBox.PromptText = null;
            this.ComparisonOperationComboBox.SeparatorsList = ((System.Collections.Generic.List<int>)(resources.GetObject("cmbTriggerEvent.SeparatorsList")));
            this.ComparisonOperationComboBox.ShowPromptText = false;
            this.ComparisonOperationComboBox.ShowUnitText = false;
            this.ComparisonOperationComboBox.Size = new System.Drawing.Size(236, 18);
            this.ComparisonOperationComboBox.TabIndex = 18;
            this.ComparisonOperationComboBox.UnitText = null;
            this.ComparisonOperationComboBox.SelectedIndexChanged += new System.EventHandler(this.OnTriggerEventSelectedIndexChanged);
            this.ComparisonOperationComboBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnTriggerEventKeyPress);
            this.ComparisonOperationComboBox.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.OnPreviewKeyDown);
            //
            // tbTagName
            //
            this.tbTagName.Location = new System.Drawing.Point(100, 12);
            this.tbTagName.Name = "tbTagName";
            this.tbTagName.ShouldValidateValue = true;
            this.tbTagName.Size = new System.Drawing.Size(236, 18);
            this.tbTagName.TabIndex = 17;
            this.tbTagName.Text = "";
            this.tbTagName.TextChanged += new System.EventHandler(this.OnTagNameTextChanged);
            this.tbTagName.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.OnPreviewKeyDown);
            this.tbTagName.LostFocus += this.HandleTagNameChange;

            //
            // tbValue
            //
            this.tbValue.Location = new System.Drawing.Point(100, 68);
            this.tbValue.Name = "tbValue";
            this.tbValue.ShouldValidateValue = true;
            this.tbValue.Size = new System.Drawing.Size(236, 18);
            this.tbValue.TabIndex = 19;
            this.tbValue.Text = "";
            this.tbValue.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.OnPreviewKeyDown);
            this.tbValue.TextChanged += new System.EventHandler(OnValueTextChanged);
            //
            // TriggerControl
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tbValue);
            this.Controls.Add(this.tbTagName);
            this.Controls.Add(this.ComparisonOperationComboBox);
            this.Controls.Add(this.btnPanel);
            this.Controls.Add(this.tbTagAddress);
            this.Controls.Add(this.lblValue);
            this.Controls.Add(this.lblEvent);
            this.Controls.Add(this.lblTriggerTag);
            this.Name = "TriggerControl";
            this.Size = new System.Drawing.Size(340, 130);
            this.btnPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tbTagName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbValue)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void OnAutoCompletionControlOpening(object sender, EventArgs e)
        {
            // Loads the stored session info into the auto-completion control that is opening.
            this.tbTagName.LoadSessionInfo(sender, ref this.SessionInfo);
        }

        private void OnAutoCompletionControlClosing(object sender, EventArgs e)
        {
            // Stores the session state back into SessionInfo when auto-completion closes, ready
            // for the next opening.
            this.tbTagName.RetreiveSessionInfo(sender, ref this.SessionInfo);
        }
    }
}
