using Siemens.Automation.CommonServices.SettingsService;
using Siemens.Automation.DomainModel;
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;

namespace Siemens.Welrator.PlcSim.BL.BusinessLogic.Settings
{
    /// <summary>
    /// PLCSIM.MI.BL-ApplicationSettings class
    /// </summary>
    public class ApplicationSettings : INotifyPropertyChanged
    {
        /// <summary>
        /// Paths of the application settings.
        /// </summary>
        public class Path
        {
            /// <summary>
            /// Last used family
            /// </summary>
            public const string LastUsedFamily = "General/Application/DefaultDeviceFamily";

            /// <summary>
            /// User interface language
            /// </summary>
            public const string UiLang = "_PREDEFINED/LANGUAGE/CURRENT_GUI_LANGUAGE";

            /// <summary>
            /// Last used mnemonic
            /// </summary>
            public const string GenAppLastMnemonic = "General/Application/Mnemonic";

            /// <summary>
            /// Cycle time type
            /// </summary>
            public const string CycleTimeType = "General/CycleTime/CycleTimeType";

            /// <summary>
            /// Cycle time specified value
            /// </summary>
            public const string CycleTime = "General/CycleTime/CycleTimeSpecifiedValue";

            /// <summary>
            /// Pause all running sequences when CPU is paused
            /// </summary>
            public const string BreakPointPausesSequence = "General/ScanControl/PauseRunningSequenceWhenCpuPaused";

            /// <summary>
            /// Stop all running sequences when CPU is stopped
            /// </summary>
            public const string StopRunningSequences = "General/ScanControl/StopRunningSequenceWhenCpuStopped";
        }

        /// <summary>
        /// The settings service
        /// </summary>
        private readonly ISettingsService Settings;

        /// <summary>
        /// The current UI language.
        /// </summary>
        private string GuiLanguage_;

        /// <summary>
        /// The last used PLCSIM application mnemonic.
        /// </summary>
        private int Mnemonic_;

        /// <summary>
        /// Pause all running sequences when CPU is paused.
        /// </summary>
        private bool pauseRunningSequences_;

        /// <summary>
        /// Stop all running sequences when CPU is stopped.
        /// </summary>
        private bool stopRunningSequences_;

        /// <summary>
        /// Initializes a new instance of the <see cref="ApplicationSettings" /> class.
        /// </summary>
        /// <param name="settings">Settings service instance used to handle persistent settings.</param>
        public ApplicationSettings(ISettingsService settings)
        {
            Settings = settings;
            // Values are read once here. After that, the change handlers below keep the fields in
            // step with the settings service.
            GuiLanguage_ = Settings.GetValue<string>(Path.UiLang);
            Mnemonic_ = Settings.GetValue<int>(Path.GenAppLastMnemonic);
            // These go through the private setters. No handler can be attached during
            // construction, so no PropertyChanged reaches anyone here.
            PauseRunningSequences = Settings.GetValue<bool>(Path.BreakPointPausesSequence);
            StopRunningSequences = Settings.GetValue<bool>(Path.StopRunningSequences);

            // subscribe to changes of settings
            Settings.AddSettingChangedEventHandler(Path.UiLang, (sender, e) => GuiLanguage_ = e.NewState.GetValue<string>());
            // The UiLang and mnemonic handlers assign the fields directly, so an outside change
            // raises no PropertyChanged. The pause and stop handlers go through the setters and do
            // raise it.
            Settings.AddSettingChangedEventHandler(Path.GenAppLastMnemonic, (sender, e) => Mnemonic_ = e.NewState.GetValue<int>());
            Settings.AddSettingChangedEventHandler(Path.BreakPointPausesSequence, (sender, e) => PauseRunningSequences = e.NewState.GetValue<bool>());
            Settings.AddSettingChangedEventHandler(Path.StopRunningSequences, (sender, e) => StopRunningSequences = e.NewState.GetValue<bool>());
        }

        /// <summary>
        /// Stores the last used family.
        /// </summary>
        /// <param name="fam">The family to store.</param>
        public void StoreLastFamily(global::PlcSim.Interproc.Family fam)
        {
            // Stored as the enum name from ToString, not as its numeric value.
            Settings.SetValue(Path.LastUsedFamily, fam.ToString());
        }

        /// <summary>
        /// Gets or sets a value indicating the current UI language.
        /// </summary>
        /// <value>
        /// The UI language.
        /// </value>
        public string GuiLanguage
        {
            get { return GuiLanguage_; }
            set
            {
                // The comparison is ordinal, so a value that differs only in letter case counts as
                // a new language.
                if (string.Equals(GuiLanguage_, value, StringComparison.Ordinal))
                    return;

                // The backing field is not assigned here. It changes only through the UiLang
                // handler registered in the constructor.
                Settings.SetValue(Path.UiLang, value);
                // Raised after the value is written to the settings service.
                RaisePropertyChanged("GuiLanguage");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating the last used mnemonic. This represents the last settings made by a user. The user interface should show
        /// this mnemonic.
        /// </summary>
        /// <value>
        /// The mnemonic.
        /// </value>
        public Mnemonic Mnemonic
        {
            // Enum.Parse with a numeric string never fails on undefined values: a stored 99 with
            // no matching member yields (Mnemonic)99.
            get { return (Mnemonic)Enum.Parse(typeof(Mnemonic), Mnemonic_.ToString()); }
            set
            {
                // Compares against the parsed getter, so the stored int decides whether anything
                // is written.
                if (Mnemonic == value)
                    return;

                // Stored as the int value, which the getter parses back. The field is updated only
                // through the change handler.
                Settings.SetValue(Path.GenAppLastMnemonic, (int)value);
                RaisePropertyChanged("Mnemonic");
            }
        }

        /// <summary>
        /// PLCSIM.MI.BL-General-ScanControl-Pause all running sequences when CPU is in "PAUSE"(UID-47340)
        /// </summary>
        /// <value>
        ///   <c>true</c> if running sequences are paused when the CPU is paused; otherwise, <c>false</c>.
        /// </value>
        public bool PauseRunningSequences
        {
            get { return pauseRunningSequences_; }
            // Private, because this value follows the setting and changes only through the
            // settings change handler.
            private set
            {
                // PropertyChanged is raised only when the value actually changes.
                if (pauseRunningSequences_ == value)
                    return;

                pauseRunningSequences_ = value;
                RaisePropertyChanged("PauseRunningSequences");
            }
        }


        /// <summary>
        /// Stop all running sequences when CPU is stopped.
        /// </summary>
        /// <value>
        ///   <c>true</c> if running sequences are stopped when the CPU is stopped; otherwise, <c>false</c>.
        /// </value>
        public bool StopRunningSequences
        {
            get { return stopRunningSequences_; }
            private set
            {
                if (stopRunningSequences_ == value)
                    return;

                stopRunningSequences_ = value;
                RaisePropertyChanged("StopRunningSequences");
            }
        }

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the <see cref="PropertyChanged" /> event.
        /// </summary>
        /// <param name="propertyName">Name of the changed property.</param>
        protected void RaisePropertyChanged(string propertyName)
        {
            // Does nothing when there are no subscribers. The delegate is read once before it is
            // invoked.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
