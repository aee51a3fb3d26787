using System.Collections.Generic;
using Siemens.Engineering.SW.Tags;
using Siemens.Engineering.SW.WatchAndForceTables;
using Model = PlcSim.Pribevex.Model;

namespace PlcSim.Pribevex {
    class TableFactory {
        private uint NextId;
        private readonly Dictionary<ulong, object> TableLookup = new Dictionary<ulong, object>();

        public Model.Table Make(/*PlcWatchTable | PlcTagTable | PlcForceTable*/ dynamic table) {
            // We keep track of the ids in case the UI goes off the rails and asks about an
            // old table, since Siemens apparently just throws if you do.
            TableLookup[NextId] = table;

            // The post-increment makes the returned Id equal the key just stored in TableLookup.
            return new Model.Table {
                Name = table.Name,
                Kind = GetKind(table),
                Id = NextId++
            };
        }

        private static Model.TableType GetKind(object table) {
            if (table is PlcWatchTable) return Model.TableType.WatchTable;
            if (table is PlcTagTable) return Model.TableType.TagTable;
            if (table is PlcForceTable) return Model.TableType.ForceTable;
            // Unrecognised table types are reported as watch tables.
            return Model.TableType.WatchTable;
        }

        /// <summary>
        /// Only the counter restarts. Old entries stay until a later Make call overwrites their id.
        /// </summary>
        public void Reset() {
            NextId = 0;
        }

        public object Find(Model.Table t) {
            // An id never issued by Make throws KeyNotFoundException.
            return TableLookup[t.Id];
        }
    }
}
