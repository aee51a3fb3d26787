/*
 * Holds display settings as a name-to-object map that can inherit from a parent settings object.
 * The constructor seeds the map with one AutoCompletionWindowSettings entry under the
 * auto-completion key. That key is the only one the indexer setter stores or GetSetting returns.
 * Reads of names not stored locally fall back to the parent, and change events raised by the
 * parent are re-raised from this instance, so subscribers here see both local and inherited
 * changes.
 */
using System;
using System.Collections.Generic;
using Siemens.Welrator.Testsuite.Base.UIL.Component.Intellisense.Session;
using Siemens.Welrator.Testsuite.Common.Resources;
using Siemens.Welrator.Testsuite.Common.Services.Notification;
using Siemens.Automation.Basics.Collections.Generic;

namespace Siemens.Welrator.Testsuite.SystemTest.UIL.BrowsableMgmt.AppManagement
{
    [System.CLSCompliant(false)]
    public class DisplaySettings : IDisplaySettings, IDisposable
    {
        #region Private Fields

        private IDictionary<string, object> m_Settings;
        /// <summary>
        /// The only key the indexer setter writes; assignments under any other name are dropped
        /// without error.
        /// </summary>
        private const string c_Key_AcWindow = "AutoCompletionDialog";
        private IDisplaySettings m_Parent;

        #endregion Private Fields
        #region Constructors

        /// <summary>
        /// Constructor which initializes the object
        /// </summary>
        public DisplaySettings()
        {
            // initialize the settings
            Initialize();
        }

        #endregion Constructors

        public void Initialize()
        {
            // The constructor already calls this, so any later explicit call throws.
            if (m_Settings != null)
            {
                // current implementation doesn't allow multiple initialization
                throw new InvalidOperationException("DisplaySettings.Initialize must only be called once.");
            }

            // Settings - CaseInsensitive Key, as we currently don't have a dictionary which works with CaseInsensitive keys. we have to take PEDictionary which
            // is case sensitive.
            m_Settings = new PEDictionary<string, object>();

            // Because this entry exists from construction on, reads of this key never reach the
            // parent.
            AutoCompletionWindowSettings autoComplitionWindowSettings = new AutoCompletionWindowSettings();
            m_Settings.Add(c_Key_AcWindow, autoComplitionWindowSettings);
        }

        public T GetSetting<T>(string name, T defaultValue = default(T))
        {
            // Only the auto-completion key is known here, and it reads this instance's stored
            // value. Any other name or type gives defaultValue.
            object value = this[name];
            if (name == c_Key_AcWindow && value is T)
            {
                return (T)value;
            }

            return defaultValue;
        }

        public event SettingChanged SettingChanged;

        public IDisplaySettings Parent
        {
            get
            {
                return m_Parent;
            }

            set
            {
                // Unsubscribing from the old parent before switching stops a replaced parent from
                // still forwarding its changes here.
                if (m_Parent != null)
                {
                    m_Parent.SettingChanged -= Parent_SettingChanged;
                }
                m_Parent = value;
                if (m_Parent != null)
                {
                    m_Parent.SettingChanged += Parent_SettingChanged;
                }
            }
        }

        public object this[string name]
        {
            get
            {
                object value;
                if (m_Settings != null && m_Settings.TryGetValue(name, out value))
                {
                    return value;
                }
                else
                {
                    // Falls back along the parent chain, and a name found nowhere gives null. For
                    // example, "Foo" stored only in the parent returns the parent's value.
                    return (m_Parent != null ? m_Parent[name] : null);
                }
            }
            set
            {
                if (m_Settings == null)
                {
                    m_Settings = new PEDictionary<string, object>();
                };

                // Compares by reference against the effective value, including any inherited one,
                // so assigning the same object again raises no event.
                if (this[name] != value)
                {
                    if (name == c_Key_AcWindow)
                    {
                        m_Settings[name] = value;
                        OnSettingChanged(name, value);
                    }
                }

            }
        }

        public virtual void OnSettingChanged(string name, object newValue)
        {
            if (SettingChanged != null)
            {
                // The sender is this instance, also for changes forwarded from the parent.
                SettingChanged(this, new DisplaySettingChangedEventArgs(name, newValue));
            }
        }

        void Parent_SettingChanged(object sender, DisplaySettingChangedEventArgs argument)
        {
            // Re-raises the parent's change as this instance's own, whether or not a local value
            // shadows that name.
            OnSettingChanged(argument.Name, argument.Value);
        }

        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }
}
