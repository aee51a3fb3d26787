/*
 * Supplies the project name text for the UI. An empty or null Name falls back to the localized
 * default from DynamicLocalizedResourceLoader. Changes to either source raise a change for
 * UserInterfaceString, so bindings refresh when the name is set or the default text changes.
 */
using System;
using System.ComponentModel;
using GalaSoft.MvvmLight;

namespace PlcSim.Compact.ViewModel
{
    public class ProjectName : ViewModelBase
    {
        private readonly DynamicLocalizedResourceLoader Text;

        public ProjectName(DynamicLocalizedResourceLoader text, Singleton s)
        {
            s.Register(this);
            Text = text;
            Text.PropertyChanged += OnTextChanged;
        }

        public string UserInterfaceString
        {
            get
            {
                if(!String.IsNullOrEmpty(Name))
                {
                    return Name;
                }
                return Text.ProjectNameDefault;
            }
        }

        private String name;
        public string Name
        {
            get { return name; }
            // The ordinal comparison treats names differing only in case as different. Both
            // UserInterfaceString and Name are raised because the first is derived from the
            // second.
            set
            {
                if (String.Equals(name, value, StringComparison.Ordinal))
                {
                    return;
                }
                name = value;
                RaisePropertyChanged(nameof(UserInterfaceString));
                RaisePropertyChanged(nameof(Name));
            }
        }

        /// <summary>
        /// Only a change to ProjectNameDefault matters; it can alter UserInterfaceString only while
        /// Name is empty, but the event is raised either way.
        /// </summary>
        private void OnTextChanged(Object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(DynamicLocalizedResourceLoader.ProjectNameDefault):
                    RaisePropertyChanged(() => UserInterfaceString);
                    break;
            }
        }
    }
}
