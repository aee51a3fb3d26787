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
            // The workbook is written in the working folder; one left there by an earlier run would ask to be overwritten.
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "simtable.xlsx");
            File.Delete(file);
            Assert.Contains("feedback: Information: SimTableExportExcelSucceed", PlatformHostRun.Script("export.txt"));

            string workbook = File.ReadAllText(file);
            string cells = string.Join("|", Regex.Matches(workbook, "<ss:Data[^>]*>([^<]*)<").Cast<Match>().Select(m => m.Groups[1].Value));
            Assert.Contains("%IW10:P|Hexadecimal|", cells);
            Assert.Contains("%MW20|Bool|", cells);
        }
    }
}
