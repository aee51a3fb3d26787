/*
 * Runs the add-in's jobs end to end. Each test hands one script to PlatformHostRun.Script,
 * sometimes with a compact start mode, and gets back the host's whole printed output as one
 * string. The assertions search that text for echoed commands (lines starting with "> "), the
 * result and feedback lines under them, property and view reports, and indented tree dumps whose
 * depth is given by leading spaces. Where order matters, a test cuts the output with Substring at
 * a command's echo and asserts only on what follows or precedes it. Two tests first delete a
 * folder under the base directory, so they read only files this run wrote.
 */
using Xunit;

namespace PlcSimAddin.Tests
{
    /// <summary>The add-in's jobs from PlatformHost on the example scripts (examples/PlatformHost/PlcSim).</summary>
    public class JobTests
    {
        [Fact]
        public void StartedByTheCompactSideTheAddInIsConnectedToIt()
        {
            // Started with PlcSimCompact, the switch to the compact view must report Handled on
            // the line right after its echo. Joining with Environment.NewLine matches the host's
            // line breaks on this platform.
            string output = PlatformHostRun.Script("connect.txt", "PlcSimCompact");

            Assert.Contains("> PlcSim.SwitchToCompactView" + System.Environment.NewLine + "result: Handled", output);
            // Any "error:" line anywhere in the output fails the test, not only one under this
            // command.
            Assert.DoesNotContain("error:", output);
        }

        [Fact]
        public void CpuPowerEndsInTheLicenceMessageAndBehindItRunsAndStopsTheRuntime()
        {
            // The power toggle itself succeeds, and the licence notice is the feedback printed
            // straight after it. This comes from a run of cpu.txt that is separate from the
            // run-stop run below.
            Assert.Contains("> CpuCommand.TogglePower" + System.Environment.NewLine + "result: Success" + System.Environment.NewLine
                + "feedback: Information: IDS_STEP7PROLICENSENOTFOUND", PlatformHostRun.Script("cpu.txt", "PlcSimCompact"));

            string output = PlatformHostRun.Script("run-stop.txt", "PlcSimPoweredOn");
            // Each state comes back before the script's wait for it ends (RUN after the start, STOP after the stop).
            string run = output.Substring(output.IndexOf("full view: CpuOperatingMode = CPU_OPERATING_MODE_RUN", System.StringComparison.Ordinal));
            string stop = run.Substring(run.IndexOf("> PlatformHost.PlcSim.WaitFor CpuOperatingMode=CPU_OPERATING_MODE_RUN", System.StringComparison.Ordinal));
            Assert.Contains("full view: CpuOperatingMode = CPU_OPERATING_MODE_STOP", stop.Substring(0, stop.IndexOf("> PlatformHost.PlcSim.WaitFor CpuOperatingMode=CPU_OPERATING_MODE_STOP", System.StringComparison.Ordinal)));
            // From the StopCPU echo on, the power-off report must come before the CpuCommand.Mres
            // echo.
            string reset = output.Substring(output.IndexOf("> Execute.StopCPU", System.StringComparison.Ordinal));
            Assert.Contains("full view: CpuIsPoweredOn = False", reset.Substring(0, reset.IndexOf("> CpuCommand.Mres", System.StringComparison.Ordinal)));
        }

        [Fact]
        public void OnlineWithAConfiguredCpuPlaybackIsValidatedPastTheSimulationCheck()
        {
            string output = PlatformHostRun.Script("playback.txt", "PlcSimPoweredOn");

            // Going online is reported with the loopback address 127.0.0.1.
            Assert.Contains("full view: online at 127.0.0.1", output);
            // The result is Failed with NoEnabledActionSteps, not the simulation-not-active
            // feedback that sequences.txt gets, so the run got past the simulation check.
            Assert.Contains("> PlcSim.StartSequence @Sequence_1" + System.Environment.NewLine + "result: Failed" + System.Environment.NewLine
                + "feedback: Information: NoEnabledActionSteps", output);
        }

