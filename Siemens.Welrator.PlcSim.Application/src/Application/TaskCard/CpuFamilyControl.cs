/*
 * Drop-down that shows the CPU family held by a FamilySelectionLogic and passes user picks on to
 * it. A committed user choice goes to TryChangeFamilyDueToUserRequest, and when the logic refuses
 * it, the box snaps back to CurrentSelection. The logic's PropertyChanged events set both the
 * shown selection and whether the list can be used.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Siemens.Automation.UI.Controls;
using Siemens.Welrator.PlcSim.BusinessLogic;

namespace Siemens.Welrator.PlcSim.Application.Application.TaskCard
{
    public class CpuFamilyControl : Siemens.Automation.UI.Controls.ComboBox
    {
        private readonly FamilySelectionLogic Logic;

        public CpuFamilyControl(FamilySelectionLogic familySelectionLogic)
        { 
            Logic = familySelectionLogic;
            
            // DropDownList lets the user pick only one of the listed FamilyListEntry items; typing
            // free text is not possible.
            DropDownStyle = ComboBoxStyle.DropDownList;
            Items.AddRange(FamilyListEntry.All);
            FormattingEnabled = true;
            // SelectionChangeCommitted fires for user picks only, so setting SelectedItem in
            // UpdateFamilySelection does not loop back into the logic.
            SelectionChangeCommitted += OnUserChangedFamily;

            Logic.PropertyChanged += OnFamilySelectionPropertyChanged;
        }

        private void OnFamilySelectionPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            switch (args.PropertyName)
            {
                case nameof(FamilySelectionLogic.CurrentSelection):
                    UpdateFamilySelection();
                    break;
                case nameof(FamilySelectionLogic.IsFamilyChangeAllowed):
                    UpdateFamilyListState();
                    break;
            }
        }

        private void OnUserChangedFamily(object sender, EventArgs e)
        {
            var newSelection = (FamilyListEntry)SelectedItem;
            if (!Logic.TryChangeFamilyDueToUserRequest(newSelection.Value))
                UpdateFamilySelection();
        }

        private void UpdateFamilySelection()
        {
            SelectedItem = Logic.CurrentSelection;
        }

        private void UpdateFamilyListState()
        {
            // Enabled and Visible follow the same flag, so when family changes are not allowed the
            // list is hidden, not just greyed out.
            Enabled = Logic.IsFamilyChangeAllowed;
            Visible = Logic.IsFamilyChangeAllowed;
        }
    }
}
