/*
 * Reacts to CPU operating-mode changes reported by FullViewService. Entering HALT pauses a running
 * sequence, if the settings ask for it, and disables playback. Any other mode lifts the disable
 * and resumes a sequence that was paused this way. The handler only queues the work, and a
 * background thread started by Enable runs the queued actions in order, one at a time.
 */
using System;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Threading;
using PlcSim.Interproc;
using Siemens.Welrator.PlcSim.BL.BusinessLogic.Settings;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.BusinessLogic.SequenceEngine;
using Siemens.Welrator.PlcSim.VplcApi.Sequence;

namespace Siemens.Welrator.PlcSim.BusinessLogic
{
    public class BreakpointListener
    {
        private readonly BlockingCollection<Action> Actions = new BlockingCollection<Action>();
        private readonly FullViewService FullViewService;
        private readonly Sequence Seq;
        private readonly GlobalPlaybackController SequencePlaybackController;
        private IDisposable SequenceDisabler;
        private bool SequencePausedDueToHalt;
        private readonly ApplicationSettings AppSettings;

        public BreakpointListener(FullViewService fullViewService, GlobalPlaybackController sequencePlaybackController, Sequence seq, ApplicationSettings appSettings)
        {
            this.RegisterSingleton();
            FullViewService = fullViewService;
            SequencePlaybackController = sequencePlaybackController;
            Seq = seq;
            AppSettings = appSettings;
        }

        public void Enable()
        {
            FullViewService.PropertyChanged += ReactToPropertyChange;
            new Thread(ProcessActions) {IsBackground = true}.Start();
        }
        
        private void ProcessActions()
        {
            // The loop ends only once the queue is marked complete and empty; a 200 ms pause
            // follows each action, and an InvalidOperationException, whether from Take or from an
            // action, is swallowed.
            while(!Actions.IsCompleted) {
                try {
                    Actions.Take()();
                    Thread.Sleep(200);
                }
                catch(InvalidOperationException) { }
            }
        }

        private void ReactToPropertyChange(object sender, PropertyChangedEventArgs e)
        {
            if(e.PropertyName != nameof(FullViewService.CpuOperatingMode)) {
                return;
            }
            // Every non-HALT mode counts as leaving the halt, so a change between two non-halted
            // modes also re-enables playback.
            var youveHitALinuxBreakpointAndYourKeyboardIsBroken = FullViewService.CpuOperatingMode == CpuOperatingMode.CPU_OPERATING_MODE_HALT
                ? new Action(PauseAndDisablePlayback)
                : EnablePlaybackAndResumePlaying;
            Actions.Add(youveHitALinuxBreakpointAndYourKeyboardIsBroken);
        }

        private void PauseAndDisablePlayback()
        {
            var wishToPause = AppSettings.PauseRunningSequences;
            if(Seq.State == SequenceState.Running && wishToPause) {
                Seq.Pause();
                // Records that this listener did the pausing, so leaving HALT resumes only a
                // sequence it paused itself.
                SequencePausedDueToHalt = true;
            }
            
            // Drops any earlier disable before taking a new one, so repeated HALT reports hold a
            // single disable.
            SequenceDisabler?.Dispose();
            SequenceDisabler = SequencePlaybackController.DisablePlayback(this);
        }

        private void EnablePlaybackAndResumePlaying()
        {
            SequenceDisabler?.Dispose();

            if(SequencePausedDueToHalt) 
                Seq.Play();

            SequencePausedDueToHalt = false;
        }
    }
}
