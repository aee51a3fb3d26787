using System;
using System.Collections.Generic;
using Siemens.Automation.CommonServices.SettingsService;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.SystemServices;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    /// <summary>
    /// Provides an adapter for the settings service of the object frame.
    /// </summary>
    internal sealed class SettingsServiceAdapter : ICustomSettingsService
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SettingsServiceAdapter"/> class.
        /// </summary>
        /// <param name="targetMeta">The target meta for which settings are to be accessed.</param>
        /// <param name="settingsService">The settings service.</param>
        public SettingsServiceAdapter(ITargetMeta targetMeta, ISettingsService settingsService)
        {
            m_TargetMeta = targetMeta;
            m_SettingsService = settingsService;
        }


        /// <summary>
        /// Gets the setting value of the specified setting.
        /// </summary>
        /// <typeparam name="TValue">The type of the settings value.</typeparam>
        /// <param name="setting">The setting name.</param>
        /// <returns>The setting value or the default value of <typeparamref name="TValue"/>.</returns>
        public TValue GetValue<TValue>(string setting)
        {
            // Lookup order is the target meta, then its base metas, then the generic CFC setting.
            // A missing setting returns default(TValue) without asking the service, so it cannot
            // be told apart from a stored default.
            var settingId = GetSettingId(setting);

            if (settingId == null)
            {
                return default(TValue);
            }

            return m_SettingsService.GetValue<TValue>(settingId);
        }

        /// <summary>
        /// Sets the setting value of the specified setting.
        /// </summary>
        /// <typeparam name="TValue">The type of the settings value.</typeparam>
        /// <param name="setting">The setting name.</param>
        /// <param name="value">The setting value.</param>
        /// <param name="templateId">The template ID.</param>
        /// <returns>A value indicating whether the setting has been found and updated (if the setting does not
        /// already exist and a template ID is provided, the setting is created with the specified value).</returns>
        public bool SetValue<TValue>(string setting, TValue value, string templateId)
        {
            // Only the target meta chain is searched, with no generic fallback. An ID found on a
            // base meta is written there and so affects every target derived from it.
            var settingId = GetTargetSettingId(m_TargetMeta, setting);

            if (settingId == null)
            {
                if (templateId == null)
                {
                    return false;
                }

                // Create target specific setting.

                settingId = GetSpecificTargetSettingId(m_TargetMeta, setting);

                // A new setting is always created under the most specific target name, never under
                // a base meta.
                m_SettingsService.CreateSetting(settingId, templateId);
            }

            // Update existing setting.

            m_SettingsService.SetValue(settingId, value);

            return true;
        }

        /// <summary>
        /// Adds the specified value change listener.
        /// </summary>
        /// <param name="setting">The setting name.</param>
        /// <param name="listener">The listener.</param>
        public void AddValueChangeListener(string setting, Action listener)
        {
            var settingId = GetSettingId(setting);

            // Unknown settings and null listeners are ignored silently.
            if (settingId != null && listener != null)
            {
                if (m_EventDispatchers == null)
                {
                    m_EventDispatchers = new Dictionary<string, EventDispatcher>();
                }

                // There is one dispatcher per setting ID, so the service holds a single handler
                // per setting however many listeners there are.
                var eventDispatcher = m_EventDispatchers.GetValue(settingId);

                if (eventDispatcher == null)
                {
                    eventDispatcher = new EventDispatcher();
                    m_EventDispatchers[settingId] = eventDispatcher;
                    // The service handler is registered only when the dispatcher is created and
                    // removed only when its last listener is gone.
                    m_SettingsService.AddSettingChangedEventHandler(settingId, eventDispatcher.SettingChanged);
                }

                // Listeners are combined into a multicast delegate; a listener added twice must be
                // removed twice.
                eventDispatcher.Listeners += listener;
            }
        }

        /// <summary>
        /// Removes the specified value change listener.
        /// </summary>
        /// <param name="setting">The setting name.</param>
        /// <param name="listener">The listener.</param>
        public void RemoveValueChangeListener(string setting, Action listener)
        {
            var settingId = GetSettingId(setting);

            if (settingId != null && listener != null)
            {
                var eventDispatcher = m_EventDispatchers.GetValue(settingId);

                if (eventDispatcher != null)
                {
                    // Removing the last listener leaves the delegate null, which triggers the
                    // cleanup below.
                    eventDispatcher.Listeners -= listener;

                    // Unregister event dispatcher.

                    if (eventDispatcher.Listeners == null)
                    {
                        m_SettingsService.RemoveSettingChangedEventHandler(settingId, eventDispatcher.SettingChanged);
                        m_EventDispatchers.Remove(settingId);

                        // The dictionary is dropped when empty and recreated on the next
                        // AddValueChangeListener.
                        if (m_EventDispatchers.Count == 0)
                        {
                            m_EventDispatchers = null;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Gets the setting ID within the object frame settings framework.
        /// </summary>
        /// <param name="setting">The setting name.</param>
        /// <returns>The setting ID or <c>null</c>.</returns>
        private string GetSettingId(string setting)
        {
            // For example, target "A" with base "B" and setting "S" tries
            // "FunctionCharts/Editor/Cfc/A/S", then ".../B/S", then "FunctionCharts/Editor/Cfc/S".
            var settingId = GetTargetSettingId(m_TargetMeta, setting);

            if (settingId != null)
            {
                return settingId;
            }

            settingId = "FunctionCharts/Editor/Cfc/" + setting;

            if (m_SettingsService.SettingExists(settingId))
            {
                return settingId;
            }

            return null;
        }

        /// <summary>
        /// Gets the target-specific setting ID within the object frame settings framework.
        /// </summary>
        /// <param name="targetMeta">The target-specific meta.</param>
        /// <param name="setting">The setting name.</param>
        /// <returns>The setting ID or <c>null</c>.</returns>
        private string GetTargetSettingId(ITargetMeta targetMeta, string setting)
        {
            var settingId = GetSpecificTargetSettingId(targetMeta, setting);

            if (m_SettingsService.SettingExists(settingId))
            {
                return settingId;
            }

            // Recursion walks up the base metas until a setting exists or BaseMeta is null; its
            // depth equals the length of the chain.
            var baseMeta = targetMeta.BaseMeta;

            if (baseMeta == null)
            {
                return null;
            }

            return GetTargetSettingId(baseMeta, setting);
        }

        /// <summary>
        /// Gets the specific target-specific setting ID within the object frame settings framework.
        /// </summary>
        /// <param name="targetMeta">The target-specific meta.</param>
        /// <param name="setting">The setting name.</param>
        /// <returns>The setting ID.</returns>
        private static string GetSpecificTargetSettingId(ITargetMeta targetMeta, string setting)
        {
            return "FunctionCharts/Editor/Cfc/" + targetMeta.Name + "/" + setting;
        }


        private readonly ITargetMeta m_TargetMeta;
        private readonly ISettingsService m_SettingsService;
        private Dictionary<string, EventDispatcher> m_EventDispatchers;


        /// <summary>
        /// Dispatches change notifications.
        /// </summary>
        private sealed class EventDispatcher
        {
            /// <summary>
            /// Multicast delegate of all listeners; it is null when none are registered.
            /// </summary>
            public Action Listeners;

            public void SettingChanged(object sender, SettingChangedEventArgs e)
            {
                // Sender and event data are not passed on; listeners only learn that the value
                // changed.
                Listeners?.Invoke();
            }
        }
    }
}
