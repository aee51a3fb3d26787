using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace PlcSimAddin.Tests
{
    /// <summary>Jobs on table rows given values by "property" lines, from PlatformHost on the example scripts.</summary>
    public class TableJobTests
    {
        [Fact]
        public void ExportWritesEachSimTableRowWithItsFormatByName()
        {
            Assert.Contains("feedback: Information: SimTableExportExcelSucceed", PlatformHostRun.Script("export.txt"));

            string workbook = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "simtable.xlsx"));
            string cells = string.Join("|", Regex.Matches(workbook, "<ss:Data[^>]*>([^<]*)<").Cast<Match>().Select(m => m.Groups[1].Value));
            Assert.Contains("%IW10:P|Hexadecimal|", cells);
            Assert.Contains("%MW20|Bool|", cells);
        }
    }
}
