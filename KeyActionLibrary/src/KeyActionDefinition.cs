/*
 * Holds one key's action settings: name, action type, predefined action, text parameter, key codes
 * and a lock flag. Every setter but Name's raises PropertyChanged with its property name.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace KeyActionLibrary
{
    public class KeyActionDefinition : INotifyPropertyChanged
    {
        private KeyActionType _ActionType;
        private PredefinedKeyAction _KeyAction;
        private string _Parameter;
        private List<string> _KeyCodes;
        private bool _IsLocked;

        /// <summary>
        /// Name is a plain auto-property, so changing it raises no PropertyChanged event.
        /// </summary>
        public KeyName Name { get; set; }

        public KeyActionType ActionType { get { return _ActionType; } set { _ActionType = value; OnPropertyChanged("ActionType"); } }

        public PredefinedKeyAction KeyAction { get { return _KeyAction; } set { _KeyAction = value; OnPropertyChanged("KeyAction"); } }

        public string Parameter { get { return _Parameter; } set { _Parameter = value; OnPropertyChanged("Parameter"); } }

        /// <summary>
        /// Only assigning a new list notifies listeners; adding to or removing from the existing
        /// list raises no event.
        /// </summary>
        public List<string> KeyCodes { get { return _KeyCodes; } set { _KeyCodes = value; OnPropertyChanged("KeyCodes"); } }

        public bool IsLocked { get { return _IsLocked; } set { _IsLocked = value; OnPropertyChanged("IsLocked"); } }

        public KeyActionDefinition()
        {
            // Defaults go through the setters, but no handler can be attached yet, so these events
            // reach nobody.
            IsLocked = false;
            KeyCodes = new List<string>();
            Parameter = string.Empty;
            ActionType = KeyActionType.None;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string name = null)
        {
            // Copying the delegate first keeps a handler removed after the null check from leaving
            // a null to invoke.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
