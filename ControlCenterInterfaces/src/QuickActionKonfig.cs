/*
 * Stores the ordered list of quick actions, each with an order, an enabled flag, a name and a lock
 * flag, and loads and saves it through Konfigurationsverwaltung under QuickActionConf.xml with the
 * global flag set.
 */
using System;
using System.Collections.Generic;

namespace ControlCenterInterfaces
{
    public class QuickAction
    {
        public int Order { get; set; }
        public bool Enabled { get; set; }
        public string Name { get; set; }
        public bool IsLocked = false;
    }

    public class QuickActionKonfig : IKonfiguration
    {
        private const string Filename = @"QuickActionConf.xml";
        private static bool global = true;

        public static QuickActionKonfig Get
        {
            get { return Konfigurationsverwaltung.GibKonfig<QuickActionKonfig>(Filename, global); }
        }

        public List<QuickAction> QuickActions { get; set; }

        /// <summary>
        /// Starts with an empty list so that QuickActions is not null.
        /// </summary>
        public void Init()
        {
            QuickActions = new List<QuickAction>();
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
