/*
 * Exposes the current CPU family selection and whether it may be changed, and carries out family
 * switches that the user requests. It listens to FullViewService and CurrentFamily and moves each
 * notification onto the ISynchronizeInvoke thread. There it raises PropertyChanged for
 * IsFamilyChangeAllowed or CurrentSelection, and a family change is also stored in the application
 * settings. A requested switch is passed to Compact, after an OK/Cancel warning when a project is
 * open.
 */
using Siemens.Automation.UI.Controls;
using Siemens.Welrator.PlcSim.BL.BusinessLogic.Settings;
using Siemens.Welrator.PlcSim.Common;
using System;
using System.ComponentModel;
namespace Siemens.Welrator.PlcSim.BusinessLogic
{
    public class FamilySelectionLogic : INotifyPropertyChanged
    {
        private readonly Compact Compact;
        private readonly CurrentProject CurrentProject;
        private readonly FullViewService FullView;
        private readonly CpuFamilyResources FamilySelectionResources;
        private readonly ApplicationSettings Settings;
        private readonly ISynchronizeInvoke Syn;
        private readonly CurrentFamily Family;

        public FamilySelectionLogic(FullViewService fullView, CpuFamilyResources familySelectionResources, 
            ISynchronizeInvoke syn, Compact compact, CurrentProject currentProject,
            ApplicationSettings settings,
            CurrentFamily family)
        {
            this.RegisterSingleton();
            FullView = fullView;
            FamilySelectionResources = familySelectionResources;
            Syn = syn;
            Compact = compact;
            CurrentProject = currentProject;
            Settings = settings;
            Family = family;
            FullView.PropertyChanged += OnFullViewPropertyChanged;
            Family.PropertyChanged += OnFamilyChanged;
        }

        /// <summary>
        /// Null when the current family is UnknownDevice; a family without an entry makes the
        /// getter throw.
        /// </summary>
        public FamilyListEntry CurrentSelection => FamilyListEntry.Get(Family.Current);

        public bool IsFamilyChangeAllowed
        {
            get
            {
                // Changes are blocked while the CPU is powered on or Compact is busy; both inputs
                // are watched below so that bindings refresh.
                if (FullView.CpuIsPoweredOn)
                {
                    return false;
                }

                if (FullView.CompactIsBusy)
                {
                    return false;
                }

                return true;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnFullViewPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (Syn.InvokeRequired)
            {
                // Re-posts the same handler to the synchronizing thread without waiting; there
                // InvokeRequired is false and the body runs.
                Syn.BeginInvoke((Action) (() => OnFullViewPropertyChanged(sender, e)), null);
                return;
            }

            switch (e.PropertyName)
            {
                case nameof(FullViewService.CpuIsPoweredOn):
                case nameof(FullViewService.CompactIsBusy):
                    // Only these two inputs affect IsFamilyChangeAllowed, so only they raise a
                    // notification for it.
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsFamilyChangeAllowed)));
                    break;
                // Ignore other properties
                default:
                    break;
            }
        }

        private void OnFamilyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (Syn.InvokeRequired)
            {
                Syn.BeginInvoke((Action) (() => OnFamilyChanged(sender, e)), null);
                return;
            }

            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(CurrentSelection)));
            // Keeps the last family in settings after listeners have been told of the new
            // selection.
            Settings.StoreLastFamily(Family.Current);
            UpdateDeviceInProject();
        }
        
        private void UpdateDeviceInProject()
        {
            var rootObject = CurrentProject.RootObject;
        }
        
        private bool PromptUserToAllowFamilyChange()
        {
            var title = FamilySelectionResources.PersistenceWarningTitle;
            var message = FamilySelectionResources.PersistenceWarningText1;
            var desc = FamilySelectionResources.PersistenceWarningText2;
            var result = MessageBox.Show(message, desc, title, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
            // Only OK allows the change; Cancel or any other result returns false.
            return result.MessageBoxDialogResult == MessageBoxDialogResult.OK;
        }

        public bool TryChangeFamilyDueToUserRequest(global::PlcSim.Interproc.Family requestedFamily)
        {
            // Asking for the family already active succeeds without prompting or switching.
            if (requestedFamily == Family.Current)
            {
                return true;
            }
            // Without an open project the switch goes ahead with no prompt; with one, declining
            // the warning leaves the family as it is.
            if (CurrentProject.HasProject && !PromptUserToAllowFamilyChange())
            {
                return false;
            }
            Compact.Current.SwitchCpuFamily(requestedFamily);
            return true;
        }
    }
}
