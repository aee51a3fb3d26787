/*
 * Acts as a DLC and command target that claims every command and turns execution into a call to
 * the virtual CreateSequence. That method is empty here, and DataRecordingProcessor overrides it
 * to do the work. Attach stores the working context, which such an override uses to reach other
 * DLCs. Execute reports Ok whatever CreateSequence does or skips. The remaining command members
 * return empty text, unknown undo behaviour and an enabled UI.
 */
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Welrator.PlcSim.Common;

namespace Siemens.Welrator.PlcSim.SequenceRecorder.Implementation.Dlcs
{
    /// <summary>
    /// The recording data gateway tells the command to create a sequence from the recorded data
    /// </summary>
    public class RecordingDataGateway : IDlc, ICommandTarget
    {
        public bool Attach(IWorkingContext workingContext)
        {
            WorkingContext = workingContext;
            return true;
        }
        public PreDetachResults CanUnload => PreDetachResults.Ok;
        public string ClassName => GetType().ToString();
        public IDlc Clone(IWorkingContext workingContext) => null;
        public void Detach()
        {
        }
        public IWorkingContext WorkingContext { get; private set; }
        public void PostAttach()
        {
        }
        public void PreDetach()
        {
        }
        public string CreateMacro(ICommand command)
        {
            return "";
        }
        public CommandResult Execute(ICommand command)
        {
            // An exception from CreateSequence leaves before any result is set. If it returns,
            // even after skipping its work, the command is still marked Ok.
            CreateSequence(command);
            var result = new CommandResult(CommandReturnCodes.Ok);
            // The same result object is both stored on the command and returned, so callers
            // reading either see it.
            command.CommandResult = result;
            return result;
        }
        public void GetDescription(ICommand command, out MultiLanguageString simpleDescription, out MultiLanguageString detailedDescription, out MultiLanguageString tooltipText)
        {
            simpleDescription = "";
            detailedDescription = "";
            tooltipText = "";
        }
        public TargetUndoBehavior GetUndoBehavior(ICommand command)
        {
            return TargetUndoBehavior.Unknown;
        }
        public bool IsResponsible(ICommand command)
        {
            // Claims every command without inspecting it.
            return true;
        }
        public bool UpdateCommandUI(ICommand command, ICommandUIUpdate updateUi)
        {
            // The assignment sets Enabled to true, and its value, true, is also the method result.
            return updateUi.Enabled = true;
        }
        public virtual void CreateSequence(ICommand command)
        {
        }
    }
}
