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

        [Fact]
        public void TriggeredEventReachesTheRuntimeWhichRefusesAnInterruptOfAPulledModule()
        {
            string output = PlatformHostRun.Script("trigger.txt", "PlcSimPoweredOn");

            string nl = Environment.NewLine;
            Assert.Contains("property: EventTable.EventColumn = Hardware interrupt", output);
            Assert.Contains("> EventTable.TriggerSingleEvent @EventGridRow[2]" + nl + "result: Handled" + nl
                + "> property EventTable.InfoColumn @EventGridRow[2]" + nl + "property: EventTable.InfoColumn = " + nl, output);
            Assert.Contains("> property EventTable.InfoColumn @EventGridRow[2]" + nl + "property: EventTable.InfoColumn = Siemens.Automation.Basics.ImageResource" + nl, output);
        }

        [Fact]
        public void SequencePlaysPausesResumesAndStopsOnTheRuntime()
        {
            string output = PlatformHostRun.Script("play.txt", "PlcSimPoweredOn");

            string nl = Environment.NewLine;
            Assert.Contains("full view: SequenceState = Running" + nl + "> PlcSim.StartSequence @Sequence_1" + nl + "result: Success", output);
            Assert.Contains("full view: SequenceState = Paused" + nl + "> PlcSim.PauseSequence @Sequence_1" + nl + "result: Success", output);
            Assert.Contains("full view: SequenceState = Stopped" + nl + "> PlcSim.StopSequence @Sequence_1" + nl + "result: Success", output);
        }

        [Fact]
        public void RecordingMakesASequenceOfTheModifiesMadeWhileNotPaused()
        {
            string output = PlatformHostRun.Script("record.txt", "PlcSimPoweredOn");

            string nl = Environment.NewLine;
            Assert.Contains("property: PlcSim.Sequence.Adapter.Address = %IW10:P" + nl, output);
            Assert.Contains("property: PlcSim.Sequence.Adapter.Action = Set to value" + nl, output);
            Assert.Contains("error: No object @SequenceRow[5]", output);
        }
    }
}