        [Fact]
        public void SimTableRowTakesAnAddressAndAModifyValueThatModifyWrites()
        {
            string output = PlatformHostRun.Script("modify.txt", "PlcSimPoweredOn");

            // The address is set first, then the modify value. After SimTable.Modify succeeds, the
            // row's monitor value must read back the same 16#0042.
            Assert.Contains("property: PlcSim.SimTable.Adapter.AddressRedesign = %IW10:P", output);
            Assert.Contains("property: PlcSim.SimTable.Adapter.Modify = 16#0042", output);
            Assert.Contains("> SimTable.Modify" + System.Environment.NewLine + "result: Success", output);
            Assert.Contains("property: PlcSim.SimTable.Adapter.Monitor = 16#0042", output);
            Assert.DoesNotContain("error:", output);
        }

        [Fact]
        public void ProjectGetsTheDefaultTablesEachInItsFolder()
        {
            string output = PlatformHostRun.Script("tables.txt");

            Assert.Contains("> ProjectHandler.CreateSimTable" + System.Environment.NewLine + "result: Success", output);
            // Indentation is the tree depth: folders sit at four spaces, and each folder's first
            // child is directly below at six.
            Assert.Contains("    SIM tables (FolderData)" + System.Environment.NewLine + "      SIM table_1 (SimTable)", output);
            Assert.Contains("    Sequences (FolderData)" + System.Environment.NewLine + "      Sequence_1 (Sequence)", output);
            Assert.Contains("    Event tables (FolderData)" + System.Environment.NewLine + "      Event table_1 (EventTable)", output);
        }

        [Fact]
        public void SimTableOpenedInItsEditorTakesNewRowsAndDeletesOne()
        {
            string output = PlatformHostRun.Script("simtable.txt");

            // These are two row lines back to back under the table. More rows would still contain
            // this text, so the check means at least two.
            string twoRows = "      SIM table_1 (SimTable)" + System.Environment.NewLine
                + "        SimTableRow (SimTableRow)" + System.Environment.NewLine
                + "        SimTableRow (SimTableRow)";
            Assert.Contains(twoRows, output);
            // The slice from the Delete echo on must show success and must no longer hold two
            // consecutive rows directly under SIM table_1.
            string deleted = output.Substring(output.IndexOf("> Common.Delete", System.StringComparison.Ordinal));
            Assert.Contains("result: Success", deleted);
            Assert.DoesNotContain(twoRows, deleted);
            Assert.DoesNotContain("error:", output);
        }

        [Fact]
        public void SimTableTakesAnInsertedRowAndTheTagsOfAWorkbookWrittenByHand()
        {
            string output = PlatformHostRun.Script("simtablerows.txt");

            string row = "        SimTableRow (SimTableRow)" + System.Environment.NewLine;
            // Only the part from the import dialog's echo on is checked. Four row lines followed
            // by "> " mean table_1's four rows end that tree print. The second match needs table_2
            // with two rows right after them.
            string imported = output.Substring(output.IndexOf("> PlcSim.SimTable.ShowImportDialog", System.StringComparison.Ordinal));
            Assert.Contains("feedback: Information: SimTableImportExcelSucceed", imported);
            Assert.Contains("      SIM table_1 (SimTable)" + System.Environment.NewLine + row + row + row + row + "> ", imported);
            Assert.Contains("      SIM table_1 (SimTable)" + System.Environment.NewLine + row + row + row + row
                + "      SIM table_2 (SimTable)" + System.Environment.NewLine + row + row, imported);
        }

        [Fact]
        public void EventTableTakesEventsAndRefusesToTriggerWithoutASimulation()
        {
            string output = PlatformHostRun.Script("events.txt");

            string twoEvents = "      Event table_1 (EventTable)" + System.Environment.NewLine
                + "        EventData (EventData)" + System.Environment.NewLine
                + "        EventData (EventData)";
            Assert.Contains(twoEvents, output);
            // Triggering without a simulation is Handled, not Failed, and the refusal comes as a
            // dialog rather than as Information feedback.
            Assert.Contains("> EventTable.TriggerSingleEvent" + System.Environment.NewLine + "result: Handled" + System.Environment.NewLine
                + "feedback: dialog: Cannot trigger events in the Event Table", output);
        }

