/*
 * Loads this configuration through Konfigurationsverwaltung from BrightnessConf.xml; Init sets
 * ShowBrightnessAtStartup to true, and Loaded raises the static KonfigLoaded event.
 */
using ControlCenterInterfaces;
using System;

namespace BrightnessControlView
{
    public class BrightnessConf : IKonfiguration
    {
        public static BrightnessConf Get
        {
            get
            {
                return Konfigurationsverwaltung.GibKonfig<BrightnessConf>("BrightnessConf.xml", global);
            }
        }

        public bool ShowBrightnessAtStartup { get; set; }

        public void Init()
        {
            ShowBrightnessAtStartup = true;
        }

        static bool global = true;
        public static event Action KonfigLoaded;
        public void Loaded()
        {
            // The null-conditional call skips the event when no handler is subscribed.
            KonfigLoaded?.Invoke();
        }
    }
}
