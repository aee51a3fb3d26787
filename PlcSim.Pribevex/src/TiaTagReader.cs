/*
 * Attaches to every running TIA Portal process and walks each opened project's device groups down
 * to the PLC software. The result is a Model folder tree holding tag, watch and force tables. Each
 * node first becomes a folder through MakeFolder, then its children are walked according to its
 * runtime type. Enumerate resets the shared TableFactory before each walk, and GetContent resolves
 * tables through that same factory, so GetContent depends on the tables made by the latest
 * Enumerate call.
 */
using Siemens.Engineering;
using Siemens.Engineering.HW;
using Siemens.Engineering.HW.Features;
using Siemens.Engineering.SW;
using Siemens.Engineering.SW.Tags;
using Siemens.Engineering.SW.WatchAndForceTables;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace PlcSim.Pribevex
{
    /// <summary>
    /// Attach to an open TIA Portal instance, enumerate the tables and read their values
    /// </summary>
    internal class TiaTagReader
    {
        private readonly EngineeringAssemblyResolver Resolver;
        private readonly TableFactory Factory = new TableFactory();

        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="resolver">Instance that will resolve the location of the engineering assemblies</param>
        public TiaTagReader(EngineeringAssemblyResolver resolver)
        {
            Resolver = resolver;
            // Enumerate later refuses to run, throwing UnableToLoadEngineeringApiException, unless
            // Resolver.Initialized is set.
            resolver.Initialize();
        }

        /// <summary>
        /// Enumerate the available tables in TIA portal.
        /// Attaches to all running instance and read the tables from all the opened projects
        /// </summary>
        /// <returns> a list of tag and force tables</returns>
        public Model.TiaTagTableInfo Enumerate()
        {
            if (!Resolver.Initialized)
            {
                throw new UnableToLoadEngineeringApiException();
            }

            // The factory is reset before every walk because the tables made during this call are
            // the ones GetContent later looks up.
            Factory.Reset();
            var rslt = new Model.TiaTagTableInfo();

            // A process that fails to attach or to enumerate contributes no projects, since
            // GetProjects catches every exception.
            foreach (var tiaProc in TiaPortal.GetProcesses())
            {
               foreach(var p in GetProjects(tiaProc))
                {
                    rslt.Projects.Add(p);
                }
            }

            return rslt;
        }

        /// <summary>
        /// Get the content of a table
        /// </summary>
        /// <param name="t">The table that will be read.</param>
        /// <returns>Table content</returns>
        public Model.TableContent GetContent(Model.Table t)
        {
            var table = Factory.Find(t);
            return TiaTable.ReadContent(table);
        }

        private IEnumerable<Model.Folder> GetProjects(TiaPortalProcess tiaProc)
        {
            try
            {
                var tia = tiaProc?.Attach();
                // The projects are read into a list here, so Enumerate runs per project inside this
                // try.
                return tia?.Projects?.Select(Enumerate).ToList();
            }
            catch
            {
                // One failure discards all projects of that process, not only the project that
                // failed.
                return new List<Model.Folder>();
            }
        }

        /// <summary>
        /// Recursive walk with a dynamic argument, so members such as TagTableGroup and Groups are
        /// bound at runtime. The Project, DeviceUserGroup and PlcSoftware cases return early. The
        /// table-group and default cases fall through to the Groups loop, so a node type without a
        /// Groups member raises a runtime binder exception there.
        /// </summary>
        private Model.Folder Enumerate(dynamic g)
        {

            var p = MakeFolder(g);

            switch (g)
            {
                case Project proj:
                    EnumeratePlcCollection(proj.Devices, p);
                    foreach (var group in proj.DeviceGroups)
                    {
                        var f = Enumerate(group);
                        p.Folders.Add(f);
                    }

                    return p;

                case DeviceUserGroup u:
                    EnumeratePlcCollection(u.Devices, p);
                    foreach (var group in u.Groups)
                    {
                        var f = Enumerate(group);
                        p.Folders.Add(f);
                    }

                    return p;

                case PlcSoftware _:
                    // PlcSoftware always gets exactly two child folders, the tag folder first and
                    // then the watch/force folder.
                    p.Folders.Add(Enumerate(g.TagTableGroup));
                    p.Folders.Add(Enumerate(g.WatchAndForceTableGroup));
                    return p;

                case PlcTagTableGroup _:

                    foreach (var t in g.TagTables)
                    {
                        p.Tables.Add(Factory.Make(t));
                    }

                    break;

                case PlcWatchAndForceTableGroup _:

                    // Watch and force tables share one folder, with all watch tables listed before
                    // all force tables.
                    foreach (var t in g.WatchTables)
                    {
                        p.Tables.Add(Factory.Make(t));
                    }

                    foreach (var t in g.ForceTables)
                    {
                        p.Tables.Add(Factory.Make(t));
                    }

                    break;

                default:
                    break;
            }

            // Reached only from the table-group and default cases; nested user subgroups become
            // child folders with their own tables.
            foreach (var subGroup in g.Groups)
            {
                var f = Enumerate(subGroup);
                p.Folders.Add(f);
            }

            return p;
        }

        private void EnumeratePlcCollection(DeviceComposition deviceComposition, dynamic result)
        {
            // Only the direct device items of each device are checked, and only those classified
            // as CPU are kept.
            foreach (var d in deviceComposition.SelectMany(d => d.DeviceItems).Where(d => d.Classification == DeviceItemClassifications.CPU))
            {
                var container = d.GetService<SoftwareContainer>();

                // A CPU without a software container adds no folder.
                if (container != null)
                {
                    var software = Enumerate(container.Software);
                    result.Folders.Add(software);
                }
            }
        }

        /// <summary>
        /// The folder kind follows the runtime type of the argument; DeviceUserGroup and any
        /// unmatched type map to UserGroup. The Name is read dynamically.
        /// </summary>
        private static Model.Folder MakeFolder(dynamic f)
        {

            Model.FolderType getType()
            {
                switch (f)
                {
                    case PlcTagTableGroup _:
                        return Model.FolderType.TagFolder;
                    case PlcWatchAndForceTableGroup _:
                        return Model.FolderType.WatchForceFolder;
                    case PlcSoftware _:
                        return Model.FolderType.DeviceFolder;
                    case Project _:
                        return Model.FolderType.Project;
                    default:
                        return Model.FolderType.UserGroup;
                }
            }

            return new Model.Folder()
            {
                Kind = getType(),
                Name = f.Name
            };
        }
    }
}
