/*
 * Runs sequence and event scripts and checks their printed lines and exported workbooks; one test
 * checks a tracking key without any script. Expected text joins the echoed command ("> ...") to
 * the line printed for it with Environment.NewLine, so a match ties a value to its row and its
 * order. Workbooks are deleted before the script runs and read back with TableJobTests.Cells, as
 * cell texts joined by "|".
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.BusinessLogic.SequenceEngine.Tracking;
using Xunit;

namespace PlcSimAddin.Tests
{
    /// <summary>Sequence and event jobs on values typed into the editors' cells, from PlatformHost on the example scripts.</summary>
    public class SequenceJobTests
    {
        [Fact]
        public void PlaybackWritesTheEnabledStepAndSkipsTheDisabledOne()
        {
            string output = PlatformHostRun.Script("sequence-steps.txt", "PlcSimPoweredOn");

            string nl = Environment.NewLine;
            // Right after the wait for 5678 on row 2 is met, row 1's Monitor still reads 0, so
            // only one of the two steps wrote its address.
            Assert.Contains("> wait PlcSim.SimTable.Adapter.Monitor=5678 @SimTableRow[2]" + nl + "property: PlcSim.SimTable.Adapter.Monitor = 5678" + nl
                + "> property PlcSim.SimTable.Adapter.Monitor @SimTableRow[1]" + nl + "property: PlcSim.SimTable.Adapter.Monitor = 0" + nl, output);
            // each wait for the sequence's state ended with it
            Assert.DoesNotContain("result: Failed", output);
        }

        [Fact]
        public void AWorkbookWrittenByHandIsImportedEditedAndExportedBeforePlaybackAndImportedAgainWithItsAddresses()
        {
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "steps-export.xlsx");
            File.Delete(file);
            string output = PlatformHostRun.Script("sequence-excel.txt");

            string cells = TableJobTests.Cells(file);
            // Two exported steps, cell by cell: time, a "- - - -" cell, address, format, action,
            // value, comment, then True or False; %QW20 is set to 301 at 0.5 s and %QB24 to 7 at 1
            // s.
            Assert.Contains("00:00:00.500|- - - -|%QW20|Decimal Unsigned|Set to value|301|fill level|False|00:00:01.000|- - - -|%QB24|Decimal Unsigned|Set to value|7||True|", cells);
            Assert.EndsWith("|250", cells);
            // Only the text after the second sequence's import result is searched, so the
            // addresses matched come from the re-import rather than the first import.
            string again = output.Substring(output.IndexOf("result: Success Sequence_2", StringComparison.Ordinal));
            Assert.Contains("property: Address = %QW20" + Environment.NewLine + "> property ActionParameter @SequenceGridRow[2]" + Environment.NewLine
                + "property: ActionParameter = 301" + Environment.NewLine + "> property Address @SequenceGridRow[3]" + Environment.NewLine + "property: Address = %QB24", again);
        }

        [Fact]
        public void ASequenceSetToRepeatIsExportedWithItsRepeatEndRow()
        {
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sequence-repeat.xlsx");
            File.Delete(file);
            string output = PlatformHostRun.Script("sequence-repeat-export.txt", "PlcSimTaskCard");

            Assert.Contains("property: Action = Repeat sequence" + Environment.NewLine, output);
            string cells = TableJobTests.Cells(file);
            // The repeat end row has time zero, three empty cells where a step has its "- - - -",
            // address and format, and "Repeat sequence" as its action.
            Assert.Contains("|00:00:00.000||||Repeat sequence|", cells);
        }

        [Fact]
        public void AWorkbookImportedIntoANewSequenceGivesItsSteps()
        {
            string output = PlatformHostRun.Script("sequence-import.txt");

            string nl = Environment.NewLine;
            Assert.Contains("feedback: Information: SequenceImportExcelSucceed" + nl, output);
            Assert.Contains("property: Address = %QB8" + nl + "> property ActionParameter @SequenceGridRow[2]" + nl + "property: ActionParameter = 12" + nl
                + "> property Address @SequenceGridRow[3]" + nl + "property: Address = %QW40" + nl + "> property ActionParameter @SequenceGridRow[3]" + nl
                + "property: ActionParameter = 1000" + nl, output);
        }

        [Fact]
        public void AnEventsTypedLogicalAddressReachesTheRuntime()
        {
            string output = PlatformHostRun.Script("event-laddr.txt", "PlcSimPoweredOn");

            // info is the reading of row 2's InfoColumn up to its value: once it must be followed
            // straight by a newline, an empty cell, and after parameter row 3 is first mentioned
            // it must show an ImageResource.
            string nl = Environment.NewLine, info = "> property EventTable.InfoColumn @EventGridRow[2]" + nl + "property: EventTable.InfoColumn = ";
            Assert.Contains("property: EventTable.ParameterColumn = 3" + nl, output);
            Assert.Contains(info + nl, output);
            Assert.Contains(info + "Siemens.Automation.Basics.ImageResource" + nl, output.Substring(output.IndexOf("@EventParameterRow[3]", StringComparison.Ordinal)));
            // A parameter typed as 16#1A is printed back padded to four hex digits.
            Assert.Contains("> property EventTable.ParameterColumn=16#1A @EventParameterRow[7]" + nl + "property: EventTable.ParameterColumn = 16#001A" + nl, output);
        }

        [Fact]
        public void ARecordingEndsAtItsStopTimeAndATraceImportedIntoANewSequenceAfterItsLastStep()
        {
            string output = PlatformHostRun.Script("end-rows.txt", "PlcSimPoweredOn");

            // end is the reading of row 3's Time; prefixed with a sequence name and "/" it matches
            // that sequence's row 3 time.
            string nl = Environment.NewLine, end = "SequenceRow[3]" + nl + "property: PlcSim.Sequence.Adapter.Time = ";
            Assert.DoesNotContain("result: Failed", output);
            // the recording was stopped after the sequence of 1 s had played
            string recording = Regex.Match(output, "Sequence_2/" + Regex.Escape(end) + "(\\S+)").Groups[1].Value;
            Assert.True(TimeSpan.Parse(recording) > TimeSpan.FromSeconds(1), recording);
            Assert.Contains("Sequence_3/" + end + "00:00:00.955" + nl, output);
        }

        [Fact]
        public void UnderTheDistanceRuleTwoStepsOnOneAddressAtDifferentTimesShareAGroup()
        {
            // Bit offset 160 and width 16 are the 16-bit word at byte 20 (160 / 8) of the output
            // area.
            var address = new StepAddress { Area = Area.Output, BitOffset = 160, BitWidth = 16, Tag = "fill level", TagIsValid = true };
            var groups = new Dictionary<TrackingKey, string> { [new TrackingKey(0, address, new DistanceRule())] = "step 1" };

            // A key made at 500 for the same address finds the entry made at 0, so under
            // DistanceRule the time alone does not separate keys.
            Assert.True(groups.ContainsKey(new TrackingKey(500, address, new DistanceRule())));
        }

        private class StepAddress : IAddress
        {
            public bool AddressIsValid { get; set; }
            public string AddressUserInput { get; set; }
            public Area Area { get; set; }
            public long BitOffset { get; set; }
            public long BitWidth { get; set; }
            public DataBlockArea DataBlockArea { get; set; }
            public long DataBlockNumber { get; set; }
            public bool IsPeripheral { get; set; }
            public string Tag { get; set; }
            public bool TagIsValid { get; set; }
            public ICoreObject CoreObject => null;
        }
    }
}
