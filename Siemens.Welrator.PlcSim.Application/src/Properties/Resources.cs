using System.Globalization;
using System.Resources;

namespace Siemens.Welrator.PlcSim.Properties
{
    /// <summary>
    /// The tag-table browse dialog's texts: its title and its undo text.
    /// </summary>
    public static class Resources
    {
        public static ResourceManager ResourceManager { get; } = new ResourceManager("Siemens.Welrator.PlcSim.Properties.Resources", typeof(Resources).Assembly);

        public static CultureInfo Culture { get; set; }

        public static string SimTable_Browse => ResourceManager.GetString("SimTable_Browse", Culture);
        public static string SimTable_UndoTiaBrowse => ResourceManager.GetString("SimTable_UndoTiaBrowse", Culture);
    }
}
