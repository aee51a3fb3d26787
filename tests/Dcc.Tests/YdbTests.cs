/*
 * Tests that YDB files are written and read back correctly. The first test builds a chart with
 * five dependency infos, each with its own version stamp. It writes them with CompileAll and
 * checks the file names, the folder prefix, the shared leading bytes and the stamps inside. The
 * second test writes only the creation file for two blocks in two runtime groups. It reads that
 * file back through the internal container type, reached by reflection, and checks each block gets
 * the very group object it was written with. Contains searches a file's hex dump for a GUID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.MC.Drives.Dcc.Common.BlockLibraryHandling;
using Siemens.MC.Drives.Dcc.Ydb;
using Siemens.MC.Drives.Dcc.Ydb.PublicData;
using Xunit;

namespace Dcc.Tests
{
    /// <summary>
    /// The YDB files (051): a chart's header, dependencies and runtime group written the way CompileLogic
    /// writes them (CompileAll); the compile test reads a compiled chart's files back.
    /// </summary>
    public class YdbTests
    {
        [Fact]
        public void Ydb_WrittenForAChart_HasTheFiveFilesWithTheirHeadersAndVersionStamps()
        {
            var chart = new Chart(5, 2) { ChartName = "Chart_1", ChartGuid = new Guid("00000000-2222-3333-4444-555555555555") };
            chart.InstStructDependencyInfo = new DependencyInfo(new UmcVersionStamp(new Guid("11111111-2222-3333-4444-555555555555"), 0x1234, 0x1234));
            chart.GroupsDependencyInfo = new DependencyInfo(new UmcVersionStamp(new Guid("22222222-2222-3333-4444-555555555555"), 0x1234, 0x1234));
            var creation = new DependencyInfo(new UmcVersionStamp(new Guid("33333333-2222-3333-4444-555555555555"), 0x1234, 0x1234));
            // The creation data depends on the groups file's header.
            creation.AddDependency(new ChartDependency(chart, chart.GroupsDependencyInfo.VerHeader, ChartDependencyType.SectionOrderChangeOrCompileSettingsChange));
            chart.CreationDependencyInfo = creation;
            var connection = new DependencyInfo(new UmcVersionStamp(new Guid("44444444-2222-3333-4444-555555555555"), 0x1234, 0x1234));
            // The connection data depends on the creation header, chaining connection to creation
            // to groups.
            connection.AddDependency(new ChartDependency(chart, creation.VerHeader, ChartDependencyType.ConnectionChangeOrPublicVariableChange));
            chart.ConnectionDependencyInfo = connection;
            chart.ActivateDependencyInfo = new DependencyInfo(new UmcVersionStamp(new Guid("55555555-2222-3333-4444-555555555555"), 0x1234, 0x1234));
            chart.AddRuntimeGroup(new RuntimeGroup(new CfoInstance(5, 2, 0x0000), "Chart_1"));

            IYdbHandler writer = new YdbHandler(chart);
            writer.CompileAll("CFOCON");
            Dictionary<string, byte[]> files = writer.CompiledYdbData;
            // Single throws unless exactly one key ends with a backslash and the name, so a
            // duplicate or missing file fails here.
            byte[] File(string name) => files.Single(f => f.Key.EndsWith("\\" + name)).Value;

            // Each key is cut after its last backslash and sorted ordinally, so CONNECT comes
            // before CREATION ('O' sorts before 'R').
            Assert.Equal(new[] { "ACTIVATE.YDB", "CONNECT.YDB", "CREATION.YDB", "GROUPS.YDB", "INST_STRUCT.YDB" },
                files.Keys.Select(k => k.Substring(k.LastIndexOf('\\') + 1)).OrderBy(k => k, StringComparer.Ordinal));
            // Every key carries the folder given to CompileAll as its prefix.
            Assert.All(files.Keys, k => Assert.StartsWith("CFOCON\\", k));
            // All five files begin with the same two bytes.
            Assert.All(files.Values, ydb => Assert.Equal(new byte[] { 0x70, 0x70 }, ydb.Take(2)));

            // Each file carries its own version stamp (the GUID written in display order) after the headers.
            Assert.True(Contains(File("ACTIVATE.YDB"), new Guid("55555555-2222-3333-4444-555555555555")));
            Assert.True(Contains(File("GROUPS.YDB"), new Guid("22222222-2222-3333-4444-555555555555")));
            // The creation file names the groups file it depends on.
            Assert.True(Contains(File("CREATION.YDB"), new Guid("22222222-2222-3333-4444-555555555555")));
        }

        [Fact]
        public void Ydb_CreationFileReadBack_GivesEachBlockTheRuntimeGroupItsConfigureRequestNames()
        {
            // A chart whose two blocks run in two runtime groups (ADD_MY of the examples' library), its creation file
            // written as CompileAll writes it and read as YdbHandler reads it, with the groups of the groups file.
            DcbLibrary library;
            using (var xml = System.IO.File.OpenRead(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Dcc", "UnsignedLibrary", "MyBlocks.xml")))
            {
                // Parsed as a non-standard library named MyBlocks from the test output folder.
                library = new DcbLibraryParser(xml, isStandardLibrary: false, 1, 0, "MyBlocks").DcbLibrary;
            }
            var chart = new Chart(5, 2) { ChartName = "Chart_1", ChartGuid = Guid.NewGuid() };
            chart.CreationDependencyInfo = new DependencyInfo(new UmcVersionStamp(Guid.NewGuid(), 1, 1));
            chart.AddRuntimeGroup(new RuntimeGroup(new CfoInstance(5, 2, 0x0001), "Fast"));
            chart.AddRuntimeGroup(new RuntimeGroup(new CfoInstance(5, 2, 0x0002), "Slow"));
            // Registers the library's descriptor GUID as a package type, and the returned number
            // is used by both blocks.
            ushort package = chart.AddPackageType(new UmcVersionStamp(library.OaDescriptor.Guid, 1, 0));
            // The first argument is the instance id matched later (0x10 and 0x11). The blocks
            // differ only in their runtime group.
            chart.AddBlock(new Block(0x10, "add_1", "Chart_1", package, 1, chart.RuntimeGroups[0], 0x10));
            chart.AddBlock(new Block(0x11, "add_2", "Chart_1", package, 1, chart.RuntimeGroups[1], 0x10));
            // Only the creation file is produced, not the full CompileAll set.
            byte[] creation = new YdbHandler(chart).CreateCreationYdb();

            var stream = new Siemens.MC.Drives.Dcc.Ydb.Stream.YdbStream(new System.IO.MemoryStream(creation));
            Type containerType = typeof(YdbHandler).Assembly.GetType("Siemens.MC.Drives.Dcc.Ydb.YdbPacket.YdbContainer");
            // The container is built with the stream and the file type named Create, parsed from
            // its enum by name.
            object container = Activator.CreateInstance(containerType, stream, Enum.Parse(typeof(YdbHandler).Assembly.GetType("Siemens.MC.Drives.Dcc.Ydb.YdbPacket.YdbFileType"), "Create"));
            var arguments = new object[] { chart.RuntimeGroups, new List<DcbLibrary> { library }, null };
            // The chart's runtime groups and the library list are passed, with null as the third
            // argument, and the result is cast to a block list.
            var blocks = (IList<Block>)containerType.GetMethod("AnalyseCreateDataSections").Invoke(container, arguments);

            // Assert.Same checks reference identity, so the reader must resolve groups to the
            // instances passed in, not to copies.
            Assert.Same(chart.RuntimeGroups[0], blocks.Single(block => block.InstanceId == 0x10).RuntimeGroup);
            Assert.Same(chart.RuntimeGroups[1], blocks.Single(block => block.InstanceId == 0x11).RuntimeGroup);
        }

        /// <summary>
        /// BitConverter gives the bytes in file order as uppercase hex pairs, and the GUID's "N"
        /// text is uppercased to match. For example 22222222-2222-3333-4444-555555555555 becomes
        /// 22222222222233334444555555555555, so the match succeeds only for a GUID stored in
        /// display order.
        /// </summary>
        private static bool Contains(byte[] ydb, Guid guid)
        {
            string hex = BitConverter.ToString(ydb).Replace("-", string.Empty);
            return hex.Contains(guid.ToString("N").ToUpperInvariant());
        }
    }
}
