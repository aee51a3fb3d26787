using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Siemens.Automation.Basics.Collections.Generic;
using Siemens.Welrator.Testsuite.Base.UIL.Component.Intellisense.Session;

[assembly: InternalsVisibleTo("Siemens.Welrator.Testsuite.ApplicationTest.UIL.Editors")]
[assembly: InternalsVisibleTo("Siemens.Welrator.Testsuite.ApplicationTest.Editors.UnitTest")]
namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.BrowsableMgmt.AppManagement
{
    /// <summary> Class which maintains the IDisplaySetting Settings</summary>
    [CLSCompliant(false)]
    public class DisplaySettings : IDisplaySettings, IDisposable
    {
        /// <summary>
        /// Per-instance settings. After construction they always hold an "AutoCompletionDialog"
        /// entry.
        /// </summary>
        private IDictionary<string, object> m_Settings;

        private IDisplaySettings m_Parent;

        /// <summary> Initializes a new instance of the Display Settings</summary>
        public DisplaySettings()
        {
            this.Initialize();
        }

        /// <summary> Initializes the Display Settings</summary>
        public void Initialize()
        {
            // The constructor already calls Initialize, so any further call throws.
            if (this.m_Settings != null)
            {
                throw new InvalidOperationException("DisplaySettings.Initialize must only be called once.");
            }

            this.m_Settings = new PEDictionary<string, object>();

            var autocompletionDialogSettings = new AutoCompletionWindowSettings();
            this.m_Settings.Add("AutoCompletionDialog", autocompletionDialogSettings);
        }

        /// <summary>Occurs when a Setting value is changed.</summary>
        public event SettingChanged SettingChanged;

        /// <summary> Gets Settings by passing Name</summary>
        /// <param name="name"> Get setting by  Name name of AutoCompltion</param>
        /// <param name="defaultValue"> Value of  default</param>
        /// <typeparam name="T"> returns the setting  </typeparam>
        public T GetSetting<T>(string name, T defaultValue = default(T))
        {
            #region Check for static members

            // Only "AutoCompletionDialog" is served, and it comes from this instance's stored
            // value. Any other name or a type mismatch returns defaultValue.
            object value = this[name];
            if (name == "AutoCompletionDialog" && value is T)
            {
                return (T)value;
            }

            return defaultValue;
            #endregion
        }

        /// <summary>Gets or sets the Parent</summary>
        public IDisplaySettings Parent
        {
            get
            {
                return this.m_Parent;
            }

            set
            {
                // Detaches from the previous parent first, so its changes stop being forwarded
                // here.
                if (this.m_Parent != null)
                {
                    this.m_Parent.SettingChanged -= this.Parent_SettingChanged;
                }

                this.m_Parent = value;

                if (this.m_Parent != null)
                {
                    this.m_Parent.SettingChanged += this.Parent_SettingChanged;
                }
            }
        }

        /// <summary> Gets value associated with the specified name.</summary>
        /// <value> Object Settings</value>
        /// <param name="name">AutoCompletion Name   </param>
        public object this[string name]
        {
            get
            {
                object ret;
                // Lookup order is this instance's settings, then the parent chain, then null.
                if (this.m_Settings != null && this.m_Settings.TryGetValue(name, out ret))
                {
                    return ret;
                }

                if (this.m_Parent != null)
                {
                    return this.m_Parent[name];
                }

                return null;
            }

            set
            {
                if (this.m_Settings == null)
                {
                    this.m_Settings = new PEDictionary<string, object>();
                }

                // Only "AutoCompletionDialog" is stored, and other names are ignored without
                // error. != compares references, so an equal but different object counts as a
                // change and raises SettingChanged.
                if (this[name] != value && name == "AutoCompletionDialog")
                {
                    this.m_Settings[name] = value;
                    this.OnSettingChanged(name, value);
                }
            }
        }

        /// <summary>Occurs when a setting value is changed.</summary>
        /// <param name="name"> AutoCompletion Name   </param>
        /// <param name="newValue"> Value of New  </param>
        public virtual void OnSettingChanged(string name, object newValue)
        {
            if (this.SettingChanged != null)
            {
                this.SettingChanged(this, new DisplaySettingChangedEventArgs(name, newValue));
            }
        }

        private void Parent_SettingChanged(object sender, DisplaySettingChangedEventArgs argument)
        {
            // A change in the parent is raised again with this instance as sender.
            this.OnSettingChanged(argument.Name, argument.Value);
        }

        /// <summary>Releases all the resources used by IdisplaySettings</summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }
}
