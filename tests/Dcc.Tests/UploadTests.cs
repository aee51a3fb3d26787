using System;
using System.IO;
using Siemens.MC.Drives.Dcc.Common.Upload;
using Xunit;

namespace Dcc.Tests
{
    /// <summary>
    /// The chart folders an upload left on the drive (021): their names give chart and drive object numbers.
    /// </summary>
    public class UploadTests
    {
        [Fact]
        public void UploadedChartFolders_AFolderWhoseNameIsNoChartName_IsLeftOut()
        {
            var upload = Path.Combine(Path.GetTempPath(), "Dcc.Tests", Guid.NewGuid().ToString());
            var charts = Path.Combine(upload, "OA", "DCC", "0001", "CFOCON");
            foreach (var name in new[] { "PL00A03", "PLNOTES" })
            {
                Directory.CreateDirectory(Path.Combine(charts, name));
                File.WriteAllText(Path.Combine(charts, name, "chart.bin"), "x");
            }

            var chart = Assert.Single(DccChartDirNameOnSinamics.GetAllUploadedDirNameInSinamics(upload));
            Assert.Equal("PL00A03", chart.DirectoryName);
        }
    }
}
