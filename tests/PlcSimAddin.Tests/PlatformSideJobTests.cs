/*
 * Runs the add-in's jobs that work with the platform's other parts through PlatformHostRun.Script,
 * then checks the printed output. The tests cover tag tables browsed into a SIM table, row status
 * values under the force and fail-safe scripts, and sequences built from trace recordings. StandIn
 * finds a stub folder above the test binaries, and the browse test hands its paths to the host
 * process as environment variables. The status tests read a value per row through echoed state
 * commands. The trace tests read the property replies of grid and adapter rows to check times,
 * names and order.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace PlcSimAddin.Tests
{
    /// <summary>
    /// The add-in's jobs over the platform's parts (examples/PlatformHost/PlcSim): its tag tables browsed through 019;
    /// behind the licence check, the controller's force jobs and fail-safe configuration in the rows' status; a trace
    /// recording read by the platform's trace reader into a new sequence.
    /// </summary>
    public class PlatformSideJobTests
    {
        // the scripting-API stand-in 019 reads (the platform's install registration and its example project)
        private static string StandIn(string path)
        {
            // Walks up from the base directory one parent per pass until a folder holding
            // stubs/Siemens.Engineering is found. That folder must exist in the base directory or
            // in one of its ancestors.
            for (var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory); ; dir = dir.Parent)
            {
                if (Directory.Exists(Path.Combine(dir.FullName, "stubs", "Siemens.Engineering")))
                    return Path.Combine(dir.FullName, "stubs", "Siemens.Engineering", path);
            }
        }

        [Fact]
        public void TheTagsOfABrowsedTagTableBecomeRowsOfANewSimTable()
        {
            // The host gets MONO_REGISTRY_PATH pointing at the stub registry and
            // SIEMENS_ENGINEERING_PROJECTS pointing at the example Project.xml. Both are set only
            // for its own process.
            string output = PlatformHostRun.Script("tiabrowse.txt", "PlcSimTiaBrowse",
                "MONO_REGISTRY_PATH=" + StandIn("registry"), "SIEMENS_ENGINEERING_PROJECTS=" + StandIn(Path.Combine("example", "Project.xml")));

            string nl = Environment.NewLine;
            // A line indented by two spaces right after "tree:" means the project tree is not
            // empty after the browse.
            Assert.Contains("result: Success" + nl + "tree:" + nl + "  ", output);
            // The new table Filler tags holds exactly two rows, because the line after the second
            // row is the next command's echo.
            Assert.Contains("    SIM tables (FolderData)" + nl + "      Filler tags (SimTable)" + nl + "        SimTableRow (SimTableRow)" + nl
                + "        SimTableRow (SimTableRow)" + nl + ">", output);
            // The two rows carry the names of the browsed tags, Fill_Level and Valve_Open.
            Assert.Contains("property: PlcSim.SimTable.Adapter.Name = Fill_Level" + nl, output);
            Assert.Contains("property: PlcSim.SimTable.Adapter.Name = Valve_Open" + nl, output);
        }

        [Fact]
        public void RowsOfForcedAddressesShowThemForcedTheOthersUnforced()
        {
            string output = PlatformHostRun.Script("force.txt", "PlcSimPoweredOn");

            string nl = Environment.NewLine, state = "> state PlcSim.SimTable.DomainGrid.SimTableGridRow Status";
            // Row 1 is read before and after a state command carrying =204. Rows 1 and 2 end at
            // 204, while rows 3 and 4 read 200.
            Assert.Contains(state + " @SimTableRow[1]" + nl + "state: Status = 200" + nl, output);
            Assert.Contains(state + "=204 @SimTableRow[1]" + nl + "state: Status = 204" + nl, output);
            Assert.Contains(state + " @SimTableRow[2]" + nl + "state: Status = 204" + nl, output);
            Assert.Contains(state + " @SimTableRow[3]" + nl + "state: Status = 200" + nl, output);
            Assert.Contains(state + " @SimTableRow[4]" + nl + "state: Status = 200" + nl, output);
        }

        [Fact]
        public void RowsOfAFailsafeModuleOrDataBlockShowTheSafetyState()
        {
            string output = PlatformHostRun.Script("failsafe.txt", "PlcSimPoweredOn");

            string nl = Environment.NewLine, state = "> state PlcSim.SimTable.DomainGrid.SimTableGridRow Status";
            // Rows 1 and 3 read 205 and rows 2 and 4 read 200. Row 1's check uses the =205 form of
            // the command.
            Assert.Contains(state + "=205 @SimTableRow[1]" + nl + "state: Status = 205" + nl, output);
            Assert.Contains(state + " @SimTableRow[2]" + nl + "state: Status = 200" + nl, output);
            Assert.Contains(state + " @SimTableRow[3]" + nl + "state: Status = 205" + nl, output);
            Assert.Contains(state + " @SimTableRow[4]" + nl + "state: Status = 200" + nl, output);
        }

        [Fact]
        public void TheInputSignalsOfATraceBecomeStepsOfANewSequence()
        {
            string output = PlatformHostRun.Script("trace.txt");

            string nl = Environment.NewLine;
            // The import from the project tree asks through the Import from trace dialog, then
            // reports success.
            Assert.Contains("feedback: accept: Import from trace" + nl + "feedback: Information: SequenceImportTraceSucceeded" + nl, output);
            // Row 5's time of 0.100 s follows a Valve_1 name reply, and row 8's time of 0.200 s
            // follows a %IW20 address reply.
            Assert.Contains("property: PlcSim.Sequence.Adapter.Name = Valve_1" + nl + "> property PlcSim.Sequence.Adapter.Time @Sequences/Sequence_2/SequenceRow[5]" + nl
                + "property: PlcSim.Sequence.Adapter.Time = 00:00:00.100" + nl, output);
            Assert.Contains("property: PlcSim.Sequence.Adapter.Address = %IW20" + nl + "> property PlcSim.Sequence.Adapter.Time @Sequences/Sequence_2/SequenceRow[8]" + nl
                + "property: PlcSim.Sequence.Adapter.Time = 00:00:00.200" + nl, output);
            // the output Pump (unchecked in the dialog) gives no step
            Assert.DoesNotContain("Pump", output.Substring(output.IndexOf("> ProjectHandler.ImportTrace", StringComparison.Ordinal)));
            // the editor's import asks too (its context is a view context): Sequence_2's 9 rows and 6 steps, Sequence_1's 3 rows
            string editor = output.Substring(output.IndexOf("> UI.PlcSim.Sequence.ImportTrace", StringComparison.Ordinal));
            Assert.Contains("feedback: accept: Import from trace" + nl + "feedback: Information: SequenceImportTraceSucceeded" + nl, editor);
            // The pattern escapes the parentheses and counts every row line in the slice from the
            // editor's import echo on. That total must be exactly 18.
            Assert.Equal(18, Regex.Matches(editor, "SequenceRow \\(SequenceRow\\)").Count);
        }

        [Fact]
        public void ATraceTheReaderCannotReadMakesNoSequence()
        {
            string output = PlatformHostRun.Script("trace-unreadable.txt");

            // The command still reports CommandExecuted, yet Sequence_2 never appears and no
            // accept dialog is shown.
            Assert.Contains("> ProjectHandler.ImportTrace @Sequences" + Environment.NewLine + "result: CommandExecuted", output);
            Assert.DoesNotContain("Sequence_2", output);
            Assert.DoesNotContain("accept: ", output);
        }

        [Fact]
        public void AfterATraceWhoseLastSignalHasNoSamplesTheEditorStillAddsAnEmptyRow()
        {
            string output = PlatformHostRun.Script("trace-blank-signal.txt");

            string nl = Environment.NewLine;
            // With a last signal that has no samples, grid row 6 reads Set to value and row 7
            // reads Stop sequence.
            Assert.Contains("> property Action @SequenceGridRow[6]" + nl + "property: Action = Set to value" + nl, output);
            Assert.Contains("> property Action @SequenceGridRow[7]" + nl + "property: Action = Stop sequence" + nl, output);
        }

        [Fact]
        public void ATraceStartingOneSampleBeforeItsTriggerIsMovedToStartAtZero()
        {
            string output = PlatformHostRun.Script("trace-pretrigger.txt");

            string nl = Environment.NewLine;
            // Grid rows 2 to 4 must read 0.000, 0.100 and 0.250 in that order, so the first sample
            // is shifted to zero.
            Assert.Contains("> property Time @SequenceGridRow[2]" + nl + "property: Time = 00:00:00.000" + nl + "> property Time @SequenceGridRow[3]" + nl
                + "property: Time = 00:00:00.100" + nl + "> property Time @SequenceGridRow[4]" + nl + "property: Time = 00:00:00.250" + nl, output);
        }

        [Fact]
        public void ATraceWhoseSecondSignalAloneStartsBeforeItsTriggerIsMovedToStartAtZero()
        {
            string output = PlatformHostRun.Script("trace-pretrigger-second.txt");

            string nl = Environment.NewLine;
            // Here row 4, not row 2, reads 0.000, while rows 2 and 3 keep 0.100 and 0.250.
            Assert.Contains("> property Time @SequenceGridRow[2]" + nl + "property: Time = 00:00:00.100" + nl + "> property Time @SequenceGridRow[3]" + nl
                + "property: Time = 00:00:00.250" + nl + "> property Time @SequenceGridRow[4]" + nl + "property: Time = 00:00:00.000" + nl, output);
        }

        [Fact]
        public void WithoutTheEngineeringApiTheBrowseDialogIsNotShown()
        {
            // MONO_REGISTRY_PATH points at a fresh random path under the temp folder, which this
            // test never creates.
            string output = PlatformHostRun.Script("tiabrowse-unregistered.txt", null, "MONO_REGISTRY_PATH=" + Path.Combine(Path.GetTempPath(), "PlcSimAddin.Tests", Path.GetRandomFileName()));

            Assert.Contains("> SimTable.TiaBrowse.TiaBrowseDialog.Show" + Environment.NewLine + "result: NoAction", output);
            // No "SimTable)" text anywhere in the output means no SIM table was created or
            // printed.
            Assert.DoesNotContain("SimTable)", output);
        }
    }
}