        [Fact]
        public void NewProjectGetsTheDefaultTablesAndSaveAsWritesTheOpenEditorsIntoTheOtherFolder()
        {
            string copy = System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "PlcSimProjectCopy");
            // A copy left by an earlier run is deleted first, so the check on the open file can
            // only pass on what this run's Save As wrote.
            if (System.IO.Directory.Exists(copy))
            {
                System.IO.Directory.Delete(copy, true);
            }

            string output = PlatformHostRun.Script("project.txt");

            Assert.Contains("  PlcSimProject (ProjectData)" + System.Environment.NewLine + "    SIM tables (FolderData)" + System.Environment.NewLine + "      SIM table_1 (SimTable)", output);
            Assert.Contains("> Application.SaveProjectAs ProjectPath=PlcSimProjectCopy" + System.Environment.NewLine + "result: Success", output);
            // The open file must hold just 36 lowercase hex digits and dashes, the length of a
            // Guid's default text form, with only whitespace after them.
            Assert.Matches("^[0-9a-f-]{36}\\s*$", System.IO.File.ReadAllText(System.IO.Path.Combine(copy, "AdditionalFiles", "sim_editor", "open")));
            // After closing, "tree:" is followed directly by the next echo, so the tree is empty.
            Assert.Contains("> ProjectHandler.CloseProject" + System.Environment.NewLine + "result: Success" + System.Environment.NewLine + "tree:" + System.Environment.NewLine + ">", output);
        }

        [Fact]
        public void SaveWritesTheCompactSidesRuntimeAndTheCpuFamilyReadFromIt()
        {
            string sim = System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "PlcSimRuntimeProject", "AdditionalFiles", "SIM");
            if (System.IO.Directory.Exists(sim))
            {
                System.IO.Directory.Delete(sim, true);
            }

            string output = PlatformHostRun.Script("save-runtime.txt", "PlcSimPoweredOn");

