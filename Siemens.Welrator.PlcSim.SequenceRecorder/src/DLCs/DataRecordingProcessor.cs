using System.Linq;
using System;
using System.Collections.Generic;
using Siemens.Automation.CommonServices;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Common.Annotations;
using Siemens.Welrator.PlcSim.SequenceRecorder.Implementation.Dlcs;

namespace Siemens.Welrator.PlcSim.SequenceRecorder.Implementation.DLCs
{
    /// <summary>
    /// This class processes the recorded data by forwarding it, together with the first command object,
    /// to the command that creates a sequence object capturing the recorded data.
    /// </summary>
    [UsedImplicitly]
    public class DataRecordingProcessor : RecordingDataGateway
    {       
        public override void CreateSequence(ICommand command)
        {
            // Missing command objects or missing recording data end the call silently. Execute
            // still reports Ok.
            if (command.CommandObjects == null) return;
            if (command.CommandObjects.Count == 0) return;
            if (!command.Arguments.AllKeys.Contains("RecordingData")) return;
            
            // Needs WorkingContext, which is set only in Attach, so this must run after
            // attachment.
            var processor = WorkingContext.GetDlc<ICommandProcessor>();
            var interNalCommand = processor.CreateCommand("PlcSim.RecordPlayback.CreateSequence");
           
            // Only the first command object is passed on; any further ones are dropped.
            interNalCommand.CommandObjects = new List<object>();
            interNalCommand.CommandObjects.Add(command.CommandObjects[0]);
            // The recording data is forwarded unchanged under the same key.
            interNalCommand.Arguments.Add("RecordingData", command.Arguments["RecordingData"]);
            processor.Execute(interNalCommand);
        }
    }
}
