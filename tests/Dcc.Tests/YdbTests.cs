/*
 * Builds a chart in memory with five dependency infos, each stamped with its own GUID, links the
 * creation info to the groups header and the connection info to the creation header, and adds one
 * runtime group. It then compiles the chart with a YDB handler and inspects CompiledYdbData, which
 * maps a path under the given root folder to each file's bytes. The test checks the five file
 * names, the shared folder prefix, a common two-byte start and that the expected GUIDs appear in
 * the bytes.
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
            // The creation info depends on the groups header, which is why CREATION.YDB is
            // expected to contain the groups GUID further down.
            creation.AddDependency(new ChartDependency(chart, chart.GroupsDependencyInfo.VerHeader, ChartDependencyType.SectionOrderChangeOrCompileSettingsChange));
            chart.CreationDependencyInfo = creation;
            var connection = new DependencyInfo(new UmcVersionStamp(new Guid("44444444-2222-3333-4444-555555555555"), 0x1234, 0x1234));
            connection.AddDependency(new ChartDependency(chart, creation.VerHeader, ChartDependencyType.ConnectionChangeOrPublicVariableChange));
            chart.ConnectionDependencyInfo = connection;
            chart.ActivateDependencyInfo = new DependencyInfo(new UmcVersionStamp(new Guid("55555555-2222-3333-4444-555555555555"), 0x1234, 0x1234));
            chart.AddRuntimeGroup(new RuntimeGroup(new CfoInstance(5, 2, 0x0000), "Chart_1"));

            IYdbHandler writer = new YdbHandler(chart);
            writer.CompileAll("CFOCON");
            Dictionary<string, byte[]> files = writer.CompiledYdbData;
            // Picks a file by the name after its last backslash; Single throws if none or more
            // than one key matches, so a missing or duplicated file fails the test here.
            byte[] File(string name) => files.Single(f => f.Key.EndsWith("\\" + name)).Value;

            // Folder parts are stripped and the names sorted ordinally, so the expected list does
            // not depend on the order of the dictionary or on culture.
            Assert.Equal(new[] { "ACTIVATE.YDB", "CONNECT.YDB", "CREATION.YDB", "GROUPS.YDB", "INST_STRUCT.YDB" },
                files.Keys.Select(k => k.Substring(k.LastIndexOf('\\') + 1)).OrderBy(k => k, StringComparer.Ordinal));
            Assert.All(files.Keys, k => Assert.StartsWith("CFOCON\\", k));
            Assert.All(files.Values, ydb => Assert.Equal(new byte[] { 0x70, 0x70 }, ydb.Take(2)));

            // Each file carries its own version stamp (the GUID written in display order) after the headers.
            Assert.True(Contains(File("ACTIVATE.YDB"), new Guid("55555555-2222-3333-4444-555555555555")));
            Assert.True(Contains(File("GROUPS.YDB"), new Guid("22222222-2222-3333-4444-555555555555")));
            // The creation file names the groups file it depends on.
            Assert.True(Contains(File("CREATION.YDB"), new Guid("22222222-2222-3333-4444-555555555555")));
        }

        private static bool Contains(byte[] ydb, Guid guid)
        {
            // BitConverter gives dash-separated uppercase byte pairs; with the dashes removed, the
            // bytes can be compared with the GUID's "N" form, 32 hex digits without dashes,
            // upper-cased to match.
            string hex = BitConverter.ToString(ydb).Replace("-", string.Empty);
            return hex.Contains(guid.ToString("N").ToUpperInvariant());
        }
    }
}
