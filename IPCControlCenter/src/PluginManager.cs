/*
 * Discovers plug-ins through MEF by adding one directory catalog per subfolder of the plug-in
 * folder, then constructs each export and keeps those whose constructor does not throw. One shared
 * instance holds the composition container and the plug-in list between loads. A new load first
 * unloads the previous set: each created plug-in gets Unload and the container is disposed. After
 * every load, the subfolder names and paths are saved to the plug-in configuration, even when none
 * were found.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition.Hosting;
using System.Diagnostics;
using System.IO;
using System.Linq;
using ControlCenterInterfaces;

namespace IPC_Control_Center
{
    /// <summary>
    /// Finds the plug-ins (exports of IControlCenterUserControl) in the folders Plugins\Name\ next
    /// to the program, and creates them.
    /// </summary>
    public class PluginManager
    {
        private static readonly PluginManager _instance = new PluginManager();

        public static PluginManager Instance
        {
            get { return _instance; }
        }

        private CompositionContainer _container;

        private PluginManager()
        {
            Plugins = new List<Lazy<IControlCenterUserControl>>();
        }

        /// <summary>
        /// The plug-ins of the last load that could be created.
        /// </summary>
        public List<Lazy<IControlCenterUserControl>> Plugins { get; private set; }

        public void LoadAllPlugins(bool showAll)
        {
            LoadPlugins(Common.GetWorkingDir() + "Plugins", showAll);
        }

        /// <summary>
        /// Creates every plug-in found, so it must run on the UI thread. A plug-in that fails is
        /// logged and left out. The folders are recorded in PluginKonfig.
        /// </summary>
        public void LoadPlugins(string pluginDir, bool showAll)
        {
            // A reload tears down the old container, so old plug-ins are unloaded before new ones
            // are created.
            if (_container != null)
                UnloadAllPlugins();

            var catalog = new AggregateCatalog();
            var folders = new List<Plugin>();
            var dir = new DirectoryInfo(pluginDir);
            // If the folder is missing, the catalog stays empty, Plugins becomes empty and an
            // empty folder list is saved.
            if (dir.Exists)
            {
                // Sorting by name fixes the order in which folders are catalogued and recorded.
                foreach (var sub in dir.GetDirectories().OrderBy(d => d.Name))
                {
                    catalog.Catalogs.Add(new DirectoryCatalog(sub.FullName));
                    folders.Add(new Plugin { Name = sub.Name, Path = sub.FullName });
                }
            }
            _container = new CompositionContainer(catalog);

            var plugins = new List<Lazy<IControlCenterUserControl>>();
            try
            {
                foreach (var plugin in _container.GetExports<IControlCenterUserControl>())
                {
                    try
                    {
                        // Reading Value constructs the plug-in here, so a throwing constructor
                        // skips the Add; showAll only changes the log text.
                        Common.DebugOut("Plugin " + plugin.Value.GetType() + " created" + (showAll ? ", all shown." : "."), TraceLevel.Info);
                        plugins.Add(plugin);
                    }
                    catch (Exception ex)
                    {
                        Errorlog.WriteException(ex, "Plugin could not be created");
                    }
                }
            }
            catch (Exception ex)
            {
                // Plug-ins created before a failure during enumeration are still kept, because the
                // list is assigned afterwards.
                Errorlog.WriteException(ex, "Plugins could not be read from " + pluginDir);
            }
            Plugins = plugins;

            PluginKonfig.Get.Plugins = folders;
            PluginKonfig.Save();
        }

        public void UnloadAllPlugins()
        {
            // Reading Value on uncreated entries would construct them just to unload them, so only
            // created ones are visited.
            foreach (var plugin in Plugins.Where(p => p.IsValueCreated))
            {
                try
                {
                    plugin.Value.Unload();
                }
                catch (Exception ex)
                {
                    Errorlog.WriteException(ex);
                }
            }
            Plugins = new List<Lazy<IControlCenterUserControl>>();
            // The null check lets this run before any load has happened.
            _container?.Dispose();
            _container = null;
        }
    }
}
