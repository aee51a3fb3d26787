using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices.SettingsService;
using Siemens.Automation.FrameApplication.SettingsEditor;
using Siemens.Welrator.PlcSim.BusinessLogic;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Common.Annotations;
using System;
using System.Collections.Generic;

/// <summary>
/// Used to notify about PropertyViewControlInfo provider implementations.<br />
/// This interface has to be implemented by any class, that provides PropertyViewControlInfo's to the Settings Manager.
/// </summary>
namespace Siemens.Welrator.PlcSim.BL.BusinessLogic.Settings
{
    /// <summary>
    /// Forwards changes to cycle time, cycle time type and UI language to the CycleTimeManager and
    /// UiLanguageManager singletons.
    /// </summary>
    [UsedImplicitly]
    public class SettingsManagerPropertyViewControlInfoProvider : IServiceProvider, IDlc, IPropertyViewControlInfoProvider
    {
        /// <summary>
        /// Returns the class name of the current object.
        /// </summary>
        public string ClassName => GetType().FullName;

        /// <summary>
        /// Returns the context-bound instance.
        /// </summary>
        /// <value>The working context this object is associated with.</value>
        public IWorkingContext WorkingContext { get; protected set; }

        /// <summary>
        /// Gets the target objects provided by a class that implements the <see cref="IPropertyViewControlInfoProvider" /> interface.
        /// </summary>
        /// <returns>
        /// The target objects.
        /// </returns>
        public IDictionary<string, object> GetTargetObjects()
        {
            // Returns this instance, keyed by its full type name, the same string that ClassName
            // gives.
            return new Dictionary<string, object> { { GetType().FullName, this } };
        }

        /// <summary>
        /// Getter-only and never assigned, so it always holds the default value of
        /// PreDetachResults.
        /// </summary>
        public PreDetachResults CanUnload { get; }

        /// <summary>
        /// The settings service.
        /// </summary>
        private ISettingsService Settings;

        /// <summary>
        /// Performs any hook-up operations after attach
        /// </summary>
        public void PostAttach()
        {
            // Settings is set only here. PostAttach therefore needs Attach to have set
            // WorkingContext first, and Detach relies on PostAttach having run.
            Settings = WorkingContext.GetDlc<ISettingsService>();

            // Current values are not pushed at attach time. The managers receive a value only on
            // the first change after this point.
            Settings.AddSettingChangedEventHandler(ApplicationSettings.Path.CycleTime, OnCycleTimeSettingChanged);
            Settings.AddSettingChangedEventHandler(ApplicationSettings.Path.CycleTimeType, OnCycleTimeTypeChanged);
            Settings.AddSettingChangedEventHandler(ApplicationSettings.Path.UiLang, OnLanguageChanged);
        }

        public void Detach() // see IDlc.Detach
        {
            // Removes the same method groups that PostAttach added. Delegates made from the same
            // instance method compare equal, so each removal finds its match.
            Settings.RemoveSettingChangedEventHandler(ApplicationSettings.Path.CycleTime, OnCycleTimeSettingChanged);
            Settings.RemoveSettingChangedEventHandler(ApplicationSettings.Path.CycleTimeType, OnCycleTimeTypeChanged);
            Settings.RemoveSettingChangedEventHandler(ApplicationSettings.Path.UiLang, OnLanguageChanged);
        }

        /// <summary>
        /// Called when [cycle time setting changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="SettingChangedEventArgs" /> instance containing the event data.</param>
        private void OnCycleTimeSettingChanged(object sender, SettingChangedEventArgs e)
        {
            // The new value is read back from the service, not from the event args.
            var time  = Settings.GetValue<int>(ApplicationSettings.Path.CycleTime);
            CycleTimeManager.Instance.CycleTime = time;
        }

        /// <summary>
        /// Called when [cycle time type changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="SettingChangedEventArgs" /> instance containing the event data.</param>
        private void OnCycleTimeTypeChanged(object sender, SettingChangedEventArgs e)
        {
            var timeType = Settings.GetValue<int>(ApplicationSettings.Path.CycleTimeType);
            CycleTimeManager.Instance.CycleType = timeType;
        }

        private void OnLanguageChanged(object sender, SettingChangedEventArgs e)
        {
            var uiLanguage = Settings.GetValue<string>(ApplicationSettings.Path.UiLang);
            UiLanguageManager.Instance.UiLanguage = uiLanguage;
        }

        /// <summary>
        /// Only stores the context. The settings handlers are wired in PostAttach.
        /// </summary>
        public virtual bool Attach(IWorkingContext workingContext)
        {
            WorkingContext = workingContext;
            return (true);
        }

        public void PreDetach()
        {
        }

        public IDlc Clone(IWorkingContext workingContext)
        {
            // No clone is provided for another working context.
            return (null);
        }

        /// <summary>
        ///  Get a service provided by this object.
        /// </summary>
        /// <param name="serviceType">Type of service</param>
        /// <returns>A service object. Returns null for unknown services.</returns>
        public virtual object GetService(Type serviceType)
        {
            // Returns this for any type it is an instance of (the class, a base or an interface),
            // otherwise null.
            if (!serviceType.IsInstanceOfType(this))
                return null;
            return this;
        }
    }
}
