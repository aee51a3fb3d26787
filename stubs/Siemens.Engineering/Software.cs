// Stand-in for the engineering platform's scripting API: PLC software with its tag, watch and force tables.
using System.Collections.Generic;

namespace Siemens.Engineering.SW
{
    public class Software
    {
        public string Name { get; set; }
    }

    public class PlcSoftware : Software
    {
        /// <summary>
        /// The real PlcSoftware returns a PlcTagTableSystemGroup here, whose tables and subgroups
        /// are created through composition Create methods; this stub uses one plain class with
        /// mutable lists for the root and every subgroup.
        /// </summary>
        public Tags.PlcTagTableGroup TagTableGroup { get; } = new Tags.PlcTagTableGroup();
        public WatchAndForceTables.PlcWatchAndForceTableGroup WatchAndForceTableGroup { get; } = new WatchAndForceTables.PlcWatchAndForceTableGroup();
    }
}

namespace Siemens.Engineering.SW.Tags
{
    public class PlcTagTableGroup
    {
        public string Name { get; set; }
        public IList<PlcTagTable> TagTables { get; } = new List<PlcTagTable>();
        public IList<PlcTagTableGroup> Groups { get; } = new List<PlcTagTableGroup>();
    }

    public class PlcTagTable
    {
        public string Name { get; set; }
        public IList<PlcTag> Tags { get; } = new List<PlcTag>();
    }

    public class PlcTag
    {
        public string Name { get; set; }
        public string LogicalAddress { get; set; }
    }
}

namespace Siemens.Engineering.SW.WatchAndForceTables
{
    public class PlcWatchAndForceTableGroup
    {
        public string Name { get; set; }
        public IList<PlcWatchTable> WatchTables { get; } = new List<PlcWatchTable>();
        public IList<PlcForceTable> ForceTables { get; } = new List<PlcForceTable>();
        public IList<PlcWatchAndForceTableGroup> Groups { get; } = new List<PlcWatchAndForceTableGroup>();
    }

    public class PlcWatchTable
    {
        public string Name { get; set; }
        public IList<PlcWatchTableEntry> Entries { get; } = new List<PlcWatchTableEntry>();
    }

    public class PlcWatchTableEntry
    {
        public string Name { get; set; }
        public string Address { get; set; }
    }

    public class PlcForceTable
    {
        public string Name { get; set; }
        public IList<PlcForceTableEntry> Entries { get; } = new List<PlcForceTableEntry>();
    }

    public class PlcForceTableEntry
    {
        public string Name { get; set; }
        public string Address { get; set; }
    }
}
