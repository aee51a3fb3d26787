/*
 * Runs simulation-table, event, sequence and recording scripts and checks the printed lines and
 * exported workbooks; one test calls a format converter directly. Workbooks are deleted before
 * each script, and Cells turns one into its cell texts joined by "|", the form every workbook
 * assertion here and in SequenceJobTests is matched against. Where a value must belong to one row,
 * the expected text starts at the echoed "> property ... @Row[n]" line or the output is cut at
 * that row's first mention.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Siemens.Automation.Basics;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.Common.TypeConverters;
using Xunit;

namespace PlcSimAddin.Tests
{
    /// <summary>Jobs on table rows given values by "property" lines, from PlatformHost on the example scripts.</summary>
    public class TableJobTests
    {
        [Fact]
        public void ExportWritesEachSimTableRowWithItsFormatByNameAndTheImportReadsItBack()
        {
            // The workbook is written in the working folder; one left there by an earlier run would ask to be overwritten.
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "simtable.xlsx");
            File.Delete(file);
            string output = PlatformHostRun.Script("export.txt");
            Assert.Contains("feedback: Information: SimTableExportExcelSucceed", output);

            string cells = Cells(file);
            // Each row's address, here with its :P suffix, is followed by its format's name.
            Assert.Contains("%IW10:P|Hexadecimal|", cells);
            Assert.Contains("%MW20|Bool|", cells);
            // Imported again, the rows keep their formats (FormatReader finds each by its name).
            Assert.Contains("feedback: Information: SimTableImportExcelSucceed", output);
            Assert.Contains("property: PlcSim.SimTable.Adapter.Format = Bool" + Environment.NewLine, output);
        }

        [Fact]
        public void AFormatChangedInItsCellGivesTheRowTheFormatsSliderRange()
        {
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "slider-range.xlsx");
            File.Delete(file);
            string output = PlatformHostRun.Script("slider-range.txt");

            Assert.Contains("property: PlcSim.SimTable.Adapter.Format = Decimal Unsigned" + Environment.NewLine, output);
            // After address and format come empty cells, the modify value 0, False, two empty
            // cells, then the slider's range: 0..255 for a byte as Decimal Unsigned.
            Assert.Contains("%QB6|Decimal Unsigned||||||||||0|False|||0|255|", Cells(file));
            // %MD16 as Decimal Signed gets the signed 32-bit range and, as the last row, ends the
            // workbook.
            Assert.EndsWith("%MD16|Decimal Signed||||||||||0|False|||-2147483648|2147483647", Cells(file));
        }

        [Fact]
        public void AFormatCellClearedByTheGridTakesTheSignedFormat()
        {
            // the grid hands the cell's converter null when the field is cleared
            Assert.Equal(Format.Signed, new Formats().ConvertFrom(null, CultureInfo.InvariantCulture, null));
        }

        // A row's formats as its converter offers them.
        private class Formats : FormatTypeConverterBase
        {
            /// <summary>
            /// Two formats, named as the exported workbooks name them.
            /// </summary>
            protected override Dictionary<Format, MultiLanguageString> GetFormatStandardValues(ITypeDescriptorContext context)
            {
                return new Dictionary<Format, MultiLanguageString> { { Format.Unsigned, new MultiLanguageString("Decimal Unsigned") }, { Format.Signed, new MultiLanguageString("Decimal Signed") } };
            }
        }

        [Fact]
        public void ASimTableExportedAndImportedBackKeepsItsModifyValueAndSliderRange()
        {
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            // Both workbooks the script writes are removed: the first export and the export after
            // the import.
            File.Delete(Path.Combine(folder, "roundtrip.xlsx"));
            File.Delete(Path.Combine(folder, "roundtrip-again.xlsx"));
            string output = PlatformHostRun.Script("workbook-roundtrip.txt");

            // The -777 typed into row 2's Modify is read back from that row; the re-export must
            // end with it, True, and a signed word's range, -32768..32767.
            Assert.Contains("> property PlcSim.SimTable.Adapter.Modify @SimTableRow[2]" + Environment.NewLine + "property: PlcSim.SimTable.Adapter.Modify = -777" + Environment.NewLine, output);
            // exported again: the imported row (the last) as the first
            Assert.EndsWith("%QW8|Decimal Signed||||||||||-777|True|||-32768|32767", Cells(Path.Combine(folder, "roundtrip-again.xlsx")));
        }

        // The texts of a workbook's cells (SpreadsheetML), joined by "|".
        internal static string Cells(string workbook)
        {
            // Takes each ss:Data element's text up to the next "<"; an empty element gives an
            // empty entry, which is what adjacent "||" in expected text stand for, and entities
            // such as &amp; stay escaped.
            return string.Join("|", Regex.Matches(File.ReadAllText(workbook), "<ss:Data[^>]*>([^<]*)<").Cast<Match>().Select(m => m.Groups[1].Value));
        }

        [Fact]
        public void TriggeredEventReachesTheRuntimeWhichRefusesAnInterruptOfAPulledModule()
        {
            string output = PlatformHostRun.Script("trigger.txt", "PlcSimPoweredOn");

            string nl = Environment.NewLine;
            Assert.Contains("property: EventTable.EventColumn = Hardware interrupt", output);
            // Triggering row 2's event is handled and its info column then reads empty; a later
            // reading of the same cell shows an ImageResource.
            Assert.Contains("> EventTable.TriggerSingleEvent @EventGridRow[2]" + nl + "result: Handled" + nl
                + "> property EventTable.InfoColumn @EventGridRow[2]" + nl + "property: EventTable.InfoColumn = " + nl, output);
            Assert.Contains("> property EventTable.InfoColumn @EventGridRow[2]" + nl + "property: EventTable.InfoColumn = Siemens.Automation.Basics.ImageResource" + nl, output);
        }

        [Fact]
        public void SequencePlaysPausesResumesAndStopsOnTheRuntime()
        {
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sequence.xlsx");
            File.Delete(file);
            string output = PlatformHostRun.Script("play.txt", "PlcSimPoweredOn");

            // state is where the last state was found and each search starts one past it, so
            // Running, Paused, Running, Stopped must occur in that order; a missing one gives -1
            // and fails the assert.
            int state = 0;
            foreach (string next in new[] { "Running", "Paused", "Running", "Stopped" })
            {
                state = output.IndexOf("full view: SequenceState = " + next, state + 1, StringComparison.Ordinal);
                Assert.True(state > 0, "no SequenceState " + next + " in order:" + Environment.NewLine + output);
            }
            Assert.DoesNotContain("result: Failed", output);
            // The sequence exported from the run sets %QW4 in Decimal Unsigned.
            Assert.Contains("|%QW4|Decimal Unsigned|Set to value|", Cells(file));
        }

        [Fact]
        public void RecordingMakesASequenceOfTheModifiesMadeWhileNotPaused()
        {
            string output = PlatformHostRun.Script("record.txt", "PlcSimPoweredOn");

            string nl = Environment.NewLine;
            Assert.Contains("property: PlcSim.Sequence.Adapter.Address = %IW10:P" + nl, output);
            Assert.Contains("property: PlcSim.Sequence.Adapter.Action = Set to value" + nl, output);
            // Two modifications counted and no row 5 to read: the recording's rows end before it.
            Assert.Contains("compact side: Modifications = 2" + nl, output);
            Assert.Contains("error: No object @SequenceRow[5]", output);
        }

        [Fact]
        public void AnInputWordModifiedWhileRecordingIsRecordedWithItsValue()
        {
            string output = PlatformHostRun.Script("record-input.txt", "PlcSimPoweredOn");

            string nl = Environment.NewLine;
            // Row 2 of the sequence grid holds the input word with its typed value, 2565.
            Assert.Contains("property: Address = %IW52:P" + nl + "> property ActionParameter @SequenceGridRow[2]" + nl + "property: ActionParameter = 2565" + nl, output);
        }

        [Fact]
        public void CopiedSimTableRowPastesAsANewRowWithItsAddress()
        {
            string output = PlatformHostRun.Script("copypaste.txt");

            Assert.Contains("> Common.Paste @SimTableRow[1]" + Environment.NewLine + "result: Success", output);
            // Searching from the first mention of row 3 keeps the copied row's own %MW20 from
            // matching; the pasted row must carry it.
            Assert.Contains("property: PlcSim.SimTable.Adapter.AddressRedesign = %MW20" + Environment.NewLine, output.Substring(output.IndexOf("@SimTableRow[3]", StringComparison.Ordinal)));
        }

        [Fact]
        public void FillValuesAddsRowsOnlyForTheTagsNoRowNamesYet()
        {
            string output = PlatformHostRun.Script("fill-values.txt", "PlcSimTaskCard");

            Assert.Contains("property: PlcSim.SimTable.Adapter.Name = \"Tag_B\"" + Environment.NewLine, output);
            Assert.Contains("error: No object @SimTableRow[3]", output);
        }

        [Fact]
        public void DateBefore1990IsKeptAsInvalidInputNotWrittenAsAFarFutureDate()
        {
            string output = PlatformHostRun.Script("date-before-1990.txt");

            Assert.Contains("property: PlcSim.SimTable.Adapter.Modify = TRUE" + Environment.NewLine, output);
            // The date before 1990 is printed back as typed.
            Assert.Contains("property: PlcSim.SimTable.Adapter.Modify = D#1989-12-31" + Environment.NewLine, output);
        }
    }
}
