/*
 * A dialog window for editing one KeyActionDefinition, given to the constructor and held in a
 * dependency property. It offers the names of every KeyCode value and a list pairing each
 * PredefinedKeyAction with its description. A command opens a file picker and writes the chosen
 * .exe path both into ProgrammTextBox and into the definition's Parameter; another command closes
 * the window.
 */
using ControlCenterInterfaces;
using KeyActionLibrary;
using MahApps.Metro.Controls;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace KeyDefinitionView
{
    /// <summary>
    /// Interaktionslogik für EditKeyDefinition.xaml
    /// </summary>
    public partial class EditKeyDefinition : MetroWindow, System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Registered with a null default, so the property is empty until the constructor assigns
        /// the passed definition.
        /// </summary>
        public static readonly DependencyProperty KeyActionDefinitionProperty =
            DependencyProperty.Register("KeyActionDefinition", typeof(KeyActionDefinition), typeof(EditKeyDefinition),
            new UIPropertyMetadata(null));

        public KeyActionDefinition KeyActionDefinition
        {
            get { return (KeyActionDefinition)GetValue(KeyActionDefinitionProperty); }
            set { SetValue(KeyActionDefinitionProperty, value); }
        }

        int _var;
        public int Var
        {
            get
            {
                return _var;
            }
            set
            {
                _var = value;
                // Announces the change under the name "Var" for listeners of PropertyChanged.
                OnPropertyChanged("Var");
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string name = null)
        {
            // Copying to a local means the null check and the call use the same delegate, even if
            // the last handler unsubscribes in between.
            var handler = PropertyChanged;
            if(handler != null)
            {
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(name));
            }
        }

        public List<string> AllKeyCodes
        {
            // Builds a fresh list on every read, one name per enum value in declaration order, so
            // an enum with values A and B yields ["A", "B"].
            get
            {
                List<string> temp = new List<string>();

                foreach (KeyCode keycode in Enum.GetValues(typeof(KeyCode)))
                {
                    temp.Add(keycode.ToString());
                }

                return temp;
            }
            // Assigned values are discarded; the list is always derived from the enum.
            set {}
        }

        public List<KeyValuePair<PredefinedKeyAction, string>> PredefinedFunctionKeyValuePairs { get; set; }

        public RelayCommand SearchProgramCommand { get; set; }

        public RelayCommand CloseDialogCommand { get; set; }

        public EditKeyDefinition(KeyActionDefinition definition)
        {
            SearchProgramCommand = new RelayCommand(new Action<object>(SearchProgramCmd));
            CloseDialogCommand = new RelayCommand(new Action<object>(CloseDialogCmd));

            KeyActionDefinition = definition;

            // These properties raise no change notification, so they are filled before
            // InitializeComponent loads the markup.
            PredefinedFunctionKeyValuePairs = new List<KeyValuePair<PredefinedKeyAction, string>>();
            foreach(PredefinedKeyAction action in Enum.GetValues(typeof(PredefinedKeyAction)))
            {
                PredefinedFunctionKeyValuePairs.Add(new KeyValuePair<PredefinedKeyAction, string>(action, action.GetDescription()));
            }

           
            InitializeComponent();
        }

        void CloseDialogCmd(object param)
        {
            this.Close();
        }

        void SearchProgramCmd(object param)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.FileName = "";
            openFileDialog.DefaultExt = ".exe";
            openFileDialog.Filter = "Application (.exe)|*.exe";

            Nullable<bool> result = openFileDialog.ShowDialog();

            // ShowDialog returns true only when a file was picked; on cancel nothing is changed.
            if (result == true)
            {
                string filename = openFileDialog.FileName;

                ProgrammTextBox.Text = filename;
                KeyActionDefinition.Parameter = filename;
            }
        }
    }
}
