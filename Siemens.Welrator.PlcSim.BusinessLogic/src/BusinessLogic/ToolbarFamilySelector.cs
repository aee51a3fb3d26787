/*
 * Keeps a toolbar combo box in step with FamilySelectionLogic in both directions. Selection and
 * permission changes from the logic update the control, and a selection committed by the user is
 * offered back to the logic. Change events are ignored until TryInitialize has obtained the combo
 * box from the command's UI update data. TryInitialize fills the items and then applies the
 * current state.
 */
using System.Drawing;
using System.Windows.Forms;
using Siemens.Automation.FrameApplication;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Common.Helpers;

namespace Siemens.Welrator.PlcSim.BusinessLogic
{
    public class ToolbarFamilySelector
    {
        private readonly FamilySelectionLogic FamilySelect;
        private ComboBox ToolbarComboBox;

        public ToolbarFamilySelector(FamilySelectionLogic familySelect)
        {
            FamilySelect = familySelect;
            this.RegisterSingleton();
            FamilySelect.PropertyChanged += OnFamilySelectionPropertyChanged;
        }

        private void OnFamilySelectionPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs args)
        {
            // Notifications that arrive before TryInitialize are dropped. That is harmless,
            // because TryInitialize reads the current state itself.
            if (ToolbarComboBox == null)
                return;
            switch (args.PropertyName)
            {
                case nameof(FamilySelect.CurrentSelection):
                    UpdateSelectedItem();
                    break;
                case nameof(FamilySelect.IsFamilyChangeAllowed):
                    UpdateControlState();
                    break;
            }
        }

        private void UpdateControlState()
        {
            ToolbarComboBox.Enabled = FamilySelect.IsFamilyChangeAllowed;
        }

        private void UpdateSelectedItem()
        {
            ToolbarComboBox.SelectedItem = FamilySelect.CurrentSelection;
        }

        private void OnUserChangedFamily(object sender, System.EventArgs eventArgs)
        {
            var selection = (FamilyListEntry)ToolbarComboBox.SelectedItem;
            // When the logic refuses the change, the combo box is reset to the logic's current
            // selection, so the control never shows a family that was rejected.
            if (!FamilySelect.TryChangeFamilyDueToUserRequest(selection.Value))
            {
                UpdateSelectedItem();
            }
        }

        /// <summary>
        /// Only the first call does any work. Later calls return at once, which keeps the items
        /// from being added twice and the handler from being attached twice.
        /// </summary>
        public void TryInitialize(ICommandUIUpdateData updateData)
        {
            if (ToolbarComboBox != null)
                return;
            // The combo box is fetched through the chain of member names given here, starting from
            // the update data.
            ToolbarComboBox = updateData.GetMember<Automation.UI.Controls.ComboBox>(new[] { "m_UpdateUICommandItem", "m_ControlFacade", "m_Control" });
            ToolbarComboBox.Items.AddRange(FamilyListEntry.All);
            // SelectionChangeCommitted fires on user selection, not on the programmatic
            // SelectedItem assignments made in UpdateSelectedItem. That keeps those assignments
            // from calling back into the family logic.
            ToolbarComboBox.SelectionChangeCommitted += OnUserChangedFamily;
            UpdateControlState();
            UpdateSelectedItem();
            ToolbarComboBox.BackColor = Color.LightGray;
            ToolbarComboBox.FlatStyle = FlatStyle.Flat;
            ToolbarComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
        }
    }
}