            Assert.Contains("> Application.SaveProject" + System.Environment.NewLine + "result: Success", output);
            // The save prints each file it writes. The family file must hold exactly
            // WELRATOR_S7_1200 with no line break. OB1.txt must exist, and the output is shown as
            // the failure message if it does not.
            Assert.Contains("written: " + System.IO.Path.Combine(sim, "family"), output);
            Assert.Equal("WELRATOR_S7_1200", System.IO.File.ReadAllText(System.IO.Path.Combine(sim, "family")));
            Assert.True(System.IO.File.Exists(System.IO.Path.Combine(sim, "rt", "OB1.txt")), output);
        }

        [Fact]
        public void ACycleTimeSettingChangeReachesTheCompactSide()
        {
            string output = PlatformHostRun.Script("settings.txt", "PlcSimCompact");

            // Both values must reach the compact side as printed: CycleTime 250 and CycleSetting
            // 2.
            Assert.Contains("compact side: CycleTime = 250", output);
            Assert.Contains("compact side: CycleSetting = 2", output);
        }

        [Fact]
        public void SequenceGetsItsFirstRowsAndTheSelectedRowTakesANewRowAndIsDisabled()
        {
            string output = PlatformHostRun.Script("sequencerows.txt");

            // Each sequence row prints with its RowState child one level deeper, so one row is two
            // lines.
            string row = "        SequenceRow (SequenceRow)" + System.Environment.NewLine + "          RowState (RowState)" + System.Environment.NewLine;
            string added = output.Substring(output.IndexOf("> Sequence.AddNewRow", System.StringComparison.Ordinal));
            // After AddNewRow, four rows and then the Trigger object must follow the sequence
            // line.
            Assert.Contains("      Sequence_1 (Sequence)" + System.Environment.NewLine + row + row + row + row + "        Trigger (Trigger)", added);
            // the row's one state object takes the change; the time format gets its object below the sequence
            Assert.Contains("> UI.PlcSim.Sequence.StateColumnCondition RowCondition=Disable @SequenceRow[2]" + System.Environment.NewLine + "result: Success"
                + System.Environment.NewLine + "> ", added);
            // TimeFormat prints right after Trigger at the same depth, under the sequence.
            Assert.Contains("        Trigger (Trigger)" + System.Environment.NewLine + "        TimeFormat (TimeFormat)", added);
            // Searching for the Delete echo together with its Success line makes the slice start
            // at a successful delete of row 2. After it, three rows remain before Trigger.
            string deleted = output.Substring(output.IndexOf("> Common.Delete @SequenceRow[2]" + System.Environment.NewLine + "result: Success", System.StringComparison.Ordinal));
            Assert.Contains("      Sequence_1 (Sequence)" + System.Environment.NewLine + row + row + row + "        Trigger (Trigger)", deleted);
            // Importing Excel into the Sequences folder must report ParameterLoadFailed with this
            // script's input.
            Assert.Contains("> ProjectHandler.Sequence.ImportExcel @Sequences" + System.Environment.NewLine + "result: ParameterLoadFailed", output);
        }

        [Fact]
        public void UndoBringsTheDeletedSimTableRowBackAndRedoDeletesItAgain()
        {
            string output = PlatformHostRun.Script("undo.txt");

            string twoRows = "      SIM table_1 (SimTable)" + System.Environment.NewLine + "        SimTableRow (SimTableRow)" + System.Environment.NewLine
                + "        SimTableRow (SimTableRow)" + System.Environment.NewLine;
            string undone = output.Substring(output.IndexOf("> PlcSim.Undo", System.StringComparison.Ordinal));
            // StartsWith needs Undo's Success line and its tree print immediately after the echo.
            Assert.StartsWith("> PlcSim.Undo" + System.Environment.NewLine + "result: Success" + System.Environment.NewLine + "tree:", undone);
            // The output is cut at the Redo echo. The two rows must be back between Undo and Redo,
            // and gone after Redo.
            Assert.Contains(twoRows, undone.Substring(0, undone.IndexOf("> PlcSim.Redo", System.StringComparison.Ordinal)));
            Assert.DoesNotContain(twoRows, undone.Substring(undone.IndexOf("> PlcSim.Redo", System.StringComparison.Ordinal)));
        }

        [Fact]
        public void ASequenceRowTakenAwayByUndoLeavesTheEditorsGrid()
        {
            string output = PlatformHostRun.Script("sequence-row-undo.txt");

            string nl = System.Environment.NewLine, row = "        SequenceRow (SequenceRow)" + nl + "          RowState (RowState)" + nl;
            string undone = output.Substring(output.IndexOf("> PlcSim.Undo", System.StringComparison.Ordinal));
            // After Undo, Sequence_1 keeps three rows. The editor grid follows: row 3 still
            // answers Stop sequence, while looking up row 4 prints an error.
            Assert.Contains("      Sequence_1 (Sequence)" + nl + row + row + row + "        Trigger (Trigger)", undone);
            Assert.Contains("> property Action @SequenceGridRow[3]" + nl + "property: Action = Stop sequence" + nl
                + "> property Action @SequenceGridRow[4]" + nl + "error: No object @SequenceGridRow[4]" + nl, undone);
        }

        [Fact]
        public void SequenceTableIsMadeInTheFolderAndPlaybackIsRefusedWithoutASimulation()
        {
            string output = PlatformHostRun.Script("sequences.txt");

            // The new sequence table prints right after Sequence_1's Trigger, at the same depth as
            // Sequence_1.
            Assert.Contains("        Trigger (Trigger)" + System.Environment.NewLine + "      Sequence table (Sequence)", output);
            // Without a simulation, StartSequence fails with IDS_SIMULATION_NOT_ACTIVE.
            Assert.Contains("> PlcSim.StartSequence @Sequence_1" + System.Environment.NewLine + "result: Failed" + System.Environment.NewLine
                + "feedback: Information: IDS_SIMULATION_NOT_ACTIVE", output);
        }
    }
}
