using Siemens.Engineering.SW.Tags;
using Siemens.Engineering.SW.WatchAndForceTables;
using Model = PlcSim.Pribevex.Model;

namespace PlcSim.Pribevex {
    static class TiaTable {
        /// <summary>
        /// Reads the rows of a tag, watch or force table as TableFactory stored it: a tag gives its name and
        /// address, a watch or force entry the tag name and/or address it monitors.
        /// </summary>
        public static Model.TableContent ReadContent(object table) {
            var content = new Model.TableContent();
            switch (table) {
                case PlcTagTable t:
                    foreach (var tag in t.Tags) content.Rows.Add(Row(tag.Name, tag.LogicalAddress));
                    break;
                case PlcWatchTable w:
                    foreach (var e in w.Entries) content.Rows.Add(Row(e.Name, e.Address));
                    break;
                case PlcForceTable f:
                    foreach (var e in f.Entries) content.Rows.Add(Row(e.Name, e.Address));
                    break;
            }

            return content;
        }

        private static Model.TableRow Row(string name, string address) {
            return new Model.TableRow { Name = name ?? "", Address = address ?? "" };
        }
    }
}
