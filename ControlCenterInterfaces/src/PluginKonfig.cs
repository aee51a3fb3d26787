/*
 * Holds the known plug-ins as name and path pairs in a machine-wide XML file, cached through
 * Konfigurationsverwaltung. Init starts an empty list, and KonfigLoaded fires after the first load
 * and after each reload from disk.
 */
using System;
using System.Collections.Generic;

namespace ControlCenterInterfaces
{
    public class Plugin
    {
        public string Name { get; set; }
        public string Path { get; set; }
    }

    /// <summary>
    /// The plug-ins the control center found in its Plugins folders at the last load.
    /// </summary>
    public class PluginKonfig : IKonfiguration
    {
        private const string Filename = "PluginKonfig.xml";
        private static bool global = true;

        public static PluginKonfig Get
        {
            get { return Konfigurationsverwaltung.GibKonfig<PluginKonfig>(Filename, global); }
        }

        public static void Save()
        {
            Konfigurationsverwaltung.SchreibeKonfig(Filename, global);
        }

        /// <summary>
        /// A file without this list leaves it null, and Konfigurationsverwaltung then discards the
        /// file for an empty list.
        /// </summary>
        public List<Plugin> Plugins { get; set; }

        public void Init()
        {
            Plugins = new List<Plugin>();
        }

        public static event Action KonfigLoaded;

        public void Loaded()
        {
            KonfigLoaded?.Invoke();
        }
    }
}
