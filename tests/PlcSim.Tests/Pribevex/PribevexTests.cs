/*
 * Starts PlcSim.Pribevex as a Mono process and talks to it in length-prefixed protobuf messages.
 * The process first writes one TiaTagTableInfo overview of every project it could open to stdout.
 * After that, each Table message written to stdin is answered with one TableContent on stdout, in
 * request order. Environment variables point the process at a registry folder and a path-separated
 * list of project files under the stubs/Siemens.Engineering folder. A second class tests
 * TableFactory and TiaTable.ReadContent directly, without a process.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Google.Protobuf;
using PlcSim.Pribevex;
using Siemens.Engineering.SW.Tags;
using Xunit;
using Model = PlcSim.Pribevex.Model;

namespace PlcSim.Tests.Pribevex
{
    /// <summary>
    /// 019 PlcSim.Pribevex run as its caller runs it: started as a process, the overview read from stdout,
    /// then a table requested over stdin. The platform is the Siemens.Engineering stand-in with its example project.
    /// </summary>
    public class PribevexProcessTests
    {
        /// <summary>
        /// Set once per class. If the folder is not found, the type initializer throws and every
        /// test in the class fails.
        /// </summary>
        private static readonly string StandIn = FindStandIn();

        private static string FindStandIn()
        {
            // Walks up from the test output folder to the file system root, so the lookup works at
            // any build output depth.
            for (var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory); dir != null; dir = dir.Parent)
            {
                var candidate = Path.Combine(dir.FullName, "stubs", "Siemens.Engineering");
                if (Directory.Exists(candidate)) return candidate;
            }

            throw new DirectoryNotFoundException("stubs/Siemens.Engineering");
        }

        private static Process Start(string projects, string registry)
        {
            // The path is quoted for spaces. UseShellExecute must be false for the redirects and
            // the environment variables to take effect.
            var info = new ProcessStartInfo("mono", $"\"{Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PlcSim.Pribevex.exe")}\"")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false
            };
            // Mono keeps its registry under this folder. That is where the program looks for the
            // install path that the last process test removes.
            info.EnvironmentVariables["MONO_REGISTRY_PATH"] = registry;
            // Holds one or more project files joined with Path.PathSeparator.
            info.EnvironmentVariables["SIEMENS_ENGINEERING_PROJECTS"] = projects;
            return Process.Start(info);
        }

        private static string Example => Path.Combine(StandIn, "example", "Project.xml");
        private static string Registry => Path.Combine(StandIn, "registry");

        /// <summary>
        /// Yields the folder itself and then each subfolder depth-first, so tables come out in
        /// folder-tree order.
        /// </summary>
        private static IEnumerable<Model.Folder> All(Model.Folder f) => new[] { f }.Concat(f.Folders.SelectMany(All));

        [Fact]
        public void Enumerates_the_projects_tables_then_answers_a_table_request()
        {
            using (var proc = Start(Example, Registry))
            {
                try
                {
                    // Reads the varint length prefix and then the message. It blocks until the
                    // process has written it.
                    var info = Model.TiaTagTableInfo.Parser.ParseDelimitedFrom(proc.StandardOutput.BaseStream);

                    var project = Assert.Single(info.Projects);
                    Assert.Equal("Bottling line", project.Name);
                    Assert.Equal(Model.FolderType.Project, project.Kind);
                    // PLC_1 is a device's CPU item; the other items hold no software and give no folder.
                    var plc1 = Assert.Single(project.Folders, f => f.Kind == Model.FolderType.DeviceFolder);
                    Assert.Equal(new[] { "PLC tags", "Watch and force tables" }, plc1.Folders.Select(f => f.Name));
                    Assert.Equal(Model.FolderType.TagFolder, plc1.Folders[0].Kind);
                    Assert.Equal(Model.FolderType.WatchForceFolder, plc1.Folders[1].Kind);
                    Assert.Equal(Model.FolderType.TagFolder, Assert.Single(plc1.Folders[0].Folders).Kind);
                    // A device group holds its own PLC.
                    var group = Assert.Single(project.Folders, f => f.Kind == Model.FolderType.UserGroup);
                    Assert.Equal("PLC_2", Assert.Single(group.Folders).Name);

                    var tables = All(project).SelectMany(f => f.Tables).ToList();
                    // Ids are handed out as 0, 1, 2, ... in the order the folder tree is walked,
                    // across every device.
                    Assert.Equal(new uint[] { 0, 1, 2, 3, 4 }, tables.Select(t => t.Id));
                    Assert.Equal(new List<Model.TableType> { Model.TableType.TagTable, Model.TableType.TagTable, Model.TableType.WatchTable, Model.TableType.ForceTable, Model.TableType.TagTable },
                        tables.Select(t => t.Kind).ToList());

                    var watch = tables.Single(t => t.Name == "Watch table_1");
                    watch.WriteDelimitedTo(proc.StandardInput.BaseStream);
                    // Without the flush, the request can stay in the pipe buffer and the read
                    // below would wait forever.
                    proc.StandardInput.BaseStream.Flush();
                    var content = Model.TableContent.Parser.ParseDelimitedFrom(proc.StandardOutput.BaseStream);

                    // A watch table row can hold a name without an address, or an address without
                    // a name.
                    Assert.Equal(new[] { ("Start", ""), ("Conveyor_On", ""), ("", "%MW10") },
                        content.Rows.Select(r => (r.Name, r.Address)));
                }
                finally
                {
                    if (!proc.HasExited) proc.Kill();
                }
            }
        }

        [Fact]
        public void An_unknown_table_id_gets_an_empty_reply_and_the_next_request_is_answered()
        {
            using (var proc = Start(Example, Registry))
            {
                try
                {
                    Model.TiaTagTableInfo.Parser.ParseDelimitedFrom(proc.StandardOutput.BaseStream);
                    var input = proc.StandardInput.BaseStream;
                    // Both requests are written before any reply is read. An unknown id yields an
                    // empty reply, and the process goes on to answer the next request.
                    new Model.Table { Id = 99 }.WriteDelimitedTo(input);
                    new Model.Table { Id = 2 }.WriteDelimitedTo(input);
                    input.Flush();

                    Assert.Empty(Model.TableContent.Parser.ParseDelimitedFrom(proc.StandardOutput.BaseStream).Rows);
                    // Table id 2 is the watch table, whose three rows the first test lists.
                    Assert.Equal(3, Model.TableContent.Parser.ParseDelimitedFrom(proc.StandardOutput.BaseStream).Rows.Count);
                }
                finally
                {
                    if (!proc.HasExited) proc.Kill();
                }
            }
        }

        [Fact]
        public void A_project_that_cannot_be_opened_is_skipped_and_the_others_are_read()
        {
            // The missing project comes first, so the process must get past its failure to read
            // the existing one.
            var projects = Path.Combine(StandIn, "example", "missing.xml") + Path.PathSeparator + Example;
            using (var proc = Start(projects, Registry))
            {
                try
                {
                    var info = Model.TiaTagTableInfo.Parser.ParseDelimitedFrom(proc.StandardOutput.BaseStream);
                    Assert.Equal("Bottling line", Assert.Single(info.Projects).Name);
                }
                finally
                {
                    if (!proc.HasExited) proc.Kill();
                }
            }
        }

        [Fact]
        public void Without_the_registered_install_path_it_writes_nothing_and_fails()
        {
            // A fresh, empty registry folder per run, removed in the finally block.
            var emptyRegistry = Path.Combine(Path.GetTempPath(), "pribevex-registry-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(emptyRegistry);
            try
            {
                using (var proc = Start(Example, emptyRegistry))
                {
                    // Closing stdin gives the process end-of-file if it tries to read a request.
                    proc.StandardInput.Close();
                    var stdout = proc.StandardOutput.ReadToEnd();
                    var stderr = proc.StandardError.ReadToEnd();
                    proc.WaitForExit();

                    // Not even a partial overview reaches stdout before the failure.
                    Assert.Equal("", stdout);
                    Assert.Contains(nameof(UnableToLoadEngineeringApiException), stderr);
                    Assert.NotEqual(0, proc.ExitCode);
                }
            }
            finally
            {
                Directory.Delete(emptyRegistry, true);
            }
        }
    }

    public class PribevexTableTests
    {
        [Fact]
        public void A_table_id_never_handed_out_is_not_found()
        {
            var factory = new TableFactory();
            // Only one table has been made here, so id 1 has never been handed out.
            factory.Make(new PlcTagTable { Name = "Default tag table" });

            Assert.Throws<KeyNotFoundException>(() => factory.Find(new Model.Table { Id = 1 }));
        }

        [Fact]
        public void A_tag_table_reads_as_its_tags_names_and_addresses_in_order()
        {
            var table = new PlcTagTable { Name = "Default tag table" };
            table.Tags.Add(new PlcTag { Name = "Start", LogicalAddress = "%I0.0" });
            table.Tags.Add(new PlcTag { Name = "Conveyor_On", LogicalAddress = "%Q0.0" });

            // Reads the tag table object directly; the rows keep the order in which the tags were
            // added.
            var content = TiaTable.ReadContent(table);

            Assert.Equal(new[] { ("Start", "%I0.0"), ("Conveyor_On", "%Q0.0") }, content.Rows.Select(r => (r.Name, r.Address)));
        }
    }
}
