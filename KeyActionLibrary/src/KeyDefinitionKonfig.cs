using System;
using System.Collections.Generic;
using ControlCenterInterfaces;

namespace KeyActionLibrary
{
    /// <summary>
    /// The tablet keys' actions, shared (machine-wide file) between the control center, which edits
    /// them, and the keyboard hook, which runs them and reports captured keys.
    /// </summary>
    public class KeyDefinitionKonfig : IKonfiguration
    {
        private const string Filename = @"KeyDefinitionKonfig.xml";
        private static bool global = true;

        public static KeyDefinitionKonfig Get
        {
            get { return Konfigurationsverwaltung.GibKonfig<KeyDefinitionKonfig>(Filename, global); }
        }

        /// <summary>
        /// One entry per tablet key (F1 to F8, EOL1, EOL2).
        /// </summary>
        public List<KeyActionDefinition> KeyActions { get; set; }

        public bool DimDisplay { get; set; }

        public DeviceType DeviceType { get; set; }

        /// <summary>
        /// Capture when the next tablet key pressed is to be reported in CapturedKeyCode,
        /// Captured once it is.
        /// </summary>
        public CaptureKey CaptureKey { get; set; }

        public short CapturedKeyCode { get; set; }

        public void Init()
        {
            KeyActions = new List<KeyActionDefinition>();
            foreach (KeyName name in Enum.GetValues(typeof(KeyName)))
            {
                KeyActions.Add(new KeyActionDefinition { Name = name });
            }
            DimDisplay = false;
            DeviceType = DeviceType.HMI_default;
            CaptureKey = CaptureKey.Disabled;
            CapturedKeyCode = 0;
        }

        public static void Save()
        {
            Konfigurationsverwaltung.SchreibeKonfig(Filename, global);
        }

        public static event Action KonfigLoaded;

        public void Loaded()
        {
            KonfigLoaded?.Invoke();
        }
    }
}
